/*
 * Moves the tutorial forward as soon as this object is enabled or, if onClick is set, when it is
 * clicked.
 */
using UnityEngine;

public class ProgressTutorial : MonoBehaviour 
{
	public bool onClick;
	
	void OnEnable()
	{
		if( !onClick )
		{
			TutorialManager.instance.ForceProgress();
		}
	}
	
	void OnClick()
	{
		if( onClick )
		{
			TutorialManager.instance.ForceProgress();
		}
	}
}
