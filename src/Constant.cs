/// <summary>
/// Flags shared between the menu, the race and the network messages of an online game. The menu
/// sets the play mode; NetworkController sets what the opponent sent (hits, score, outcome).
/// </summary>
public class Constant 
{
	//PLAY MODE
	public static bool isMultiplayer = false;
	public static bool isThisBluetoothPlay = false;
	public static bool isMenuMultiplayer = false;
	public static bool AmICreator = false;
	
	//ONLINE RACE
	// Riders counted as ready: this one once "MyPlayer" exists, plus one for the opponent's notice.
	public static int playerTotal = 0;
	// Set from the opponent's hits and cleared once the opponent's rider has swung.
	public static bool isLeftHitButtonClicked = false;
	public static bool isRightHitButtonClicked = false;
	public static int enemyScore = 0;
	// The opponent gave up the race (this player wins) or won it (this player loses).
	public static bool opponentLost = false;
	public static bool opponentWon = false;
}
