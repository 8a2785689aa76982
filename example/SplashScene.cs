/*
 * Builds the first scene: a transition panel, an Init object with its start-up scripts and
 * gradient, a SceneManager given four colours, the GameInfo, GemManager, BombManager and
 * PowerupManager objects, and a ten-frame splash animation.
 */
using UnityEngine;
using Make = Build;

/// <summary>
/// The first scene: the persistent managers, the start-up scripts and the splash animation.
/// </summary>
public static class SplashScene
{
	public static void Build()
	{
		Make.TransitionPanel();

		GameObject init = Make.Object("Init", null);
		GameObject gradient = Make.Sprite("Gradient", init.transform).gameObject;
		gradient.transform.localPosition = new Vector3(0, -400, 0);
		// The gradient starts 400 units below centre and is handed to SplashScreenInit.
		init.AddComponent<SplashScreenInit>().gradient = gradient;

		SceneManager scenes = Make.Add<SceneManager>("SceneManager", null);
		scenes.filling = new Color(0.2f, 0.6f, 1f);
		scenes.bubbles = new Color(1f, 0.4f, 0.7f);
		scenes.with = new Color(1f, 0.85f, 0.2f);
		scenes.paint = new Color(0.4f, 0.85f, 0.3f);
		Make.Add<GameInfo>("GameInfo", null);
		Make.Add<GemManager>("GemManager", null);
		Make.Add<BombManager>("BombManager", null);
		Make.Add<PowerupManager>("PowerupManager", null);

		init.AddComponent<Initializations>();
		init.AddComponent<InitializeAudio>();

		GameObject splash = Make.Object("Splash", null);
		splash.AddComponent<UITexture>();
		SplashScreen animation = splash.AddComponent<SplashScreen>();
		animation.fps = 20;
		animation.animation = new Texture[10];
		// Ten frames at 20 fps run half a second, loaded as "Splash 1" through "Splash 10".
		for (int i = 0; i < animation.animation.Length; i++)
			animation.animation[i] = Make.Texture("Splash " + (i + 1));
	}
}
