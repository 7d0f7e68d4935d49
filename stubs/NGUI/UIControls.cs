// Stand-in for NGUI's controls (UISlider, UIPopupList, UIInput, UIAnchor). This is a stand-in, not NGUI: nothing is
// drawn or laid out; each control holds the value the game or the host sets.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	/// Slider position, clamped to 0..1 as NGUI does (NGUI starts a slider full).
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIPopupList : MonoBehaviour
{
	/// The choices the popup offers.
	public List<string> items = new List<string>();

	/// The chosen item (nothing is notified: no script listens for the change).
	public string value { get; set; }
}

public class UIInput : MonoBehaviour
{
	string mValue = "";

	/// The typed text; the host sets it to stand for the player typing.
	public string value { get { return mValue; } set { mValue = value ?? ""; } }
}

/// Keeps a widget at a screen side in NGUI; here only a marker component (no layout is done).
public class UIAnchor : MonoBehaviour
{
}
