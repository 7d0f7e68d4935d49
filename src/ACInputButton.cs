using UnityEngine;

/// <summary>
/// Records NGUI press and click events for polling by GTInput.
/// </summary>
public class ACInputButton : MonoBehaviour
{
	private bool isClicked;
	private bool beingPressed;
	private Vector3 lastFoundMousePosition = Vector3.zero;

	public void Update()
	{
		// NGUI's lastHit follows the finger while it is down.
		if (this.beingPressed) this.SetTouchPosition(UICamera.lastHit.point);
	}

	/// <summary>
	/// Clears state so a press that was still active when the button was disabled does not stay
	/// stuck.
	/// </summary>
	public void OnEnable()
	{
		this.isClicked = false;
		this.beingPressed = false;
	}

	public Vector3 GetTouchPosition()
	{
		return new Vector3(this.lastFoundMousePosition.x, this.lastFoundMousePosition.y, this.transform.position.z);
	}

	public void SetTouchPosition(Vector3 touchPos)
	{
		this.lastFoundMousePosition = touchPos;
	}

	public void OnPress(bool isPressed)
	{
		this.beingPressed = isPressed;
		if (isPressed) this.SetTouchPosition(UICamera.lastHit.point);
		
		// isClicked is true if we're being released inside our collider, but is false in all other instances.
		this.isClicked = !isPressed && UICamera.lastHit.collider == this.collider;
	}

	public bool BeingPressed()
	{
		return this.beingPressed;
	}

	public bool WasClicked()
	{
		// Reading clears the click, so only the first caller each click sees true. IsClicked
		// behaves the same way.
		bool wasClicked = this.isClicked;
		this.isClicked = false;
		return wasClicked;
	}

	public void OnClick()
	{
		this.isClicked = true;
	}

	public bool IsClicked()
	{
		bool isClicked = this.isClicked;
		this.isClicked = false;
		return isClicked;
	}
}
