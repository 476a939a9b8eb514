/// <summary>
/// Three named values, numbered 0, 1 and 2 in declaration order.
/// </summary>
public enum EObjectTypeEx {
	SAW,
	SAWEX,
	ROLLUFO
}
