/// <summary>
/// Three game modes plus None; the default zero value is Classic.
/// </summary>
public enum GameType {
	Classic,
	Puzzle,
	Survival,
	None
}
