/*
 * Turns touch buttons, keys and the accelerometer into per-frame driving input, which other code
 * polls through the Get methods. Update first records resting positions. It then calls UpdateInput
 * to rebuild the flags from the ACInputButton states, eases the vertical value toward a target,
 * and reads steering. The gas slider is dragged vertically to brake or hold throttle, and once
 * released it settles at its rest or a raised spot. The camera button is dragged in four
 * directions to pick a view. Several getters clear their flag when read, so only one caller sees
 * each event.
 */
using UnityEngine;

public class GTInput : MonoBehaviour
{
	// Shakey values.
	public float shakeMag = 1.5f;
	
	public ACInputButton sliderButton;
	
	public ACInputButton cameraButton;
	
	public ACInputButton pauseButton;

	public ACInputButton attackButton;
	
	public ACInputButton nitroButton;
	
	public ACInputButton unleashButton;
	
	public UISprite stuntImage;
	
	public UISprite brakeImage;
	
	public GameObject sliderFlare;
	
	public GameObject sliderBackGreen;
	
	public GameObject sliderBackYellow;
	
	public GameObject sliderBackRed;
	
	public string[] stuntSprites;
	
	/// <summary>
	/// vert is the current vertical input. With the slider it eases from lastVert toward nextVert,
	/// which is -1, 0 or 1, as vertStep runs from 0 to 1.
	/// </summary>
	private float vert;
	
	private float hori;
	
	private float initialSliderColliderWidth;
	
	private float lastVert;
	
	private float nextVert;
	
	private float vertStep;
	
	private bool gas;
	
	private bool previousGas;
	
	private bool previousCinema;
	
	private bool previousNitro;
	
	private bool sliderIsUp;
	
	private bool brake;
	
	private bool nitro;
	
	private bool nitroClick;
	
	private bool cinema;
	
	private bool rearView;
	
	private bool pause;
	
	private bool attack;
	
	private bool attackLeft;
	
	private bool attackRight;
	
	private bool weaponUnleashed;
	
	private bool stunt;
	
	private int cinemaValue;
	
	private Vector3 initialStuntImageOffset = Vector3.zero;
	
	private Vector3 initialCameraImageOffset = Vector3.zero;
	
	/// <summary>
	/// This is the vertical gap between the slider and the finger at touch-down, kept so the slider
	/// does not jump to the finger.
	/// </summary>
	private float touchOffset;
	
	private Vector3 cameraTouchOffset;

	private Vector3 acc = Vector3.zero;

	private float sliderBeingHeldTimer;

	public float accelSensitivity = 1f;
	
	public float accelMaximum = 1f;

	/// <summary>
	/// Offset below rest, in world units, past which the slider brakes. The slider can be dragged
	/// down to twice this offset.
	/// </summary>
	public float brakeSlideThreshold = -0.12f;
	
	public float stuntSlideThreshold = 0.25f;
	
	/// <summary>
	/// The slider's top limit is the absolute world y of maxSlideUp minus 0.5, not an offset from
	/// rest.
	/// </summary>
	public float maxSlideUp = 0.4f;
	
	private float stretchX;
	
	private float stretchY;
	
	public bool autoGas = true;

	/// <summary>
	/// Seconds taken by vert to finish easing to a new target.
	/// </summary>
	public float smoothTime = 0.2f;

	// Adding Slider-Slide
	private bool sliderIsHigh;
	public bool useAccelerometer = true;

	/// <summary>
	/// Set 100 local units above rest. A released slider that is nearer this spot than rest settles
	/// here and keeps sliderIsHigh on.
	/// </summary>
	private Vector3 upperRestingLocalPosition;
	private Vector3 sliderPositionAtTouch;
	/// <summary>
	/// Becomes true once the slider moves more than 0.05 from where it was touched. A release
	/// without sliding counts as a tap and raises stunt.
	/// </summary>
	private bool sliderHasSlid = false;

	private Vector3 initialCameraPosition = Vector3.zero;
	
	private Vector3 initialCameraLocalPosition = Vector3.zero;
	
	private Vector3 initialGasPosition = Vector3.zero;
	
	private Vector3 initialGasLocalPosition = Vector3.zero;

	public float TurboHoldDelay = 1f;

