using System;

/// <summary>
/// Platform specific user handling (sign in, controllers per user, online state).
/// UserManager forwards to one implementation of this (e.g. PCUserManager).
/// </summary>
public interface IUserManager {
	event Action initialize;
	event Action<IUser> userAdded;
	event Action<IUser> userRemoved;
	event Action controllerDisconnect;
	event Action returnToOS;

	IUser currentUser { get; }
	DataModelString currentUserIdModel { get; }
	bool isSignedIn { get; }
	bool isOnline { get; }

	void Init();
	void Cleanup();
	void Update();

	bool IsControllerConnected(string controllerId);
	IUser GetUserByControllerId(string controllerId);
	int GetControllerSlotByUser(IUser user);
	IUser GetUserByUserID(string id);

	bool HaveInternetConnection();
	bool CheckUserOnline(IUser user);
	bool CheckAllUsersOnline();
}
