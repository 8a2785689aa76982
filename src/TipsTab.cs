/*
 * On click, shows the tips page set in tipPage, counted from one.
 */
using UnityEngine;

public class TipsTab : MonoBehaviour 
{
	public TipsGUIManager manager;
	public int tipPage;

	void OnClick()
	{
		manager.GoToPage(tipPage);
	}
}
