/*
 * Decides whether online features may be used by combining the Steam logon state, NetManager's
 * connection flag and UserManager's internet check. CheckConnectionAvailable is the interactive
 * form and opens a connection-problem popup when it fails, while IsConnectionAvailable and
 * CheckOnlineAllowed answer silently.
 */
using Steamworks;

using System;
using UnityEngine;

public class ConnectionUtil {
	public static event System.Action<bool> onlineChecked;

	public static bool CheckConnectionAvailable() {
		if (!_CheckSignedIn()) {
			return false;
		}

		// The Steam logon is checked before the network flags, so a logged-off Steam user gets the
		// popup even if NetManager reports a connection.
		if (!SteamUser.BLoggedOn()) {
			MessagePopup popup = new MessagePopup(LanguageManager.Gets("POPUP_CONNECTION_PROBLEM_TITLE"),
												  LanguageManager.Gets("POPUP_CONNECTION_PROBLEM_MESSAGE"), true);
			popup.Open();
			return false;
		}

		bool connectionAvailable;
		if (!_UpdateConnectionAvailable(showDialog: true, connectionAvailable: out connectionAvailable)) {
			return false;
		}

		if (!connectionAvailable) {
			MessagePopup popup = new MessagePopup(LanguageManager.Gets("POPUP_CONNECTION_PROBLEM_TITLE"),
												  LanguageManager.Gets("POPUP_CONNECTION_PROBLEM_MESSAGE"), true);
			popup.Open();
			return false;
		}

		return true;
	}

	public static bool IsConnectionAvailable() {
		bool connectionAvailable;
		_UpdateConnectionAvailable(showDialog: false, connectionAvailable: out connectionAvailable);
		return connectionAvailable;
	}

	public static void UpdateConnectionAvailable() {
		bool connectionAvailable;
		_UpdateConnectionAvailable(showDialog: false, connectionAvailable: out connectionAvailable);
	}

	public static bool OnlineCheckNeeded() {
		return false;
	}

	public static bool CheckOnlineAllowed() {
		if (!IsConnectionAvailable()) {
			return false;
		}

		return true;
	}

	static bool _UpdateConnectionAvailable(bool showDialog, out bool connectionAvailable) {
		// Availability is computed before the possibility check, so the out value is filled even
		// when this returns false.
		connectionAvailable = _GetConnectionAvailable();

		if (!_CheckConnectionPossible(showDialog)) {
			return false;
		}

		return true;
	}

	static bool _CheckSignedIn() {
		return true;
	}

	static bool _CheckConnectionPossible(bool showDialog = true) {
		return true;
	}

	static bool _GetConnectionAvailable() {
		// Both flags must be true; UserManager's check returns false when it has no implementation
		// set.
		return MonoBehaviourSingleton<NetManager>.instance.connectionAvailable && MonoBehaviourSingleton<UserManager>.instance.HaveInternetConnection();
	}

	static void _OnOnlineChecked(bool allowed) {
		if (onlineChecked != null) {
			onlineChecked(allowed);
		}
	}
}
