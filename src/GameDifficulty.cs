/// <summary>
/// Three difficulty levels numbered 0 to 2, followed by None as 3.
/// </summary>
public enum GameDifficulty {
	Easy,
	Medium,
	Hard,
	None
}
