/*
 * The runner's state. Awake publishes this Player as GlobalData.m_player. RestartGame resets the
 * run and the shared GlobalData figures and then sets m_isPlaying. While that flag holds, Update
 * adds up distance from GlobalData.m_speed. GameClear clears the flag, which stops that, and hands
 * the figures to the UI manager.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	public UIManager m_uiManager = null;
	public RankManager m_rankManager = null;
	public UIHUD m_uiHUD = null;

	public GameObject[] m_chars;
	public Camera m_camera = null;

	public Transform m_spotMain = null;
	public Transform m_spotGame = null;
	public Transform m_spotShop = null;

	public float m_startSpeed = 10.0f;

	public int m_score = 0;
	public int m_distance = 0;

	public GameObject m_ghost = null;

	private bool m_pause = false;
	private float m_runDistance = 0.0f;

	void Awake() {
		GlobalData.m_player = this;
	}

	void Update() {
		if (GlobalData.m_isPlaying) {
			// A float accumulator keeps fractions between frames. At speed 10 and a frame time of
			// 0.016 s it adds 0.16, and m_distance shows the truncated total. While paused,
			// timeScale 0 makes deltaTime 0, so nothing is added.
			m_runDistance += GlobalData.m_speed * Time.deltaTime;
			m_distance = (int)m_runDistance;
		}
	}

	public void SetMainPlayer() {
		for (int i = 0; i < m_chars.Length; i++) {
			// Only the character at index GlobalStorage.m_currnetChar stays active. An index
			// outside the array hides them all.
			NGUITools.SetActive(m_chars[i], i == GlobalStorage.m_currnetChar);
		}
	}

	public void Pause() {
		m_pause = !m_pause;
		Time.timeScale = m_pause ? 0.0f : 1.0f;
	}

	public bool GetPause() {
		return m_pause;
	}

	public void RestartGame() {
		// Unpauses first, so timeScale is back to 1 before the new run starts.
		if (m_pause) {
			Pause();
		}

		m_score = 0;
		m_distance = 0;
		m_runDistance = 0.0f;

		GlobalData.m_starCount = 0;
		GlobalData.m_level = 0;
		GlobalData.m_speed = m_startSpeed;
		// The tutorial runs only on the E_TUTORIAL stage and while m_tutorialON is above 0.
		GlobalData.m_isTutorial = (GlobalStage.m_stageState == EStageState.E_TUTORIAL && GlobalStorage.m_tutorialON > 0);

		GlobalAchievement.m_newArchieved.Clear();

		GlobalData.m_isPlaying = true;
	}

	public void CamMain() {
		transform.position = m_spotMain.position;
	}

	public void CamGame() {
		transform.position = m_spotGame.position;
	}

	public void CamShop() {
		transform.position = m_spotShop.position;
	}

	public void EnableCamera(bool b) {
		m_camera.enabled = b;
	}

	public void DestroyGhost() {
		if (m_ghost != null) {
			Destroy(m_ghost);
			m_ghost = null;
		}
	}

	public void GameClear() {
		GlobalData.m_isPlaying = false;
		m_uiManager.SetActiveGameHUDControl(false);

		m_uiManager.SetGameClearScore(m_score);
		m_uiManager.SetGameClearDistance(m_distance);
		m_uiManager.SetGameClearStar(GlobalData.m_starCount);
		m_uiManager.SetGameClearHiScore(GlobalStorage.m_highScore);
		m_uiManager.SetGameClearMaxDistance(GlobalStorage.m_maxDistance);
		m_uiManager.SetGameOverNewTag(false);
		m_uiManager.SetGameOverNewAchievement(false);

		m_uiManager.SetActiveGameClear(true);
	}
}
