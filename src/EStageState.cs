/// <summary>
/// Stage modes numbered 0 to 3; RestartGame treats E_TUTORIAL as the tutorial stage.
/// </summary>
public enum EStageState {
	E_TUTORIAL,
	E_BEGINNER,
	E_ADVANCED,
	E_CHALLENGE
}
