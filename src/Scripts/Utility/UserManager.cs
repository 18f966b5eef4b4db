/*
 * A persistent singleton that forwards every user, controller and connectivity query to an
 * IUserManager given through SetImplementation, and relays that implementation's events to its own
 * subscribers. With no implementation set, each query logs a warning and returns null, false or
 * -1, and Init raises initialize itself. SetImplementation therefore has to run before Init for
 * the backend to handle initialization. Update ticks the backend only after it is set, and Cleanup
 * detaches the relays before the backend cleans up.
 */
using System;

public class UserManager : MonoBehaviourSingleton<UserManager>, IUserManager, ICleanup {

	/// <summary>
	/// Null until SetImplementation runs; Cleanup unsubscribes from it but keeps the reference.
	/// </summary>
	private IUserManager _implementation;

	/// <summary>
	/// Becomes true in SetImplementation, and nothing in this class sets it back to false.
	/// </summary>
	private bool _updating;

	public event System.Action initialize;
	public event System.Action<IUser> userAdded;
	public event System.Action<IUser> userRemoved;

	public event System.Action controllerDisconnect;
	public event System.Action returnToOS;

	/// <summary>
	/// These properties read through to the implementation on every access; nothing is cached here.
	/// </summary>
	public IUser currentUser { get { return _GetCurrentUser();} }
	public DataModelString currentUserIdModel { get {return _GetCurrentUserIdModel();}}
	public bool isSignedIn { get { return _GetIsSignedIn(); }}
	public bool isOnline { get { return _GetIsOnline();}}

	void Start() {
		// Keeps the manager and its event subscriptions alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}

	public void Init() {
		if (_implementation != null) {
			_implementation.Init();
		}
		else {
			UnityEngine.Debug.LogWarning("No implementation of UserManager set.");
			// Listeners waiting on initialize still go on when no backend exists.
			_OnInitialize();
		}
	}

	public override void Cleanup() {
		if (_implementation != null) {
			// Removes the same handler methods that SetImplementation added, so the backend stops
			// calling into this object before its own Cleanup.
			_implementation.initialize -= _HandleInitialized;
			_implementation.userAdded -= _HandleUserAdded;
			_implementation.userRemoved -= _HandleUserRemoved;
			_implementation.controllerDisconnect -= _HandleControllerDisconnected;
			_implementation.returnToOS -= _HandleReturnToOS;

			_implementation.Cleanup();
		}
		else {
			UnityEngine.Debug.LogWarning("No implementation of UserManager set.");
		}
	}

	public void SetImplementation(IUserManager userManager) {
		// A second call replaces the reference but does not unsubscribe from the previous
		// implementation.
		_implementation = userManager;
		_implementation.initialize += _HandleInitialized;
		_implementation.userAdded += _HandleUserAdded;
		_implementation.userRemoved += _HandleUserRemoved;
		_implementation.controllerDisconnect += _HandleControllerDisconnected;
		_implementation.returnToOS += _HandleReturnToOS;
		
		_updating = true;
	}
	
	public bool IsControllerConnected(string controllerId) {
		if (_implementation != null) {
			return _implementation.IsControllerConnected(controllerId);
		}
		else {
			UnityEngine.Debug.LogWarning("No implementation of user manager set");
		}
		return false;
	}

	public IUser GetUserByControllerId(string controllerId) {
		if (_implementation != null) {
			return _implementation.GetUserByControllerId(controllerId);
		}
		else {
			UnityEngine.Debug.LogWarning("No implementation of UserManager set.");
		}
		return null;
	}

	public int GetControllerSlotByUser(IUser user) {
		if (_implementation != null) {
			return _implementation.GetControllerSlotByUser(user);
		}
		else {
			UnityEngine.Debug.LogWarning("No implementation of UserManager set.");
		}
		// -1 stands for no controller slot when no implementation is set.
		return -1;
	}

	public IUser GetUserByUserID(string id) {
		if (_implementation != null) {
			return _implementation.GetUserByUserID(id);
		}
		else {
			UnityEngine.Debug.LogWarning("No implementation of UserManager set.");
		}
		return null;
	}

	public void Update() {
		// This runs as the per-frame Unity Update and stays idle until an implementation is set.
		if (_updating && _implementation != null) {
			_implementation.Update();
		}
	}

	public bool HaveInternetConnection() {
		if (_implementation != null) {
			return _implementation.HaveInternetConnection();
		}
		else {
			UnityEngine.Debug.LogWarning("No implementation of UserManager set.");
		}
		return false;
	}

	public bool CheckUserOnline(IUser user) {
		if (_implementation != null) {
			return _implementation.CheckUserOnline(user);
		}
		else {
			UnityEngine.Debug.LogWarning("No implementation of UserManager set.");
		}
		return false;
	}

	public bool CheckAllUsersOnline() {
		if (_implementation != null) {
			return _implementation.CheckAllUsersOnline();
		}
		else {
			UnityEngine.Debug.LogWarning("No implementation of UserManager set.");
		}
		return false;
	}

	/// <summary>
	/// Each _On method checks its event for null, so raising it with no subscribers does nothing.
	/// </summary>
	void _OnInitialize() {
		if (initialize != null) {
			initialize();
		}
	}

	void _OnUserAdded(IUser user) {
		if (userAdded != null) {
			userAdded(user);
        }
	}

	void _OnUserRemoved(IUser user) {
		if (userRemoved != null) {
			userRemoved(user);
        }
	}

	void _OnControllerDisconnect() {
		if (controllerDisconnect != null) {
			controllerDisconnect();
		}
	}

	void _OnReturnToOS() {
		if (returnToOS != null) {
			returnToOS();
		}
	}

	/// <summary>
	/// The _Handle methods are the delegates subscribed on the implementation. Because they are
	/// named methods, Cleanup can unsubscribe them.
	/// </summary>
	void _HandleInitialized() {
		_OnInitialize();
	}

	void _HandleUserAdded(IUser user) {
		_OnUserAdded(user);
	}

	void _HandleUserRemoved(IUser user) {
		_OnUserRemoved(user);
	}

	void _HandleControllerDisconnected() {
		_OnControllerDisconnect();
	}

	void _HandleReturnToOS() {
		_OnReturnToOS();
	}

	IUser _GetCurrentUser() {
		if (_implementation != null) {
			return _implementation.currentUser;
		}
		else {
			UnityEngine.Debug.LogWarning("No implementation of UserManager set.");
		}
		
		return null;
	}
	
	DataModelString _GetCurrentUserIdModel() {
		if (_implementation != null) {
			return _implementation.currentUserIdModel;
		}
		else {
			UnityEngine.Debug.LogWarning("No implementation of UserManager set");
		}
		return null;
	}

	bool _GetIsSignedIn() {
		if (_implementation != null) {
			return _implementation.isSignedIn;
		}
		else {
			UnityEngine.Debug.LogWarning("No implementation of UserManager set");
		}
		return false;
	}

	bool _GetIsOnline() {
		if (_implementation != null) {
			return _implementation.isOnline;
		}
		else {
			UnityEngine.Debug.LogWarning("No implementation of UserManager set");
		}
		return false;
	}
}
