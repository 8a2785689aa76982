/*
 * Caps the frame rate at 60, makes room for 400 tweens and eases the gradient to local y 0 over
 * 1.5 s.
 */
using UnityEngine;

public class SplashScreenInit : MonoBehaviour 
{
	public GameObject gradient;
	
	void Awake()
	{
		Application.targetFrameRate = 60;
		LeanTween.init( 400 );

		LeanTween.moveLocalY( gradient, 0.0f, 1.5f ).setEase(LeanTweenType.easeOutQuad);
	}    
}
