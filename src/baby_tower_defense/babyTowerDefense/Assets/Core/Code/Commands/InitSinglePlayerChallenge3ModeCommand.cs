/*
 * Builds the third single-player world and appends it to the caller's world list. Execute creates
 * ten game-mode factories of three kinds: three survival, five puzzle and two race. It sets their
 * collaborator factories through public fields, such as curse spawners, brick pickers, spell
 * pickers, spell container spawners, drop speed controllers, floors or scenery. Each factory is
 * then wrapped in a mode model with an ID and a display name. The ten models go into one
 * WorldModel in the order listed, and that WorldModel is the only thing Execute adds to the shared
 * list. Each call builds new factories and appends another WorldModel.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Both base constructor arguments are null, and the only state kept is the list reference, so the
/// command needs nothing but the list that the world is appended to.
/// </summary>
public class InitSinglePlayerChallenge3ModeCommand : AbstractCommand
{
  /// <summary>
  /// Shared by every DropSpeedControllerFactory in Execute: three survival and two race modes.
  /// Changing it retunes all five at once. Puzzle modes get no drop speed controller here.
  /// </summary>
  private const int _DROP_SPEED = 5;

  /// <summary>
  /// Caller-owned list. The constructor stores the reference, so the WorldModel appended in Execute
  /// shows up for whoever holds that list. A null list gets past the constructor and only fails at
  /// the Add at the end of Execute, after every factory is built.
  /// </summary>
  private List<SelectModel> _singlePlayerWorlds;

  public InitSinglePlayerChallenge3ModeCommand(List<SelectModel> singlePlayerWorlds) : base(null, null)
  {
    _singlePlayerWorlds = singlePlayerWorlds;
  }

  /// <summary>
  /// Runs top to bottom with no branching. Each block creates one mode factory and sets its fields,
  /// and only the final Add touches the shared list, so an exception partway leaves that list
  /// unchanged.
  /// </summary>
  public override void Execute()
  {
    // OBSTACLE
    SinglePlayerSurvivalGameModeFactory obstacleModeFactory = new SinglePlayerSurvivalGameModeFactory(18, 3);

    // Nine entries, one at each even index from 2 to 18, all with the same curse name and listed
    // in ascending order.
    obstacleModeFactory.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new BricksCurseSpawnStruct(2, "LARGE"),
                new BricksCurseSpawnStruct(4, "LARGE"),
                new BricksCurseSpawnStruct(6, "LARGE"),
                new BricksCurseSpawnStruct(8, "LARGE"),
                new BricksCurseSpawnStruct(10, "LARGE"),
                new BricksCurseSpawnStruct(12, "LARGE"),
                new BricksCurseSpawnStruct(14, "LARGE"),
                new BricksCurseSpawnStruct(16, "LARGE"),
                new BricksCurseSpawnStruct(18, "LARGE")
            }
        );

    // Survival blocks use the three-argument overload (null, -1, then the same count the factory
    // was built with). Race blocks below use the one-argument form.
    obstacleModeFactory.
        brickPickerFactory = new RandomNamedBrickPickerFactory
        (
            null,
            -1,
            18
        );

    // The spell strings are SPELL_TYPE member names produced by ToString, so renaming an enum
    // member changes the string passed here.
    obstacleModeFactory.
        spellPickerFactory = new OrderedSpellPickerFactory
        (
            new string[]
            {
                SPELL_TYPE.IVY.ToString(),
                SPELL_TYPE.MINIBASE.ToString()
            }
        );

    // The second argument, 2, matches the number of spells in the picker above. That pairing holds
    // in every block of this file that sets a spell container spawner.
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

    // Every survival block in this file uses this floor name and 12.5f.
    obstacleModeFactory.
        floorFactory = new FloorFactory
        (
            "FLOOR_LWS",
            12.5f
        );

    // PUZZLE CHALLENGE 1
    SinglePlayerPuzzleGameModeFactory challenge1Factory = new SinglePlayerPuzzleGameModeFactory(7, 0.2f, 1);

    // Puzzle factories take their brick list explicitly. There are seven names here, and both the
    // 7 after the list and the factory's first constructor argument equal that count. All five
    // puzzle blocks keep these three numbers equal, so adding or removing a name means updating
    // both.
    challenge1Factory.
        brickPickerFactory = new OrderedNamedBrickPickerFactory
        (
            new string[]
            {
                "BRICK_Z", "BRICK_O", "BRICK_S", "BRICK_Z", "BRICK_O", "BRICK_O", "BRICK_O"
            },
            7
        );

    // Puzzle floors differ per challenge, unlike the shared survival floor. No puzzle block here
    // sets spell, drop speed or scenery factories.
    challenge1Factory.
        floorFactory = new FloorFactory
        (
            "FLOOR_PUZZLE_NUDGE_TUTORIAL",
            15
        );

    // PUZZLE CHALLENGE 2
    SinglePlayerPuzzleGameModeFactory challenge2Factory = new SinglePlayerPuzzleGameModeFactory(9, 4.2F, 1);

    // Nine names, matched by the 9 after the list and the 9 given to challenge2Factory's
    // constructor. Repeated names such as BRICK_J are separate entries and count toward the nine.
    challenge2Factory.
        brickPickerFactory = new OrderedNamedBrickPickerFactory
        (
            new string[]
            {
                "BRICK_J", "BRICK_S", "BRICK_J", "BRICK_T", "BRICK_Z", "BRICK_T", "BRICK_I", "BRICK_I", "BRICK_J"
            },
            9
        );

    challenge2Factory.
        floorFactory = new FloorFactory
        (
            "FLOOR_PUZZLE_FILLER_01",
            14
        );

    // OBSTACLE CHA
    SinglePlayerSurvivalGameModeFactory obstacleTwo = new SinglePlayerSurvivalGameModeFactory(33, 3);

    // One NO_ROTATE entry for each index from 1 to 32, then LARGE_NO_ROTATE at 33. That 33 is also
    // this factory's first argument and the brick picker's count below.
    obstacleTwo.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new BricksCurseSpawnStruct(1, "NO_ROTATE"),
                new BricksCurseSpawnStruct(2, "NO_ROTATE"),
                new BricksCurseSpawnStruct(3, "NO_ROTATE"),
                new BricksCurseSpawnStruct(4, "NO_ROTATE"),
                new BricksCurseSpawnStruct(5, "NO_ROTATE"),
                new BricksCurseSpawnStruct(6, "NO_ROTATE"),
                new BricksCurseSpawnStruct(7, "NO_ROTATE"),
                new BricksCurseSpawnStruct(8, "NO_ROTATE"),
                new BricksCurseSpawnStruct(9, "NO_ROTATE"),
                new BricksCurseSpawnStruct(10, "NO_ROTATE"),
                new BricksCurseSpawnStruct(11, "NO_ROTATE"),
                new BricksCurseSpawnStruct(12, "NO_ROTATE"),
                new BricksCurseSpawnStruct(13, "NO_ROTATE"),
                new BricksCurseSpawnStruct(14, "NO_ROTATE"),
                new BricksCurseSpawnStruct(15, "NO_ROTATE"),
                new BricksCurseSpawnStruct(16, "NO_ROTATE"),
                new BricksCurseSpawnStruct(17, "NO_ROTATE"),
                new BricksCurseSpawnStruct(18, "NO_ROTATE"),
                new BricksCurseSpawnStruct(19, "NO_ROTATE"),
                new BricksCurseSpawnStruct(20, "NO_ROTATE"),
                new BricksCurseSpawnStruct(21, "NO_ROTATE"),
                new BricksCurseSpawnStruct(22, "NO_ROTATE"),
                new BricksCurseSpawnStruct(23, "NO_ROTATE"),
                new BricksCurseSpawnStruct(24, "NO_ROTATE"),
                new BricksCurseSpawnStruct(25, "NO_ROTATE"),
                new BricksCurseSpawnStruct(26, "NO_ROTATE"),
                new BricksCurseSpawnStruct(27, "NO_ROTATE"),
                new BricksCurseSpawnStruct(28, "NO_ROTATE"),
                new BricksCurseSpawnStruct(29, "NO_ROTATE"),
                new BricksCurseSpawnStruct(30, "NO_ROTATE"),
                new BricksCurseSpawnStruct(31, "NO_ROTATE"),
                new BricksCurseSpawnStruct(32, "NO_ROTATE"),
                new BricksCurseSpawnStruct(33, "LARGE_NO_ROTATE")
            })
        ;

    obstacleTwo.
        brickPickerFactory = new RandomNamedBrickPickerFactory
        (
            null,
            -1,
            33
        );

    // The same two spells as the first survival block, in reverse order.
    obstacleTwo.
        spellPickerFactory = new OrderedSpellPickerFactory
        (
            new string[]
            {
                SPELL_TYPE.MINIBASE.ToString(),
                SPELL_TYPE.IVY.ToString()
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

    // PUZZLE CHALLENGE 3
    SinglePlayerPuzzleGameModeFactory challenge3Factory = new SinglePlayerPuzzleGameModeFactory(7, 0.35F, 1);

    // Seven names for a factory built with 7. The second constructor argument differs between
    // puzzle blocks (0.2f, 4.2f, 0.35f, 0.35f, 2.2f), while the third is 1 in each.
    challenge3Factory.
        brickPickerFactory = new OrderedNamedBrickPickerFactory
        (
            new string[]
            {
                "BRICK_L", "BRICK_S", "BRICK_T", "BRICK_J", "BRICK_Z", "BRICK_T", "BRICK_I"
            },
            7
        );
    
    challenge3Factory.
        floorFactory = new FloorFactory
        (
            "FLOOR_PUZZLE_BRIDGE",
            14
        );

    // RACE CHALLENGE 2
    SinglePlayerRaceGameModeFactory raceChallengeOneFactory = new SinglePlayerRaceGameModeFactory(32, 97);

    // Race curses here use HeightCurseSpawnStruct instead of BricksCurseSpawnStruct. The values 8,
    // 17 and 25 are all below this factory's first argument, 32.
    raceChallengeOneFactory.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new HeightCurseSpawnStruct(8, "ICE"),
                new HeightCurseSpawnStruct(17, "MYSTERY"),
                new HeightCurseSpawnStruct(25, "ICE"),
            }
        )
    ;
    // The one-argument overload, unlike the survival blocks.
    raceChallengeOneFactory.
        brickPickerFactory = new RandomNamedBrickPickerFactory(null);

    // Race modes get a SceneryFactory here and no FloorFactory.
    raceChallengeOneFactory.
        sceneryFactory = new SceneryFactory();

    raceChallengeOneFactory.
        spellPickerFactory = new OrderedSpellPickerFactory
        (
            new string[]
            {
                    SPELL_TYPE.IVY.ToString(),
                    SPELL_TYPE.IVY.ToString()
            }
        );
    
    raceChallengeOneFactory.
        spellContainerSpawnerFactory = new SpellContainerSpawnerFactory
        (
            12,
            2,
            0.25f
        );

    raceChallengeOneFactory.
        dropSpeedControllerFactory = new DropSpeedControllerFactory
        (
            _DROP_SPEED
        );

    // This call goes through the sceneryFactory field assigned above, so that assignment has to
    // come first. Each race block registers a single TowerScenery under the key NONE, and only the
    // tower name differs.
    raceChallengeOneFactory.sceneryFactory.RegisterScenery
    (
        "NONE",
        new Scenery[]
        {
            new TowerScenery("FLOOR_RACE", "ENEMY_TOWER_LEVEL_06")
        }
    );

    // PUZZLE CHALLENGE 4
    SinglePlayerPuzzleGameModeFactory challenge4Factory = new SinglePlayerPuzzleGameModeFactory(7, 0.35F, 1);

    // The only puzzle block in this file with a curse spawner. Its indices 2 and 6 fall within the
    // seven-brick list below.
    challenge4Factory.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new BricksCurseSpawnStruct(2, "NO_ROTATE"),
                new BricksCurseSpawnStruct(6, "NO_ROTATE")
            }
        );

    challenge4Factory.
        brickPickerFactory = new OrderedNamedBrickPickerFactory
        (
            new string[]
            {
                "BRICK_T", "BRICK_I", "BRICK_L", "BRICK_I", "BRICK_J", "BRICK_I", "BRICK_L"
            },
            7
        );
    
    challenge4Factory.
        floorFactory = new FloorFactory
        (
            "FLOOR_PUZZLE_NO_ROTATE",
            15
        );

    // RACE CHALLENGE 3
    SinglePlayerRaceGameModeFactory raceChallengeTwoFactory = new SinglePlayerRaceGameModeFactory(40, 128);

    // Heights 7, 18 and 32 are all below this factory's first argument, 40.
    raceChallengeTwoFactory.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new HeightCurseSpawnStruct(7, "ICE_MYSTERY"),
                new HeightCurseSpawnStruct(18, "LARGE_ICE"),
                new HeightCurseSpawnStruct(32, "ICE"),
            }
        )
    ;

    raceChallengeTwoFactory.
        brickPickerFactory = new RandomNamedBrickPickerFactory
        (
            null
        );

    // Three spells, matched by the 3 passed as the spawner's second argument below.
    raceChallengeTwoFactory.
        spellPickerFactory = new OrderedSpellPickerFactory
        (
            new string[]
            {
                    SPELL_TYPE.IVY.ToString(),
                    SPELL_TYPE.MINIBASE.ToString(),
                    SPELL_TYPE.IVY.ToString()
            }
        );
    
    // Both race spawners in this file pass 12 as the first argument, where the survival ones pass
    // 9.
    raceChallengeTwoFactory.
        spellContainerSpawnerFactory = new SpellContainerSpawnerFactory
        (
            12,
            3,
            0.25f
        );

    raceChallengeTwoFactory.
        dropSpeedControllerFactory = new DropSpeedControllerFactory
        (
            _DROP_SPEED
        );

    // As in the first race block, this assignment must stay ahead of the RegisterScenery call
    // below, which reads the field.
    raceChallengeTwoFactory.
        sceneryFactory = new SceneryFactory();

    raceChallengeTwoFactory.sceneryFactory.RegisterScenery
    (
        "NONE",
        new Scenery[]
        {
            new TowerScenery("FLOOR_RACE", "ENEMY_TOWER_LEVEL_07")
        }
    );

    // PUZZLE CHALLENGE 5
    SinglePlayerPuzzleGameModeFactory challenge5Factory = new SinglePlayerPuzzleGameModeFactory(8, 2.2F, 1);

    // Eight names, matching the 8 after the list and the factory's first argument.
    challenge5Factory.
        brickPickerFactory = new OrderedNamedBrickPickerFactory
        (
            new string[]
            {
                "BRICK_L",
                "BRICK_J",
                "BRICK_Z",
                "BRICK_J",
                "BRICK_S",
                "BRICK_T",
                "BRICK_I",
                "BRICK_I"
            },
            8
        );

    challenge5Factory.
        floorFactory = new FloorFactory
        (
            "FLOOR_PUZZLE_NO_ROTATE_NEED",
            14
        );

    // OBSTACLE CHA
    SinglePlayerSurvivalGameModeFactory obstacleThree = new SinglePlayerSurvivalGameModeFactory(42, 3);

    // Unlike the other survival blocks, the indices are sparse and the curse names vary. The last
    // entry, 42, equals the factory's first argument and the brick picker's count.
    obstacleThree.
        curseSpawnerFactory = new ScriptedCurseSpawnerFactory
        (
            new AbstractCurseSpawnStruct[]
            {
                new BricksCurseSpawnStruct(1, "FAST_LARGE"),
                new BricksCurseSpawnStruct(11, "MIST"),
                new BricksCurseSpawnStruct(13, "FAST"),
                new BricksCurseSpawnStruct(21, "NO_ROTATE"),
                new BricksCurseSpawnStruct(27, "FAST_MYSTERY"),
                new BricksCurseSpawnStruct(31, "LARGE_NO_ROTATE"),
                new BricksCurseSpawnStruct(39, "FAST"),
                new BricksCurseSpawnStruct(42, "LARGE_NO_ROTATE")
            }
        )
    ;

    obstacleThree.
        brickPickerFactory = new RandomNamedBrickPickerFactory
        (
            null,
            -1,
            42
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

    // Three spells in the picker above, so the second argument is 3.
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
    
    // worldID and difficultyValue both carry this world's number, 3.
    string difficulty = "ANY";
    string worldID = "SW3";
    string difficultyValue = "3";

    // The ten models are stored in the order listed. ID prefixes SS_, SP_ and SR_ go with the
    // survival, puzzle and race model types, and each model gets the factory of its own kind. The
    // WorldModel itself is added to a List<SelectModel>, so worlds and modes share that type.
    WorldModel worldModel = new WorldModel
    (
        difficulty,
        worldID,
        difficultyValue,
        new List<SelectModel> 
        {
            new SinglePlayerSurvivalGameModeModel("SS_18", "Challenge 04",  obstacleModeFactory, null),
                    new SinglePlayerPuzzleGameModeModel("SP_18", "Challenge 05", challenge1Factory, null),
                    new SinglePlayerPuzzleGameModeModel("SP_11", "Challenge 06", challenge2Factory, null),
                    new SinglePlayerSurvivalGameModeModel("SS_12", "Challenge 10", obstacleTwo, null),
                    new SinglePlayerPuzzleGameModeModel("SP_30", "Challenge 03", challenge3Factory, null),
                    
                    new SinglePlayerRaceGameModeModel("SR_16", "Challenge 04", raceChallengeOneFactory, null),
                    new SinglePlayerPuzzleGameModeModel("SP_17", "Challenge 05", challenge4Factory, null),
                    new SinglePlayerRaceGameModeModel("SR_17", "Challenge 07", raceChallengeTwoFactory, null),
                    new SinglePlayerPuzzleGameModeModel("SP_28", "Challenge 08", challenge5Factory, null),
                    new SinglePlayerSurvivalGameModeModel("SS_15", "Challenge 10", obstacleThree, null)
        },
        17
    );

    // The only write to shared state. Each Execute call appends one more WorldModel, so running it
    // twice leaves two SW3 worlds in the list.
    _singlePlayerWorlds.Add(worldModel);
  }
}
