using System;
using UnityEngine;

/// <summary>
/// The start: sits on the "Main" object of the first scene, runs the init commands one after the other and then
/// goes to the title screen (state START). With "--demo" on the command line the demo's game types and states
/// are set up instead of the full ones.
/// </summary>
public class Main : MonoBehaviour
{
	private const string _DEMO_ARGUMENT = "--demo";

	public static bool STARTED = false;

	private CommandQueue _commandQueue;

	private void Awake()
	{
		STARTED = false;
		DontDestroyOnLoad(gameObject);
	}

	private void Start()
	{
		bool demo = _IsDemo();

		_commandQueue = new CommandQueue(false, _HandleInitComplete, _HandleInitFailed);

		// settings, platform and save data first: the models registered with the SaveDataManager are copied
		// to every user when the UserManager adds it
		_commandQueue.AddCommand(new InitDebugCommand());
		_commandQueue.AddCommand(new InitSteamManagerCommand());
		_commandQueue.AddCommand(new InitSaveDataManagerCommand());
		_commandQueue.AddCommand(new InitPlayerStatsCommand());
		_commandQueue.AddCommand(new InitRemoteSettingsCommand());
		_commandQueue.AddCommand(new InitLeaderBoardsCommand());

		// content: resources, bricks and spells before the game modes that use them
		_commandQueue.AddCommand(new InitResourcesCommand());
		_commandQueue.AddCommand(new InitAudioResourcesCommand());
		_commandQueue.AddCommand(new InitSpeechAudioCommand());
		_commandQueue.AddCommand(new InitBricksCommand());
		_commandQueue.AddCommand(new InitSpellsCommand());
		if(demo)
		{
			_commandQueue.AddCommand(new InitDemoGameTypesAndModesCommand());
		}
		else
		{
			_commandQueue.AddCommand(new InitGameTypesAndModesCommand());
		}
		_commandQueue.AddCommand(new InitCharacterManagerCommand());

		// achievements are attached when a user is added
		_commandQueue.AddCommand(new InitTrophiesCommand());

		// users and their save data
		_commandQueue.AddCommand(new InitUserManagerCommand());
		_commandQueue.AddCommand(new InitUserGameStatsCommand());
		_commandQueue.AddCommand(new InitCurrentUserSaveData());
		_commandQueue.AddCommand(new InitPlayerGUIDCommand());

		// DLC: the packs, their Steam app ids, then the ownership check
		_commandQueue.AddCommand(new InitDLCCommand());
		_commandQueue.AddCommand(new InitSteamDLCMappingCommand());
		_commandQueue.AddCommand(new CheckDLCCommand());

		// services that need the loaded user
		_commandQueue.AddCommand(new InitAnalyticsCommand());
		_commandQueue.AddCommand(new InitPrewarmLeaderboardCommand());

		// language, settings, input
		_commandQueue.AddCommand(new InitLanguageCommand());
		_commandQueue.AddCommand(new InitQualitySettingsCommand());
		_commandQueue.AddCommand(new InitInputViewProfilesCommand());
		_commandQueue.AddCommand(new InitInputCommand());
		_commandQueue.AddCommand(new InitExplanationsCommand());
		_commandQueue.AddCommand(new InitEffectTriggersCommand());

		// online
		_commandQueue.AddCommand(new InitNetCommand());
		_commandQueue.AddCommand(new InitSteamInviteManagerCommand());

		// screen, then the states
		_commandQueue.AddCommand(new InitAspectRatioOverlay());
		if(demo)
		{
			_commandQueue.AddCommand(new InitDemoStatesCommand());
		}
		else
		{
			_commandQueue.AddCommand(new InitStatesCommand());
		}

		_commandQueue.Start();
	}

	private bool _IsDemo()
	{
		return Array.IndexOf(Environment.GetCommandLineArgs(), _DEMO_ARGUMENT) >= 0;
	}

	private void _HandleInitComplete(object result)
	{
		STARTED = true;

		Singleton<StateManager>.instance.ChangeState("START");
	}

	private void _HandleInitFailed(object error)
	{
		Debug.LogError("Main: start failed: " + error);
	}
}
