// Stand-in for Prime31's Flurry Android plugin (FlurryAndroid). This is a stand-in, not Flurry: nothing is sent;
// the session start is recorded (host-only).
public static class FlurryAndroid
{
	/// Host-only: onStartSession was called.
	public static bool SessionStarted;

	public static void onStartSession(string apiKey, bool option1, bool option2, bool option3)
	{
		SessionStarted = true;
	}

	internal static void ResetStandIn() { SessionStarted = false; }
}
