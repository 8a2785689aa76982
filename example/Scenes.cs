using UnityEngine;

/// <summary>
/// The build settings' scene list: each scene's builder under the name the scripts load.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("SplashScreen", SplashScene.Build);
		Engine.RegisterScene("Main Menu", MainMenuScene.Build);
		Engine.RegisterScene("InGame", InGameScene.Build);
		Engine.RegisterScene("Empty Scene", EmptyScene.Build);
	}
}
