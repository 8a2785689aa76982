using UnityEngine;

/// <summary>
/// Holds up to three chosen power-ups for the next game and persists across scene loads.
/// </summary>
public class PowerupManager : MonoBehaviour 
{
	public static PowerupManager instance;
	
	public PowerupType powerup1 = PowerupType.None;
	public PowerupType powerup2 = PowerupType.None;
	public PowerupType powerup3 = PowerupType.None;
	
	void Awake()
	{
		// Only the first instance survives. Copies in scenes loaded later destroy themselves.
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			Init();
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	private void Init()
	{
	}
	
	/// <summary>
	/// An unset slot holds None, so HasPowerup(None) is true while any slot is empty.
	/// </summary>
	public bool HasPowerup( PowerupType powerup )
	{
		if( powerup1 == powerup || powerup2 == powerup || powerup3 == powerup )
			return true;
		
		return false;
	}
	
	public void ResetPowerups()
	{
		powerup1 = PowerupType.None;
		powerup2 = PowerupType.None;
		powerup3 = PowerupType.None;
	}
	
	/// <summary>
	/// Indices 0 and 1 share slot one, so the last bomb chosen wins. Index 2 fills slot two and
	/// index 3 slot three, each with a power-up that depends on the current game mode.
	/// </summary>
	public void UpdatePowerup( int index, bool active )
	{
		if( active )
		{
			if( index == 0 )
			{
				powerup1 = PowerupType.BombSmall;
			}
			else if( index == 1)
			{
				powerup1 = PowerupType.BombLarge;
			}
			else if( index == 2 )
			{
				//minor
				powerup2 = GetPowerupType( GameInfo.instance.gameType, false );
			}
			else if( index == 3 ) 
			{
				//major
				powerup3 = GetPowerupType( GameInfo.instance.gameType, true );
			}
		}
	}
	
	/// <summary>
	/// Any mode other than Classic, Puzzle or Survival yields None.
	/// </summary>
	private PowerupType GetPowerupType( GameType gameType, bool isLarge )
	{
		if( gameType == GameType.Classic )
		{
			if( !isLarge )
			{
				return PowerupType.ScoreSmall;
			}
			else
			{
				return PowerupType.ScoreLarge;
			}
		}
		else if( gameType == GameType.Puzzle )
		{
			if( !isLarge )
			{
				return PowerupType.WallAim;
			}
			else
			{
				return PowerupType.ShotLarge;
			}
		}
		else if( gameType == GameType.Survival )
		{
			if( !isLarge )
			{
				return PowerupType.TimeSmall;
			}
			else
			{
				return PowerupType.TimeLarge;
			}
		}
		
		return PowerupType.None;
	}
}
