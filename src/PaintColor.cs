/// <summary>
/// Eight paint colors numbered 0 to 7, with no None, so defaults are Blue.
/// </summary>
public enum PaintColor {
	Blue,
	Green,
	Orange,
	Pink,
	Purple,
	Red,
	Aqua,
	Yellow
}