	/// <summary>
	/// How far the camera button can move from rest on each axis.
	/// </summary>
	private float cameraStretch = 0.125f;
	
	/// <summary>
	/// A drag shorter than this on both axes picks no direction, and a click with such a drag
	/// resets the view to 0.
	/// </summary>
	private float minimumStretch = 0.05f;
	
	// Our initialization function
	public void Start()
	{
		this.initialCameraLocalPosition = this.cameraButton.transform.localPosition;
		// The slider collider's width is kept so that later resizes change only its height.
		this.initialSliderColliderWidth = this.sliderButton.transform.GetComponent<BoxCollider>().size.x;
		if (Constant.isMultiplayer)
		{
			this.pauseButton.gameObject.SetActive(false);
		}
	}
	
	private bool sliderIsNeutral = true;
	
	public void Update()
	{
		// A zero camera position means the positions are not recorded yet, so they are taken on
		// the first Update.
		if (this.initialCameraPosition == Vector3.zero)
		{
			this.initialCameraPosition = this.cameraButton.transform.position;
			this.initialGasPosition = this.sliderButton.transform.position;
			this.initialGasLocalPosition = this.sliderButton.transform.localPosition;
			this.upperRestingLocalPosition = new Vector3(this.initialGasLocalPosition.x, this.initialGasLocalPosition.y + 100f, this.initialGasLocalPosition.z);
		}
		// UpdateInput must run first, because brake and sliderIsHigh feed nextVert below.
		this.UpdateInput();
		float currentNextVert = this.nextVert;
		// A nonzero Vertical axis overrides the slider and sets vert directly, with no easing.
		if (Mathf.Abs(Input.GetAxis("Vertical")) != 0f)
		{
			this.vert = Input.GetAxis("Vertical");
		}
		else
		{
			this.nextVert = 0f;
			if (this.brake)
			{
				this.nextVert -= 1f;
			}
			else
			{
				if (this.sliderIsHigh)
				{
					this.nextVert += 1f;
				}
				this.nextVert += Input.GetAxis("Vertical");
			}
			if (this.nextVert != currentNextVert)
			{
				// On a new target the blend restarts from the current value, so a change eases in
				// over smoothTime.
				this.lastVert = this.vert;
				this.vertStep = 0f;
			}
			// Example: if the target changes from 0 to 1 with smoothTime 0.2, vertStep is 0.5
			// after 0.1 seconds, giving vert 0.5, and vert reaches 1 at 0.2 seconds.
			this.vert = Mathf.SmoothStep(this.lastVert, this.nextVert, this.vertStep);
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			// Example with the defaults: a tilt of 0.3 gives 0.3, and a tilt of 1.4 is clamped to
			// 1.
			this.hori = Mathf.Clamp(this.acc.x * this.accelSensitivity, -1f * this.accelMaximum, this.accelMaximum);
		}
		else
		{
			this.hori = Input.GetAxis("Horizontal");
		}
		// vertStep is advanced after use, so on the first frame of a new target vert still equals
		// lastVert.
		if (this.vertStep < 1f)
		{
			this.vertStep = Mathf.Min(this.vertStep + Time.deltaTime / this.smoothTime, 1f);
		}
	}
	
