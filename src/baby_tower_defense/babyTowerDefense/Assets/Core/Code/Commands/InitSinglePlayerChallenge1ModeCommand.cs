using System.Collections.Generic;
using UnityEngine;

public class InitSinglePlayerChallenge1ModeCommand : AbstractCommand
{
  private const int _DROP_SPEED = 4;

  private List<SelectModel> _singlePlayerWorlds;

  public InitSinglePlayerChallenge1ModeCommand(List<SelectModel> singlePlayerWorlds) : base(null, null)
  {
    _singlePlayerWorlds = singlePlayerWorlds;
  }

  public override void Execute()
  {
    // RACE CHALLENGE 1
    SinglePlayerRaceGameModeFactory raceChallengeOneFactory = new SinglePlayerRaceGameModeFactory(15, 60);

    raceChallengeOneFactory.
        brickPickerFactory = new RandomNamedBrickPickerFactory(null);

    raceChallengeOneFactory.
        spellPickerFactory = new OrderedSpellPickerFactory
        (
            new string[]
            {
                SPELL_TYPE.IVY.ToString()
            }
        );

    raceChallengeOneFactory.
        spellContainerSpawnerFactory = new SpellContainerSpawnerFactory
        (
            8,
            1,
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
            new TowerScenery("FLOOR_RACE", "ENEMY_TOWER_LEVEL_01")
        }
    );

    // PUZZLE CHALLENGE 1
    SinglePlayerPuzzleGameModeFactory challenge1Factory = new SinglePlayerPuzzleGameModeFactory(5, 4.2f, 1);

    challenge1Factory.
        brickPickerFactory = new OrderedNamedBrickPickerFactory
        (
            new string[]
            {
                "BRICK_O", "BRICK_I", "BRICK_O", "BRICK_L", "BRICK_J"
            },
            5
        );

    challenge1Factory.
        floorFactory = new FloorFactory
        (
            "FLOOR_PUZZLE_BASIC",
            15
        );

    // OBSTACLE
    SinglePlayerSurvivalGameModeFactory obstacleModeFactory = new SinglePlayerSurvivalGameModeFactory(15, 3);

