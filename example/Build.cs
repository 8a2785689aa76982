using UnityEngine;

/// <summary>
/// What the scene files would hold: objects, NGUI widgets and wired buttons, made in code.
/// </summary>
public static class Build
{
	public static GameObject Object(string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		if (!active)
			go.SetActive(false);
		return go;
	}

	public static GameObject Object(string name, Transform parent, Vector3 localPosition, bool active = true)
	{
		GameObject go = Object(name, parent, active);
		go.transform.localPosition = localPosition;
		return go;
	}

	public static T Add<T>(string name, Transform parent, bool active = true) where T : Component, new()
	{
		return Object(name, parent, active).AddComponent<T>();
	}

	public static UILabel Label(string name, Transform parent, string text = "", bool active = true)
	{
		UILabel label = Add<UILabel>(name, parent, active);
		label.text = text;
		return label;
	}

	public static UISprite Sprite(string name, Transform parent, string spriteName = "", bool active = true)
	{
		UISprite sprite = Add<UISprite>(name, parent, active);
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>
	/// A button with its click collider; call is what the inspector wires to On Click.
	/// </summary>
	public static UIButton Button(string name, Transform parent, EventDelegate.Callback call = null, bool active = true)
	{
		GameObject go = Object(name, parent, active);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UISprite>();
		UIButton button = go.AddComponent<UIButton>();
		if (call != null)
			button.onClick.Add(new EventDelegate(call));
		return button;
	}

	/// <summary>
	/// A clickable object with a script that answers OnClick itself.
	/// </summary>
	public static T Clickable<T>(string name, Transform parent, bool active = true) where T : Component, new()
	{
		GameObject go = Object(name, parent, active);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UISprite>();
		return go.AddComponent<T>();
	}

	public static UIToggle Toggle(string name, Transform parent, int group, EventDelegate.Callback onChange, bool startsActive)
	{
		GameObject go = Object(name, parent);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UISprite>();
		UIToggle toggle = go.AddComponent<UIToggle>();
		toggle.group = group;
		toggle.startsActive = startsActive;
		toggle.onChange.Add(new EventDelegate(onChange));
		return toggle;
	}

	public static Texture2D Texture(string name, int width = 1, int height = 1)
	{
		return new Texture2D(width, height) { name = name };
	}

	/// <summary>
	/// Every scene has one: an opaque panel that blocks touches until RemoveLoadScreen fades it.
	/// </summary>
	public static void TransitionPanel()
	{
		GameObject panel = Object("Transition Panel", null);
		panel.AddComponent<BoxCollider>();
		panel.AddComponent<UIPanel>();
		foreach (string word in new[] { "Filling", "Bubbles", "With", "Paint" })
			Label(word, panel.transform);
	}
}