	/// <summary>
	/// Saves last frame's gas, nitro and cinema values, which the Down/Up getters and the collider
	/// resizing compare against. It then clears the per-frame flags, so a flag no getter read that
	/// frame is lost. Pause is not cleared here.
	/// </summary>
	public void UpdateInput()
	{
		this.previousGas = this.gas;
		this.previousNitro = this.nitro;
		this.previousCinema = this.cinema;
		this.stunt = false;
		this.brake = false;
		this.cinema = false;
		this.rearView = false;
		this.nitroClick = false;
		this.nitro = false;
		this.attack = false;
		this.attackLeft = false;
		this.attackRight = false;
		this.weaponUnleashed = false;
		if (this.cameraButton.BeingPressed())
		{
			Vector3 touchLocation = this.cameraButton.GetTouchPosition();
			if (!this.previousCinema)
			{
				// On the first pressed frame the collider grows to 550 by 550, so the finger stays
				// on the button while dragging. Release shrinks it back to 241 by 248.
				this.cameraButton.transform.GetComponent<BoxCollider>().size = new Vector3(550f, 550f, 1f);
				this.cameraTouchOffset = this.cameraButton.transform.position - touchLocation;
			}
			this.cinema = true;
			// Each axis is clamped to within cameraStretch of rest. Example: with rest x at 1.0, a
			// finger-plus-offset at 1.3 gives x 1.125.
			this.cameraButton.transform.position = new Vector3(Mathf.Min(this.initialCameraPosition.x + this.cameraStretch, Mathf.Max(touchLocation.x + this.cameraTouchOffset.x, this.initialCameraPosition.x - this.cameraStretch)), Mathf.Min(this.initialCameraPosition.y + this.cameraStretch, Mathf.Max(touchLocation.y + this.cameraTouchOffset.y, this.initialCameraPosition.y - this.cameraStretch)), this.initialCameraPosition.z);
			this.stretchX = this.cameraButton.transform.position.x - this.initialCameraPosition.x;
			this.stretchY = this.cameraButton.transform.position.y - this.initialCameraPosition.y;
			// The axis with the larger stretch wins, and its stretch must exceed minimumStretch:
			// up gives 1, down 2, left 3, right 4, anything else 0. Example: a stretch of (0.03,
			// 0.1) gives 1.
			if (this.stretchY > this.minimumStretch && this.stretchY > Mathf.Abs(this.stretchX))
			{
				this.cinemaValue = 1;
			}
			else if (this.stretchY < this.minimumStretch * -1f && this.stretchY * -1f > Mathf.Abs(this.stretchX))
			{
				this.cinemaValue = 2;
			}
			else if (this.stretchX < this.minimumStretch * -1f && this.stretchX * -1f > Mathf.Abs(this.stretchY))
			{
				this.cinemaValue = 3;
			}
			else if (this.stretchX > this.minimumStretch && this.stretchX > Mathf.Abs(this.stretchY))
			{
				this.cinemaValue = 4;
			}
			else
			{
				this.cinemaValue = 0;
			}
		}
		else
		{
			this.cinema = false;
			// The down view (2) lasts only while the button is held; the other views stay after
			// release.
			if (this.cinemaValue == 2)
			{
				this.cinemaValue = 0;
			}
			if (this.previousCinema)
			{
				this.cameraButton.transform.GetComponent<BoxCollider>().size = new Vector3(241f, 248f, 1f);
			}
			this.cameraButton.transform.localPosition = Vector3.Lerp(this.cameraButton.transform.localPosition, this.initialCameraLocalPosition, Time.deltaTime * 2.5f);
		}
		// WasClicked consumes the button's click flag. The stretch values tested here come from
		// the last pressed frame.
		if (this.cameraButton.WasClicked() && Mathf.Abs(this.stretchX) < this.minimumStretch && Mathf.Abs(this.stretchY) < this.minimumStretch)
		{
			this.cinemaValue = 0;
		}
		if (Input.GetKeyDown("z"))
		{
			stunt = true;
		}
		
		if (this.sliderButton.BeingPressed())
		{
			Vector3 touchLocation = this.sliderButton.GetTouchPosition();
			if (!this.previousGas)
			{
				// The first pressed frame makes the collider 800 tall, so the finger stays on it
				// while dragging.
				this.sliderButton.transform.GetComponent<BoxCollider>().size = new Vector3(this.initialSliderColliderWidth, 800f, 1f);
				this.touchOffset = this.sliderButton.transform.position.y - touchLocation.y;
				this.sliderPositionAtTouch = sliderButton.transform.position;
				this.sliderHasSlid = false;
			}
			else
			{
				Debug.Log("SLIDER HAS SLIDDDDDD " + Vector3.Distance(this.sliderPositionAtTouch, this.sliderButton.transform.position));
				if (Vector3.Distance(this.sliderPositionAtTouch, this.sliderButton.transform.position) > 0.05)
				{
					this.sliderHasSlid = true;
				}
			}
			this.gas = true;
			// The y position is clamped between the brake limit, rest plus twice
			// brakeSlideThreshold, and maxSlideUp minus 0.5. With the default of -0.12 that lower
			// limit is rest - 0.24.
			Vector3 sliderPosition = new Vector3(this.initialGasPosition.x, Mathf.Min(this.maxSlideUp - 0.5f, Mathf.Max(touchLocation.y + this.touchOffset, this.initialGasPosition.y + this.brakeSlideThreshold * 2f)), this.sliderButton.transform.position.z);
			// A touch at x or y exactly 0 leaves the slider where it is, but the checks below
			// still use the computed position.
			if (touchLocation.x != 0f && touchLocation.y != 0f)
			{
				this.sliderButton.transform.position = sliderPosition;
			}
			// Example with rest y at 0 and the defaults: y -0.2 brakes, y 0.3 sets sliderIsUp, and
			// y 0.1 is neutral.
			if (sliderPosition.y < (this.initialGasPosition.y + this.brakeSlideThreshold))
			{
				sliderIsNeutral = false;
				sliderBeingHeldTimer = 0f;
				this.brake = true;
				Debug.Log("BRAKING " + sliderPosition.y + " < " + (initialGasPosition.y + brakeSlideThreshold));
				this.sliderIsUp = false;
			}
			else if (sliderPosition.y > initialGasPosition.y + this.stuntSlideThreshold)
			{
				sliderIsNeutral = false;
				this.sliderIsUp = true;
			}
			else
			{
				this.sliderIsUp = false;
				sliderIsNeutral = true;
				this.brake = false;
			}
		}
		else
		{
			this.brake = false;
			this.gas = false;
			if (this.previousGas)
			{
				// A release without sliding counts as a tap and fires a stunt.
				if (!this.sliderHasSlid)
				{
					this.stunt = true;
				}
				
				if (this.sliderButton.transform.position.y > this.initialGasPosition.y + this.stuntSlideThreshold)
				{
					sliderIsNeutral = true;
				}
				
				if (this.sliderButton.transform.position.y < this.initialGasPosition.y + brakeSlideThreshold)
				{
					sliderIsNeutral = true;
				}
				
				this.sliderButton.transform.GetComponent<BoxCollider>().size = new Vector3(this.initialSliderColliderWidth, 248f, 1f);
			}
			// The released slider moves toward whichever rest spot is nearer, covering four times
			// deltaTime of the distance each frame.
			if (Vector3.Distance(this.sliderButton.transform.localPosition, this.upperRestingLocalPosition) < Vector3.Distance(this.sliderButton.transform.localPosition, this.initialGasLocalPosition))
			{
				this.sliderButton.transform.localPosition = Vector3.Lerp(this.sliderButton.transform.localPosition, this.upperRestingLocalPosition, Time.deltaTime * 4f);
			}
			else
			{
				this.sliderButton.transform.localPosition = Vector3.Lerp(this.sliderButton.transform.localPosition, this.initialGasLocalPosition, Time.deltaTime * 4f);
			}
		}
		// Checked every frame, pressed or not. Red shows only while braking, and braking can only
		// happen while the slider is pressed.
		if (Vector3.Distance(this.sliderButton.transform.localPosition, this.upperRestingLocalPosition) < Vector3.Distance(this.sliderButton.transform.localPosition, this.initialGasLocalPosition))
		{
			this.sliderIsHigh = true;
			this.sliderBackGreen.SetActive(true);
			this.sliderBackYellow.SetActive(false);
			this.sliderBackRed.SetActive(false);
			this.sliderFlare.renderer.material.SetColor("_TintColor", Color.green);
		}
		else
		{
			this.sliderIsHigh = false;
			if (this.brake)
			{
				this.sliderBackGreen.SetActive(false);
				this.sliderBackYellow.SetActive(false);
				this.sliderBackRed.SetActive(true);
				this.sliderFlare.renderer.material.SetColor("_TintColor", Color.red);
			}
			else
			{
				this.sliderBackGreen.SetActive(false);
				this.sliderBackYellow.SetActive(true);
				this.sliderBackRed.SetActive(false);
				this.sliderFlare.renderer.material.SetColor("_TintColor", Color.yellow);
			}
		}
		if (this.cameraButton.BeingPressed())
		{
			this.rearView = true;
		}
		// pause stays set until GetPause reads it.
		if (this.pauseButton.WasClicked())
		{
			Debug.Log("PAUSE BUTTON WAS CLICKED");
			this.pause = true;
		}

		if(this.attackButton.WasClicked())
		{
			this.attack = true;
		}

		// Weapon unleash!
		if (this.unleashButton.gameObject.activeInHierarchy)
		{
			// The unleash button and the v key count only while the button is visible. The state
			// is held, not consumed when read.
			if (this.unleashButton.BeingPressed() || Input.GetKey("v"))
			{
				this.weaponUnleashed = true;
			}
		}
		if (this.nitroButton.WasClicked() || Input.GetKeyDown("c"))
		{
			this.nitro = true;
		}
		// Moves 75% of the way to the newest accelerometer reading each frame. Steering and
		// GetTilt use this smoothed value.
		this.acc = Vector3.Lerp(this.acc, Input.acceleration, 0.75f);
	}
	
