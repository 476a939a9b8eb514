/// <summary>
/// Holds static game state shared across components. Player.Awake sets m_player, and RestartGame
/// resets the level, the star count and the speed before setting m_isPlaying.
/// </summary>
public class GlobalData
{
	public static Player m_player = null;

	public static bool m_isPlaying = false;
	public static bool m_isTutorial = false;
	public static bool m_passTutorial = false;
	public static bool m_landscape = true;

	public static int m_level = 0;
	public static float m_speed = 0.0f;
	public static int m_starCount = 0;

	public static bool m_internetConnection = false;

	// facebook
	public static bool m_fbFirstStart = true;
	public static bool m_fbLoginStart = false;
	public static bool m_fbLogout = false;
	public static bool m_fbPostScore = false;
	public static bool m_fbProcessing = false;
}
