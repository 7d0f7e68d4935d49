using UnityEngine;

/// <summary>
/// Chase camera for the menu scene: it follows whatever Transform is in target from behind, with
/// damped yaw and height, and the menu moves it between showcase spots by swapping target.
/// </summary>
public class carselection : MonoBehaviour {

	public Transform mainmenu;	
	public Transform[] bikeTargets;
	public Transform[] levelTargets;
	public Transform loading;
	
	private static bool goCam = false;
	
	public Transform target;	
	public float smooth;	
	
	public int whichcar = 1; 		
	public int whichlevel = 1; 		

	public void Start () {				
	}

	/// <summary>
	/// distance moves by a fixed amount each frame, so the speed depends on frame rate: at 60 fps,
	/// 10 to 15 in 0.04 steps takes 125 frames, about 2 s.
	/// </summary>
	public void Update () {
		if (goCam){
			if (distance < 15){			
				distance += .04f;
			}
		}
		else{
			if (distance > 10){			
				distance += -.02f;		
			}		
		}
	}

	public float distance = 10;
	public float height = 5;
	public float heightDamping = 2;
	public float rotationDamping = 3;
	
	// Update is called once per frame
	public void LateUpdate () {
		if (!target){ // if not targeting the object to follow..
			return; // ..just break
		}
			
		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		// Places the camera distance units behind the target along the damped yaw only; the height
		// is overwritten on the next line.
		transform.position -= currentRotation * Vector3.forward * distance;
		
		// Set the height of the camera
		transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
		
		// Always look at the target
		transform.LookAt (target);
	}
	
	public void setmainmenu(){
		target = mainmenu;
	}	
	
	public void setLoading(){
		target = loading;
	}	
	
	/// <summary>
	/// whichcar is 1-based and wraps: with 3 bike targets, 4 becomes 1 and 0 becomes 3. Callers
	/// step by one, so one wrap check is enough.
	/// </summary>
	public void carselections (){
		int len = bikeTargets.Length;
		if (whichcar > len){
			whichcar = 1;
		}
		else if (whichcar < 1){
			whichcar = len;
		}
		target = bikeTargets[whichcar-1];
	}
	
	/// <summary>
	/// Same 1-based wrap as carselections, applied to whichlevel and levelTargets.
	/// </summary>
	public void levelselections (){
		int len = levelTargets.Length;
		if (whichlevel > len){
			whichlevel = 1;
		}
		else if (whichlevel < 1){
			whichlevel = len;
		}
		target = levelTargets[whichlevel-1];
	}
	
}