	/// <summary>
	/// The bounds are strict, so a point exactly on an edge counts as outside.
	/// </summary>
	public bool IsWithinRect(Vector2 pos, Rect rec)
	{
		return pos.x > rec.xMin && pos.x < rec.xMax && pos.y > rec.yMin && pos.y < rec.yMax;
	}
	
	public float GetTilt()
	{
		return Mathf.Clamp(this.acc.y, -1f, 1f);
	}
	
	public float GetHorizontal()
	{
		return this.hori;
	}
	
	public float GetVertical()
	{
		return this.vert;
	}
	
	/// <summary>
	/// Reading the stunt flag clears it, so only the first caller each frame sees it.
	/// </summary>
	public bool GetStunt()
	{
		if (this.stunt)
		{
			this.stunt = false;
			return true;
		}
		return false;
	}
	
	public void SetStuntImage(int i)
	{
		if (i < 0 || i > this.stuntSprites.Length - 1)
		{
			return;
		}
	}
	
	public void EnableStuntImage(bool e)
	{
		this.stuntImage.enabled = e;
	}
	
	public void EnableBrakeImage(bool e)
	{
		this.brakeImage.enabled = e;
	}
	
	public bool GetGas()
	{
		return this.gas;
	}
	
	/// <summary>
	/// True only on the frame the slider is first pressed, comparing against the value saved by
	/// UpdateInput.
	/// </summary>
	public bool GetGasDown()
	{
		return !this.previousGas && this.gas;
	}
	
