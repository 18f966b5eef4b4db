/*
 * Builds one single-player world of ten challenge modes and appends it to a list the caller
 * supplies. Execute configures ten game-mode factories in turn: race, survival and puzzle kinds,
 * each with its own curse schedule, brick and spell pickers, spell container spawner, drop speed,
 * and floor or scenery. It then wraps each factory in a mode model with an id and a title. The ten
 * models go into a WorldModel with fixed region, world name and title strings, and that world is
 * added to the shared list. The only state the command keeps is the list reference taken at
 * construction.
 */
using UnityEngine;
using System.Collections.Generic;

public class InitSinglePlayerChallenge5ModeCommand : AbstractCommand
{
	/// <summary>
	/// Drop speed given to the six non-puzzle modes (i1, i2, i5, i6, i8, i10). The four puzzle
	/// factories get no drop speed controller, so changing this value affects six of the ten modes.
	/// </summary>
	const int _DROP_SPEED = 5;
	/// <summary>
	/// Caller-owned list of world entries; this command only ever appends to it.
	/// </summary>
	List<SelectModel> _singlePlayerWorlds;
	
	/// <summary>
	/// Keeps the caller's list reference rather than a copy, so the world added by Execute shows up
	/// in the caller's list. Both base arguments are passed as null.
	/// </summary>
	public InitSinglePlayerChallenge5ModeCommand(List<SelectModel> singlePlayerWorlds) : base(null, null)
	{
		_singlePlayerWorlds = singlePlayerWorlds;
	}

