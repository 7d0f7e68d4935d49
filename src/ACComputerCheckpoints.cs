using UnityEngine;

public class ACComputerCheckpoints : MonoBehaviour {
	private int checkpoints; //Total number of checkpoints passed between laps.
	private int lap = 1;     //What lap the player is on, only needed for multiple laps.

	//Change this to ammount of numbered waypoints you have, minus 1.
	//Example: Actual Waypoints = 0-20: 21 checkpoints should be counted.
	private int waypointLength = 20;
	/// <summary>
	/// Renaming a zone to the next lap's name stops re-entering it from counting twice within one
	/// lap.
	/// </summary>
	public void OnTriggerEnter(Collider other) {
		if( "Cube" == other.gameObject.name && lap == 0 ) {
			other.gameObject.name = "Cube1";
			checkpoints++;
		} else if ( "Cube1" == other.gameObject.name && lap == 1 ) {
			other.gameObject.name = "Cube2";
			checkpoints++;
		} else if ( "Cube2" == other.gameObject.name && lap == 2 ) {
			other.gameObject.name = "Cube3";
			checkpoints++;
		} else if ( "Cube3" == other.gameObject.name && lap == 3 ) {
			other.gameObject.name = "Cube4";
			checkpoints++;
		}

		// With 20 the lap advances on the 21st counted zone.
		if(checkpoints > waypointLength) {  //Waypoint length comes in here.
			checkpoints = 0;
			lap ++;
		}
	}
}
