using System;

/// <summary>
/// Holds the setup of one game mode of a level or match (bricks, spells, curses, floor, backgrounds, audio) and makes
/// a fresh game mode from it for each game played. The Init*ModeCommands fill in the public fields.
/// </summary>
public abstract class AbstractGameModeFactory
{
	// Raised with the new game mode after it got the factories and before it is initialised
	public event Action<AbstractGameMode> preInit;

	public IBrickPickerFactory brickPickerFactory;
	public ISpellPickerFactory spellPickerFactory;
	public ICurseSpawnerFactory curseSpawnerFactory;
	public WorldCurseSpawnerFactory worldCurseSpawnerFactory;
	public SpellContainerSpawnerFactory spellContainerSpawnerFactory;
	public DropSpeedControllerFactory dropSpeedControllerFactory;
	public BrickDroppedCheckerFactory brickDroppedCheckerFactory;
	public FloorFactory floorFactory;
	public BackgroundsFactory backgroundsFactory;

	public string roofResourceName;
	public int worldId;

	// Ambient loops started when the game starts, and the music played once the countdown is over
	public string[] ambientAudio;
	public MusicStruct[] musicAudio;

	public AbstractGameModeFactory()
	{
		brickPickerFactory = new RandomNamedBrickPickerFactory();
		roofResourceName = "ROOF_01";
	}

	public AbstractGameMode CreateGameMode()
	{
		AbstractGameMode gameMode = _CreateGameMode();

		_SetupGameMode(gameMode);

		if (preInit != null)
		{
			preInit(gameMode);
		}

		gameMode.Init();

		return gameMode;
	}

	protected abstract AbstractGameMode _CreateGameMode();

	protected virtual void _SetupGameMode(AbstractGameMode gameMode)
	{
		gameMode.SetBackgroundFactory(backgroundsFactory != null ? backgroundsFactory : new BackgroundsFactory(new Type[0]));
		gameMode.SetBrickPickerFactory(brickPickerFactory);
		gameMode.SetSpellPickerFactory(spellPickerFactory);
		gameMode.SetCurseSpawnerFactory(curseSpawnerFactory);
		gameMode.SetWorldCurseSpawnerFactory(worldCurseSpawnerFactory);
		gameMode.SetSpellContainerSpawnerFactory(spellContainerSpawnerFactory != null ? spellContainerSpawnerFactory : _CreateDefaultSpellContainerSpawnerFactory());
		gameMode.SetDropSpeedControllerFactory(dropSpeedControllerFactory != null ? dropSpeedControllerFactory : new DropSpeedControllerFactory(Settings.game.brickDropSpeedDefault));
		gameMode.SetBrickDroppedCheckerFactory(brickDroppedCheckerFactory);
		gameMode.SetFloorFactory(floorFactory);
		gameMode.SetRoofResourceName(roofResourceName);
		gameMode.SetWorldId(worldId);
		gameMode.SetMusicResources(musicAudio);
	}

	// Spell lines every 12 units up the tower; they only show when the mode has a spell picker
	protected virtual SpellContainerSpawnerFactory _CreateDefaultSpellContainerSpawnerFactory()
	{
		return new SpellContainerSpawnerFactory(12f, -1, 0.25f);
	}
}
