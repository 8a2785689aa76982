// Stand-in for the NGUI interface plug-in: widgets keep their values (nothing is drawn), buttons
// and toggles answer the clicks UICamera gives them and run their wired calls.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback call;

	public EventDelegate(Callback call) { this.call = call; }

	public void Execute() { call(); }

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray())
			d.Execute();
	}
}

public class UIWidget : MonoBehaviour
{
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public AspectRatioSource keepAspectRatio;

	public float alpha { get { return color.a; } set { color.a = value; } }

	// Nothing is drawn, so the sizes stay as they are.
	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = "";
	public Color effectColor = Color.black;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1;
}

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	State current;

	public State state { get { return current; } }

	public void SetState(State state, bool instant) { current = state; }
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled
	{
		get { return enabled && collider != null && collider.enabled; }
		set
		{
			if (isEnabled == value || collider == null)
				return;
			collider.enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	void OnClick()
	{
		if (isEnabled)
			EventDelegate.Execute(onClick);
	}
}

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> list = new List<UIToggle>();

	public static UIToggle current;

	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool isActive;
	bool started;

	/// <summary>
	/// Before Start only the starting value is set; after it a change is reported through onChange.
	/// </summary>
	public bool value { get { return started ? isActive : startsActive; } set { Set(value); } }

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	void Start()
	{
		started = true;
		isActive = !startsActive;
		Set(startsActive);
	}

	void OnClick()
	{
		if (enabled)
			value = !value;
	}

	void Set(bool state)
	{
		if (!started)
		{
			startsActive = state;
			return;
		}
		if (isActive == state)
			return;
		if (group != 0 && state)
			foreach (UIToggle other in list.ToArray())
				if (other != this && other != null && other.group == group)
					other.Set(false);
		isActive = state;
		UIToggle previous = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = previous;
	}
}

public static class UICamera
{
	/// <summary>
	/// A click reaches an object only while it is active and its collider is there and enabled.
	/// </summary>
	public static bool IsClickable(GameObject go)
	{
		return go.activeInHierarchy && go.collider != null && go.collider.enabled;
	}

	public static bool Click(GameObject go)
	{
		if (!IsClickable(go))
			return false;
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}
}
