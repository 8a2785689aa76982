/// <summary>
/// Six game states; an unassigned field defaults to Intro, the zero value.
/// </summary>
public enum GameState {
	Intro,
	Tutorial,
	Playing,
	Losing,
	Paused,
	Winning
}
