/*
 * Collects driving input every physics step from on-screen ACInputButton controls, desktop axes
 * and buttons, and the device accelerometer, and exposes it through getters. FixedUpdate calls
 * UpdateInput first, which clears and re-reads every flag, then eases the throttle and brake state
 * into a vertical value. Edge getters such as GetTrickDown and GetCameraDown compare the last two
 * UpdateInput reads, so each stays true for one physics step. Several getters also poll Unity's
 * Input when called and OR that with the stored flag.
 */
using UnityEngine;

public class ACInput : MonoBehaviour
{
	public 	ACInputButton	gasButton;
	public 	ACInputButton	brakeButton;
	public 	ACInputButton	attackButton;
	public 	ACInputButton	trickButton;
	public 	ACInputButton	nitroButton;
	public 	ACInputButton	pauseButton;
	public 	ACInputButton	cameraButton;
	public ACInputButton reverseCameraButton;

	private float 			vert;
	private float 			hori;
	private float			lastVert;
	private float 			nextVert;
	private float			vertStep;
	private bool			throttle;
	private bool			brake;
	private bool			attack;
	private bool			attackLeft;
	private bool			attackRight;
	private bool			trick;
	private bool			lastTrick;
	private bool			nitro;
	private bool			pause;
	private bool			cameraPosition;
	private bool			previousCameraPosition;
	private bool 			reverseCameraPosition;

	public float 			shakeMag = 1.5f;
	private Vector3 		acc = Vector3.zero;
	public float 			smoothTime = 0.2f;
	public bool 			useAccelerometer = true;

	public void Start()
	{
		// The nitro button stays hidden until EnableNitroTex(true) is called.
		nitroButton.gameObject.SetActive(false);
	}

	public void FixedUpdate()
	{
		UpdateInput();
		
		// Remember the previous target so a change of pedal state restarts the ease from the
		// current value.
		float last = nextVert;
		// A non-zero keyboard or joystick axis sets vert directly and leaves the eased target
		// untouched.
		if ( Mathf.Abs(Input.GetAxis("Vertical")) != 0)
		{
			vert = Input.GetAxis("Vertical");
		}

		else
		{
			nextVert = 0;
			// UpdateInput sets throttle whenever the brake button is not held, so the target is
			// +1, or -1 while braking.
			if (throttle)
				nextVert++;
			if (brake)
				nextVert--;
			
			if (nextVert != last)
			{
				// lastVert takes the current value, so after a change the ease runs from there to
				// the new target.
				lastVert = vert;
				vertStep = 0.0f;
			}
			
			vert = Mathf.SmoothStep(lastVert, nextVert, vertStep);
		}

		// On iPhone and Android, steering uses the smoothed accelerometer x, clamped to -1..1,
		// instead of the Horizontal axis.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			hori = Mathf.Clamp(acc.x, -1, 1);
		else
			hori = Input.GetAxis("Horizontal");
		
		// vertStep runs from 0 to 1 over smoothTime seconds: with the default 0.2 and a 0.02 s
		// physics step, that takes ten steps. It grows after SmoothStep is evaluated, so the first
		// step after a change still yields lastVert.
		if (vertStep < 1.0f)
			vertStep = Mathf.Min(vertStep + Time.deltaTime / smoothTime, 1.0f);
	}

	public void UpdateInput()
	{
	    lastTrick = trick;
		throttle = false;
		brake = false;
		attack = false;
		trick = false;
		nitro = false;
		// Previous values are saved before the reset so the Up and Down getters can compare two
		// consecutive reads.
		previousCameraPosition = cameraPosition;
		cameraPosition = false;
		reverseCameraPosition = false;
		pause = false;
		
		if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
		{
			// On desktop, the Trick and CamPos buttons seed these flags, and the on-screen buttons
			// below can only add to them.
			trick = Input.GetButton("Trick");
			cameraPosition = Input.GetButtonDown("CamPos");
		}

		if (brakeButton.BeingPressed())
			brake = true;
		else
			throttle = true;

		if (attackButton.WasClicked())
			attack = true;

		if (trickButton.BeingPressed())
			trick = true;

		if (nitroButton.WasClicked())
			nitro = true;

		if (cameraButton.BeingPressed())
			cameraPosition = true;
		
		if (reverseCameraButton.BeingPressed())
			reverseCameraPosition = true;

		if (pauseButton.WasClicked())
			pause = true;

		// Each call moves acc three quarters of the way toward the current reading: acc.x 0 and a
		// reading of 0.4 give 0.3.
		acc = Vector3.Lerp(acc, Input.acceleration, 0.75f);
	}

	public bool IsWithinRect(Vector2 pos, Rect rec)
	{
		// The comparisons are strict, so a point exactly on an edge counts as outside.
		return (pos.x > rec.xMin && pos.x < rec.xMax && pos.y > rec.yMin && pos.y < rec.yMax);
	}

	public float GetTilt()
	{
		return Mathf.Clamp(acc.y, -1, 1);
	}
	
	public float GetHorizontal()
	{
		return hori;
	}

	public float GetVertical()
	{
		return vert;
	}

	public bool GetAttack()
	{
		if (Input.GetButtonUp("Attack"))
			return true;
		
		return attack;
	}
	
	public bool GetAttackLeft()
	{
		if (Input.GetButtonUp("Attack left"))
			return true;
		
		return attackLeft;
	}
	
	public bool GetAttackRight()
	{
		if (Input.GetButtonUp("Attack right"))
			return true;
		
		return attackRight;
	}

	public bool GetTrick()
	{
		if (Input.GetButton("Trick"))
			return true;
		
		return trick;
	}

    public bool GetTrickDown()
    {
        return (lastTrick == false && trick == true);
    }

    public bool GetTrickUp()
    {
        return (lastTrick == true && trick == false);
    }

	public bool GetNitro()
	{
		if (Input.GetButtonDown("Nitro"))
			return true;
		
		return nitro;
	}

	public bool GetCamera()
	{
		return cameraPosition;
	}
	
	public bool GetCameraUp()
	{
		return !cameraPosition && previousCameraPosition;
	}
	
	public bool GetCameraDown()
	{
		return cameraPosition && !previousCameraPosition;
	}
	
	public bool GetReverseCamera()
	{
		return reverseCameraPosition;
	}

	public bool GetPause()
	{
		if (Input.GetButtonUp("Pause"))
			return true;
		
		return pause;
	}
	
	public bool GetRecover()
	{
		return true;
	}

	public void EnableNitroTex(bool en)
	{
		nitroButton.gameObject.SetActive(en);
	}
}
