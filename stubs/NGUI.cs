// Stand-in for the NGUI widgets (Asset Store code): labels, sprites, tweens, the UI root and the UI
// camera's selection. Nothing is drawn; each keeps what the scripts set, and a tween eases its factor.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;
}

public class UISprite : MonoBehaviour
{
	public Color color = Color.white;
	public string spriteName = string.Empty;
	public int width = 100;
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

/// <summary>A tween: it keeps the way it plays; nothing is drawn here, so it keeps no progress.</summary>
public class UITweener : MonoBehaviour
{
	public int tweenGroup;
	public bool forward = true;

	public void Play(bool forward)
	{
		this.forward = forward;
		enabled = true;
	}

	public void Reset() { }
}

public static class UICamera
{
	static GameObject selected;

	/// <summary>A change tells the old object OnSelect(false), then the new one OnSelect(true).</summary>
	public static GameObject selectedObject
	{
		get { return selected; }
		set
		{
			if (selected == value) return;
			if (selected) Notify(selected, "OnSelect", false);
			selected = value;
			if (selected) Notify(selected, "OnSelect", true);
		}
	}

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (NGUITools.GetActive(go)) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Host part: a touch on a widget, as the UI camera reports it: OnPress, and a press selects.</summary>
	public static void Press(GameObject go, bool pressed)
	{
		Notify(go, "OnPress", pressed);
		if (pressed) selectedObject = go;
	}
}

public static class NGUITools
{
	public static bool GetActive(GameObject go) { return go && go.activeInHierarchy; }
}
