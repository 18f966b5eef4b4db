/*
 * Fills a table of resource keys and asset path strings at startup, then prewarms the manager and
 * reports success. Execute makes all of its calls on the shared ResourceManager.instance in one
 * straight pass. It runs every RegisterResource call first, then Prewarm, then
 * _CommandDone(SUCCESS), so Prewarm runs on the complete table and success is reported only after
 * Prewarm returns. Keys are either ResourceName members or strings built here from a prefix and an
 * index. Any code that looks a resource up must produce exactly the same key string for the lookup
 * to match.
 */
using UnityEngine;

/// <summary>
/// A command with no fields of its own. All of its effect comes from Execute writing into the
/// ResourceManager singleton, so creating an instance changes nothing until Execute is called.
/// </summary>
public class InitResourcesCommand : AbstractCommand
{
    public InitResourcesCommand() : base()
    {
    }

    /// <summary>
    /// Has no branches, loops over data, or early returns: it is one fixed sequence of
    /// registrations. If any call throws, execution stops there, and neither Prewarm nor
    /// _CommandDone is reached. Calling Execute a second time would repeat every registration with
    /// identical keys and paths. How such a repeat is handled is decided inside RegisterResource,
    /// not here.
    /// </summary>
    public override void Execute()
    {
        // Registers the seven base brick shapes, one key per letter: O, T, J, L, S, Z and I. The
        // ivy, edge decoration and no-rotate groups below repeat the same seven letters, as do the
        // preview and wizard HUD groups. A shape added here has no counterpart in those groups
        // unless it is added to each of them as well.
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_O, "Game/Bricks/BrickO");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_T, "Game/Bricks/BrickT");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_J, "Game/Bricks/BrickJ");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_L, "Game/Bricks/BrickL");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_S, "Game/Bricks/BrickS");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_Z, "Game/Bricks/BrickZ");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_I, "Game/Bricks/BrickI");

        // mystery bricks
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_MYSTERY_01, "Game/Magic/MysteryBricks/MysteryBrick01");
        // Mystery bricks are numbered 01 to 03 in both key and path. The ivy, edge decoration and
        // no-rotate groups each register a matching 01 to 03 set. Each number therefore appears
        // once per group, and a fourth mystery brick would need an entry in all four places.
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_MYSTERY_02, "Game/Magic/MysteryBricks/MysteryBrick02");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_MYSTERY_03, "Game/Magic/MysteryBricks/MysteryBrick03");

        // ivy bricks
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_O_IVY, "Game/Magic/Ivy/IvyO");
        // Each ivy key pairs a letter with the file of the same letter under Game/Magic/Ivy. For
        // example, BRICK_T_IVY points at "Game/Magic/Ivy/IvyT". The pairing is written out by
        // hand, so a key and its path have to be changed together.
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_T_IVY, "Game/Magic/Ivy/IvyT");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_J_IVY, "Game/Magic/Ivy/IvyJ");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_L_IVY, "Game/Magic/Ivy/IvyL");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_S_IVY, "Game/Magic/Ivy/IvyS");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_Z_IVY, "Game/Magic/Ivy/IvyZ");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_I_IVY, "Game/Magic/Ivy/IvyI");

        // Ivy versions of the three mystery bricks share the Ivy folder with the seven shape
        // variants above. Their file names carry an Ivy prefix instead of a letter suffix:
        // BRICK_MYSTERY_02_IVY maps to IvyMysteryBrick02.
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_MYSTERY_01_IVY, "Game/Magic/Ivy/IvyMysteryBrick01");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_MYSTERY_02_IVY, "Game/Magic/Ivy/IvyMysteryBrick02");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_MYSTERY_03_IVY, "Game/Magic/Ivy/IvyMysteryBrick03");

        // brick edge decoration containers
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_O_EDGE_DECORATION_CONTAINER, "Game/Bricks/EdgeDecoration/BrickOEdgeDecorationContainer");
        // Edge decoration containers live under Game/Bricks/EdgeDecoration. This differs from the
        // ivy and no-rotate variants, which sit under Game/Magic. Each file name is the base brick
        // name followed by EdgeDecorationContainer, so BRICK_J_EDGE_DECORATION_CONTAINER maps to
        // BrickJEdgeDecorationContainer.
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_T_EDGE_DECORATION_CONTAINER, "Game/Bricks/EdgeDecoration/BrickTEdgeDecorationContainer");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_J_EDGE_DECORATION_CONTAINER, "Game/Bricks/EdgeDecoration/BrickJEdgeDecorationContainer");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_L_EDGE_DECORATION_CONTAINER, "Game/Bricks/EdgeDecoration/BrickLEdgeDecorationContainer");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_S_EDGE_DECORATION_CONTAINER, "Game/Bricks/EdgeDecoration/BrickSEdgeDecorationContainer");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_Z_EDGE_DECORATION_CONTAINER, "Game/Bricks/EdgeDecoration/BrickZEdgeDecorationContainer");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_I_EDGE_DECORATION_CONTAINER, "Game/Bricks/EdgeDecoration/BrickIEdgeDecorationContainer");

        // The mystery edge decoration files drop the leading "Brick" that the key names keep.
        // BRICK_MYSTERY_01_EDGE_DECORATION_CONTAINER maps to
        // MysteryBrick01EdgeDecorationContainer, not to a BrickMystery01 name.
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_MYSTERY_01_EDGE_DECORATION_CONTAINER, "Game/Bricks/EdgeDecoration/MysteryBrick01EdgeDecorationContainer");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_MYSTERY_02_EDGE_DECORATION_CONTAINER, "Game/Bricks/EdgeDecoration/MysteryBrick02EdgeDecorationContainer");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_MYSTERY_03_EDGE_DECORATION_CONTAINER, "Game/Bricks/EdgeDecoration/MysteryBrick03EdgeDecorationContainer");

        // no rotate bricks
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_I_NO_ROTATE, "Game/Magic/NoRotate/NoRotateI");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_J_NO_ROTATE, "Game/Magic/NoRotate/NoRotateJ");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_L_NO_ROTATE, "Game/Magic/NoRotate/NoRotateL");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_O_NO_ROTATE, "Game/Magic/NoRotate/NoRotateO");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_S_NO_ROTATE, "Game/Magic/NoRotate/NoRotateS");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_T_NO_ROTATE, "Game/Magic/NoRotate/NoRotateT");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_Z_NO_ROTATE, "Game/Magic/NoRotate/NoRotateZ");

        // The no-rotate mystery files use the short form NoRotateMystery0n, without the "Brick"
        // that the edge decoration names include. BRICK_MYSTERY_03_NO_ROTATE maps to
        // "Game/Magic/NoRotate/NoRotateMystery03".
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_MYSTERY_01_NO_ROTATE, "Game/Magic/NoRotate/NoRotateMystery01");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_MYSTERY_02_NO_ROTATE, "Game/Magic/NoRotate/NoRotateMystery02");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_MYSTERY_03_NO_ROTATE, "Game/Magic/NoRotate/NoRotateMystery03");

        // balloons
        ResourceManager.instance.RegisterResource(ResourceName.BALLOON, "Game/Magic/Slow/Balloon");
        // The balloon and its string both sit in the Slow folder. The paths are passed exactly as
        // written, including the lower-case first letter of balloonString. BALLOON_ORB further
        // down is registered separately under the Orb folder.
        ResourceManager.instance.RegisterResource(ResourceName.BALLOON_STRING, "Game/Magic/Slow/balloonString");

        // TRAIL points at a container under Game/Bricks, which is the same folder as the base
        // shapes.
        ResourceManager.instance.RegisterResource(ResourceName.TRAIL, "Game/Bricks/TrailContainer");

        // Builds each key and path from the loop index, so these seven entries have no
        // ResourceName member. The index is zero-based in the key but one-based in the file name.
        // For example, i = 2 produces "GRASS_2" and "Game/Magic/Petrify/Grass03". The literal "0"
        // only gives a two-digit file number while i + 1 stays at 9 or below. A count of ten or
        // more would make i = 9 produce "Grass010".
        for(int i = 0; i < 7; ++i)
        {
            ResourceManager.instance.RegisterResource("GRASS_" + i, "Game/Magic/Petrify/Grass0" + (i + 1));
        }

        for(int i = 0; i < 3; ++i)
        {
            ResourceManager.instance.RegisterResource("MOSS_" + i, "Game/Magic/Petrify/Moss0" + (i + 1));
        }

        // Desert moss uses its own MOSS_DESERT_ prefix, so its keys MOSS_DESERT_0 to MOSS_DESERT_2
        // never equal a plain MOSS_ key. "MOSS_DESERT_0" and "MOSS_0" are different strings, even
        // though both map to file number 01 in the Petrify folder.
        for(int i = 0; i < 3; ++i)
        {
            ResourceManager.instance.RegisterResource("MOSS_DESERT_" + i, "Game/Magic/Petrify/MossDesert0" + (i + 1));
        }

        for(int i = 0; i < 6; ++i)
        {
            ResourceManager.instance.RegisterResource("MOSS_" + (i + 3), "Game/Magic/Grass/Moss0" + (i + 1));
        }

        // GRASS_LARGE_0 to GRASS_LARGE_5 map to GrassLarge01 to GrassLarge06 in the Grass folder.
        // The full key "GRASS_LARGE_0" differs from "GRASS_0", so this set does not overlap the
        // seven petrify grass keys even though both share the GRASS_ start.
        for(int i = 0; i < 6; ++i)
        {
            ResourceManager.instance.RegisterResource("GRASS_LARGE_" + i, "Game/Magic/Grass/GrassLarge0" + (i + 1));
        }

        // The brick guide sits directly under Game, not in the Bricks folder.
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_GUIDE, "Game/BrickGuide");

        // particles
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_IMPACT_DUST, "Game/Particles/BrickImpactDust", true);
        // The impact dust entry just above passes true as a third argument. Only
        // LINE_SPELL_CONTAINER_PIECE and BRICK_SPAWN_POOF further down do the same. Every other
        // entry in this method uses the two-argument form, so an entry moved between groups must
        // keep its third argument.
        ResourceManager.instance.RegisterResource(ResourceName.TOWER_MOVE_UP_PARTICLE, "Game/Particles/FloorMoveUp");
        ResourceManager.instance.RegisterResource(ResourceName.GRAVEL, "Game/Particles/GravelParticle");

        // UI Messages
        ResourceManager.instance.RegisterResource(ResourceName.COUNTDOWN_MESSAGE, "UI/State/Game/General/CountdownMessage");
        // The race and puzzle count messages both end in a file called CountMessage. They are told
        // apart only by their parent folders, RaceCountdownMessage and PuzzleCountMessage, so
        // their full paths differ.
        ResourceManager.instance.RegisterResource(ResourceName.WIN_COUNTDOWN_RACE, "UI/State/Game/RaceCountdownMessage/CountMessage");
        ResourceManager.instance.RegisterResource(ResourceName.PUZZLE_COUNT_TEXT, "UI/State/Game/PuzzleCountMessage/CountMessage");

        // There are two leaderboard row layouts: LEADERBOARD_ENTRY for other rows and
        // LEADERBOARD_ENTRY_SELF, which points at a separate LeaderboardEntryPlayer file.
        ResourceManager.instance.RegisterResource(ResourceName.LEADERBOARD_ENTRY, "UI/State/Leaderboard/LeaderboardEntry");
        ResourceManager.instance.RegisterResource(ResourceName.LEADERBOARD_ENTRY_SELF, "UI/State/Leaderboard/LeaderboardEntryPlayer");
        // The paging buttons come in three platform-suffixed variants each (PC, XBOX,
        // PLAYSTATION). Every PREVIOUS key maps to a ButtonLeft file and every NEXT key maps to a
        // ButtonRight file with the matching suffix. A new platform would need both a previous and
        // a next entry.
        ResourceManager.instance.RegisterResource(ResourceName.LEADERBOARD_BUTTON_PREVIOUS_PC, "UI/State/Leaderboard/ButtonLeftPC");
        ResourceManager.instance.RegisterResource(ResourceName.LEADERBOARD_BUTTON_PREVIOUS_XBOX, "UI/State/Leaderboard/ButtonLeftXBox");
        ResourceManager.instance.RegisterResource(ResourceName.LEADERBOARD_BUTTON_PREVIOUS_PLAYSTATION, "UI/State/Leaderboard/ButtonLeftPlayStation");
        ResourceManager.instance.RegisterResource(ResourceName.LEADERBOARD_BUTTON_NEXT_PC, "UI/State/Leaderboard/ButtonRightPC");
        ResourceManager.instance.RegisterResource(ResourceName.LEADERBOARD_BUTTON_NEXT_XBOX, "UI/State/Leaderboard/ButtonRightXBox");
        ResourceManager.instance.RegisterResource(ResourceName.LEADERBOARD_BUTTON_NEXT_PLAYSTATION, "UI/State/Leaderboard/ButtonRightPlayStation");

        // The mode items are numbered by file: 01 is race, 02 survival, 03 puzzle and 04 any.
        // These lines are the only place in this method that links a number to a mode, so a
        // renumbered file must be updated here.
        ResourceManager.instance.RegisterResource(ResourceName.MODE_SELECT_MODE_ITEM_RACE, "UI/State/ModeSelect/ModeItem01");
        ResourceManager.instance.RegisterResource(ResourceName.MODE_SELECT_MODE_ITEM_SURVIVAL, "UI/State/ModeSelect/ModeItem02");
        ResourceManager.instance.RegisterResource(ResourceName.MODE_SELECT_MODE_ITEM_PUZZLE, "UI/State/ModeSelect/ModeItem03");
        ResourceManager.instance.RegisterResource(ResourceName.MODE_SELECT_MODE_ITEM_ANY, "UI/State/ModeSelect/ModeItem04");
        // The difficulty items follow the same numbering scheme as the mode items: 01 easy, 02
        // normal, 03 pro and 04 any. Each sits in the same ModeSelect folder.
        ResourceManager.instance.RegisterResource(ResourceName.MODE_SELECT_DIFFICULTY_ITEM_EASY, "UI/State/ModeSelect/DifficultyItem01");
        ResourceManager.instance.RegisterResource(ResourceName.MODE_SELECT_DIFFICULTY_ITEM_NORMAL, "UI/State/ModeSelect/DifficultyItem02");
        ResourceManager.instance.RegisterResource(ResourceName.MODE_SELECT_DIFFICULTY_ITEM_PRO, "UI/State/ModeSelect/DifficultyItem03");
        ResourceManager.instance.RegisterResource(ResourceName.MODE_SELECT_DIFFICULTY_ITEM_ANY, "UI/State/ModeSelect/DifficultyItem04");

        // Appending an int to the string literal produces keys such as "CHARACTER_SELECT_ITEM_0".
        // Indices 0 to 7 map to files Character01 to Character08, so the file number is always the
        // index plus one. The entries are written out one by one rather than looped, so a ninth
        // character means adding a line here.
        ResourceManager.instance.RegisterResource("CHARACTER_SELECT_ITEM_" + 0, "UI/State/PlayerSelect/Character01");
        ResourceManager.instance.RegisterResource("CHARACTER_SELECT_ITEM_" + 1, "UI/State/PlayerSelect/Character02");
        ResourceManager.instance.RegisterResource("CHARACTER_SELECT_ITEM_" + 2, "UI/State/PlayerSelect/Character03");
        ResourceManager.instance.RegisterResource("CHARACTER_SELECT_ITEM_" + 3, "UI/State/PlayerSelect/Character04");
        ResourceManager.instance.RegisterResource("CHARACTER_SELECT_ITEM_" + 4, "UI/State/PlayerSelect/Character05");
        ResourceManager.instance.RegisterResource("CHARACTER_SELECT_ITEM_" + 5, "UI/State/PlayerSelect/Character06");
        ResourceManager.instance.RegisterResource("CHARACTER_SELECT_ITEM_" + 6, "UI/State/PlayerSelect/Character07");
        ResourceManager.instance.RegisterResource("CHARACTER_SELECT_ITEM_" + 7, "UI/State/PlayerSelect/Character08");
        // Both entries live under OnlinePlayerSelect, although the first key is named
        // SINGLE_PLAYER_SELECT_BUTTON.
        ResourceManager.instance.RegisterResource(ResourceName.SINGLE_PLAYER_SELECT_BUTTON, "UI/State/OnlinePlayerSelect/SinglePlayerSelectButton");
        ResourceManager.instance.RegisterResource(ResourceName.LEVEL_RANK_INFO, "UI/State/OnlinePlayerSelect/LevelRankInfo");

        // Floors
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_RACE, "Game/Floors/House01WaterRipple");
        // The puzzle floor keys each name one prefab under Game/Floors. Apart from FLOOR_RACE, the
        // paths in this block carry a House prefix, and several keys shorten or reorder the file
        // name. For example, FLOOR_PUZZLE_NUDGE_TUTORIAL maps to HouseNudgeTutorial, so key names
        // cannot be derived mechanically from file names.
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_FILLER_01, "Game/Floors/HousePuzzleFiller01");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_HARD, "Game/Floors/HousePuzzleHard");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_NO_ROTATE, "Game/Floors/HousePuzzleNoRotate");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_LONG_I, "Game/Floors/HousePuzzleLongI");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_BAK, "Game/Floors/HousePuzzleBak");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_LOCKS, "Game/Floors/HousePuzzleLocks");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_LEVEL01, "Game/Floors/HousePuzzleLevel01");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_LARGE_INTRO, "Game/Floors/HousePuzzleLargeIntro");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_NUDGE_TUTORIAL, "Game/Floors/HouseNudgeTutorial");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_OVERHANG_TUTORIAL, "Game/Floors/HouseOverhangTutorial");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_OVERHANG_CHALLENGE, "Game/Floors/HouseOverhangChallenge");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_OVERHANG_CHALLENGE_J, "Game/Floors/HouseOverhangChallenge_J");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_OVERHANG_CHALLENGE_J_I, "Game/Floors/HouseOverhangChallenge_J_I");


        // FLOOR_AUTO_BUILD points at the race floor's file name with an AutoBuild suffix. The LWS
        // floor and its petrified-brick variant both map to House02 files.
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_AUTO_BUILD, "Game/Floors/House01WaterRippleAutoBuild");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_LWS, "Game/Floors/House02");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_LWS_PETRIFIED_BRICK, "Game/Floors/House02PetrifiedBrick");

        // These two keys use FloorPuzzle file names, while the puzzle floors around them use
        // HousePuzzle file names. They are separate assets despite their similar keys.
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE, "Game/Floors/FloorPuzzle");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_PRO, "Game/Floors/FloorPuzzlePro");

        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_BASIC, "Game/Floors/HousePuzzleBasic");

        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_PIECE_01, "Game/Floors/HousePuzzlePiece01");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_PIECE_02, "Game/Floors/HousePuzzlePiece02");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_PIECE_03, "Game/Floors/HousePuzzlePiece03");

        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_PRO_CENTER, "Game/Floors/HousePuzzleProCenter");

        // The pro piece keys end in an unpadded number from 1 to 12, while the paths are
        // zero-padded. For example, FLOOR_PUZZLE_PRO_PIECE_1 maps to HousePuzzleProPiece01. The
        // top piece is a separate, unnumbered key.
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_PRO_PIECE_1, "Game/Floors/HousePuzzleProPiece01");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_PRO_PIECE_2, "Game/Floors/HousePuzzleProPiece02");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_PRO_PIECE_3, "Game/Floors/HousePuzzleProPiece03");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_PRO_PIECE_4, "Game/Floors/HousePuzzleProPiece04");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_PRO_PIECE_5, "Game/Floors/HousePuzzleProPiece05");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_PRO_PIECE_6, "Game/Floors/HousePuzzleProPiece06");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_PRO_PIECE_7, "Game/Floors/HousePuzzleProPiece07");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_PRO_PIECE_8, "Game/Floors/HousePuzzleProPiece08");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_PRO_PIECE_9, "Game/Floors/HousePuzzleProPiece09");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_PRO_PIECE_10, "Game/Floors/HousePuzzleProPiece10");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_PRO_PIECE_11, "Game/Floors/HousePuzzleProPiece11");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_PRO_PIECE_12, "Game/Floors/HousePuzzleProPiece12");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_PRO_PIECE_TOP, "Game/Floors/HousePuzzleProPieceTop");

        // These keys are string literals made of the FLOOR_PUZZLE_PIECE_0n stem followed by
        // _FLOOR_PUZZLE_BOTTOM, not ResourceName members. A lookup finds them only if it spells
        // out or assembles exactly these strings, so any change to the stem text must be matched
        // wherever the key is produced.
        ResourceManager.instance.RegisterResource("FLOOR_PUZZLE_PIECE_01_FLOOR_PUZZLE_BOTTOM", "Game/Floors/HousePuzzlePiece01Bottom");
        ResourceManager.instance.RegisterResource("FLOOR_PUZZLE_PIECE_02_FLOOR_PUZZLE_BOTTOM", "Game/Floors/HousePuzzlePiece02Bottom");
        ResourceManager.instance.RegisterResource("FLOOR_PUZZLE_PIECE_03_FLOOR_PUZZLE_BOTTOM", "Game/Floors/HousePuzzlePiece03Bottom");

        // More puzzle floor variants. Each key's suffix matches its file name, for example
        // SOLID_BRICKS02 maps to HousePuzzleSolidBricks02 and BRIDGE01 maps to
        // HousePuzzleBridge01.
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_SPARE_UNIT, "Game/Floors/HousePuzzleSpareUnit");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_DOUBLE, "Game/Floors/HousePuzzleDouble");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_SOLID_BRICKS, "Game/Floors/HousePuzzleSolidBricks");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_SOLID_BRICKS02, "Game/Floors/HousePuzzleSolidBricks02");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_NO_ROTATE_NEED, "Game/Floors/HousePuzzleNoRotateNeed");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_NO_ROTATE_NEED_EASY, "Game/Floors/HousePuzzleNoRotateNeedEasy");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_BRIDGE, "Game/Floors/HousePuzzleBridge");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_BRIDGE01, "Game/Floors/HousePuzzleBridge01");
        ResourceManager.instance.RegisterResource(ResourceName.FLOOR_PUZZLE_BLOCK, "Game/Floors/HousePuzzleBlock");

        // Enemy tower
        ResourceManager.instance.RegisterResource(ResourceName.ENEMY_TOWER_LEVEL_01, "Game/Floors/Race/EnemyTowerLevel01");
        // There are thirteen enemy tower levels under Floors/Race. Unlike the index-built keys
        // elsewhere, each key's number equals its file number, so ENEMY_TOWER_LEVEL_07 maps to
        // EnemyTowerLevel07.
        ResourceManager.instance.RegisterResource(ResourceName.ENEMY_TOWER_LEVEL_02, "Game/Floors/Race/EnemyTowerLevel02");
        ResourceManager.instance.RegisterResource(ResourceName.ENEMY_TOWER_LEVEL_03, "Game/Floors/Race/EnemyTowerLevel03");
        ResourceManager.instance.RegisterResource(ResourceName.ENEMY_TOWER_LEVEL_04, "Game/Floors/Race/EnemyTowerLevel04");
        ResourceManager.instance.RegisterResource(ResourceName.ENEMY_TOWER_LEVEL_05, "Game/Floors/Race/EnemyTowerLevel05");
        ResourceManager.instance.RegisterResource(ResourceName.ENEMY_TOWER_LEVEL_06, "Game/Floors/Race/EnemyTowerLevel06");
        ResourceManager.instance.RegisterResource(ResourceName.ENEMY_TOWER_LEVEL_07, "Game/Floors/Race/EnemyTowerLevel07");
        ResourceManager.instance.RegisterResource(ResourceName.ENEMY_TOWER_LEVEL_08, "Game/Floors/Race/EnemyTowerLevel08");
        ResourceManager.instance.RegisterResource(ResourceName.ENEMY_TOWER_LEVEL_09, "Game/Floors/Race/EnemyTowerLevel09");
        ResourceManager.instance.RegisterResource(ResourceName.ENEMY_TOWER_LEVEL_10, "Game/Floors/Race/EnemyTowerLevel10");
        ResourceManager.instance.RegisterResource(ResourceName.ENEMY_TOWER_LEVEL_11, "Game/Floors/Race/EnemyTowerLevel11");
        ResourceManager.instance.RegisterResource(ResourceName.ENEMY_TOWER_LEVEL_12, "Game/Floors/Race/EnemyTowerLevel12");
        ResourceManager.instance.RegisterResource(ResourceName.ENEMY_TOWER_LEVEL_13, "Game/Floors/Race/EnemyTowerLevel13");
        
        // Roofs
        ResourceManager.instance.RegisterResource(ResourceName.ROOF_01, "Game/Roofs/Roof01");
        // Two roof variants are kept under Game/Roofs, numbered to match their keys.
        ResourceManager.instance.RegisterResource(ResourceName.ROOF_02, "Game/Roofs/Roof02");

        // Tower pieces alternate left and right for set 01, then for set 02. The L or R in each
        // file name follows the LEFT or RIGHT in its key.
        ResourceManager.instance.RegisterResource(ResourceName.TOWER_PIECE_LEFT_01, "Game/Magic/TowerPieces/TowerPieceL01");
        ResourceManager.instance.RegisterResource(ResourceName.TOWER_PIECE_RIGHT_01, "Game/Magic/TowerPieces/TowerPieceR01");
        ResourceManager.instance.RegisterResource(ResourceName.TOWER_PIECE_LEFT_02, "Game/Magic/TowerPieces/TowerPieceL02");
        ResourceManager.instance.RegisterResource(ResourceName.TOWER_PIECE_RIGHT_02, "Game/Magic/TowerPieces/TowerPieceR02");

        // Background
        ResourceManager.instance.RegisterResource(ResourceName.BACKGROUND_GRADIENT, "Game/Background/BackgroundGradient");
        // The overlay gradient shares the Background folder with the base gradient. WIND points
        // into the Race subfolder at a file named for the pro race.
        ResourceManager.instance.RegisterResource(ResourceName.OVERLAY_GRADIENT, "Game/Background/BackgroundOverlayGradient");
        ResourceManager.instance.RegisterResource(ResourceName.WIND, "Game/Background/Race/WindZoneRacePro");

        // Line spell assets
        ResourceManager.instance.RegisterResource(ResourceName.LINE_SPELL_CONTAINER, "Game/SpellContainerLine");
        // Like the impact dust and the spawn poof, this piece entry passes true as a third
        // argument. The container registered just above it does not.
        ResourceManager.instance.RegisterResource(ResourceName.LINE_SPELL_CONTAINER_PIECE, "Game/SpellContainerLinePiece", true);

        // Three brick-lost effects: the default mist, a small mist, and a desert variant used by
        // the PUZZLE key.
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_LOST_EFFECT, "Game/Particles/BrickLostMist");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_LOST_EFFECT_MIST, "Game/Particles/BrickLostMistSmall");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_LOST_EFFECT_PUZZLE, "Game/Particles/BrickLostDesert");
        ResourceManager.instance.RegisterResource(ResourceName.SPLASH_PARTICLE, "Game/Particles/Splash");

        // The large cross sits in a HUD subfolder of the game state UI rather than with the other
        // HUD views.
        ResourceManager.instance.RegisterResource(ResourceName.BLINKING_CROSS, "UI/State/Game/HUD/LargeCross/LargeCross");

        // HUD
        ResourceManager.instance.RegisterResource(ResourceName.LAST_WIZARD_STANDING_HUD, "UI/LastWizardStandingHUD");
        // The HUD roots sit directly under UI, while the bricks view and its two leaderboard
        // layers sit under UI/HudViews.
        ResourceManager.instance.RegisterResource(ResourceName.RACE_HUD, "UI/RaceHUD");
        ResourceManager.instance.RegisterResource(ResourceName.BASE_HUD, "UI/BaseHUD");
        ResourceManager.instance.RegisterResource(ResourceName.HUD_BRICKS_VIEW, "UI/HudViews/BricksView");
        ResourceManager.instance.RegisterResource(ResourceName.HUD_BRICKS_VIEW_LEADERBOARD_BACKGROUND, "UI/HudViews/BricksViewLeaderboardBackground");
        ResourceManager.instance.RegisterResource(ResourceName.HUD_BRICKS_VIEW_LEADERBOARD_FOREGROUND, "UI/HudViews/BricksViewLeaderboardForeground");

        // The next-brick view and the seven preview icons go together. The preview icons cover the
        // same seven letters as the base shapes and are listed in I, J, L, O, S, T, Z order.
        ResourceManager.instance.RegisterResource(ResourceName.HUD_NEXT_BRICK_VIEW, "UI/HudViews/NextBrickView");
        ResourceManager.instance.RegisterResource(ResourceName.HUD_HIGHSCORE_VIEW, "UI/HudViews/HighscoreView");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_I_PREVIEW, "UI/NextBrickIcons/NextBrickI");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_J_PREVIEW, "UI/NextBrickIcons/NextBrickJ");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_L_PREVIEW, "UI/NextBrickIcons/NextBrickL");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_O_PREVIEW, "UI/NextBrickIcons/NextBrickO");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_S_PREVIEW, "UI/NextBrickIcons/NextBrickS");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_T_PREVIEW, "UI/NextBrickIcons/NextBrickT");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_Z_PREVIEW, "UI/NextBrickIcons/NextBrickZ");

        ResourceManager.instance.RegisterResource(ResourceName.BLACK_SPELL_SLOT_BG, "UI/DarkSpellBG");
        ResourceManager.instance.RegisterResource(ResourceName.WHITE_SPELL_SLOT_BG, "UI/LightSpellBG");

        // WIZARD HUD
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_HUD_HEART, "Game/WizardHUD/Heart");
        // The wizard HUD brick files reuse the base shape file names, such as BrickI. They are
        // separate assets because they live in Game/WizardHUD/Bricks instead of Game/Bricks.
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_I_WIZARD_HUD, "Game/WizardHUD/Bricks/BrickI");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_J_WIZARD_HUD, "Game/WizardHUD/Bricks/BrickJ");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_L_WIZARD_HUD, "Game/WizardHUD/Bricks/BrickL");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_O_WIZARD_HUD, "Game/WizardHUD/Bricks/BrickO");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_S_WIZARD_HUD, "Game/WizardHUD/Bricks/BrickS");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_T_WIZARD_HUD, "Game/WizardHUD/Bricks/BrickT");
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_Z_WIZARD_HUD, "Game/WizardHUD/Bricks/BrickZ");

        // The spell button indicators cover two magic kinds, light and dark, each in three
        // platform-suffixed variants, giving six keys.
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_HUD_BUTTON_LIGHT_PC, "Game/WizardHUD/Buttons/SpellButtonIndicatorLightPC");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_HUD_BUTTON_LIGHT_XBOX, "Game/WizardHUD/Buttons/SpellButtonIndicatorLightXBox");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_HUD_BUTTON_LIGHT_PLAYSTATION, "Game/WizardHUD/Buttons/SpellButtonIndicatorLightPlayStation");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_HUD_BUTTON_DARK_PC, "Game/WizardHUD/Buttons/SpellButtonIndicatorDarkPC");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_HUD_BUTTON_DARK_XBOX, "Game/WizardHUD/Buttons/SpellButtonIndicatorDarkXBox");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_HUD_BUTTON_DARK_PLAYSTATION, "Game/WizardHUD/Buttons/SpellButtonIndicatorDarkPlayStation");

        // Rank sits at the top of the WizardHUD folder, beside Heart.
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_HUD_RANK, "Game/WizardHUD/Rank");

        ResourceManager.instance.RegisterResource(ResourceName.SPELL_ICON_BG, "Game/WizardHUD/Spells/SpellIconBG");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + "BLACK_SPELL_SLOT_BG", "Game/WizardHUD/Spells/DarkSpellBG");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + "WHITE_SPELL_SLOT_BG", "Game/WizardHUD/Spells/LightSpellBG");

        // Nineteen spell icon keys, each made from WIZARD_ plus a spell word plus _SPELL_ICON. For
        // example, the IVY entry builds WIZARD_ + "IVY_SPELL_ICON" and points at Spells/IvyIcon.
        // File names mostly follow the spell word, but GHOST maps to GhostsIcon.
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + "BUBBLE_SPELL_ICON", "Game/WizardHUD/Spells/BubbleIcon");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + "LARGE_SPELL_ICON", "Game/WizardHUD/Spells/LargeIcon");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + "MINIBASE_SPELL_ICON", "Game/WizardHUD/Spells/MinibaseIcon");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + "MYSTERY_SPELL_ICON", "Game/WizardHUD/Spells/MysteryIcon");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + "PETRIFY_SPELL_ICON", "Game/WizardHUD/Spells/PetrifyIcon");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + "IVY_SPELL_ICON", "Game/WizardHUD/Spells/IvyIcon");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + "MIST_SPELL_ICON", "Game/WizardHUD/Spells/MistIcon");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + "SLOW_SPELL_ICON", "Game/WizardHUD/Spells/SlowIcon");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + "GRASSY_SPELL_ICON", "Game/WizardHUD/Spells/GrassyIcon");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + "AUTO_ROTATE_SPELL_ICON", "Game/WizardHUD/Spells/AutoRotateIcon");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + "FAST_SPELL_ICON", "Game/WizardHUD/Spells/FastIcon");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + "ICE_SPELL_ICON", "Game/WizardHUD/Spells/IceIcon");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + "AUTO_BUILD_SPELL_ICON", "Game/WizardHUD/Spells/AutoBuildIcon");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + "GHOST_SPELL_ICON", "Game/WizardHUD/Spells/GhostsIcon");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + "NO_ROTATE_SPELL_ICON", "Game/WizardHUD/Spells/NoRotateIcon");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + "EXTRA_LIFE_SPELL_ICON", "Game/WizardHUD/Spells/ExtraLifeIcon");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + "UNDO_SPELL_ICON", "Game/WizardHUD/Spells/UndoIcon");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + "SUPER_SPELL_ICON", "Game/WizardHUD/Spells/SuperIcon");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + "SUPER_DUPER_SPELL_ICON", "Game/WizardHUD/Spells/SuperDuperIcon");

        // Bubble assets
        ResourceManager.instance.RegisterResource(ResourceName.BUBBLE2_1, "Game/Magic/Bubble/bubble2_var1");
        ResourceManager.instance.RegisterResource(ResourceName.BUBBLE2_2, "Game/Magic/Bubble/bubble2_var2");
        ResourceManager.instance.RegisterResource(ResourceName.BUBBLE2_3, "Game/Magic/Bubble/bubble2_var3");
        ResourceManager.instance.RegisterResource(ResourceName.BUBBLE3_1, "Game/Magic/Bubble/bubble3_var1");
        ResourceManager.instance.RegisterResource(ResourceName.BUBBLE3_2, "Game/Magic/Bubble/bubble3_var2");
        ResourceManager.instance.RegisterResource(ResourceName.BUBBLE3_3, "Game/Magic/Bubble/bubble3_var3");
        ResourceManager.instance.RegisterResource(ResourceName.BUBBLE4_1, "Game/Magic/Bubble/bubble4_var1");
        ResourceManager.instance.RegisterResource(ResourceName.BUBBLE4_2, "Game/Magic/Bubble/bubble4_var2");
        ResourceManager.instance.RegisterResource(ResourceName.BUBBLE4_3, "Game/Magic/Bubble/bubble4_var3");

        // Clouds
        ResourceManager.instance.RegisterResource(ResourceName.RACE_CLOUD1, "Game/Background/Race/Clouds/cloud1");
        // Race clouds 1 to 10 are followed by one large pro cloud. Each number maps to the cloud
        // file with the same number in the Race folder.
        ResourceManager.instance.RegisterResource(ResourceName.RACE_CLOUD2, "Game/Background/Race/Clouds/cloud2");
        ResourceManager.instance.RegisterResource(ResourceName.RACE_CLOUD3, "Game/Background/Race/Clouds/cloud3");
        ResourceManager.instance.RegisterResource(ResourceName.RACE_CLOUD4, "Game/Background/Race/Clouds/cloud4");
        ResourceManager.instance.RegisterResource(ResourceName.RACE_CLOUD5, "Game/Background/Race/Clouds/cloud5");
        ResourceManager.instance.RegisterResource(ResourceName.RACE_CLOUD6, "Game/Background/Race/Clouds/cloud6");
        ResourceManager.instance.RegisterResource(ResourceName.RACE_CLOUD7, "Game/Background/Race/Clouds/cloud7");
        ResourceManager.instance.RegisterResource(ResourceName.RACE_CLOUD8, "Game/Background/Race/Clouds/cloud8");
        ResourceManager.instance.RegisterResource(ResourceName.RACE_CLOUD9, "Game/Background/Race/Clouds/cloud9");
        ResourceManager.instance.RegisterResource(ResourceName.RACE_CLOUD10, "Game/Background/Race/Clouds/cloud10");
        ResourceManager.instance.RegisterResource(ResourceName.PRO_RACE_CLOUD, "Game/Background/Race/Clouds/cloudLargePro");
        // The LWS clouds use exactly the same file names, cloud1 to cloud10, as the race clouds.
        // Only the LWS folder keeps their paths distinct.
        ResourceManager.instance.RegisterResource(ResourceName.LWS_CLOUD1, "Game/Background/LWS/Clouds/cloud1");
        ResourceManager.instance.RegisterResource(ResourceName.LWS_CLOUD2, "Game/Background/LWS/Clouds/cloud2");
        ResourceManager.instance.RegisterResource(ResourceName.LWS_CLOUD3, "Game/Background/LWS/Clouds/cloud3");
        ResourceManager.instance.RegisterResource(ResourceName.LWS_CLOUD4, "Game/Background/LWS/Clouds/cloud4");
        ResourceManager.instance.RegisterResource(ResourceName.LWS_CLOUD5, "Game/Background/LWS/Clouds/cloud5");
        ResourceManager.instance.RegisterResource(ResourceName.LWS_CLOUD6, "Game/Background/LWS/Clouds/cloud6");
        ResourceManager.instance.RegisterResource(ResourceName.LWS_CLOUD7, "Game/Background/LWS/Clouds/cloud7");
        ResourceManager.instance.RegisterResource(ResourceName.LWS_CLOUD8, "Game/Background/LWS/Clouds/cloud8");
        ResourceManager.instance.RegisterResource(ResourceName.LWS_CLOUD9, "Game/Background/LWS/Clouds/cloud9");
        ResourceManager.instance.RegisterResource(ResourceName.LWS_CLOUD10, "Game/Background/LWS/Clouds/cloud10");
        ResourceManager.instance.RegisterResource(ResourceName.RACE_LARGE_CLOUD1, "Game/Background/Race/Clouds/cloudLarge1");
        ResourceManager.instance.RegisterResource(ResourceName.RACE_LARGE_CLOUD2, "Game/Background/Race/Clouds/cloudLarge2");

        // Race world assets
        ResourceManager.instance.RegisterResource(ResourceName.WATER, "Game/Background/Water/Water");
        // The water surfaces, wave and lightning pieces all come from Game/Background/Water.
        // WATERPRO is a separate file from WATER.
        ResourceManager.instance.RegisterResource(ResourceName.WATERPRO, "Game/Background/Water/WaterPro");
        ResourceManager.instance.RegisterResource(ResourceName.WAVE, "Game/Background/Water/Wave");
        ResourceManager.instance.RegisterResource(ResourceName.LIGHTNING_PART, "Game/Background/Water/LightningPart");
        ResourceManager.instance.RegisterResource(ResourceName.LIGHTNING_FLASH, "Game/Background/Water/LightningFlash");

        // LWS clouds
        ResourceManager.instance.RegisterResource(ResourceName.LWS_LARGE_CLOUD1, "Game/Background/LWS/Clouds/cloudLarge1");
        ResourceManager.instance.RegisterResource(ResourceName.LWS_LARGE_CLOUD2, "Game/Background/LWS/Clouds/cloudLarge2");

        // Islands
        ResourceManager.instance.RegisterResource(ResourceName.ISLAND_FRONT_BOTTOM_LEFT, "Game/Background/Race/Islands/IslandFrontBottomLeft");
        // Six race island positions: three front, two middle and one back.
        ResourceManager.instance.RegisterResource(ResourceName.ISLAND_FRONT_BOTTOM_CENTER, "Game/Background/Race/Islands/IslandFrontBottomCenter");
        ResourceManager.instance.RegisterResource(ResourceName.ISLAND_FRONT_BOTTOM_RIGHT, "Game/Background/Race/Islands/IslandFrontBottomRight");
        ResourceManager.instance.RegisterResource(ResourceName.ISLAND_MIDDLE_BOTTOM_LEFT, "Game/Background/Race/Islands/IslandMiddleBottomLeft");
        ResourceManager.instance.RegisterResource(ResourceName.ISLAND_MIDDLE_BOTTOM_RIGHT, "Game/Background/Race/Islands/IslandMiddleBottomRight");
        ResourceManager.instance.RegisterResource(ResourceName.ISLAND_BACK_BOTTOM_CENTER, "Game/Background/Race/Islands/IslandBackBottomCenter");
        
        // Each of the six island positions has a dark variant whose key and file name both add a
        // Dark suffix. Every position from the block above is matched here.
        ResourceManager.instance.RegisterResource(ResourceName.ISLAND_FRONT_BOTTOM_LEFT_DARK, "Game/Background/Race/Islands/IslandFrontBottomLeftDark");
        ResourceManager.instance.RegisterResource(ResourceName.ISLAND_FRONT_BOTTOM_CENTER_DARK, "Game/Background/Race/Islands/IslandFrontBottomCenterDark");
        ResourceManager.instance.RegisterResource(ResourceName.ISLAND_FRONT_BOTTOM_RIGHT_DARK, "Game/Background/Race/Islands/IslandFrontBottomRightDark");
        ResourceManager.instance.RegisterResource(ResourceName.ISLAND_MIDDLE_BOTTOM_LEFT_DARK, "Game/Background/Race/Islands/IslandMiddleBottomLeftDark");
        ResourceManager.instance.RegisterResource(ResourceName.ISLAND_MIDDLE_BOTTOM_RIGHT_DARK, "Game/Background/Race/Islands/IslandMiddleBottomRightDark");
        ResourceManager.instance.RegisterResource(ResourceName.ISLAND_BACK_BOTTOM_CENTER_DARK, "Game/Background/Race/Islands/IslandBackBottomCenterDark");

        // The island gradient and the pro horizon share the race Islands folder.
        ResourceManager.instance.RegisterResource(ResourceName.ISLAND_GRADIENT, "Game/Background/Race/Islands/IslandGradient");
        ResourceManager.instance.RegisterResource(ResourceName.PRO_HORIZON, "Game/Background/Race/Islands/ProHorizon");

        // Four LWS islands: left and right, background and foreground.
        ResourceManager.instance.RegisterResource(ResourceName.LWS_ISLAND_BACKGROUND_LEFT, "Game/Background/LWS/Islands/IslandBackgroundLeft");
        ResourceManager.instance.RegisterResource(ResourceName.LWS_ISLAND_BACKGROUND_RIGHT, "Game/Background/LWS/Islands/IslandBackgroundRight");
        ResourceManager.instance.RegisterResource(ResourceName.LWS_ISLAND_FOREGROUND_LEFT, "Game/Background/LWS/Islands/IslandForegroundLeft");
        ResourceManager.instance.RegisterResource(ResourceName.LWS_ISLAND_FOREGROUND_RIGHT, "Game/Background/LWS/Islands/IslandForegroundRight");

        // Highlights
        ResourceManager.instance.RegisterResource("WINNER_HIGHLIGHT_" + 0, "Game/Background/Race/Spotlight/SpotlightWinnerWorld01");
        ResourceManager.instance.RegisterResource("LOSER_HIGHLIGHT_" + 0, "Game/Background/Race/Spotlight/SpotlightLoserWorld01");
        ResourceManager.instance.RegisterResource("WINNER_HIGHLIGHT_" + 1, "Game/Background/LWS/Spotlight/SpotlightWinnerWorld02");
        ResourceManager.instance.RegisterResource("LOSER_HIGHLIGHT_" + 1, "Game/Background/LWS/Spotlight/SpotlightLoserWorld02");
        ResourceManager.instance.RegisterResource("WINNER_HIGHLIGHT_" + 2, "Game/Background/Puzzle/Spotlight/SpotlightWinnerWorld03");
        ResourceManager.instance.RegisterResource("LOSER_HIGHLIGHT_" + 2, "Game/Background/Puzzle/Spotlight/SpotlightLoserWorld03");
        
        // Stars
        ResourceManager.instance.RegisterResource(ResourceName.STARRY_SKY, "Game/Background/LWS/Stars/StarrySky");

        // Puzzle levels
        ResourceManager.instance.RegisterResource(ResourceName.RUINS_LAYER_CLOUD_BACK_LEFT, "Game/Background/Puzzle/Islands/CloudBackLeft");
        // The RUINS_LAYER keys point into the Puzzle background folder. Their layout runs cloud
        // back, island back, middle (including a center piece) and front, with a left and a right
        // for each.
        ResourceManager.instance.RegisterResource(ResourceName.RUINS_LAYER_CLOUD_BACK_RIGHT, "Game/Background/Puzzle/Islands/CloudBackRight");
        ResourceManager.instance.RegisterResource(ResourceName.RUINS_LAYER_BACK_LEFT, "Game/Background/Puzzle/Islands/IslandBackLeft");
        ResourceManager.instance.RegisterResource(ResourceName.RUINS_LAYER_BACK_RIGHT, "Game/Background/Puzzle/Islands/IslandBackRight");
        ResourceManager.instance.RegisterResource(ResourceName.RUINS_LAYER_MIDDLE_LEFT, "Game/Background/Puzzle/Islands/IslandMiddleLeft");
        ResourceManager.instance.RegisterResource(ResourceName.RUINS_LAYER_MIDDLE_RIGHT, "Game/Background/Puzzle/Islands/IslandMiddleRight");
        ResourceManager.instance.RegisterResource(ResourceName.RUINS_LAYER_MIDDLE_CENTER, "Game/Background/Puzzle/Islands/IslandMiddleCenter");
        ResourceManager.instance.RegisterResource(ResourceName.RUINS_LAYER_FRONT_LEFT, "Game/Background/Puzzle/Islands/IslandFrontLeft");
        ResourceManager.instance.RegisterResource(ResourceName.RUINS_LAYER_FRONT_RIGHT, "Game/Background/Puzzle/Islands/IslandFrontRight");

        // DESERT_SUN sits directly under Game/Background, while the pro sun, gradients, sand and
        // storm layers sit under Puzzle. The distortion entry points into Materials instead.
        ResourceManager.instance.RegisterResource(ResourceName.DESERT_SUN, "Game/Background/DesertSun");
        ResourceManager.instance.RegisterResource(ResourceName.DESERT_PRO_SUN, "Game/Background/Puzzle/DesertProSun");
        ResourceManager.instance.RegisterResource(ResourceName.DESERT_DISTORTION_MATERIAL, "Materials/DesertDistortion");
        ResourceManager.instance.RegisterResource(ResourceName.DESERT_BACKGROUND_GRADIENTS, "Game/Background/Puzzle/BackgroundGradients");
        ResourceManager.instance.RegisterResource(ResourceName.DESERT_BACKGROUND_PRO_GRADIENTS, "Game/Background/Puzzle/BackgroundProGradients");
        ResourceManager.instance.RegisterResource(ResourceName.DESERT_SAND_FOREGROUND, "Game/Background/Puzzle/ForegroundSand");
        ResourceManager.instance.RegisterResource(ResourceName.DESERT_SAND_BACKGROUND, "Game/Background/Puzzle/BackgroundSand");
        ResourceManager.instance.RegisterResource(ResourceName.DESERT_SAND_STORM_BACK, "Game/Background/Puzzle/SandStormBack");
        ResourceManager.instance.RegisterResource(ResourceName.DESERT_SAND_STORM_FRONT, "Game/Background/Puzzle/SandStormFront");

        // There are three laser assets: single, multiplayer, and the pillar. The pillar key is
        // named PILAR while its file is LaserPillar.
        ResourceManager.instance.RegisterResource(ResourceName.PUZZLE_LASER, "Game/Background/Puzzle/Laser/Laser");
        ResourceManager.instance.RegisterResource(ResourceName.PUZZLE_MULTIPLAYER_LASER, "Game/Background/Puzzle/Laser/LaserMultiplayer");
        ResourceManager.instance.RegisterResource(ResourceName.PUZZLE_LASER_PILAR, "Game/Background/Puzzle/Laser/LaserPillar");

        // Wizards
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + 0, "Game/Wizards/Wizard01");
        // The wizard keys append an index from 0 to 7 to the WIZARD_ prefix. Indices 0 to 3 map to
        // Wizard01 to Wizard04, and indices 4 to 7 map to WizardAnimal01 to WizardAnimal04. For
        // example, WIZARD_ + 5 points at WizardAnimal02.
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + 1, "Game/Wizards/Wizard02");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + 2, "Game/Wizards/Wizard03");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + 3, "Game/Wizards/Wizard04");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + 4, "Game/Wizards/WizardAnimal01");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + 5, "Game/Wizards/WizardAnimal02");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + 6, "Game/Wizards/WizardAnimal03");
        ResourceManager.instance.RegisterResource(ResourceName.WIZARD_ + 7, "Game/Wizards/WizardAnimal04");

        // Beams
        ResourceManager.instance.RegisterResource(ResourceName.BEAM_SPARK, "Game/Beam/BeamSpark");
        // The beam keys follow the same 0 to 7 scheme as the wizards, with one up and one down
        // beam per index. Indices 0 to 3 map to Beam0n and BeamDown0n, and indices 4 to 7 map to
        // the Animal files. For example, BEAM_DOWN_ + 6 points at BeamAnimalDown03. BEAM_SPARK is
        // a single unindexed key.
        ResourceManager.instance.RegisterResource(ResourceName.BEAM_ + 0, "Game/Beam/Beam01");
        ResourceManager.instance.RegisterResource(ResourceName.BEAM_DOWN_ + 0, "Game/Beam/BeamDown01");
        ResourceManager.instance.RegisterResource(ResourceName.BEAM_ + 1, "Game/Beam/Beam02");
        ResourceManager.instance.RegisterResource(ResourceName.BEAM_DOWN_ + 1, "Game/Beam/BeamDown02");
        ResourceManager.instance.RegisterResource(ResourceName.BEAM_ + 2, "Game/Beam/Beam03");
        ResourceManager.instance.RegisterResource(ResourceName.BEAM_DOWN_ + 2, "Game/Beam/BeamDown03");
        ResourceManager.instance.RegisterResource(ResourceName.BEAM_ + 3, "Game/Beam/Beam04");
        ResourceManager.instance.RegisterResource(ResourceName.BEAM_DOWN_ + 3, "Game/Beam/BeamDown04");
        ResourceManager.instance.RegisterResource(ResourceName.BEAM_ + 4, "Game/Beam/BeamAnimal01");
        ResourceManager.instance.RegisterResource(ResourceName.BEAM_DOWN_ + 4, "Game/Beam/BeamAnimalDown01");
        ResourceManager.instance.RegisterResource(ResourceName.BEAM_ + 5, "Game/Beam/BeamAnimal02");
        ResourceManager.instance.RegisterResource(ResourceName.BEAM_DOWN_ + 5, "Game/Beam/BeamAnimalDown02");
        ResourceManager.instance.RegisterResource(ResourceName.BEAM_ + 6, "Game/Beam/BeamAnimal03");
        ResourceManager.instance.RegisterResource(ResourceName.BEAM_DOWN_ + 6, "Game/Beam/BeamAnimalDown03");
        ResourceManager.instance.RegisterResource(ResourceName.BEAM_ + 7, "Game/Beam/BeamAnimal04");
        ResourceManager.instance.RegisterResource(ResourceName.BEAM_DOWN_ + 7, "Game/Beam/BeamAnimalDown04");

        // Lightning (the big one that bounces up)
        ResourceManager.instance.RegisterResource(ResourceName.LIGHTNING, "Game/Lightning/Lightning");

        // Fake bubble pop
        ResourceManager.instance.RegisterResource(ResourceName.BUBBLE_POP_PARTICLE_2, "Game/Particles/BubblePop2");
        ResourceManager.instance.RegisterResource(ResourceName.BUBBLE_POP_PARTICLE_3, "Game/Particles/BubblePop3");
        ResourceManager.instance.RegisterResource(ResourceName.BUBBLE_POP_PARTICLE_4, "Game/Particles/BubblePop4");

        // Mist assets
        ResourceManager.instance.RegisterResource(ResourceName.MIST, "Game/Magic/Mist/Mist");

        // Orbs
        ResourceManager.instance.RegisterResource(ResourceName.ORB, "Game/Magic/Orb/Orb");
        // Both orb variants share the Game/Magic/Orb folder.
        ResourceManager.instance.RegisterResource(ResourceName.BALLOON_ORB, "Game/Magic/Orb/BalloonOrb");

        // ICE
        ResourceManager.instance.RegisterResource(ResourceName.ICE_PHYSICS_MATERIAL, "Physics/BrickIceMaterial");
        // The ice entry above points into the Physics folder, while this water entry and the laser
        // and nudge trail entries below point into Materials.
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_WATER_MATERIAL, "Materials/BrickWater");

        // LASER
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_LASER_MATERIAL, "Materials/BrickLaser");

        // NUDGE
        ResourceManager.instance.RegisterResource(ResourceName.NUDGE_TRAIL_MATERIAL, "Materials/NudgeTrail");

        // The rect button sits under UI/Pause, while the pause background below sits under
        // UI/Popup/Pause.
        ResourceManager.instance.RegisterResource(ResourceName.RECT_BUTTON, "UI/Pause/RectButton");

        // PopUp
        ResourceManager.instance.RegisterResource(ResourceName.PAUSE_BACKGROUND, "UI/Popup/Pause/PausePopup");
        // The popup list item and the black screen are shared UI pieces, with BLACK_SCREEN
        // directly under UI.
        ResourceManager.instance.RegisterResource(ResourceName.POPUP_LIST_ITEM, "UI/Popup/PopupListItem");
        ResourceManager.instance.RegisterResource(ResourceName.BLACK_SCREEN, "UI/BlackScreen");

        // The challenge wizard files are not in key order: race uses ChallengeWizard3, survival
        // ChallengeWizard2 and puzzle ChallengeWizard4. Keep each key with its number when
        // editing.
        ResourceManager.instance.RegisterResource(ResourceName.LEVEL_SELECT_ELEMENT, "UI/ListSelect/LevelSelectElement");
        ResourceManager.instance.RegisterResource(ResourceName.SURVIVAL_ELEMENT_BACKGROUND, "UI/ListSelect/SurvivalChallengeBackground");
        ResourceManager.instance.RegisterResource(ResourceName.RACE_ELEMENT_BACKGROUND, "UI/ListSelect/RaceChallengeBackground");
        ResourceManager.instance.RegisterResource(ResourceName.PUZZLE_ELEMENT_BACKGROUND, "UI/ListSelect/PuzzleChallengeBackground");
        ResourceManager.instance.RegisterResource(ResourceName.RACE_ELEMENT_WIZARD, "UI/ListSelect/ChallengeWizard3");
        ResourceManager.instance.RegisterResource(ResourceName.SURVIVAL_ELEMENT_WIZARD, "UI/ListSelect/ChallengeWizard2");
        ResourceManager.instance.RegisterResource(ResourceName.PUZZLE_ELEMENT_WIZARD, "UI/ListSelect/ChallengeWizard4");

        // Two finish flags, normal and single, plus a personal-best pace line, all under
        // FinishLine.
        ResourceManager.instance.RegisterResource(ResourceName.FINISH_LINE, "Game/Background/FinishLine/FinishFlag");
        ResourceManager.instance.RegisterResource(ResourceName.FINISH_LINE_SINGLE, "Game/Background/FinishLine/FinishFlagSingle");
        ResourceManager.instance.RegisterResource(ResourceName.PACE_LINE_PERSONAL_BEST, "Game/Background/FinishLine/PaceLinePersonalBest");

        ResourceManager.instance.RegisterResource(ResourceName.DANGER_MARKER, "UI/State/Game/HUD/DangerMarker/DangerMarker");

        // BRICK_CLIP_PARTICLE maps to a file named Forcefield, so the key does not match the file
        // name.
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_CLIP_PARTICLE, "Game/Particles/Forcefield");

        // The full spawn poof passes true as a third argument, while the small variant beside it
        // uses the two-argument form.
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_SPAWN_POOF, "Game/Particles/BrickSpawnPoof", true);
        ResourceManager.instance.RegisterResource(ResourceName.BRICK_SPAWN_POOF_SMALL, "Game/Particles/SpawnPoofSmall");

        // Calling ToString on the int literal gives the same key text as appending the int
        // directly, as the other index keys do. Index 0 and index 2 both point at BeamLane01, and
        // index 1 points at BeamLane02. Two keys therefore lead to the same path.
        ResourceManager.instance.RegisterResource(ResourceName.BEAM_LANE_OVERLAY_ + 0.ToString(), "Game/Beam/BeamLane01");
        ResourceManager.instance.RegisterResource(ResourceName.BEAM_LANE_OVERLAY_ + 1.ToString(), "Game/Beam/BeamLane02");
        ResourceManager.instance.RegisterResource(ResourceName.BEAM_LANE_OVERLAY_ + 2.ToString(), "Game/Beam/BeamLane01");

        // The end-of-round messages, challenge results and winner effects are registered together.
        // DESTROY_WIZARD_PARTICLES maps to a file named DestroyPoof.
        ResourceManager.instance.RegisterResource(ResourceName.WINNER_TEXT, "UI/State/Game/WinMessage/WinMessage");
        ResourceManager.instance.RegisterResource(ResourceName.LOSER_TEXT, "UI/State/Game/WinMessage/LoseMessage");
        ResourceManager.instance.RegisterResource(ResourceName.DRAW_TEXT, "UI/State/Game/WinMessage/DrawMessage");
        ResourceManager.instance.RegisterResource(ResourceName.CHALLENGE_COMPLETE_MESSAGE, "UI/State/Game/WinMessage/ChallengeCompleteMessage");
        ResourceManager.instance.RegisterResource(ResourceName.CHALLENGE_FAILED_MESSAGE, "UI/State/Game/WinMessage/ChallengeFailedMessage");
        ResourceManager.instance.RegisterResource(ResourceName.WINNER_STARS_PARTICLE, "Game/Particles/WinnerStarsParticle");
        ResourceManager.instance.RegisterResource(ResourceName.DESTROY_WIZARD_PARTICLES, "Game/Particles/DestroyPoof");
        ResourceManager.instance.RegisterResource(ResourceName.BASK_CONTINUE_MESSAGE_EN, "UI/State/Game/ContinueMessage");
        ResourceManager.instance.RegisterResource(ResourceName.EXPLOSION_PARTICLE, "Game/Particles/Explosion");
        ResourceManager.instance.RegisterResource(ResourceName.LEAF_PARTICLES_1, "Game/Particles/Leaves01");
        ResourceManager.instance.RegisterResource(ResourceName.LEAF_PARTICLES_2, "Game/Particles/Leaves02");
        ResourceManager.instance.RegisterResource(ResourceName.RAIN_PARTICLES, "Game/Particles/Rain");
        ResourceManager.instance.RegisterResource(ResourceName.RAIN_HIT_PARTICLES, "Game/Particles/RainHit");
        ResourceManager.instance.RegisterResource(ResourceName.RAIN_PARTICLES_BACKGROUND, "Game/Particles/RainBackground");
        // The network player prefab is the only entry here from the Network folder. GHOST_1 and
        // GHOST_2 map to Skull files under CursedLine.
        ResourceManager.instance.RegisterResource(ResourceName.NET_PLAYER_OBJECT, "Network/NetPlayer");
        ResourceManager.instance.RegisterResource(ResourceName.GHOST_1, "Game/CursedLine/Skull01");
        ResourceManager.instance.RegisterResource(ResourceName.GHOST_2, "Game/CursedLine/Skull02");
        ResourceManager.instance.RegisterResource(ResourceName.CURSED_LINE_MIST, "Game/Background/LWS/Mist/Mist");

        // Four ranks each get a number material and a text material. NUMBER keys map to files
        // ending 01 and TEXT keys to files ending 02. For example, RANK_TEXT_MATERIAL_3 maps to
        // the 3rd02 file.
        ResourceManager.instance.RegisterResource(ResourceName.RANK_NUMBER_MATERIAL_1, "Materials/Fonts/EnzoBlack/EnzoBlackRank1st01");
        ResourceManager.instance.RegisterResource(ResourceName.RANK_TEXT_MATERIAL_1, "Materials/Fonts/EnzoBlack/EnzoBlackRank1st02");
        ResourceManager.instance.RegisterResource(ResourceName.RANK_NUMBER_MATERIAL_2, "Materials/Fonts/EnzoBlack/EnzoBlackRank2nd01");
        ResourceManager.instance.RegisterResource(ResourceName.RANK_TEXT_MATERIAL_2, "Materials/Fonts/EnzoBlack/EnzoBlackRank2nd02");
        ResourceManager.instance.RegisterResource(ResourceName.RANK_NUMBER_MATERIAL_3, "Materials/Fonts/EnzoBlack/EnzoBlackRank3rd01");
        ResourceManager.instance.RegisterResource(ResourceName.RANK_TEXT_MATERIAL_3, "Materials/Fonts/EnzoBlack/EnzoBlackRank3rd02");
        ResourceManager.instance.RegisterResource(ResourceName.RANK_NUMBER_MATERIAL_4, "Materials/Fonts/EnzoBlack/EnzoBlackRank4th01");
        ResourceManager.instance.RegisterResource(ResourceName.RANK_TEXT_MATERIAL_4, "Materials/Fonts/EnzoBlack/EnzoBlackRank4th02");

        // Literal keys indexed 0 to 3 map to gold, silver, bronze and red in that order, with
        // front and back sets using the same index. For example, index 2 gives BronzeFront and
        // BronzeBack.
        ResourceManager.instance.RegisterResource("COUNT_MESSAGE_TEXT_FRONT_MATERIAL_0", "Materials/Fonts/EnzoBlack/EnzoBlackGoldFront");
        ResourceManager.instance.RegisterResource("COUNT_MESSAGE_TEXT_FRONT_MATERIAL_1", "Materials/Fonts/EnzoBlack/EnzoBlackSilverFront");
        ResourceManager.instance.RegisterResource("COUNT_MESSAGE_TEXT_FRONT_MATERIAL_2", "Materials/Fonts/EnzoBlack/EnzoBlackBronzeFront");
        ResourceManager.instance.RegisterResource("COUNT_MESSAGE_TEXT_FRONT_MATERIAL_3", "Materials/Fonts/EnzoBlack/EnzoBlackRedFront");
        ResourceManager.instance.RegisterResource("COUNT_MESSAGE_TEXT_BACK_MATERIAL_0", "Materials/Fonts/EnzoBlack/EnzoBlackGoldBack");
        ResourceManager.instance.RegisterResource("COUNT_MESSAGE_TEXT_BACK_MATERIAL_1", "Materials/Fonts/EnzoBlack/EnzoBlackSilverBack");
        ResourceManager.instance.RegisterResource("COUNT_MESSAGE_TEXT_BACK_MATERIAL_2", "Materials/Fonts/EnzoBlack/EnzoBlackBronzeBack");
        ResourceManager.instance.RegisterResource("COUNT_MESSAGE_TEXT_BACK_MATERIAL_3", "Materials/Fonts/EnzoBlack/EnzoBlackRedBack");

        // The winner, loser and draw keys reuse paths already registered above under indexed keys.
        // Winner uses the gold pair from index 0, loser the red pair from index 3, and draw the
        // bronze pair from index 2. Changing a colour file affects both names.
        ResourceManager.instance.RegisterResource(ResourceName.COUNT_MESSAGE_TEXT_WINNER_FRONT_MATERIAL, "Materials/Fonts/EnzoBlack/EnzoBlackGoldFront");
        ResourceManager.instance.RegisterResource(ResourceName.COUNT_MESSAGE_TEXT_WINNER_BACK_MATERIAL, "Materials/Fonts/EnzoBlack/EnzoBlackGoldBack");
        ResourceManager.instance.RegisterResource(ResourceName.COUNT_MESSAGE_TEXT_LOSER_FRONT_MATERIAL, "Materials/Fonts/EnzoBlack/EnzoBlackRedFront");
        ResourceManager.instance.RegisterResource(ResourceName.COUNT_MESSAGE_TEXT_LOSER_BACK_MATERIAL, "Materials/Fonts/EnzoBlack/EnzoBlackRedBack");
        ResourceManager.instance.RegisterResource(ResourceName.COUNT_MESSAGE_TEXT_DRAW_FRONT_MATERIAL, "Materials/Fonts/EnzoBlack/EnzoBlackBronzeFront");
        ResourceManager.instance.RegisterResource(ResourceName.COUNT_MESSAGE_TEXT_DRAW_BACK_MATERIAL, "Materials/Fonts/EnzoBlack/EnzoBlackBronzeBack");

        // The single-player select mask is one of the materials kept directly in Materials.
        ResourceManager.instance.RegisterResource(ResourceName.SINGLE_PLAYER_SELECT_MASK_MATERIAL, "Materials/SinglePlayerSelect");

        // The credits content comes from a Content folder rather than UI or Game.
        ResourceManager.instance.RegisterResource(ResourceName.CREDITS_CONTENT, "Content/credits");

        // The credits popup and its title and name parts share the Credits folder.
        ResourceManager.instance.RegisterResource(ResourceName.CREDITS_POPUP, "UI/Popup/Credits/CreditsPopup");
        ResourceManager.instance.RegisterResource(ResourceName.CREDITS_POPUP_TITLE, "UI/Popup/Credits/CreditsTitle");
        ResourceManager.instance.RegisterResource(ResourceName.CREDITS_POPUP_NAME, "UI/Popup/Credits/CreditsName");
        ResourceManager.instance.RegisterResource(ResourceName.CREDITS_POPUP_DRANOTRO, "UI/Popup/Credits/CreditsDranoTro");

        // The magic dark, magic light and nudge rotate keys each have three platform-suffixed
        // variants. Move has one PC key but two numbered keys each for the XBOX and PLAYSTATION
        // variants (MoveXBox1/2, MovePS1/2). Nudge L and R each have the full three variants.
        ResourceManager.instance.RegisterResource(ResourceName.CONTROLS_EXPLANATION_POPUP, "UI/Popup/Explanation/ControlsExplanation");
        ResourceManager.instance.RegisterResource(ResourceName.CONTROLS_EXPLANATION_POPUP_CONTENT, "UI/Popup/Explanation/ControlsExplanationContent");
        ResourceManager.instance.RegisterResource(ResourceName.CONTROLS_EXPLANATION_MAGIC_DARK_PC, "UI/Popup/Explanation/Buttons/MagicDarkPC");
        ResourceManager.instance.RegisterResource(ResourceName.CONTROLS_EXPLANATION_MAGIC_DARK_XBOX, "UI/Popup/Explanation/Buttons/MagicDarkXBox");
        ResourceManager.instance.RegisterResource(ResourceName.CONTROLS_EXPLANATION_MAGIC_DARK_PLAYSTATION, "UI/Popup/Explanation/Buttons/MagicDarkPlayStation");
        ResourceManager.instance.RegisterResource(ResourceName.CONTROLS_EXPLANATION_MAGIC_LIGHT_PC, "UI/Popup/Explanation/Buttons/MagicLightPC");
        ResourceManager.instance.RegisterResource(ResourceName.CONTROLS_EXPLANATION_MAGIC_LIGHT_XBOX, "UI/Popup/Explanation/Buttons/MagicLightXBox");
        ResourceManager.instance.RegisterResource(ResourceName.CONTROLS_EXPLANATION_MAGIC_LIGHT_PLAYSTATION, "UI/Popup/Explanation/Buttons/MagicLightPlayStation");
        ResourceManager.instance.RegisterResource(ResourceName.CONTROLS_EXPLANATION_NUDGE_ROTATE_PC, "UI/Popup/Explanation/Buttons/RotatePC");
        ResourceManager.instance.RegisterResource(ResourceName.CONTROLS_EXPLANATION_NUDGE_ROTATE_XBOX, "UI/Popup/Explanation/Buttons/RotateXBox");
        ResourceManager.instance.RegisterResource(ResourceName.CONTROLS_EXPLANATION_NUDGE_ROTATE_PLAYSTATION, "UI/Popup/Explanation/Buttons/RotatePlayStation");
        ResourceManager.instance.RegisterResource(ResourceName.CONTROLS_EXPLANATION_MOVE_PC, "UI/Popup/Explanation/Buttons/MovePC");
        ResourceManager.instance.RegisterResource(ResourceName.CONTROLS_EXPLANATION_MOVE_PLAYSTATION_1, "UI/Popup/Explanation/Buttons/MovePS1");
        ResourceManager.instance.RegisterResource(ResourceName.CONTROLS_EXPLANATION_MOVE_PLAYSTATION_2, "UI/Popup/Explanation/Buttons/MovePS2");
        ResourceManager.instance.RegisterResource(ResourceName.CONTROLS_EXPLANATION_NUDGE_L_PLAYSTATION, "UI/Popup/Explanation/Buttons/NudgeLPS");
        ResourceManager.instance.RegisterResource(ResourceName.CONTROLS_EXPLANATION_NUDGE_R_PLAYSTATION, "UI/Popup/Explanation/Buttons/NudgeRPS");
        ResourceManager.instance.RegisterResource(ResourceName.CONTROLS_EXPLANATION_MOVE_XBOX_1, "UI/Popup/Explanation/Buttons/MoveXBox1");
        ResourceManager.instance.RegisterResource(ResourceName.CONTROLS_EXPLANATION_MOVE_XBOX_2, "UI/Popup/Explanation/Buttons/MoveXBox2");
        ResourceManager.instance.RegisterResource(ResourceName.CONTROLS_EXPLANATION_NUDGE_L_XBOX, "UI/Popup/Explanation/Buttons/NudgeLXBox");
        ResourceManager.instance.RegisterResource(ResourceName.CONTROLS_EXPLANATION_NUDGE_R_XBOX, "UI/Popup/Explanation/Buttons/NudgeRXBox");
        ResourceManager.instance.RegisterResource(ResourceName.CONTROLS_EXPLANATION_NUDGE_L_PC, "UI/Popup/Explanation/Buttons/NudgeLPC");
        ResourceManager.instance.RegisterResource(ResourceName.CONTROLS_EXPLANATION_NUDGE_R_PC, "UI/Popup/Explanation/Buttons/NudgeRPC");

        // The explanation popups, overview items, icons, overlay and pagination all sit in
        // UI/Popup/Explanation.
        ResourceManager.instance.RegisterResource(ResourceName.EXPLANATION_POPUP, "UI/Popup/Explanation/ModeExplanationPopup");
        ResourceManager.instance.RegisterResource(ResourceName.EXPLANATION_OVERVIEW_POPUP, "UI/Popup/Explanation/ModeExplanationOverviewPopup");
        ResourceManager.instance.RegisterResource(ResourceName.EXPLANATION_OVERVIEW_ITEM, "UI/Popup/Explanation/ModeExplanationItem");
        ResourceManager.instance.RegisterResource(ResourceName.EXPLANATION_OVERVIEW_ITEM_CONTROLS, "UI/Popup/Explanation/ControlsExplanationItem");
        ResourceManager.instance.RegisterResource(ResourceName.EXPLANATION_ICON_MAGIC_DISABLED, "UI/Popup/Explanation/IconMagicDisabled");
        ResourceManager.instance.RegisterResource(ResourceName.EXPLANATION_ICON_IVY, "UI/Popup/Explanation/IconIvy");
        ResourceManager.instance.RegisterResource(ResourceName.EXPLANATION_ICON_UNDO, "UI/Popup/Explanation/IconUndo");
        ResourceManager.instance.RegisterResource(ResourceName.EXPLANATION_OVERLAY, "UI/Popup/Explanation/ExplanationOverlayPopup");
        ResourceManager.instance.RegisterResource(ResourceName.PAGINATION, "UI/Popup/Explanation/Pagination");

        // There are six mode images. Survival has a plain image and two explanation images, an
        // easy one and a normal one, and race has a separate single-player image.
        ResourceManager.instance.RegisterResource(ResourceName.EXPLANATION_MODE_IMAGE_RACE, "UI/Popup/Explanation/ModeImage/Race");
        ResourceManager.instance.RegisterResource(ResourceName.EXPLANATION_MODE_IMAGE_SURVIVAL, "UI/Popup/Explanation/ModeImage/Survival");
        ResourceManager.instance.RegisterResource(ResourceName.EXPLANATION_MODE_IMAGE_SURVIVAL_EXPLANATIONS_EASY, "UI/Popup/Explanation/ModeImage/SurvivalExplanationsEasy");
        ResourceManager.instance.RegisterResource(ResourceName.EXPLANATION_MODE_IMAGE_SURVIVAL_EXPLANATIONS, "UI/Popup/Explanation/ModeImage/SurvivalExplanations");
        ResourceManager.instance.RegisterResource(ResourceName.EXPLANATION_MODE_IMAGE_PUZZLE, "UI/Popup/Explanation/ModeImage/Puzzle");
        ResourceManager.instance.RegisterResource(ResourceName.EXPLANATION_MODE_IMAGE_RACE_SINGLE_PLAYER, "UI/Popup/Explanation/ModeImage/RaceSinglePlayer");

        // Three difficulty images (easy, normal, pro). There is no image for the "any" choice that
        // the mode select registers.
        ResourceManager.instance.RegisterResource(ResourceName.EXPLANATION_DIFFICULTY_IMAGE_EASY, "UI/Popup/Explanation/DifficultyImage/Easy");
        ResourceManager.instance.RegisterResource(ResourceName.EXPLANATION_DIFFICULTY_IMAGE_NORMAL, "UI/Popup/Explanation/DifficultyImage/Normal");
        ResourceManager.instance.RegisterResource(ResourceName.EXPLANATION_DIFFICULTY_IMAGE_PRO, "UI/Popup/Explanation/DifficultyImage/Pro");

        // DIFFICULTY_ITEM_MATERIAL maps to a material named ModeMenuMask.
        ResourceManager.instance.RegisterResource(ResourceName.DIFFICULTY_ITEM_MATERIAL, "Materials/ModeMenuMask");

        // The generic error, message, confirm and host-migration popups sit directly under
        // UI/Popup.
        ResourceManager.instance.RegisterResource(ResourceName.ERROR_POPUP, "UI/Popup/ErrorPopup");
        ResourceManager.instance.RegisterResource(ResourceName.MESSAGE_POPUP, "UI/Popup/MessagePopup");
        ResourceManager.instance.RegisterResource(ResourceName.CONFIRM_POPUP, "UI/Popup/ConfirmPopup");
        ResourceManager.instance.RegisterResource(ResourceName.HOST_MIGRATION_POPUP, "UI/Popup/HostMigrationPopup");

        // END_GAME_POPUP maps to a file named WinGamePopup, and its menu item key lists the same
        // folder.
        ResourceManager.instance.RegisterResource(ResourceName.END_GAME_POPUP, "UI/Popup/EndGame/WinGamePopup");
        ResourceManager.instance.RegisterResource(ResourceName.WIN_GAME_POPUP_MENU_ITEM, "UI/Popup/EndGame/WinPopupMenuItem");
        // There are four settings list row kinds: multiple choice, toggle, popup and apply.
        ResourceManager.instance.RegisterResource(ResourceName.SETTINGS_LIST_MULTIPLE_ITEM, "UI/State/Settings/SettingsListMultipleItem");
        ResourceManager.instance.RegisterResource(ResourceName.SETTINGS_LIST_TOGGLE_ITEM, "UI/State/Settings/SettingsListToggleItem");
        ResourceManager.instance.RegisterResource(ResourceName.SETTINGS_LIST_POPUP_ITEM, "UI/State/Settings/SettingsListPopupItem");
        ResourceManager.instance.RegisterResource(ResourceName.SETTINGS_LIST_APPLY_ITEM, "UI/State/Settings/SettingsListApplyItem");

        ResourceManager.instance.RegisterResource(ResourceName.WORLD_SELECT_LIST_ITEM, "UI/ListSelect/WorldSelectListItem");

        ResourceManager.instance.RegisterResource(ResourceName.WAVE_MESSAGE, "UI/State/Game/WaveMessage");


        // The settings icons include a separate PS4_SFX_ICON key beside the plain SFX icon, each
        // with its own file.
        ResourceManager.instance.RegisterResource(ResourceName.MUSIC_ICON, "UI/State/Settings/musicIcon");
        ResourceManager.instance.RegisterResource(ResourceName.SFX_ICON, "UI/State/Settings/sfxIcon");
        ResourceManager.instance.RegisterResource(ResourceName.PS4_SFX_ICON, "UI/State/Settings/ps4SfxIcon");
        ResourceManager.instance.RegisterResource(ResourceName.CREDITS_ICON, "UI/State/Settings/CreditsIcon");
        ResourceManager.instance.RegisterResource(ResourceName.STATS_ICON, "UI/State/Settings/statsIcon");
        ResourceManager.instance.RegisterResource(ResourceName.QUALITY_ICON, "UI/State/Settings/qualityIcon");
        ResourceManager.instance.RegisterResource(ResourceName.RESOLUTION_ICON, "UI/State/Settings/resolutionIcon");
        ResourceManager.instance.RegisterResource(ResourceName.FULL_SCREEN_ICON, "UI/State/Settings/fullScreenIcon");
        // The aspect ratio overlay sits directly under UI rather than under Settings.
        ResourceManager.instance.RegisterResource(ResourceName.ASPECT_RATIO_OVERLAY, "UI/AspectRatioOverlay");

        // The stats popup and its three row kinds (item, sub-item and other stats) share the Stats
        // folder.
        ResourceManager.instance.RegisterResource(ResourceName.STATS_POPUP, "UI/Popup/Stats/StatsPopup");
        ResourceManager.instance.RegisterResource(ResourceName.STATS_POPUP_STATS_ITEM, "UI/Popup/Stats/StatsItem");
        ResourceManager.instance.RegisterResource(ResourceName.STATS_POPUP_STATS_SUBITEM, "UI/Popup/Stats/SubStatsItem");
        ResourceManager.instance.RegisterResource(ResourceName.STATS_POPUP_OTHER_STATS_ITEM, "UI/Popup/Stats/OtherStatsItem");

        // The game info popup, its button popup and the per-player row share the GameInfo folder.
        ResourceManager.instance.RegisterResource(ResourceName.GAME_INFO_POPUP, "UI/Popup/GameInfo/GameInfoPopup");
        ResourceManager.instance.RegisterResource(ResourceName.GAME_INFO_BUTTON_POPUP, "UI/Popup/GameInfo/GameInfoButtonPopup");
        ResourceManager.instance.RegisterResource(ResourceName.PLAYER_OVERVIEW_ITEM, "UI/Popup/GameInfo/GameInfoItem");

        // The avatar keys follow the same zero-based scheme as the character select items, with
        // the index plus one as the file number. For example, "PLAYER_OVERVIEW_AVATAR_3" maps to
        // WizardAvatar04. There are eight entries, matching the eight characters.
        ResourceManager.instance.RegisterResource("PLAYER_OVERVIEW_AVATAR_" + 0, "UI/Popup/WizardAvatar/WizardAvatar01");
        ResourceManager.instance.RegisterResource("PLAYER_OVERVIEW_AVATAR_" + 1, "UI/Popup/WizardAvatar/WizardAvatar02");
        ResourceManager.instance.RegisterResource("PLAYER_OVERVIEW_AVATAR_" + 2, "UI/Popup/WizardAvatar/WizardAvatar03");
        ResourceManager.instance.RegisterResource("PLAYER_OVERVIEW_AVATAR_" + 3, "UI/Popup/WizardAvatar/WizardAvatar04");
        ResourceManager.instance.RegisterResource("PLAYER_OVERVIEW_AVATAR_" + 4, "UI/Popup/WizardAvatar/WizardAvatar05");
        ResourceManager.instance.RegisterResource("PLAYER_OVERVIEW_AVATAR_" + 5, "UI/Popup/WizardAvatar/WizardAvatar06");
        ResourceManager.instance.RegisterResource("PLAYER_OVERVIEW_AVATAR_" + 6, "UI/Popup/WizardAvatar/WizardAvatar07");
        ResourceManager.instance.RegisterResource("PLAYER_OVERVIEW_AVATAR_" + 7, "UI/Popup/WizardAvatar/WizardAvatar08");

        // The level update popup comes with positive and negative bottom messages and three player
        // row variants: other players, self, and offline.
        ResourceManager.instance.RegisterResource(ResourceName.LEVEL_UPDATE_POPUP, "UI/Popup/LevelUpdate/LevelUpdatePopup");
        ResourceManager.instance.RegisterResource(ResourceName.LEVEL_UPDATE_POPUP_BOTTOM_MESSAGE, "UI/Popup/LevelUpdate/BottomMessagePositive");
        ResourceManager.instance.RegisterResource(ResourceName.LEVEL_UPDATE_POPUP_BOTTOM_MESSAGE_NEGATIVE, "UI/Popup/LevelUpdate/BottomMessageNegative");
        ResourceManager.instance.RegisterResource(ResourceName.LEVEL_UPDATE_PLAYER_RANK_ITEM, "UI/Popup/LevelUpdate/PlayerItem");
        ResourceManager.instance.RegisterResource(ResourceName.LEVEL_UPDATE_PLAYER_RANK_ITEM_SELF, "UI/Popup/LevelUpdate/PlayerItemSelf");
        ResourceManager.instance.RegisterResource(ResourceName.LEVEL_UPDATE_PLAYER_RANK_ITEM_OFFLINE, "UI/Popup/LevelUpdate/PlayerItemOffline");

        // The only entry taken from the Fonts folder.
        ResourceManager.instance.RegisterResource(ResourceName.FONTS_MEIRYO_BOLD, "Fonts/meiryoBoldSDF");

        // The spinner sits directly under UI.
        ResourceManager.instance.RegisterResource(ResourceName.SPINNER, "UI/Spinner");

	    ResourceManager.instance.RegisterResource(ResourceName.NAVIGATION_MENU_ITEM_YELLOW_RIGHT, "UI/Navigation/MenuItemYellowLeft");
	    ResourceManager.instance.RegisterResource(ResourceName.NAVIGATION_MENU_ITEM_YELLOW, "UI/Navigation/MenuItemYellow");
	    ResourceManager.instance.RegisterResource(ResourceName.NAVIGATION_MENU_ITEM_RED, "UI/Navigation/MenuItemRed");

        // Prewarm is called only after every RegisterResource call above has run. An entry placed
        // below this line would be registered after the prewarm step instead of before it.
        ResourceManager.instance.Prewarm();

        // Reports SUCCESS without condition once Prewarm returns. No return value from the
        // registration calls is checked, so an exception is the only thing that keeps this line
        // from running.
        _CommandDone(SUCCESS);
    }
}
