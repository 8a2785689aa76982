/// <summary>
/// Three transition kinds plus None; the default zero value is Move.
/// </summary>
public enum TransitionType {
	Move,
	Scale,
	Fade,
	None
}
