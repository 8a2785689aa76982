using UnityEngine;

/// <summary>
/// The gem balance, saved in PlayerPrefs and kept across scene loads. While the power-up menu
/// previews, spending and refunds move only the preview balance until it is applied.
/// </summary>
public class GemManager : MonoBehaviour 
{
	public static GemManager instance;
	
	public event ChangedGemsHandler Changed;
	public event ChangedGemsHandler ChangedPreview;
	
	private bool previewing;
	private int previewGems;
	
	void Awake()
	{
		// Only the first instance survives. Copies in scenes loaded later destroy themselves.
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	public int GetGems()
	{
		return PlayerPrefs.GetInt("Gems");
	}
	
	public void SetGems( int gems )
	{
		int change = gems - GetGems();
		PlayerPrefs.SetInt("Gems", gems);
		PlayerPrefs.Save();
		
		if( Changed != null )
			Changed( gems, change );
	}
	
	public void AddGems( int gems )
	{
		if( previewing )
		{
			SetPreviewGems( previewGems + gems, gems );
		}
		else
		{
			SetGems( GetGems() + gems );
		}
	}
	
	public void RemoveGems( int gems )
	{
		AddGems( -gems );
	}
	
	/// <summary>
	/// A paid pack counts at once, and in the preview too, so closing the menu does not lose it.
	/// </summary>
	public void AddGemsPermanent( int gems )
	{
		SetGems( GetGems() + gems );
		
		if( previewing )
			SetPreviewGems( previewGems + gems, gems );
	}
	
	public void StartPreview()
	{
		previewing = true;
		previewGems = GetGems();
	}
	
	public int GetPreviewGems()
	{
		return previewing ? previewGems : GetGems();
	}
	
	/// <summary>
	/// The preview stays open, so refunds from the toggles turned off as the menu closes are
	/// dropped by EndPreview.
	/// </summary>
	public void ApplyPreview()
	{
		if( previewing )
			SetGems( previewGems );
	}
	
	public void EndPreview()
	{
		previewing = false;
		
		if( Changed != null )
			Changed( GetGems(), 0 );
	}
	
	private void SetPreviewGems( int gems, int change )
	{
		previewGems = gems;
		
		if( ChangedPreview != null )
			ChangedPreview( previewGems, change );
	}
}
