// Stand-in for the Steamworks.NET helper script SteamManager (global MonoBehaviour singleton that starts Steam and pumps its callbacks).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Steamworks;

/// <summary>
/// Steamworks.NET's SteamManager helper as the game uses it: <c>SteamManager.Instance</c> makes the (kept across scenes)
/// object on first use, <c>Init()</c> starts the Steam client, <c>Initialized</c> tells whether it runs, and every frame
/// <c>Update</c> calls SteamAPI.RunCallbacks() so callbacks and call results reach the game.
/// The game's version also runs Steam commands one after another (<c>AddCommand</c>): each command's Execute() runs
/// when the one before has called back (its resultCallback or errorCallback event), then its Cleanup().
/// </summary>
public class SteamManager : MonoBehaviour
{
	private static SteamManager s_instance;
	private static bool s_EverInitialized;

	private bool m_bInitialized;
	private readonly Queue<object> m_Commands = new Queue<object>();
	private object m_CurrentCommand;
	private Action<object> m_CurrentDone;

	public static SteamManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				SteamManager existing = UnityEngine.Object.FindObjectOfType<SteamManager>();
				s_instance = existing != null ? existing : new GameObject("SteamManager").AddComponent<SteamManager>();
			}
			return s_instance;
		}
	}

	public static bool Initialized
	{
		get { return Instance.m_bInitialized; }
	}

	internal static void ResetStatic()
	{
		s_instance = null;
		s_EverInitialized = false;
	}

	/// <summary>Starts the Steam client if it does not run yet.</summary>
	public void Init()
	{
		if (m_bInitialized)
		{
			return;
		}

		m_bInitialized = SteamAPI.Init();
		if (!m_bInitialized)
		{
			Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed.", this);
			return;
		}
		s_EverInitialized = true;
	}

	/// <summary>Queues a command (the game's ICommand: Execute(), resultCallback/errorCallback events, Cleanup()).</summary>
	public void AddCommand(object command)
	{
		if (command == null)
		{
			return;
		}
		m_Commands.Enqueue(command);
		if (m_CurrentCommand == null)
		{
			_NextCommand();
		}
	}

	private void _NextCommand()
	{
		while (m_CurrentCommand == null && m_Commands.Count > 0)
		{
			object command = m_Commands.Dequeue();
			Type type = command.GetType();
			EventInfo result = type.GetEvent("resultCallback");
			EventInfo error = type.GetEvent("errorCallback");
			bool waits = result != null && error != null && result.EventHandlerType == typeof(Action<object>) && error.EventHandlerType == typeof(Action<object>);
			if (waits)
			{
				m_CurrentCommand = command;
				m_CurrentDone = r => _CommandDone(command);
				result.AddEventHandler(command, m_CurrentDone);
				error.AddEventHandler(command, m_CurrentDone);
			}
			MethodInfo execute = type.GetMethod("Execute", Type.EmptyTypes);
			if (execute == null)
			{
				Debug.LogError("SteamManager.AddCommand: " + type.Name + " has no Execute()");
				if (waits) _CommandDone(command);
				continue;
			}
			execute.Invoke(command, null);
		}
	}

	private void _CommandDone(object command)
	{
		if (command != m_CurrentCommand)
		{
			return;
		}
		Type type = command.GetType();
		type.GetEvent("resultCallback").RemoveEventHandler(command, m_CurrentDone);
		type.GetEvent("errorCallback").RemoveEventHandler(command, m_CurrentDone);
		MethodInfo cleanup = type.GetMethod("Cleanup", Type.EmptyTypes);
		if (cleanup != null)
		{
			cleanup.Invoke(command, null);
		}
		m_CurrentCommand = null;
		m_CurrentDone = null;
		_NextCommand();
	}

	private void Awake()
	{
		if (s_instance != null && s_instance != this)
		{
			Destroy(gameObject);
			return;
		}
		s_instance = this;
		DontDestroyOnLoad(gameObject);
		Init();
	}

	private void OnEnable()
	{
		if (s_instance == null)
		{
			s_instance = this;
		}
	}

	private void OnDestroy()
	{
		if (s_instance != this)
		{
			return;
		}
		s_instance = null;
		if (!m_bInitialized)
		{
			return;
		}
		SteamAPI.Shutdown();
		m_bInitialized = false;
	}

	private void Update()
	{
		if (!m_bInitialized)
		{
			return;
		}
		SteamAPI.RunCallbacks();
	}
}
