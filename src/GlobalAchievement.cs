/*
 * Tracks 13 achievements in static state: one earned flag per index, a list of indices earned
 * since the last clear, and display names that Init fills in index order. EndGame checks a
 * finished run's figures against fixed goals. AwardRecord flags each goal reached for the first
 * time and writes key "A" plus the index through PlayerPrefsEx.SetInt, which stays in memory until
 * PlayerPrefsEx.Save. EndGame never awards indices 11 and 12; only a direct AchievementSuccess
 * call does.
 */
using System.Collections;

public class GlobalAchievement
{
	public static bool[] m_bIsArchieved = new bool[13];
	public static ArrayList m_newArchieved = new ArrayList();
	public static ArrayList m_ArchieveName = new ArrayList();

	public static void Init()
	{
		m_ArchieveName.Clear();
		m_ArchieveName.Add("High Score 10,000");
		m_ArchieveName.Add("High Score 50,000");
		m_ArchieveName.Add("High Score 100,000");
		m_ArchieveName.Add("Run 1,000m");
		m_ArchieveName.Add("Run 5,000m");
		m_ArchieveName.Add("Run 10,000m");
		m_ArchieveName.Add("100 Stars in a Run");
		m_ArchieveName.Add("500 Stars in a Run");
		m_ArchieveName.Add("1,000 Stars in a Run");
		m_ArchieveName.Add("First Boss Clear");
		m_ArchieveName.Add("10 Boss Clears");
		m_ArchieveName.Add("Taste of All");
		m_ArchieveName.Add("Master of This Game");

		m_newArchieved.Clear();
	}

	public static void AchievementSuccess(int index)
	{
		// An index already earned is not queued again. An index outside 0 to 12 throws
		// IndexOutOfRangeException.
		if (m_bIsArchieved[index] == false) {
			m_bIsArchieved[index] = true;
			m_newArchieved.Add(index);
		}
	}

	// A record of 0 is no new record.
	public static void EndGame(long highScore, long distance, long stars, long totalBossClears)
	{
		// Example: a high score of 60000 reaches the goals of indices 0 and 1 but not 100000, so
		// index 2 stays unearned.
		AwardRecord(highScore, 10000, 0);
		AwardRecord(highScore, 50000, 1);
		AwardRecord(highScore, 100000, 2);
		AwardRecord(distance, 1000, 3);
		AwardRecord(distance, 5000, 4);
		AwardRecord(distance, 10000, 5);
		AwardRecord(stars, 100, 6);
		AwardRecord(stars, 500, 7);
		AwardRecord(stars, 1000, 8);
		AwardRecord(totalBossClears, 1, 9);
		AwardRecord(totalBossClears, 10, 10);
	}

	static void AwardRecord(long record, long goal, int index)
	{
		if (record >= goal && m_bIsArchieved[index] == false) {
			AchievementSuccess(index);
			PlayerPrefsEx.SetInt("A" + index, 1);
		}
	}
}
