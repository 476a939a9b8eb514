/*
 * Supplies the lists of obstacle types a stage may spawn, chosen by the current stage state and,
 * in challenge mode, by GlobalData.m_level. All state is static and shared. The lists are filled
 * on the first GetCurrentLevel or GetCurrentLevelEx call. GetSpawnNum uses the same state and
 * level thresholds to decide how many objects to spawn.
 */
using UnityEngine;
using System.Collections;

public class GlobalStage {
	private static bool m_initialized = false;

	/// <summary>
	/// Defaults to challenge mode until SetStageState is called.
	/// </summary>
	public static EStageState m_stageState = EStageState.E_CHALLENGE;
	
	public static ArrayList m_tutorialLevel = new ArrayList();
	public static ArrayList m_beginnerLevel = new ArrayList();
	public static ArrayList m_advancedLevel = new ArrayList();
	public static ArrayList m_challengeLevel = new ArrayList();
	
	/// <summary>
	/// After initialization the tutorial and beginner Ex lists stay empty, so those states get an
	/// empty list rather than null.
	/// </summary>
	public static ArrayList m_tutorialLevelEx = new ArrayList();
	public static ArrayList m_beginnerLevelEx = new ArrayList();
	public static ArrayList m_advancedLevelEx = new ArrayList();
	public static ArrayList m_challengeLevelEx = new ArrayList();

	/// <summary>
	/// A fixed ordered sequence with repeats, used instead of m_tutorialLevel when
	/// GlobalData.m_isTutorial is set.
	/// </summary>
	public static ArrayList m_tutorialMode = new ArrayList();
	public static ArrayList m_tutorialModeEx = new ArrayList();

	// stage
	public static void SetStageState(EStageState state) {
		m_stageState = state;
	}

	public static EStageState GetStageState() {
		return m_stageState;
	}

	/// <summary>
	/// Returns the shared static list itself, so a caller that changes it changes it for every
	/// later caller. An unmatched state gives null.
	/// </summary>
	public static ArrayList GetCurrentLevel() {
		if (!m_initialized) {
			Initialize();
		}

		if (m_stageState == EStageState.E_TUTORIAL) {
			if (GlobalData.m_isTutorial) {
				return m_tutorialMode;
			} else {
				return m_tutorialLevel;
			}
		} else if (m_stageState == EStageState.E_BEGINNER)	{
			return m_beginnerLevel;
		} else if (m_stageState == EStageState.E_ADVANCED) {
			return m_advancedLevel;
		} else if (m_stageState == EStageState.E_CHALLENGE) {
			// Level 0-3 gets the tutorial list (3 types), 4-7 beginner (7), 8-11 advanced (8), 12
			// and up challenge (9). For example, level 9 gets the 8-type advanced list.
			if (GlobalData.m_level < 4) {
				return m_tutorialLevel;
			} else if (GlobalData.m_level < 8) {
				return m_beginnerLevel;
			} else if (GlobalData.m_level < 12) {
				return m_advancedLevel;
			} else {
				return m_challengeLevel;
			}
		}

		return null;
	}

	public static ArrayList GetCurrentLevelEx() {
		if (!m_initialized) {
			Initialize();
		}

		if (m_stageState == EStageState.E_TUTORIAL) {
			if (GlobalData.m_isTutorial) {
				return m_tutorialModeEx;
			} else {
				return m_tutorialLevelEx;
			}
		} else if (m_stageState == EStageState.E_BEGINNER)	{
			return m_beginnerLevelEx;
		} else if (m_stageState == EStageState.E_ADVANCED) {
			return m_advancedLevelEx;
		} else if (m_stageState == EStageState.E_CHALLENGE) {
			// Unlike GetCurrentLevel, challenge mode here ignores the level.
			return m_challengeLevelEx;
		}

		return null;
	}

	/// <summary>
	/// Both init methods clear their lists first, so calling this again does not duplicate entries.
	/// </summary>
	public static void Initialize() {
		Debug.Log("### GlobalStage:Initialize() 1");
		InitLevels();
		InitLevelsEx();
		m_initialized = true;
		Debug.Log("### GlobalStage:Initialize() 1");
	}
	
	private static void InitLevels() {
		m_tutorialLevel.Clear();
		m_beginnerLevel.Clear();
		m_advancedLevel.Clear();
		m_challengeLevel.Clear();
		
		m_tutorialLevel.Add(EObjectType.ENEMY);
		m_tutorialLevel.Add(EObjectType.BLOCK);
		m_tutorialLevel.Add(EObjectType.SLIDER);
		
		// Each list copies the previous one before adding its own types, so the easier list must
		// already be filled.
		m_beginnerLevel.InsertRange(0, m_tutorialLevel);
		m_beginnerLevel.Add(EObjectType.BIGBLOCK);
		m_beginnerLevel.Add(EObjectType.DROPSHIP);
		m_beginnerLevel.Add(EObjectType.BOMB);
		m_beginnerLevel.Add(EObjectType.SLIDERUPDOWN);
		
		m_advancedLevel.InsertRange(0, m_beginnerLevel);
		m_advancedLevel.Add(EObjectType.SLIDERLEFTRIGHT);
		
		m_challengeLevel.InsertRange(0, m_advancedLevel);
		m_challengeLevel.Add(EObjectType.SLIDERCOMBINED);

		m_tutorialMode.Clear();
		m_tutorialMode.Add(EObjectType.BLOCK);
		m_tutorialMode.Add(EObjectType.SLIDER);
		m_tutorialMode.Add(EObjectType.SLIDER);
		m_tutorialMode.Add(EObjectType.BLOCK);
		m_tutorialMode.Add(EObjectType.BIGBLOCK);
		m_tutorialMode.Add(EObjectType.ENEMY);
		m_tutorialMode.Add(EObjectType.BOMB);
		m_tutorialMode.Add(EObjectType.BLOCK);
		m_tutorialMode.Add(EObjectType.BLOCK);
	}

	private static void InitLevelsEx() {
		m_tutorialLevelEx.Clear();
		m_beginnerLevelEx.Clear();
		m_advancedLevelEx.Clear();
		m_challengeLevelEx.Clear();

		m_advancedLevelEx.Add(EObjectTypeEx.SAW);
		m_advancedLevelEx.Add(EObjectTypeEx.SAWEX);

		m_challengeLevelEx.InsertRange(0, m_advancedLevelEx);
		m_challengeLevelEx.Add(EObjectTypeEx.ROLLUFO);

		m_tutorialModeEx.Clear();
	}
	
	public static int GetSpawnNum(int range) {
		if (m_stageState == EStageState.E_TUTORIAL) {
			return 1;
		}
		else if (m_stageState == EStageState.E_BEGINNER)	{
			return 2;
		}
		else if (m_stageState == EStageState.E_ADVANCED) {
			return 3;
		}
		else if (m_stageState == EStageState.E_CHALLENGE) {
			if (GlobalData.m_level < 4) {
				return 1;
			} else if (GlobalData.m_level < 8) {
				return 2;
			} else if (GlobalData.m_level < 12) {
				return 3;
			} else {
				// Random.Range with ints excludes the maximum, giving 200-599. Integer division by
				// 100 then gives 2 to 5 with equal odds; for example, 450 gives 4.
				return Random.Range(200, 600) / 100;
			}
		}
		
		// Any unmatched state spawns nothing.
		return 0;
	}
}
