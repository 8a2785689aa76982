// Stand-in for the Unity engine's player services: Application, Time, PlayerPrefs, Resources,
// Debug, Input (keys, one touch, gyro, compass), Screen, SystemInfo and the yield instructions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;

		public bool allowSceneActivation = true;
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }
		public static bool isLoadingLevel { get { return Engine.loading || Engine.pendingLoad != null || Engine.pendingAsync != null; } }

		/// <summary>
		/// The scene changes at the end of this frame.
		/// </summary>
		public static void LoadLevel(string name) { Engine.pendingLoad = name; }

		/// <summary>
		/// The whole scene is built at the end of the current frame, or of the first frame after
		/// allowSceneActivation turns true; Unity loads it over several frames in the background.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.pendingAsync = new AsyncOperation { sceneName = name };
			return Engine.pendingAsync;
		}

		public static void OpenURL(string url) { Engine.Print("Open URL: " + url); }

		public static void Quit()
		{
			Engine.Print("Application quit");
			PlayerPrefs.Save();
			Engine.QuitRequested = true;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static int frameCount { get; private set; }
		static float levelLoadTime;

		internal static void Advance()
		{
			frameCount++;
			// Every frame lasts exactly FrameTime, so realtimeSinceStartup counts frames too;
			// Unity measures the real time each frame took and reads realtimeSinceStartup from the
			// clock.
			unscaledDeltaTime = Engine.FrameTime;
			unscaledTime += unscaledDeltaTime;
			deltaTime = Engine.FrameTime * timeScale;
			time += deltaTime;
		}

		internal static void LevelLoaded() { levelLoadTime = time; }

		internal static void Reset()
		{
			timeScale = 1;
			time = deltaTime = unscaledTime = unscaledDeltaTime = levelLoadTime = 0;
			frameCount = 0;
		}
	}

	/// <summary>
	/// Ints and floats are kept apart, as on the device: reading a key of another kind
	/// gives the default.
	/// </summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
		}

		static Store store = new Store();
		static string path;

		internal static void Open(string file)
		{
			path = file;
			store = file != null && File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return store.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Clear(key); store.ints[key] = value; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { float v; return store.floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetFloat(string key, float value) { Clear(key); store.floats[key] = value; }

		static void Clear(string key)
		{
			store.ints.Remove(key);
			store.floats.Remove(key);
		}

		public static void Save()
		{
			// With no file given to Engine.Reset, values last only for the run; Unity writes them
			// to the device's storage.
			if (path != null)
				File.WriteAllText(path, JsonSerializer.Serialize(store));
		}
	}

	public static class Resources
	{
		/// <summary>
		/// The Resources folder copied beside the build.
		/// </summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path)
		{
			string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? string.Empty);
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir))
				return null;
			string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
			if (file == null)
				return null;
			byte[] bytes = File.ReadAllBytes(file);
			string ext = Path.GetExtension(file).ToLowerInvariant();
			if (ext == ".png" || ext == ".jpg")
			{
				// A JPEG, or a PNG shorter than its header, comes back 1 by 1 pixel, where Unity
				// gives the image's real size; a PNG's size is read from the big-endian width and
				// height of its IHDR header.
				bool png = ext == ".png" && bytes.Length >= 24;
				int width = png ? (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19] : 1;
				int height = png ? (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23] : 1;
				return new Texture2D(width, height) { name = name };
			}
			return new TextAsset(bytes) { name = name };
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.Print("Error: " + message); }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed here and open to writes; Unity reports the real screen and makes its
		/// size read-only.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
	}

	public static class SystemInfo
	{
		public static bool supportsGyroscope { get { return true; } }
		public static bool supportsAccelerometer { get { return true; } }
	}

	public class Gyroscope
	{
		public bool enabled;
		public Quaternion attitude { get; internal set; } = Quaternion.identity;
	}

	public class Compass
	{
		public bool enabled;
		public float magneticHeading { get; internal set; }
	}

	/// <summary>
	/// One finger, read as mouse button 0. Each queued touch or key change lands on a frame of its
	/// own, so a press and a release are never seen in the same frame.
	/// </summary>
	public static class Input
	{
		static readonly Queue<Action> events = new Queue<Action>();
		static readonly Dictionary<KeyCode, int> keyDown = new Dictionary<KeyCode, int>();
		static readonly Dictionary<KeyCode, int> keyUp = new Dictionary<KeyCode, int>();
		static bool buttonHeld;
		static int buttonDownFrame = -1, buttonUpFrame = -1;

		public static Vector3 mousePosition { get; private set; }
		public static Gyroscope gyro { get; private set; } = new Gyroscope();
		public static Compass compass { get; private set; } = new Compass();
		public static Vector3 acceleration { get; private set; } = new Vector3(0, 0, -1);

		public static bool GetKeyDown(KeyCode key) { int f; return keyDown.TryGetValue(key, out f) && f == Time.frameCount; }
		public static bool GetKeyUp(KeyCode key) { int f; return keyUp.TryGetValue(key, out f) && f == Time.frameCount; }
		public static bool GetMouseButton(int button) { return button == 0 && buttonHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && buttonDownFrame == Time.frameCount; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && buttonUpFrame == Time.frameCount; }

		internal static void Reset()
		{
			events.Clear();
			keyDown.Clear();
			keyUp.Clear();
			buttonHeld = false;
			buttonDownFrame = buttonUpFrame = -1;
			mousePosition = Vector3.zero;
			gyro = new Gyroscope();
			compass = new Compass();
			acceleration = new Vector3(0, 0, -1);
		}

		internal static void BeginFrame()
		{
			if (events.Count > 0)
				events.Dequeue()();
		}

		internal static void Touch(float x, float y, bool? down)
		{
			events.Enqueue(() =>
			{
				mousePosition = new Vector3(x, y, 0);
				if (down == true)
				{
					buttonHeld = true;
					buttonDownFrame = Time.frameCount;
				}
				else if (down == false)
				{
					buttonHeld = false;
					buttonUpFrame = Time.frameCount;
				}
			});
		}

		internal static void Key(KeyCode key)
		{
			events.Enqueue(() => keyDown[key] = Time.frameCount);
			events.Enqueue(() => keyUp[key] = Time.frameCount);
		}

		internal static void Tilt(float x, float y, float z)
		{
			Quaternion attitude = Quaternion.Euler(x, y, z);
			gyro.attitude = attitude;
			acceleration = Quaternion.Inverse(attitude) * new Vector3(0, 0, -1);
			compass.magneticHeading = Mathf.Repeat(y, 360);
		}
	}
}
