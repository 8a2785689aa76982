/// <summary>
/// Eight small/large powerup pairs across four kinds, plus WallAim, then None last.
/// </summary>
public enum PowerupType
{
	BombSmall,
	BombLarge,
	ShotSmall,
	ShotLarge,
	ScoreSmall,
	ScoreLarge,
	TimeSmall,
	TimeLarge,
	WallAim,
	None
}
