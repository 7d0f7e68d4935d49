/*
 * Drives a bike through a child CarControl. Input stays off during the ranking countdown, then
 * goes to CarControl and the attack component. Whenever the attack reports a crash or the bike is
 * in the air, motor and steering are cut and the brake is fully applied. FixedUpdate checks which
 * wheels touch the ground, tells the attack whether it can steer and drive, and sets the midair
 * flag that Update reads. Nitro pickups are counted and spent one boost at a time.
 */
using UnityEngine;

public class BikeControl : VehicleControl {

	private ACInput input;

	public float nitroBoost = 0.5f;
	/// <summary>
	/// Remaining boost; it is set to nitroBoost when a boost starts and falls to 0.
	/// </summary>
	private float nitro;
	public float nitroTime = 3.0f;
	private int nitroCount = 0;
	private bool inNitro;

	private ACAttack attack;

	public float rotateSpeed = 45.0f;
	public float acceleration = 10.0f;
	public float deceleration = 5.0f;

	private CarControl carControl;

	private CarWheel[] steerWheels;
	private CarWheel[] driveWheels;

	private bool isSideways;
	private bool isMidair;

	private bool attackTurnedOn;

	private ranking rankScript;

	public void OnTriggerEnter (Collider other) {
		// Pickups are matched by object name, and each one adds a stored charge.
		if (other.gameObject.name == "Nitro") {
			nitroCount++;
			input.EnableNitroTex(true);
		}

		ACCarTrigger carTrigger = other.GetComponent<ACCarTrigger>();
		if (carTrigger) {
			carTrigger.activate();
		}

	}

	public void OnCollisionEnter (Collision other) {
    }




	public void Start () {

        input = FindObjectOfType(typeof(ACInput)) as ACInput;

        attack = transform.GetComponentInChildren<ACAttack>();
        carControl = transform.GetComponentInChildren<CarControl>();

        // Input stays off until Update sees that the countdown has ended.
        carControl.readUserInput = false;

        // The front wheels decide whether the bike can steer, and the rear wheels decide whether
        // it can drive.
        steerWheels = new CarWheel[2];
        steerWheels[0] = carControl.WheelFL;
        steerWheels[1] = carControl.WheelFR;

        driveWheels = new CarWheel[2];
        driveWheels[0] = carControl.WheelRL;
        driveWheels[1] = carControl.WheelRR;

        attackTurnedOn = false;

		rankScript = FindObjectOfType(typeof(ranking)) as ranking;
    }

    public void Update () {

		if (rankScript.IsDoingCountdown()) {
			return;
		}

        if (!attackTurnedOn) {
			carControl.readUserInput = true;
			attack.SetActive(true);
            attackTurnedOn = true;
        }

        // Each frame this overrides player input while the condition holds.
        if ((attack.HasCrashed()) || (isSideways) || (isMidair)) {

            carControl.readUserInput = false;
            carControl.motorInput = 0;
            carControl.steerInput = 0;
            carControl.brakeInput = 1;

        } else {
            carControl.readUserInput = true;
        }

        if (nitro > 0) {
            // With nitroBoost 0.5 and nitroTime 3, nitro drops by 0.5/3 each second and reaches 0
            // after 3 seconds; Max clamps it so the equality check below can match.
            nitro = Mathf.Max( nitro - nitroBoost*(Time.deltaTime/nitroTime), 0 );
            if (nitro == 0) {
					transform.GetComponentInChildren<ACAttack>().SetInNitro(false);
					inNitro = false;
			}
        }

        // A new boost needs a stored charge and no boost already running.
        if (input.GetNitro() && nitroCount!=0 && !inNitro) {
				nitro = nitroBoost;
				transform.GetComponentInChildren<ACAttack>().SetInNitro(true);
            	nitroCount--;
				inNitro = true;
            if (nitroCount == 0) {
                    input.EnableNitroTex(false);
            }
        }

    }

    public void FixedUpdate () {

        bool canSteer = false;
        bool canDrive = false;

        isSideways = false;
        isMidair = false;

        // The bike counts as midair until any wheel is grounded; after a crash both abilities stay
        // false.
        if (!attack.HasCrashed()) {

            isMidair = true;
            foreach (CarWheel w in steerWheels) {
                if ((w.getWheelCollider() != null) && (w.getWheelCollider().isGrounded)) {
                    canSteer = true;
                    isMidair = false;
                }
            }
            foreach (CarWheel w in driveWheels) {
                if ((w.getWheelCollider() != null) && (w.getWheelCollider().isGrounded)) {
                    canDrive = true;
                    isMidair = false;
                }
            }

        }

        attack.SetCanSteer(canSteer);
        attack.SetCanDrive(canDrive);

    }

    public override void FlipVehicle (bool resetVelocity) {
    }

	public override bool IsInNitro () {
		return inNitro;
	}

}
