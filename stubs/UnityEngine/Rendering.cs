// Stand-in for the Unity engine's rendering types: Camera (orthographic), Renderer, Material,
// Texture, Texture2D, TextAsset, TrailRenderer, LineRenderer and ParticleSystem. Nothing is drawn;
// the values are kept so the game and the start can read them.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		public Material() { }

		/// <summary>
		/// Copies only the name, colour and main texture; Unity's copy constructor copies the
		/// shader and every property of the source.
		/// </summary>
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
				pixels[y * width + x] = color;
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		/// <summary>
		/// Does nothing here, since SetPixel and SetPixels already change the stored pixels; in
		/// Unity, Apply uploads those changes to the GPU, and reads before it are unaffected on
		/// screen.
		/// </summary>
		public void Apply() { }
	}

	public class TextAsset : Object
	{
		public TextAsset(byte[] bytes) { this.bytes = bytes; }

		public byte[] bytes { get; private set; }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}

	/// <summary>
	/// Reading material gives this renderer its own copy, as in Unity; sharedMaterial does not.
	/// </summary>
	public class Renderer : Component
	{
		Material shared;
		bool ownsMaterial;
		bool isEnabled = true;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }

		public Material sharedMaterial { get { return shared; } set { shared = value; ownsMaterial = false; } }

		public Material material
		{
			get
			{
				if (!ownsMaterial)
				{
					shared = shared == null ? new Material() : new Material(shared);
					ownsMaterial = true;
				}
				return shared;
			}
			set { sharedMaterial = value; }
		}

		internal override void Cloned() { ownsMaterial = false; }
	}

	public class TrailRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		List<Vector3> positions = new List<Vector3>();

		public int positionCount
		{
			get { return positions.Count; }
			set { positions = Enumerable.Range(0, value).Select(i => i < positions.Count ? positions[i] : Vector3.zero).ToList(); }
		}

		public void SetVertexCount(int count) { positionCount = count; }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
	}

	public class ParticleSystem : Component { }

	/// <summary>
	/// An orthographic camera looking down +z, its view as wide as the screen's aspect allows.
	/// </summary>
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;

		public float aspect { get { return Screen.width / (float)Screen.height; } }

		public static Camera main
		{
			get
			{
				return Engine.LiveObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / (2 * orthographicSize * aspect) + 0.5f, (w.y - p.y) / (2 * orthographicSize) + 0.5f, w.z - p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 v = WorldToViewportPoint(w);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}
}
