// Online-only wiring of "Level N": the other player's rider ("OpponentPlayer", which SpawnAndFollow makes from the
// rider prefab) belongs to the other client, which the host acts (PhotonRemote): its PhotonView is not ours.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void AddOnlinePieces()
		{
			if (Constant.isMultiplayer) Make("Other Client", null, typeof(OtherClient));
		}
	}

	/// Host-side, not the game's: marks the other player's rider as the other client's (isMine false) once it exists.
	public class OtherClient : MonoBehaviour
	{
		public void Update()
		{
			GameObject rider = GameObject.Find("OpponentPlayer");
			if (rider != null) rider.GetComponent<PhotonView>().isMine = false;
		}
	}
}
