using Make = Build;

/// <summary>
/// The scene passed through between two others: only the opaque transition panel.
/// </summary>
public static class EmptyScene
{
	public static void Build()
	{
		Make.TransitionPanel();
	}
}
