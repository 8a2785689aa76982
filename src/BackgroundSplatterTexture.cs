using UnityEngine;

/// <summary>
/// A texture laid over the background that keeps a lasting mark of every splat. The quad's
/// position is the centre of the area covered and its scale the area's size in world units.
/// </summary>
public class BackgroundSplatterTexture : MonoBehaviour {
	public static BackgroundSplatterTexture instance;

	public int pixelsPerUnit = 32;

	Texture2D marks;

	void Awake () {
		instance = this;
		marks = new Texture2D((int)(transform.localScale.x * pixelsPerUnit), (int)(transform.localScale.y * pixelsPerUnit));
		marks.SetPixels(new Color[marks.width * marks.height]);
		marks.Apply();
		renderer.material.mainTexture = marks;
	}

	/// <summary>
	/// One splat pixel covers one pixel of the marks, centred on the world position, and each is
	/// blended over what is there by its alpha.
	/// </summary>
	public void AddSplatter (Vector3 worldPosition, Texture texture) {
		Texture2D splat = (Texture2D)texture;
		Vector3 offset = worldPosition - transform.position;
		int left = (int)((offset.x / transform.localScale.x + 0.5f) * marks.width) - splat.width / 2;
		int bottom = (int)((offset.y / transform.localScale.y + 0.5f) * marks.height) - splat.height / 2;

		Color[] src = splat.GetPixels();
		Color[] dst = marks.GetPixels();
		for (int y = 0; y < splat.height; y++) {
			int ty = bottom + y;
			if (ty < 0 || ty >= marks.height) continue;
			for (int x = 0; x < splat.width; x++) {
				int tx = left + x;
				if (tx < 0 || tx >= marks.width) continue;
				Color s = src[y * splat.width + x];
				Color d = dst[ty * marks.width + tx];
				Color o = d * (1 - s.a) + s * s.a;
				o.a = s.a + d.a * (1 - s.a);
				dst[ty * marks.width + tx] = o;
			}
		}
		marks.SetPixels(dst);
		marks.Apply();
	}
}
