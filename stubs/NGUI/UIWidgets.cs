// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture). This is a stand-in, not NGUI: nothing is
// drawn; each widget only holds the state the game sets (text, colour, texture) so the host can read it.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	Color mColor = Color.white;

	/// Tint of the widget (NGUI's default is white).
	public Color color { get { return mColor; } set { mColor = value; } }
}

public class UILabel : UIWidget
{
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget
{
}

public class UITexture : UIWidget
{
	public Texture mainTexture { get; set; }
}
