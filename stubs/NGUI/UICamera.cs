// Stand-in for NGUI's UICamera (event system). This is a stand-in, not NGUI: there is no raycasting from the
// pointer; the host says which object is pressed or clicked, and the events go to it as NGUI sends them:
// go.SendMessage("OnPress", bool) and go.SendMessage("OnClick"), with lastHit naming the object's collider.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// The last thing the pointer hit (NGUI: the result of the last raycast).
	public static RaycastHit lastHit;

	/// Host-only: a full click on go (press, release on it, click), as a tap on it does in NGUI.
	/// Does nothing (with a warning) when go is inactive or has no enabled collider, since NGUI's raycast can't hit it.
	public static void Click(GameObject go)
	{
		if (!Hit(go)) return;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	/// Host-only: press (true) or release (false) on go, with the pointer over go; no click is sent.
	public static void Press(GameObject go, bool pressed)
	{
		if (!Hit(go)) return;
		go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
	}

	/// Host-only: clears lastHit.
	public static void ResetStandIn() { lastHit = new RaycastHit(); }

	static bool Hit(GameObject go)
	{
		if (go == null || !go.activeInHierarchy || go.collider == null || !go.collider.enabled)
		{
			Debug.LogWarning("UICamera stand-in: can't press or click " + (go == null ? "a missing object" : go.name + ": inactive or no enabled collider"));
			return false;
		}
		lastHit = new RaycastHit();
		lastHit.m_collider = go.collider;
		lastHit.point = go.transform.position;
		return true;
	}
}
