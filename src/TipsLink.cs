/*
 * Opens a fixed web page in the system browser when clicked.
 */
using UnityEngine;

public class TipsLink : MonoBehaviour 
{
	public void Click()
	{
		Application.OpenURL( "http://www.gamestudio.example" );
	}
}
