// Host-only reset for the Prime31 stand-ins (GoogleIAB, AmazonIAP, EtceteraAndroid, AdMobAndroid, FlurryAndroid and
// their managers). Not part of Prime31: a stand-in helper so each test starts from a fresh plugin state.
using Prime31;

public static class Prime31StandIn
{
	/// Clears every record, every event subscriber and every store answer not yet delivered.
	public static void Reset()
	{
		StandInDispatcher.Clear();
		GoogleIAB.ResetStandIn(); GoogleIABManager.ResetStandIn();
		AmazonIAP.ResetStandIn(); AmazonIAPManager.ResetStandIn();
		EtceteraAndroid.ResetStandIn(); EtceteraAndroidManager.ResetStandIn();
		AdMobAndroid.ResetStandIn();
		FlurryAndroid.ResetStandIn();
	}
}