    obstacleModeFactory.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new BricksCurseSpawnStruct(8, "LARGE"),
                new BricksCurseSpawnStruct(13, "LARGE")
            }
        );

    obstacleModeFactory.
        brickPickerFactory = new RandomNamedBrickPickerFactory
        (
            null,
            -1,
            15
        );

    obstacleModeFactory.
        spellPickerFactory = new OrderedSpellPickerFactory
        (
            new string[]
            {
                SPELL_TYPE.IVY.ToString()
            }
        );

    obstacleModeFactory.
        spellContainerSpawnerFactory = new SpellContainerSpawnerFactory
        (
            9,
            1,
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
    SinglePlayerPuzzleGameModeFactory challenge2Factory = new SinglePlayerPuzzleGameModeFactory(6, 3.2f, 1);

    challenge2Factory.
        brickPickerFactory = new OrderedNamedBrickPickerFactory
        (
            new string[]
            {
                "BRICK_I", "BRICK_O", "BRICK_I", "BRICK_T", "BRICK_I", "BRICK_O"
            },
            6
        );

    challenge2Factory.
        floorFactory = new FloorFactory
        (
            "FLOOR_PUZZLE_LONG_I",
            15
        );

    // RACE CHALLENGE 2
    SinglePlayerRaceGameModeFactory raceChallengeTwoFactory = new SinglePlayerRaceGameModeFactory(20, 70);

    raceChallengeTwoFactory.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new HeightCurseSpawnStruct(10, "LARGE")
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
                SPELL_TYPE.MINIBASE.ToString()
            }
        );

    raceChallengeTwoFactory.
        spellContainerSpawnerFactory = new SpellContainerSpawnerFactory
        (
            9,
            2,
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
            new TowerScenery("FLOOR_RACE", "ENEMY_TOWER_LEVEL_02")
        }
    );

    // PUZZLE CHALLENGE 3
    SinglePlayerPuzzleGameModeFactory challenge3Factory = new SinglePlayerPuzzleGameModeFactory(6, 2.2f, 1);

    challenge3Factory.
        brickPickerFactory = new OrderedNamedBrickPickerFactory
        (
            new string[]
            {
                "BRICK_L", "BRICK_J", "BRICK_O", "BRICK_T", "BRICK_L", "BRICK_J"
            },
            6
        );

    challenge3Factory.
        floorFactory = new FloorFactory
        (
            "FLOOR_OVERHANG_TUTORIAL",
            12
        );

    // OBSTACLE CHA
    SinglePlayerSurvivalGameModeFactory obstacleTwo = new SinglePlayerSurvivalGameModeFactory(20, 3);

    obstacleTwo.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new BricksCurseSpawnStruct(5, "MYSTERY"),
                new BricksCurseSpawnStruct(10, "LARGE"),
                new BricksCurseSpawnStruct(15, "MYSTERY"),
                new BricksCurseSpawnStruct(19, "LARGE")
            }
        );

    obstacleTwo.
        brickPickerFactory = new RandomNamedBrickPickerFactory
        (
            null,
            -1,
            20
        );

    obstacleTwo.
        spellPickerFactory = new OrderedSpellPickerFactory
        (
            new string[]
            {
                SPELL_TYPE.IVY.ToString(),
                SPELL_TYPE.MINIBASE.ToString()
            }
        );

    obstacleTwo.
        spellContainerSpawnerFactory = new SpellContainerSpawnerFactory
        (
            9,
            2,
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
    SinglePlayerPuzzleGameModeFactory challenge4Factory = new SinglePlayerPuzzleGameModeFactory(7, 3.2f, 1);

    challenge4Factory.
        brickPickerFactory = new OrderedNamedBrickPickerFactory
        (
            new string[]
            {
                "BRICK_T", "BRICK_S", "BRICK_Z", "BRICK_O", "BRICK_I", "BRICK_T", "BRICK_L"
            },
            7
        );

    challenge4Factory.
        floorFactory = new FloorFactory
        (
            "FLOOR_PUZZLE_LEVEL01",
            15
        );

    // RACE CHALLENGE 3
    SinglePlayerRaceGameModeFactory raceChallengeThreeFactory = new SinglePlayerRaceGameModeFactory(25, 80);

    raceChallengeThreeFactory.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new HeightCurseSpawnStruct(8, "MYSTERY"),
                new HeightCurseSpawnStruct(18, "LARGE")
            }
        )
    ;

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
                SPELL_TYPE.MINIBASE.ToString(),
                SPELL_TYPE.IVY.ToString()
            }
        );

    raceChallengeThreeFactory.
        spellContainerSpawnerFactory = new SpellContainerSpawnerFactory
        (
            10,
            2,
            0.25f
        );

    raceChallengeThreeFactory.
        dropSpeedControllerFactory = new DropSpeedControllerFactory
        (
            _DROP_SPEED
        );

    raceChallengeThreeFactory.sceneryFactory.RegisterScenery
    (
        "NONE",
        new Scenery[]
        {
            new TowerScenery("FLOOR_RACE", "ENEMY_TOWER_LEVEL_03")
        }
    );

    // OBSTACLE CHA
    SinglePlayerSurvivalGameModeFactory obstacleThree = new SinglePlayerSurvivalGameModeFactory(25, 3);

    obstacleThree.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new BricksCurseSpawnStruct(4, "LARGE"),
                new BricksCurseSpawnStruct(9, "MYSTERY"),
                new BricksCurseSpawnStruct(14, "LARGE"),
                new BricksCurseSpawnStruct(19, "MYSTERY"),
                new BricksCurseSpawnStruct(24, "LARGE_MYSTERY")
            }
        )
    ;

    obstacleThree.
        brickPickerFactory = new RandomNamedBrickPickerFactory
        (
            null,
            -1,
            25
        );

    obstacleThree.
        spellPickerFactory = new OrderedSpellPickerFactory
        (
            new string[]
            {
                SPELL_TYPE.IVY.ToString(),
                SPELL_TYPE.MINIBASE.ToString(),
                SPELL_TYPE.IVY.ToString()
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
    string worldID = "SW1";
    string difficultyValue = "1";

    // The first world is open from the start; its first level of each kind explains the kind
    WorldModel worldModel = new WorldModel
    (
        difficulty,
        worldID,
        difficultyValue,
        new List<SelectModel>
        {
            new SinglePlayerRaceGameModeModel("SR_01", "Challenge 01", raceChallengeOneFactory, "SINGLE_PLAYER_RACE_01"),
            new SinglePlayerPuzzleGameModeModel("SP_01", "Challenge 02", challenge1Factory, "SINGLE_PLAYER_PUZZLE_01"),
            new SinglePlayerSurvivalGameModeModel("SS_01", "Challenge 03", obstacleModeFactory, "SINGLE_PLAYER_SURVIVAL_01"),
            new SinglePlayerPuzzleGameModeModel("SP_02", "Challenge 04", challenge2Factory, null),
            new SinglePlayerRaceGameModeModel("SR_02", "Challenge 05", raceChallengeTwoFactory, null),

            new SinglePlayerPuzzleGameModeModel("SP_03", "Challenge 06", challenge3Factory, null),
            new SinglePlayerSurvivalGameModeModel("SS_02", "Challenge 07", obstacleTwo, null),
            new SinglePlayerPuzzleGameModeModel("SP_04", "Challenge 08", challenge4Factory, null),
            new SinglePlayerRaceGameModeModel("SR_04", "Challenge 09", raceChallengeThreeFactory, null),
            new SinglePlayerSurvivalGameModeModel("SS_03", "Challenge 10", obstacleThree, null)
        },
        0
    );

    _singlePlayerWorlds.Add(worldModel);
  }
}
