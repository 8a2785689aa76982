/// <summary>
/// Nine menu identifiers, with None last; an unassigned value reads as Main.
/// </summary>
public enum MenuType {
	Main,
	Tips,
	Settings,
	Marketplace,
	Classic,
	Puzzles,
	Powerups,
	Quit,
	None
}