	public bool GetGasUp()
	{
		return this.previousGas && !this.gas;
	}
	
	public int GetCinema()
	{
		return this.cinemaValue;
	}
	
	public bool GetRecover()
	{
		return true;
	}
	
	/// <summary>
	/// Holding the Nitro button returns true on every call. A tap or a c press returns true once
	/// and then clears the flag, which changes what GetNitroDown and GetNitroUp report later in the
	/// same frame.
	/// </summary>
	public bool GetNitro()
	{
		if (Input.GetButton("Nitro"))
		{
			return true;
		}
		if (this.nitro)
		{
			this.nitro = false;
			return true;
		}
		return false;
	}
	
	public bool GetNitroDown()
	{
		if (Input.GetButtonDown("Nitro"))
		{
			return true;
		}
		return this.nitro && !this.previousNitro;
	}
	
	public bool GetNitroUp()
	{
		if (Input.GetButtonUp("Nitro"))
		{
			return true;
		}
		return !this.nitro && this.previousNitro;
	}

	public bool GetNitroTap()
	{
		return this.nitroClick;
	}

	/// <summary>
	/// Reading the attack flag clears it, so each tap is reported once.
	/// </summary>
	public bool GetAttack()
	{
		if (this.attack)
		{
			this.attack = false;
			return true;
		}
		return false;
	}

	public bool GetAttackLeft()
	{
		return this.attackLeft;
	}
	
	public bool GetAttackRight()
	{
		return this.attackRight;
	}

	public bool GetWeaponUnleash()
	{
		return this.weaponUnleashed;
	}
	
	public void EnableUnleashTex(bool enable)
	{
		this.unleashButton.gameObject.SetActive(enable);
	}
	
	public void EnableNitroTex(bool enable)
	{
		this.nitroButton.gameObject.SetActive(enable);
	}
	
	public void EnableAttack(bool enable)
	{
		this.attackButton.gameObject.SetActive(enable);
	}
	
	/// <summary>
	/// Returns true on release of the Pause key, or once for each click of the pause button.
	/// </summary>
	public bool GetPause()
	{
		if (Input.GetButtonUp("Pause"))
		{
			return true;
		}
		if(this.pause)
		{
			this.pause = false;
			return true;
		}
		return this.pause;
	}
}
