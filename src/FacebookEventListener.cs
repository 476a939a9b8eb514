/*
 * Relays the Facebook session events to the UI manager reached through GlobalData.m_player, so
 * Player.Awake must have run before an event fires. It subscribes in Awake and unsubscribes in
 * OnDestroy, so a destroyed listener gets no more events.
 */
using UnityEngine;

public class FacebookEventListener : MonoBehaviour {

	void Awake() {
		FacebookManager.sessionOpenedEvent += sessionOpenedEvent;
		FacebookManager.loginFailedEvent += loginFailedEvent;
	}

	void OnDestroy() {
		FacebookManager.sessionOpenedEvent -= sessionOpenedEvent;
		FacebookManager.loginFailedEvent -= loginFailedEvent;
	}

	void sessionOpenedEvent() {
		Debug.Log("sessionOpenedEvent");
		// An opened session starts the Facebook setup only while m_fbLoginStart is set, but a
		// failed login is always passed on.
		if (GlobalData.m_fbLoginStart) {
			GlobalData.m_player.m_uiManager.FacebookInit();
		}
	}

	void loginFailedEvent(string error) {
		Debug.Log("loginFailedEvent: " + error);
		GlobalData.m_player.m_uiManager.FacebookLoginFail();
	}
}
