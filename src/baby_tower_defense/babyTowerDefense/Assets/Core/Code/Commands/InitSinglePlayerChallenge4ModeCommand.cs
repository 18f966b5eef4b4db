/*
 * Builds the fourth single-player world and appends it to the caller's world list. Execute creates
 * ten mode factories: five puzzle, three race and two survival. Each factory gets its collaborator
 * factories through public fields and is wrapped in a mode model with an ID and display name. All
 * ten go into one WorldModel in the listed order. The shared list is written once, at the end, and
 * each call builds fresh factories and appends another WorldModel.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The base constructor receives two nulls, and the list reference is the only state held.
/// </summary>
public class InitSinglePlayerChallenge4ModeCommand : AbstractCommand
{
  /// <summary>
  /// Used by all five drop speed controllers in Execute: the two survival and three race modes.
  /// </summary>
  private const int _DROP_SPEED = 5;

  /// <summary>
  /// A reference to the caller's list, not a copy. Only Execute's final Add writes to it, and a
  /// null list fails only at that point.
  /// </summary>
  private List<SelectModel> _singlePlayerWorlds;

  public InitSinglePlayerChallenge4ModeCommand(List<SelectModel> singlePlayerWorlds) : base(null, null)
  {
    _singlePlayerWorlds = singlePlayerWorlds;
  }

  /// <summary>
  /// No branching. Every block only builds objects, and the Add at the end is the single effect
  /// outside the method, so a failure partway adds nothing.
  /// </summary>
  public override void Execute()
  {
    // PUZZLE CHALLENGE 1
    SinglePlayerPuzzleGameModeFactory challenge1Factory = new SinglePlayerPuzzleGameModeFactory(8, 0.2f, 1);

    // Eight names, matching the 8 after the list and the factory's first argument, and every
    // puzzle block here keeps these equal. BRICK_L appears first and last as two separate entries.
    challenge1Factory.
        brickPickerFactory = new OrderedNamedBrickPickerFactory
        (
            new string[]
            {
                "BRICK_L",
                "BRICK_T",
                "BRICK_S",
                "BRICK_I",
                "BRICK_T",
                "BRICK_O",
                "BRICK_J",
                "BRICK_L"
            },
            8
        );

    challenge1Factory.
        floorFactory = new FloorFactory
        (
            "FLOOR_PUZZLE_BAK",
            15
        );

    // RACE CHALLENGE 1
    SinglePlayerRaceGameModeFactory raceChallengeOneFactory = new SinglePlayerRaceGameModeFactory(50, 155);

    // Six height entries from 7 to 46, all below the factory's first argument, 50.
    raceChallengeOneFactory.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new HeightCurseSpawnStruct(7, "AUTO_ROTATE"),
                new HeightCurseSpawnStruct(12, "MYSTERY"),
                new HeightCurseSpawnStruct(24, "GRASSY"),
                new HeightCurseSpawnStruct(32, "SLOW_AUTO_ROTATE"),
                new HeightCurseSpawnStruct(34, "AUTO_ROTATE"),
                new HeightCurseSpawnStruct(46, "LARGE_AUTO_ROTATE")
            }
        )
    ;

    raceChallengeOneFactory.
        brickPickerFactory = new RandomNamedBrickPickerFactory(null);

    // Within this method, PETRIFY appears only in this picker. The names are SPELL_TYPE member
    // names via ToString.
    raceChallengeOneFactory.
        spellPickerFactory = new OrderedSpellPickerFactory
        (
            new string[]
            {
                SPELL_TYPE.MINIBASE.ToString(),
                SPELL_TYPE.PETRIFY.ToString(),
                SPELL_TYPE.IVY.ToString()
            }
        );
    
    // Three spells above, so the second argument is 3.
    raceChallengeOneFactory.
        spellContainerSpawnerFactory = new SpellContainerSpawnerFactory
        (
            13,
            3,
            0.25f
        );

    raceChallengeOneFactory.
        dropSpeedControllerFactory = new DropSpeedControllerFactory
        (
            _DROP_SPEED
        );

    raceChallengeOneFactory.
        sceneryFactory = new SceneryFactory();

    // Reads the sceneryFactory field set just above, so that assignment must stay first.
    raceChallengeOneFactory.sceneryFactory.RegisterScenery
    (
        "NONE",
        new Scenery[]
        {
            new TowerScenery("FLOOR_RACE", "ENEMY_TOWER_LEVEL_08")
        }
    );

    // PUZZLE CHALLENGE 2
    SinglePlayerPuzzleGameModeFactory challenge2Factory = new SinglePlayerPuzzleGameModeFactory(9, 0.2F, 1);

    // A single curse at index 5, inside this block's nine-brick list. The trailing comma in the
    // initializer is valid C# and adds no element.
    challenge2Factory.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new BricksCurseSpawnStruct(5, "LARGE"),
            }
        )
    ;

    challenge2Factory.
        brickPickerFactory = new OrderedNamedBrickPickerFactory
        (
            new string[]
            {
                "BRICK_S", "BRICK_L", "BRICK_T", "BRICK_J", "BRICK_O", "BRICK_T", "BRICK_O", "BRICK_J", "BRICK_O"
            },
            9
        );

    challenge2Factory.
        floorFactory = new FloorFactory
        (
            "FLOOR_PUZZLE_DOUBLE",
            15
        );

    // PUZZLE CHALLENGE 3
    SinglePlayerPuzzleGameModeFactory challenge3Factory = new SinglePlayerPuzzleGameModeFactory(9, 5.2F, 1);

    // Nine names for a factory built with 9, with BRICK_J four times.
    challenge3Factory.
        brickPickerFactory = new OrderedNamedBrickPickerFactory
        (
            new string[]
            {
                "BRICK_J", "BRICK_I", "BRICK_L", "BRICK_Z", "BRICK_T", "BRICK_J", "BRICK_I", "BRICK_J", "BRICK_J"
            },
            9
        );
    
    // The floor value is 12 here, against 15, 14 and 10 in the other puzzle blocks.
    challenge3Factory.
        floorFactory = new FloorFactory
        (
            "FLOOR_OVERHANG_CHALLENGE",
            12
        );

    // OBSTACLE CHA
    SinglePlayerSurvivalGameModeFactory obstacleChaFactory = new SinglePlayerSurvivalGameModeFactory(40, 3);

    // LARGE at index 1, then GHOST at 2, 10, 24, 35 and 40. The last index, 40, equals this
    // factory's first argument and the brick picker's count below.
    obstacleChaFactory.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new BricksCurseSpawnStruct(1, "LARGE"),
                new BricksCurseSpawnStruct(2, "GHOST"),
                new BricksCurseSpawnStruct(10, "GHOST"),
                new BricksCurseSpawnStruct(24, "GHOST"),
                new BricksCurseSpawnStruct(35, "GHOST"),
                new BricksCurseSpawnStruct(40, "GHOST")
            }
        );

    obstacleChaFactory.
        brickPickerFactory = new RandomNamedBrickPickerFactory
        (
            null,
            -1,
            40
        );

    // Both entries are MINIBASE. The spawner below passes 2 as its second argument to match the
    // count.
    obstacleChaFactory.
        spellPickerFactory = new OrderedSpellPickerFactory
        (
            new string[]
            {
                SPELL_TYPE.MINIBASE.ToString(),
                SPELL_TYPE.MINIBASE.ToString(),
            }
        );
 
    obstacleChaFactory.
        spellContainerSpawnerFactory = new SpellContainerSpawnerFactory
        (
            9,
            2,
            0.25f
        );

    obstacleChaFactory.
        dropSpeedControllerFactory = new DropSpeedControllerFactory
        (
            _DROP_SPEED
        );

    obstacleChaFactory.
        floorFactory = new FloorFactory
        (
            "FLOOR_LWS",
            12.5f
        );

    // RACE CHALLENGE 2
    SinglePlayerRaceGameModeFactory raceChallengeTwoFactory = new SinglePlayerRaceGameModeFactory(20, 44);

    // Unlike the other race blocks, this one uses BricksCurseSpawnStruct, with ICE every six
    // indices. The formula 1 + 6k for k = 0 to 13 gives 1, 7, 13, up to 79, for fourteen entries.
    raceChallengeTwoFactory.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new BricksCurseSpawnStruct(1, "ICE"),
                new BricksCurseSpawnStruct(7, "ICE"),
                new BricksCurseSpawnStruct(13, "ICE"),
                new BricksCurseSpawnStruct(19, "ICE"),
                new BricksCurseSpawnStruct(25, "ICE"),
                new BricksCurseSpawnStruct(31, "ICE"),
                new BricksCurseSpawnStruct(37, "ICE"),
                new BricksCurseSpawnStruct(43, "ICE"),
                new BricksCurseSpawnStruct(49, "ICE"),
                new BricksCurseSpawnStruct(55, "ICE"),
                new BricksCurseSpawnStruct(61, "ICE"),
                new BricksCurseSpawnStruct(67, "ICE"),
                new BricksCurseSpawnStruct(73, "ICE"),
                new BricksCurseSpawnStruct(79, "ICE")
            }
        )
    ;

    raceChallengeTwoFactory.
        brickPickerFactory = new RandomNamedBrickPickerFactory
        (
            null
        );


    // The only InstantSpellPickerFactory in this method, given a one-element array. The spawner
    // below passes 1 as its second argument, matching that count.
    raceChallengeTwoFactory.
        spellPickerFactory = new InstantSpellPickerFactory
        (
            new string [1]{ SPELL_TYPE.IVY.ToString() }
        );
    
    raceChallengeTwoFactory.
        spellContainerSpawnerFactory = new SpellContainerSpawnerFactory
        (
            12,
            1,
            0.25f
        );

    raceChallengeTwoFactory.
        dropSpeedControllerFactory = new DropSpeedControllerFactory
        (
            _DROP_SPEED
        );

    raceChallengeTwoFactory.
        sceneryFactory = new SceneryFactory();

    raceChallengeTwoFactory.sceneryFactory.RegisterScenery
    (
        "NONE",
        new Scenery[]
        {
            new TowerScenery("FLOOR_RACE", "ENEMY_TOWER_LEVEL_09")
        }
    );

    // PUZZLE CHALLENGE 4
    SinglePlayerPuzzleGameModeFactory challenge4Factory = new SinglePlayerPuzzleGameModeFactory(9, 3.2f, 1);

    // Nine names, with BRICK_T and BRICK_I three times each, for a factory built with 9.
    challenge4Factory.
        brickPickerFactory = new OrderedNamedBrickPickerFactory
        (
            new string[]
            {
                "BRICK_S", "BRICK_T", "BRICK_J", "BRICK_T", "BRICK_I", "BRICK_T", "BRICK_I", "BRICK_S", "BRICK_I"
            },
            9
        );
    
    challenge4Factory.
        floorFactory = new FloorFactory
        (
            "FLOOR_PUZZLE_BRIDGE01",
            14
        );

    // RACE CHALLENGE 3
    SinglePlayerRaceGameModeFactory raceChallengeThreeFactory = new SinglePlayerRaceGameModeFactory(56, 119);

    // Heights step by 10 from 10 to 50, all below this factory's first argument, 56.
    raceChallengeThreeFactory.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new HeightCurseSpawnStruct(10, "LARGE"),
                new HeightCurseSpawnStruct(20, "MYSTERY"),
                new HeightCurseSpawnStruct(30, "LARGE"),
                new HeightCurseSpawnStruct(40, "MYSTERY"),
                new HeightCurseSpawnStruct(50, "LARGE_MYSTERY")
            }
        );

    raceChallengeThreeFactory.
        brickPickerFactory = new RandomNamedBrickPickerFactory
        (
            null
        );

    raceChallengeThreeFactory.
        spellPickerFactory = new OrderedSpellPickerFactory
        (
            new string[]
            {
                SPELL_TYPE.IVY.ToString(),
                SPELL_TYPE.MINIBASE.ToString(),
                SPELL_TYPE.IVY.ToString()
            }
        );
    
    // Three spells above, so the second argument is 3. The first argument, 15, is the largest race
    // spawner value in this method.
    raceChallengeThreeFactory.
        spellContainerSpawnerFactory = new SpellContainerSpawnerFactory
        (
            15,
            3,
            0.25f
        );

    raceChallengeThreeFactory.
        dropSpeedControllerFactory = new DropSpeedControllerFactory
        (
            _DROP_SPEED
        );

    raceChallengeThreeFactory.
        sceneryFactory = new SceneryFactory();

    // Registered through the field assigned just above. The tower name is the only thing that
    // changes between the race blocks.
    raceChallengeThreeFactory.sceneryFactory.RegisterScenery
    (
        "NONE",
        new Scenery[]
        {
            new TowerScenery("FLOOR_RACE", "ENEMY_TOWER_LEVEL_10")
        }
    );

    // PUZZLE CHALLENGE 5
    SinglePlayerPuzzleGameModeFactory challenge5Factory = new SinglePlayerPuzzleGameModeFactory(8, 6.2F, 1);

    // Curse indices 1, 6 and 8 fall within the eight-brick list below, and the highest, 8, equals
    // the list length.
    challenge5Factory.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new BricksCurseSpawnStruct(1, "NO_ROTATE"),
                new BricksCurseSpawnStruct(6, "NO_ROTATE"),
                new BricksCurseSpawnStruct(8, "NO_ROTATE")
            }
        );

    challenge5Factory.
        brickPickerFactory = new OrderedNamedBrickPickerFactory
        (
            new string[]
            {
                "BRICK_L",
                "BRICK_L",
                "BRICK_O",
                "BRICK_I",
                "BRICK_S",
                "BRICK_L",
                "BRICK_I",
                "BRICK_T"
            },
            8
        );

    challenge5Factory.
        floorFactory = new FloorFactory
        (
            "FLOOR_PUZZLE_LOCKS",
            10
        );

    // OBSTACLE CHA
    SinglePlayerSurvivalGameModeFactory obstacleThree = new SinglePlayerSurvivalGameModeFactory(50, 3);

    // FAST appears every seven indices from 10 to 38 (10, 17, 24, 31, 38), then again at 46, which
    // breaks that step. LARGE follows at 49 and LARGE_MYSTERY at 50, the factory's first argument.
    obstacleThree.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new BricksCurseSpawnStruct(10, "FAST"),
                new BricksCurseSpawnStruct(17, "FAST"),
                new BricksCurseSpawnStruct(24, "FAST"),
                new BricksCurseSpawnStruct(31, "FAST"),
                new BricksCurseSpawnStruct(38, "FAST"),
                new BricksCurseSpawnStruct(46, "FAST"),
                new BricksCurseSpawnStruct(49, "LARGE"),
                new BricksCurseSpawnStruct(50, "LARGE_MYSTERY")
            }
        )
    ;

    // The third argument, 50, matches the factory constructor and the last curse index above.
    obstacleThree.
        brickPickerFactory = new RandomNamedBrickPickerFactory
        (
            null,
            -1,
            50
        );

    obstacleThree.
        spellPickerFactory = new OrderedSpellPickerFactory
        (
            new string[]
            {
                SPELL_TYPE.IVY.ToString(),
                SPELL_TYPE.MINIBASE.ToString(),
                SPELL_TYPE.IVY.ToString(),
            }
        );

    obstacleThree.
        spellContainerSpawnerFactory = new SpellContainerSpawnerFactory
        (
            9,
            3,
            0.25f
        );

    obstacleThree.
        dropSpeedControllerFactory = new DropSpeedControllerFactory
        (
            _DROP_SPEED
        );

    obstacleThree.
        floorFactory = new FloorFactory
        (
            "FLOOR_LWS",
            12.5f
        );
    
    // worldID and difficultyValue carry this world's number, 4.
    string difficulty = "ANY";
    string worldID = "SW4";
    string difficultyValue = "4";

    // Ten models are stored in the order listed. The SS_, SP_ and SR_ ID prefixes go with the
    // survival, puzzle and race model types, and each model receives the factory of its own kind.
    WorldModel worldModel = new WorldModel
    (
        difficulty,
        worldID,
        difficultyValue,
        new List<SelectModel> 
            {
                new SinglePlayerPuzzleGameModeModel("SP_13", "Challenge 01", challenge1Factory, null),
                new SinglePlayerRaceGameModeModel("SR_19", "Challenge 02", raceChallengeOneFactory, null),
                new SinglePlayerPuzzleGameModeModel("SP_25", "Challenge 03", challenge2Factory, null),
                new SinglePlayerPuzzleGameModeModel("SP_23", "Challenge 04", challenge3Factory, null),
                new SinglePlayerSurvivalGameModeModel("SS_21", "Challenge 01", obstacleChaFactory, null),
                
                new SinglePlayerRaceGameModeModel("SR_20", "Challenge 05", raceChallengeTwoFactory, null),
                new SinglePlayerPuzzleGameModeModel("SP_31", "Challenge 07", challenge4Factory, null),
                new SinglePlayerRaceGameModeModel("SR_21", "Challenge 08", raceChallengeThreeFactory, null),
                new SinglePlayerPuzzleGameModeModel("SP_14", "Challenge 09", challenge5Factory, null),
                new SinglePlayerSurvivalGameModeModel("SS_06", "Challenge 01", obstacleThree, null)
        },
        26
    );

    // Appends once per Execute call, so repeated calls add more SW4 worlds to the same list.
    _singlePlayerWorlds.Add(worldModel);
  }
}
