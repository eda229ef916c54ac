/// <summary>
/// Two motion kinds, WalkCycle as 0 and Grounded as 1, marked serializable.
/// </summary>
[System.Serializable]
public enum MotionType {
	WalkCycle,
	Grounded
}
