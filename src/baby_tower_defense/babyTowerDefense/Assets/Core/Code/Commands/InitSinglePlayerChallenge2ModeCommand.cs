using System.Collections.Generic;
using UnityEngine;

public class InitSinglePlayerChallenge2ModeCommand : AbstractCommand
{
  private const int _DROP_SPEED = 5;

  private List<SelectModel> _singlePlayerWorlds;

  public InitSinglePlayerChallenge2ModeCommand(List<SelectModel> singlePlayerWorlds) : base(null, null)
  {
    _singlePlayerWorlds = singlePlayerWorlds;
  }

  public override void Execute()
  {
    // PUZZLE CHALLENGE 1
    SinglePlayerPuzzleGameModeFactory challenge1Factory = new SinglePlayerPuzzleGameModeFactory(6, 3.2f, 1);

    challenge1Factory.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new BricksCurseSpawnStruct(1, "LARGE"),
                new BricksCurseSpawnStruct(4, "LARGE")
            }
        );

    challenge1Factory.
        brickPickerFactory = new OrderedNamedBrickPickerFactory
        (
            new string[]
            {
                "BRICK_O", "BRICK_I", "BRICK_T", "BRICK_O", "BRICK_L", "BRICK_J"
            },
            6
        );

    challenge1Factory.
        floorFactory = new FloorFactory
        (
            "FLOOR_PUZZLE_LARGE_INTRO",
            15
        );

    // RACE CHALLENGE 1
    SinglePlayerRaceGameModeFactory raceChallengeOneFactory = new SinglePlayerRaceGameModeFactory(30, 85);

    raceChallengeOneFactory.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new HeightCurseSpawnStruct(8, "ICE"),
                new HeightCurseSpawnStruct(16, "LARGE"),
                new HeightCurseSpawnStruct(24, "ICE")
            }
        )
    ;

    raceChallengeOneFactory.
        brickPickerFactory = new RandomNamedBrickPickerFactory(null);

    raceChallengeOneFactory.
        spellPickerFactory = new OrderedSpellPickerFactory
        (
            new string[]
            {
                SPELL_TYPE.IVY.ToString(),
                SPELL_TYPE.MINIBASE.ToString()
            }
        );

    raceChallengeOneFactory.
        spellContainerSpawnerFactory = new SpellContainerSpawnerFactory
        (
            11,
            2,
            0.25f
        );

    raceChallengeOneFactory.
        dropSpeedControllerFactory = new DropSpeedControllerFactory
        (
            _DROP_SPEED
        );

    raceChallengeOneFactory.sceneryFactory.RegisterScenery
    (
        "NONE",
        new Scenery[]
        {
            new TowerScenery("FLOOR_RACE", "ENEMY_TOWER_LEVEL_04")
        }
    );

    // OBSTACLE
    SinglePlayerSurvivalGameModeFactory obstacleModeFactory = new SinglePlayerSurvivalGameModeFactory(25, 3);

    obstacleModeFactory.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new BricksCurseSpawnStruct(3, "NO_ROTATE"),
                new BricksCurseSpawnStruct(6, "NO_ROTATE"),
                new BricksCurseSpawnStruct(9, "NO_ROTATE"),
                new BricksCurseSpawnStruct(12, "NO_ROTATE"),
                new BricksCurseSpawnStruct(15, "NO_ROTATE"),
                new BricksCurseSpawnStruct(18, "NO_ROTATE"),
                new BricksCurseSpawnStruct(21, "NO_ROTATE"),
                new BricksCurseSpawnStruct(25, "LARGE_NO_ROTATE")
            }
        );

    obstacleModeFactory.
        brickPickerFactory = new RandomNamedBrickPickerFactory
        (
            null,
            -1,
            25
        );

    obstacleModeFactory.
        spellPickerFactory = new OrderedSpellPickerFactory
        (
            new string[]
            {
                SPELL_TYPE.MINIBASE.ToString(),
                SPELL_TYPE.IVY.ToString()
            }
        );

    obstacleModeFactory.
        spellContainerSpawnerFactory = new SpellContainerSpawnerFactory
        (
            9,
            2,
            0.25f
        );

    obstacleModeFactory.
        dropSpeedControllerFactory = new DropSpeedControllerFactory
        (
            _DROP_SPEED
        );

    obstacleModeFactory.
        floorFactory = new FloorFactory
        (
            "FLOOR_LWS",
            12.5f
        );

    // PUZZLE CHALLENGE 2
    SinglePlayerPuzzleGameModeFactory challenge2Factory = new SinglePlayerPuzzleGameModeFactory(7, 5.2f, 1);

    challenge2Factory.
        brickPickerFactory = new OrderedNamedBrickPickerFactory
        (
            new string[]
            {
                "BRICK_J", "BRICK_L", "BRICK_J", "BRICK_O", "BRICK_T", "BRICK_J", "BRICK_I"
            },
            7
        );

    challenge2Factory.
        floorFactory = new FloorFactory
        (
            "FLOOR_OVERHANG_CHALLENGE_J",
            12
        );

    // PUZZLE CHALLENGE 3
    SinglePlayerPuzzleGameModeFactory challenge3Factory = new SinglePlayerPuzzleGameModeFactory(7, 2.2f, 1);

    challenge3Factory.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new BricksCurseSpawnStruct(2, "NO_ROTATE"),
                new BricksCurseSpawnStruct(5, "NO_ROTATE")
            }
        );

    challenge3Factory.
        brickPickerFactory = new OrderedNamedBrickPickerFactory
        (
            new string[]
            {
                "BRICK_I", "BRICK_S", "BRICK_O", "BRICK_Z", "BRICK_T", "BRICK_L", "BRICK_I"
            },
            7
        );

    challenge3Factory.
        floorFactory = new FloorFactory
        (
            "FLOOR_PUZZLE_NO_ROTATE_NEED_EASY",
            14
        );

    // RACE CHALLENGE 2
    SinglePlayerRaceGameModeFactory raceChallengeTwoFactory = new SinglePlayerRaceGameModeFactory(35, 100);

    raceChallengeTwoFactory.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new HeightCurseSpawnStruct(7, "MYSTERY"),
                new HeightCurseSpawnStruct(14, "AUTO_ROTATE"),
                new HeightCurseSpawnStruct(21, "MYSTERY"),
                new HeightCurseSpawnStruct(28, "LARGE_AUTO_ROTATE")
            }
        )
    ;

    raceChallengeTwoFactory.
        brickPickerFactory = new RandomNamedBrickPickerFactory
        (
            null
        );

    raceChallengeTwoFactory.
        spellPickerFactory = new OrderedSpellPickerFactory
        (
            new string[]
            {
                SPELL_TYPE.IVY.ToString(),
                SPELL_TYPE.PETRIFY.ToString(),
                SPELL_TYPE.MINIBASE.ToString()
            }
        );

    raceChallengeTwoFactory.
        spellContainerSpawnerFactory = new SpellContainerSpawnerFactory
        (
            11,
            3,
            0.25f
        );

    raceChallengeTwoFactory.
        dropSpeedControllerFactory = new DropSpeedControllerFactory
        (
            _DROP_SPEED
        );

    raceChallengeTwoFactory.sceneryFactory.RegisterScenery
    (
        "NONE",
        new Scenery[]
        {
            new TowerScenery("FLOOR_RACE", "ENEMY_TOWER_LEVEL_05")
        }
    );

    // OBSTACLE CHA
    SinglePlayerSurvivalGameModeFactory obstacleTwo = new SinglePlayerSurvivalGameModeFactory(30, 3);

    obstacleTwo.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new BricksCurseSpawnStruct(5, "FAST"),
                new BricksCurseSpawnStruct(10, "FAST"),
                new BricksCurseSpawnStruct(15, "FAST_LARGE"),
                new BricksCurseSpawnStruct(20, "FAST"),
                new BricksCurseSpawnStruct(25, "FAST"),
                new BricksCurseSpawnStruct(30, "FAST_MYSTERY")
            }
        )
    ;

    obstacleTwo.
        brickPickerFactory = new RandomNamedBrickPickerFactory
        (
            null,
            -1,
            30
        );

    obstacleTwo.
        spellPickerFactory = new OrderedSpellPickerFactory
        (
            new string[]
            {
                SPELL_TYPE.IVY.ToString(),
                SPELL_TYPE.PETRIFY.ToString(),
                SPELL_TYPE.MINIBASE.ToString()
            }
        );

    obstacleTwo.
        spellContainerSpawnerFactory = new SpellContainerSpawnerFactory
        (
            9,
            3,
            0.25f
        );

    obstacleTwo.
        dropSpeedControllerFactory = new DropSpeedControllerFactory
        (
            _DROP_SPEED
        );

    obstacleTwo.
        floorFactory = new FloorFactory
        (
            "FLOOR_LWS",
            12.5f
        );

    // PUZZLE CHALLENGE 4
    SinglePlayerPuzzleGameModeFactory challenge4Factory = new SinglePlayerPuzzleGameModeFactory(8, 5.2f, 1);

    challenge4Factory.
        brickPickerFactory = new OrderedNamedBrickPickerFactory
        (
            new string[]
            {
                "BRICK_J", "BRICK_I", "BRICK_L", "BRICK_J", "BRICK_T", "BRICK_I", "BRICK_O", "BRICK_J"
            },
            8
        );

    challenge4Factory.
        floorFactory = new FloorFactory
        (
            "FLOOR_OVERHANG_CHALLENGE_J_I",
            12
        );

    // PUZZLE CHALLENGE 5
    SinglePlayerPuzzleGameModeFactory challenge5Factory = new SinglePlayerPuzzleGameModeFactory(8, 3.2f, 1);

    challenge5Factory.
        brickPickerFactory = new OrderedNamedBrickPickerFactory
        (
            new string[]
            {
                "BRICK_T", "BRICK_L", "BRICK_S", "BRICK_O", "BRICK_Z", "BRICK_J", "BRICK_T", "BRICK_I"
            },
            8
        );

    challenge5Factory.
        floorFactory = new FloorFactory
        (
            "FLOOR_PUZZLE_SPARE_UNIT",
            14
        );

    // OBSTACLE CHA
    SinglePlayerSurvivalGameModeFactory obstacleThree = new SinglePlayerSurvivalGameModeFactory(33, 3);

    obstacleThree.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new BricksCurseSpawnStruct(2, "GHOST"),
                new BricksCurseSpawnStruct(8, "LARGE"),
                new BricksCurseSpawnStruct(12, "GHOST"),
                new BricksCurseSpawnStruct(18, "MYSTERY"),
                new BricksCurseSpawnStruct(24, "GHOST"),
                new BricksCurseSpawnStruct(30, "LARGE_MYSTERY")
            }
        )
    ;

    obstacleThree.
        brickPickerFactory = new RandomNamedBrickPickerFactory
        (
            null,
            -1,
            33
        );

    obstacleThree.
        spellPickerFactory = new OrderedSpellPickerFactory
        (
            new string[]
            {
                SPELL_TYPE.MINIBASE.ToString(),
                SPELL_TYPE.IVY.ToString(),
                SPELL_TYPE.PETRIFY.ToString()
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

    string difficulty = "ANY";
    string worldID = "SW2";
    string difficultyValue = "2";

    WorldModel worldModel = new WorldModel
    (
        difficulty,
        worldID,
        difficultyValue,
        new List<SelectModel>
        {
            new SinglePlayerPuzzleGameModeModel("SP_05", "Challenge 01", challenge1Factory, null),
            new SinglePlayerRaceGameModeModel("SR_05", "Challenge 02", raceChallengeOneFactory, null),
            new SinglePlayerSurvivalGameModeModel("SS_04", "Challenge 03", obstacleModeFactory, null),
            new SinglePlayerPuzzleGameModeModel("SP_06", "Challenge 04", challenge2Factory, null),
            new SinglePlayerPuzzleGameModeModel("SP_07", "Challenge 05", challenge3Factory, null),

            new SinglePlayerRaceGameModeModel("SR_06", "Challenge 06", raceChallengeTwoFactory, null),
            new SinglePlayerSurvivalGameModeModel("SS_05", "Challenge 07", obstacleTwo, null),
            new SinglePlayerPuzzleGameModeModel("SP_08", "Challenge 08", challenge4Factory, null),
            new SinglePlayerPuzzleGameModeModel("SP_09", "Challenge 09", challenge5Factory, null),
            new SinglePlayerSurvivalGameModeModel("SS_08", "Challenge 10", obstacleThree, null)
        },
        8
    );

    _singlePlayerWorlds.Add(worldModel);
  }
}