	/// <summary>
	/// Each call builds fresh factories and models and adds one more world, so running it twice
	/// leaves two identically configured worlds in the list.
	/// </summary>
	public override void Execute()
	{
		SelectModel model;
		List<SelectModel> modes = new List<SelectModel>();
		// Race mode i1. Its curse schedule places entries in four runs (5 to 8, 15 to 18, 35 to
		// 38, 45 to 48), with LARGE_AUTO_ROTATE entries at 25 and 29.
		SinglePlayerRaceGameModeFactory i1 = new SinglePlayerRaceGameModeFactory(35, 95);
				i1.curseSpawnerFactory = new ScriptedCurseSpawnerFactory(new AbstractCurseSpawnStruct[] {
			new BricksCurseSpawnStruct(5,"AUTO_ROTATE"),
			new BricksCurseSpawnStruct(6,"AUTO_ROTATE"),
			new BricksCurseSpawnStruct(7,"AUTO_ROTATE"),
			new BricksCurseSpawnStruct(8,"AUTO_ROTATE"),
			new BricksCurseSpawnStruct(15,"AUTO_ROTATE"),
			new BricksCurseSpawnStruct(16,"AUTO_ROTATE"),
			new BricksCurseSpawnStruct(17,"AUTO_ROTATE"),
			new BricksCurseSpawnStruct(18,"AUTO_ROTATE"),
			new BricksCurseSpawnStruct(25,"LARGE_AUTO_ROTATE"),
			new BricksCurseSpawnStruct(29,"LARGE_AUTO_ROTATE"),
			new BricksCurseSpawnStruct(35,"AUTO_ROTATE"),
			new BricksCurseSpawnStruct(36,"AUTO_ROTATE"),
			new BricksCurseSpawnStruct(37,"AUTO_ROTATE"),
			new BricksCurseSpawnStruct(38,"AUTO_ROTATE"),
			new BricksCurseSpawnStruct(45,"AUTO_ROTATE"),
			new BricksCurseSpawnStruct(46,"AUTO_ROTATE"),
			new BricksCurseSpawnStruct(47,"AUTO_ROTATE"),
			new BricksCurseSpawnStruct(48,"AUTO_ROTATE")
		}, true);
		i1.brickPickerFactory = new RandomNamedBrickPickerFactory();
		i1.spellPickerFactory = new OrderedSpellPickerFactory(new string[] {"IVY","IVY","IVY"});
		// The middle argument, 3, equals the length of the three-spell list above. The same
		// pairing holds for i2 and i6 (5 spells, 5) and for i8 and i10 (7 spells, 7).
		i1.spellContainerSpawnerFactory = new SpellContainerSpawnerFactory(11f, 3, 0.25f);
		i1.dropSpeedControllerFactory = new DropSpeedControllerFactory(_DROP_SPEED);
		i1.sceneryFactory.RegisterScenery("NONE",new Scenery[] {
			new TowerScenery("FLOOR_RACE","ENEMY_TOWER_LEVEL_11")
		});
		// Survival mode i2. The 55 here reappears as the brick picker's last argument and as the
		// final entry of the curse schedule, which has one entry for every value from 1 to 55.
		SinglePlayerSurvivalGameModeFactory i2 = new SinglePlayerSurvivalGameModeFactory(
			55,
			3
		);
		i2.curseSpawnerFactory = new ScriptedCurseSpawnerFactory(new AbstractCurseSpawnStruct[] {
			new BricksCurseSpawnStruct(1,"NO_ROTATE"),
			new BricksCurseSpawnStruct(2,"NO_ROTATE"),
			new BricksCurseSpawnStruct(3,"NO_ROTATE"),
			new BricksCurseSpawnStruct(4,"NO_ROTATE"),
			new BricksCurseSpawnStruct(5,"LARGE_NO_ROTATE"),
			new BricksCurseSpawnStruct(6,"NO_ROTATE"),
			new BricksCurseSpawnStruct(7,"NO_ROTATE"),
			new BricksCurseSpawnStruct(8,"NO_ROTATE"),
			new BricksCurseSpawnStruct(9,"NO_ROTATE"),
			new BricksCurseSpawnStruct(10,"NO_ROTATE"),
			new BricksCurseSpawnStruct(11,"NO_ROTATE"),
			new BricksCurseSpawnStruct(12,"NO_ROTATE"),
			new BricksCurseSpawnStruct(13,"NO_ROTATE"),
			new BricksCurseSpawnStruct(14,"NO_ROTATE"),
			new BricksCurseSpawnStruct(15,"FAST_NO_ROTATE"),
			new BricksCurseSpawnStruct(16,"NO_ROTATE"),
			new BricksCurseSpawnStruct(17,"NO_ROTATE"),
			new BricksCurseSpawnStruct(18,"NO_ROTATE"),
			new BricksCurseSpawnStruct(19,"NO_ROTATE"),
			new BricksCurseSpawnStruct(20,"NO_ROTATE"),
			new BricksCurseSpawnStruct(21,"NO_ROTATE"),
			new BricksCurseSpawnStruct(22,"NO_ROTATE"),
			new BricksCurseSpawnStruct(23,"NO_ROTATE"),
			new BricksCurseSpawnStruct(24,"NO_ROTATE"),
			new BricksCurseSpawnStruct(25,"NO_ROTATE"),
			new BricksCurseSpawnStruct(26,"LARGE_NO_ROTATE"),
			new BricksCurseSpawnStruct(27,"NO_ROTATE"),
			new BricksCurseSpawnStruct(28,"NO_ROTATE"),
			new BricksCurseSpawnStruct(29,"NO_ROTATE"),
			new BricksCurseSpawnStruct(30,"LARGE_NO_ROTATE"),
			new BricksCurseSpawnStruct(31,"NO_ROTATE"),
			new BricksCurseSpawnStruct(32,"NO_ROTATE"),
			new BricksCurseSpawnStruct(33,"NO_ROTATE"),
			new BricksCurseSpawnStruct(34,"NO_ROTATE"),
			new BricksCurseSpawnStruct(35,"NO_ROTATE"),
			new BricksCurseSpawnStruct(36,"NO_ROTATE"),
			new BricksCurseSpawnStruct(37,"NO_ROTATE_MYSTERY"),
			new BricksCurseSpawnStruct(38,"NO_ROTATE"),
			new BricksCurseSpawnStruct(39,"NO_ROTATE_MYSTERY"),
			new BricksCurseSpawnStruct(40,"NO_ROTATE"),
			new BricksCurseSpawnStruct(41,"NO_ROTATE"),
			new BricksCurseSpawnStruct(42,"NO_ROTATE"),
			new BricksCurseSpawnStruct(43,"NO_ROTATE"),
			new BricksCurseSpawnStruct(44,"NO_ROTATE"),
			new BricksCurseSpawnStruct(45,"NO_ROTATE"),
			new BricksCurseSpawnStruct(46,"NO_ROTATE"),
			new BricksCurseSpawnStruct(47,"NO_ROTATE"),
			new BricksCurseSpawnStruct(48,"NO_ROTATE"),
			new BricksCurseSpawnStruct(49,"NO_ROTATE"),
			new BricksCurseSpawnStruct(50,"NO_ROTATE"),
			new BricksCurseSpawnStruct(51,"NO_ROTATE"),
			new BricksCurseSpawnStruct(52,"NO_ROTATE"),
			new BricksCurseSpawnStruct(53,"NO_ROTATE"),
			new BricksCurseSpawnStruct(54,"NO_ROTATE"),
			new BricksCurseSpawnStruct(55,"LARGE_NO_ROTATE_MYSTERY")
		}, true);
		// Keep this 55 equal to the factory's first argument and to the last curse entry, as i6
		// does with 56 and i10 does with 99.
		i2.brickPickerFactory = new RandomNamedBrickPickerFactory(null, -1, 55);
		i2.spellPickerFactory = new OrderedSpellPickerFactory(new string[] {"UNDO","IVY","MINIBASE","IVY","IVY"});
		i2.spellContainerSpawnerFactory = new SpellContainerSpawnerFactory(9f, 5, 0.25f);
		i2.dropSpeedControllerFactory = new DropSpeedControllerFactory(_DROP_SPEED);
		// Survival modes i2, i6 and i10 all use this floor with the same 12.5 value, while the
		// race modes register scenery instead.
		i2.floorFactory = new FloorFactory("FLOOR_LWS",12.5f);
		// Puzzle mode i3. The 10 here matches both the ten brick names in the ordered picker and
		// that picker's count argument; i4, i7 and i9 pair 7, 9 and 8 the same way.
		SinglePlayerPuzzleGameModeFactory i3 = new SinglePlayerPuzzleGameModeFactory(
			10,
			7.2f
		);
		// Names repeat (BRICK_J, BRICK_S, BRICK_O and BRICK_T each appear twice), so the count is
		// of list entries, not of distinct shapes.
		i3.brickPickerFactory = new OrderedNamedBrickPickerFactory(new string[] {
			"BRICK_J","BRICK_S","BRICK_O","BRICK_J","BRICK_S","BRICK_I","BRICK_O","BRICK_T","BRICK_L","BRICK_T"	
		}, 10);
		i3.floorFactory = new FloorFactory("FLOOR_PUZZLE_BLOCK",12f);
		// i3 and i7 pass 7.2 as the second argument, while i4 and i9 pass 0.35.
		SinglePlayerPuzzleGameModeFactory i4 = new SinglePlayerPuzzleGameModeFactory(
			7,
			0.35f
		);
		i4.brickPickerFactory = new OrderedNamedBrickPickerFactory(new string[] {
			"BRICK_L","BRICK_I","BRICK_S","BRICK_Z","BRICK_I","BRICK_T","BRICK_T"	
		}, 7);
		i4.floorFactory = new FloorFactory("FLOOR_PUZZLE_SOLID_BRICKS02",15f);
		SinglePlayerRaceGameModeFactory i5 = new SinglePlayerRaceGameModeFactory(
			30,
			45
		);
		// Race mode i5 is the only mode here with a single scheduled curse, given as a
		// HeightCurseSpawnStruct rather than a BricksCurseSpawnStruct. It also gets no spell
		// picker and no spell container spawner.
		i5.curseSpawnerFactory = new ScriptedCurseSpawnerFactory(new AbstractCurseSpawnStruct[] {
			new HeightCurseSpawnStruct(10,"SLOW",true)
		}, true);
		i5.brickPickerFactory = new RandomNamedBrickPickerFactory();
		i5.dropSpeedControllerFactory = new DropSpeedControllerFactory(_DROP_SPEED);
		i5.sceneryFactory.RegisterScenery("NONE",new Scenery[] {
			new TowerScenery("FLOOR_RACE","ENEMY_TOWER_LEVEL_12")
		});
		SinglePlayerSurvivalGameModeFactory i6 = new SinglePlayerSurvivalGameModeFactory(
			56,
			3
		);
		// The entries fall mostly on even values from 2 to 56, plus the odd values 33, 53 and 55.
		// The list ends at 56, matching the constructor's 56 and the brick picker's last argument.
		i6.curseSpawnerFactory = new ScriptedCurseSpawnerFactory(new AbstractCurseSpawnStruct[] {
			new BricksCurseSpawnStruct(2,"LARGE"),
			new BricksCurseSpawnStruct(4,"LARGE"),
			new BricksCurseSpawnStruct(6,"LARGE"),
			new BricksCurseSpawnStruct(8,"LARGE_MYSTERY"),
			new BricksCurseSpawnStruct(10,"LARGE"),
			new BricksCurseSpawnStruct(12,"LARGE"),
			new BricksCurseSpawnStruct(14,"LARGE"),
			new BricksCurseSpawnStruct(16,"LARGE"),
			new BricksCurseSpawnStruct(18,"LARGE"),
			new BricksCurseSpawnStruct(20,"LARGE"),
			new BricksCurseSpawnStruct(22,"LARGE"),
			new BricksCurseSpawnStruct(24,"LARGE"),
			new BricksCurseSpawnStruct(26,"LARGE"),
			new BricksCurseSpawnStruct(28,"LARGE"),
			new BricksCurseSpawnStruct(30,"LARGE"),
			new BricksCurseSpawnStruct(32,"LARGE"),
			new BricksCurseSpawnStruct(33,"NO_ROTATE"),
			new BricksCurseSpawnStruct(34,"LARGE_NO_ROTATE"),
			new BricksCurseSpawnStruct(36,"LARGE"),
			new BricksCurseSpawnStruct(38,"LARGE"),
			new BricksCurseSpawnStruct(40,"LARGE"),
			new BricksCurseSpawnStruct(42,"LARGE"),
			new BricksCurseSpawnStruct(44,"LARGE"),
			new BricksCurseSpawnStruct(46,"LARGE"),
			new BricksCurseSpawnStruct(48,"LARGE"),
			new BricksCurseSpawnStruct(50,"LARGE"),
			new BricksCurseSpawnStruct(52,"LARGE"),
			new BricksCurseSpawnStruct(53,"MYSTERY"),
			new BricksCurseSpawnStruct(54,"LARGE"),
			new BricksCurseSpawnStruct(55,"MYSTERY"),
			new BricksCurseSpawnStruct(56,"LARGE_MYSTERY")
		}, true);
		i6.brickPickerFactory = new RandomNamedBrickPickerFactory(null, -1, 56);
		i6.spellPickerFactory = new OrderedSpellPickerFactory(new string[] {"UNDO","IVY","PETRIFY","MINIBASE","IVY"});
		i6.spellContainerSpawnerFactory = new SpellContainerSpawnerFactory(16f, 5, 0.25f);
		i6.dropSpeedControllerFactory = new DropSpeedControllerFactory(_DROP_SPEED);
		i6.floorFactory = new FloorFactory("FLOOR_LWS",12.5f);
		SinglePlayerPuzzleGameModeFactory i7 = new SinglePlayerPuzzleGameModeFactory(
			9,
			7.2f
		);
		// i7 is the only puzzle mode with a curse schedule. Its two entries sit at 0 and at 9, the
		// same value as its nine-entry brick count.
		i7.curseSpawnerFactory = new ScriptedCurseSpawnerFactory(new AbstractCurseSpawnStruct[] {
			new BricksCurseSpawnStruct(0,"LARGE"),
			new BricksCurseSpawnStruct(9,"LARGE")
		}, true);
		i7.brickPickerFactory = new OrderedNamedBrickPickerFactory(new string[] {
			"BRICK_S","BRICK_L","BRICK_O","BRICK_O","BRICK_T","BRICK_J","BRICK_T","BRICK_L","BRICK_T"	
		}, 9);
		i7.floorFactory = new FloorFactory("FLOOR_PUZZLE_HARD",11f);
		SinglePlayerRaceGameModeFactory i8 = new SinglePlayerRaceGameModeFactory(
			75,
			145
		);
		// Seven height entries from 10 to 70 in steps of 10, all with the same curse name.
		i8.curseSpawnerFactory = new ScriptedCurseSpawnerFactory(new AbstractCurseSpawnStruct[] {
			new HeightCurseSpawnStruct(10,"LARGE",true),
			new HeightCurseSpawnStruct(20,"LARGE",true),
			new HeightCurseSpawnStruct(30,"LARGE",true),
			new HeightCurseSpawnStruct(40,"LARGE",true),
			new HeightCurseSpawnStruct(50,"LARGE",true),
			new HeightCurseSpawnStruct(60,"LARGE",true),
			new HeightCurseSpawnStruct(70,"LARGE",true)
		}, true);
		i8.brickPickerFactory = new RandomNamedBrickPickerFactory();
		i8.spellPickerFactory = new OrderedSpellPickerFactory(new string[] {"UNDO","MINIBASE","UNDO","IVY","MINIBASE","UNDO","IVY"});
		i8.spellContainerSpawnerFactory = new SpellContainerSpawnerFactory(9f, 7, 0.25f);
		i8.dropSpeedControllerFactory = new DropSpeedControllerFactory(_DROP_SPEED);
		// i8 replaces sceneryFactory with a new instance before registering. i1 and i5 instead
		// register on whatever instance the factory holds after construction.
		i8.sceneryFactory = new SceneryFactory();
		i8.sceneryFactory.RegisterScenery("NONE",new Scenery[] {
			new TowerScenery("FLOOR_RACE","ENEMY_TOWER_LEVEL_13")
		});
		SinglePlayerPuzzleGameModeFactory i9 = new SinglePlayerPuzzleGameModeFactory(
			8,
			0.35f
		);
		i9.brickPickerFactory = new OrderedNamedBrickPickerFactory(new string[] {
			"BRICK_O","BRICK_I","BRICK_L","BRICK_T","BRICK_L","BRICK_T","BRICK_Z","BRICK_J"	
		}, 8);
		i9.floorFactory = new FloorFactory("FLOOR_PUZZLE_SOLID_BRICKS",15f);
		// Survival mode i10 takes its second argument from Settings.game.maxHealth, where i2 and
		// i6 pass the literal 3.
		SinglePlayerSurvivalGameModeFactory i10 = new SinglePlayerSurvivalGameModeFactory(
			99,
			Settings.game.maxHealth
		);
		// The trailing comma after the last element is legal in a C# array initializer and adds no
		// entry.
		i10.curseSpawnerFactory = new ScriptedCurseSpawnerFactory(new AbstractCurseSpawnStruct[] {
			new BricksCurseSpawnStruct(5,"LARGE"),
			new BricksCurseSpawnStruct(6,"LARGE"),
			new BricksCurseSpawnStruct(7,"LARGE_MYSTERY"),
			new BricksCurseSpawnStruct(13,"MYSTERY"),
			new BricksCurseSpawnStruct(14,"MYSTERY"),
			new BricksCurseSpawnStruct(15,"MYSTERY"),
			new BricksCurseSpawnStruct(28,"NO_ROTATE"),
			new BricksCurseSpawnStruct(29,"NO_ROTATE"),
			new BricksCurseSpawnStruct(30,"NO_ROTATE"),
			new BricksCurseSpawnStruct(31,"NO_ROTATE"),
			new BricksCurseSpawnStruct(40,"FAST_NO_ROTATE"),
			new BricksCurseSpawnStruct(41,"NO_ROTATE"),
			new BricksCurseSpawnStruct(42,"NO_ROTATE"),
			new BricksCurseSpawnStruct(43,"NO_ROTATE"),
			new BricksCurseSpawnStruct(44,"NO_ROTATE"),
			new BricksCurseSpawnStruct(50,"FAST_MIST"),
			new BricksCurseSpawnStruct(54,"FAST"),
			new BricksCurseSpawnStruct(65,"LARGE_NO_ROTATE"),
			new BricksCurseSpawnStruct(67,"LARGE_NO_ROTATE"),
			new BricksCurseSpawnStruct(69,"LARGE_NO_ROTATE"),
			new BricksCurseSpawnStruct(71,"LARGE_NO_ROTATE"),
			new BricksCurseSpawnStruct(90,"FAST_MYSTERY"),
			new BricksCurseSpawnStruct(91,"LARGE"),
			new BricksCurseSpawnStruct(93,"MIST"),
			new BricksCurseSpawnStruct(95,"LARGE_NO_ROTATE_MYSTERY"),
			new BricksCurseSpawnStruct(99,"FAST_LARGE_NO_ROTATE_MYSTERY"),
		}, true);
		// 99 matches both the constructor's first argument and the final curse entry at 99.
		i10.brickPickerFactory = new RandomNamedBrickPickerFactory(null, -1, 99);
		i10.spellPickerFactory = new OrderedSpellPickerFactory(new string[] {"IVY","UNDO","PETRIFY","IVY","UNDO","MINIBASE","IVY"});
		i10.spellContainerSpawnerFactory = new SpellContainerSpawnerFactory(9f, 7, 0.25f);
		i10.dropSpeedControllerFactory = new DropSpeedControllerFactory(_DROP_SPEED);
		i10.floorFactory = new FloorFactory("FLOOR_LWS",12.5f);

		// These three strings are used only for the WorldModel built below.
		string regionName = "ANY";
		string worldName = "SW5";
		string worldNameTitle = "5";

		// Modes are added in the order i1 through i10, so the list order follows the order in
		// which the factories were built.
		modes.Add(new SinglePlayerRaceGameModeModel("SR_24","Challenge 03",i1));
		modes.Add(new SinglePlayerSurvivalGameModeModel("SS_07","Challenge 04",i2));
		modes.Add(new SinglePlayerPuzzleGameModeModel("SP_33","Challenge 10",i3));
		modes.Add(new SinglePlayerPuzzleGameModeModel("SP_27","Challenge 02",i4));
		modes.Add(new SinglePlayerRaceGameModeModel("SR_03","Challenge 03",i5));
		modes.Add(new SinglePlayerSurvivalGameModeModel("SS_19","Challenge 06",i6));
		modes.Add(new SinglePlayerPuzzleGameModeModel("SP_19","Challenge 05",i7));
		modes.Add(new SinglePlayerRaceGameModeModel("SR_23","Challenge 03",i8));
		modes.Add(new SinglePlayerPuzzleGameModeModel("SP_26","Challenge 06",i9));
		modes.Add(new SinglePlayerSurvivalGameModeModel("SS_20","Challenge 07",i10));
		// The WorldModel is held in a SelectModel variable, so it goes into the caller's list
		// alongside that list's other entries.
		model = new WorldModel(regionName, worldName, worldNameTitle, modes, 36);
		
		_singlePlayerWorlds.Add(model);
	}
}
