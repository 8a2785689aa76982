using UnityEngine;

/// <summary>
/// The InGame scene's prefabs: a ball per paint colour, the bomb, the explosion, the splat, the
/// score-gained label, and the splatter textures.
/// </summary>
public static class InGamePrefabs
{
	/// <summary>
	/// One ball per PaintColor in enum order, so level digit d is balls[d - 1].
	/// </summary>
	public static GameObject[] Balls(GameObject explosion)
	{
		GameObject[] balls = new GameObject[Colors.Length];
		for (int i = 0; i < balls.Length; i++)
			balls[i] = Ball(Colors[i] + " Paintball", Colors[i], PaintballLevelData.data.GetPaintColor(Colors[i]), explosion, false);
		return balls;
	}

	public static Transform Bomb(GameObject explosion)
	{
		return Ball("Bomb", PaintColor.Blue, new Color(0.15f, 0.15f, 0.15f), explosion, true).transform;
	}

	static GameObject Ball(string name, PaintColor color, Color paint, GameObject explosion, bool bomb)
	{
		GameObject go = Build.Object(name, null);
		go.transform.localScale = Vector3.one * 0.45f;
		go.tag = "Paintball";
		go.layer = LayerMask.NameToLayer("Paintball");
		go.AddComponent<CircleCollider2D>().radius = 0.3f;
		go.AddComponent<Renderer>().sharedMaterial = new Material { name = name, color = paint };
		go.AddComponent<TrailRenderer>().enabled = false;
		Paintball ball = go.AddComponent<Paintball>();
		ball.color = color;
		ball.paintColor = paint;
		ball.explosionPrefab = explosion;
		ball.isBomb = bomb;
		Engine.MakePrefab(go);
		return go;
	}

	public static GameObject Explosion()
	{
		GameObject go = Build.Object("Explosion", null);
		go.AddComponent<ParticleSystem>();
		Engine.MakePrefab(go);
		return go;
	}

	/// <summary>
	/// The splat: its lasting mark goes on the background, its child plays the splash frames.
	/// </summary>
	public static GameObject Splat()
	{
		GameObject go = Build.Object("Splat", null);
		go.AddComponent<Renderer>();
		SplatterEffect splat = go.AddComponent<SplatterEffect>();
		splat.animationObj = Build.Object("Animation", go.transform);
		splat.animationObj.AddComponent<Renderer>();
		Engine.MakePrefab(go);
		return go;
	}

	public static GameObject ScoreGainedLabel()
	{
		GameObject go = Build.Label("Score Gained", null).gameObject;
		Engine.MakePrefab(go);
		return go;
	}

	/// <summary>
	/// Indexed by PaintColor: two round splats and a four-frame splash in each ball's colour.
	/// </summary>
	public static SplatterManager.SplatterInfo[] Splatters()
	{
		SplatterManager.SplatterInfo[] infos = new SplatterManager.SplatterInfo[Colors.Length];
		for (int i = 0; i < infos.Length; i++)
		{
			string name = Colors[i].ToString();
			Color color = PaintballLevelData.data.GetPaintColor(Colors[i]);
			Texture[] frames = new Texture[4];
			for (int f = 0; f < frames.Length; f++)
				frames[f] = Blob(name + " Splash " + (f + 1), color, 12, 2 + f);
			infos[i] = new SplatterManager.SplatterInfo
			{
				color = Colors[i],
				splatterAnimations = new[] { new SplatterManager.SplatterInfo.SplatterAnimation { animations = frames } },
				variations = new Texture[] { Blob(name + " Splat 1", color, 12, 5.5f), Blob(name + " Splat 2", color, 12, 4) }
			};
		}
		return infos;
	}

	static readonly PaintColor[] Colors = (PaintColor[])System.Enum.GetValues(typeof(PaintColor));

	/// <summary>
	/// A round blob of the colour, opaque inside the radius and fading over its last pixel.
	/// </summary>
	static Texture2D Blob(string name, Color color, int size, float radius)
	{
		Texture2D texture = Build.Texture(name, size, size);
		float centre = (size - 1) / 2f;
		for (int x = 0; x < size; x++)
			for (int y = 0; y < size; y++)
			{
				float distance = Mathf.Sqrt((x - centre) * (x - centre) + (y - centre) * (y - centre));
				texture.SetPixel(x, y, new Color(color.r, color.g, color.b, Mathf.Clamp01(radius - distance)));
			}
		return texture;
	}
}
