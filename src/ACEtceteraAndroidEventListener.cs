using UnityEngine;

/// <summary>
/// Treats both a button press and a cancel on an Android alert as the end of the popup.
/// </summary>
public class ACEtceteraAndroidEventListener : MonoBehaviour
{

	/// <summary>
	/// Subscribing in OnEnable and unsubscribing in OnDisable keeps the static events from holding
	/// on to a disabled or destroyed listener.
	/// </summary>
	void OnEnable()
	{
		// Listens to all the events. All event listeners MUST be removed before this object is disposed!
		EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
		EtceteraAndroidManager.alertCancelledEvent += alertCancelledEvent;
	}


	void OnDisable()
	{
		// Remove all the event listeners
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
		EtceteraAndroidManager.alertCancelledEvent -= alertCancelledEvent;
	}
	
	private void alertButtonClickedEvent( string positiveButton )
	{
		Globals.NotifyPopupFinished();
	}
	
	
	private void alertCancelledEvent()
	{
		Globals.NotifyPopupFinished();
	}

}
