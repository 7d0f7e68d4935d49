using UnityEngine;

/// <summary>
/// The online side of a rider. The riders send their messages to every client through their own
/// photonView, so each handler also runs on the sender's copy; only a message from the other
/// player (a view that is not ours) is acted on.
/// </summary>
public class NetworkController : Photon.MonoBehaviour 
{
	[RPC]
	public void NotifyPlayerReady()
	{
		if (photonView.isMine)
			return;
		
		// The opponent is in the race; ranking counts this player itself.
		Constant.playerTotal++;
	}
	
	[RPC]
	public void SetEnemySkin(string indexString)
	{
		if (photonView.isMine)
			return;
		
		// This object is the opponent's rider here, so it takes the opponent's look.
		PlayerSkinManager skinManager = GetComponentInChildren<PlayerSkinManager>();
		if (skinManager != null)
			skinManager.SetIndicesFromString(indexString);
	}
	
	[RPC]
	public void SetEnemyScore(string score)
	{
		if (photonView.isMine)
			return;
		
		int enemyScore;
		if (int.TryParse(score, out enemyScore))
			Constant.enemyScore = enemyScore;
	}
	
	[RPC]
	public void ClickedHitButton(string button)
	{
		if (photonView.isMine)
			return;
		
		// ACPlayer on "OpponentPlayer" swings at this player and clears the flag.
		if (button == "LeftClicked")
			Constant.isLeftHitButtonClicked = true;
		else if (button == "RightClicked")
			Constant.isRightHitButtonClicked = true;
	}
	
	/// <summary>
	/// Sent by the winner: the opponent won, so this player loses.
	/// </summary>
	[RPC]
	public void TriggerLose()
	{
		if (photonView.isMine)
			return;
		
		Constant.opponentWon = true;
	}
	
	/// <summary>
	/// Sent by the loser: the opponent lost, so this player wins.
	/// </summary>
	[RPC]
	public void TriggerWin()
	{
		if (photonView.isMine)
			return;
		
		Constant.opponentLost = true;
	}
}
