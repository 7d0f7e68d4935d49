// Stand-in for Prime31's Etcetera Android plugin (EtceteraAndroid, EtceteraAndroidManager). This is a stand-in, not
// Prime31: no dialog is drawn. showAlert puts the alert on screen (host-only CurrentAlert; a newer alert sits on top
// of an older one); the host presses its button or cancels it, which closes it and raises the manager's event.
// askForReview is only recorded.
using System;
using System.Collections.Generic;
using Prime31;

public static class EtceteraAndroid
{
	/// Host-only: an alert as shown on screen.
	public class Alert
	{
		public string title, message, positiveButton;
		public override string ToString() { return "<Alert> " + title + ": " + message + " [" + positiveButton + "]"; }
	}

	/// Host-only: an askForReview call (the store it sends the player to).
	public class ReviewRequest
	{
		public bool isAmazonAppStore;
	}

	/// Host-only: the alerts still open, oldest first.
	public static List<Alert> OpenAlerts = new List<Alert>();
	/// Host-only: every askForReview call, in order.
	public static List<ReviewRequest> ReviewRequests = new List<ReviewRequest>();

	/// Host-only: the alert on top of the screen, or null.
	public static Alert CurrentAlert { get { return OpenAlerts.Count > 0 ? OpenAlerts[OpenAlerts.Count - 1] : null; } }

	public static void showAlert(string title, string message, string positiveButton)
	{
		OpenAlerts.Add(new Alert { title = title, message = message, positiveButton = positiveButton });
	}

	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
	{
		ReviewRequests.Add(new ReviewRequest { isAmazonAppStore = isAmazonAppStore });
	}

	/// Host-only: presses the button with that text on the current alert: closes it, raises alertButtonClickedEvent.
	public static void PressAlertButton(string button)
	{
		Alert alert = CurrentAlert;
		if (alert == null) throw new InvalidOperationException("EtceteraAndroid stand-in: no alert is on screen");
		if (button != alert.positiveButton) throw new InvalidOperationException("EtceteraAndroid stand-in: the alert has no button '" + button + "' (it has '" + alert.positiveButton + "')");
		OpenAlerts.Remove(alert);
		EtceteraAndroidManager.RaiseAlertButtonClicked(button);
	}

	/// Host-only: cancels the current alert (back key): closes it, raises alertCancelledEvent.
	public static void CancelAlert()
	{
		Alert alert = CurrentAlert;
		if (alert == null) throw new InvalidOperationException("EtceteraAndroid stand-in: no alert is on screen");
		OpenAlerts.Remove(alert);
		EtceteraAndroidManager.RaiseAlertCancelled();
	}

	internal static void ResetStandIn()
	{
		OpenAlerts.Clear();
		ReviewRequests.Clear();
	}
}

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;
	public static event Action alertCancelledEvent;

	internal static void RaiseAlertButtonClicked(string button) { StandInDispatcher.Raise(alertButtonClickedEvent, button); }
	internal static void RaiseAlertCancelled() { StandInDispatcher.Raise(alertCancelledEvent); }

	internal static void ResetStandIn() { alertButtonClickedEvent = null; alertCancelledEvent = null; }
}
