/*
 * String keys for game data values. In every constant the value is spelled exactly like the field
 * name, so renaming a field alone keeps the key text, while editing a value changes what any
 * lookup through that field matches.
 */
using UnityEngine;

public class GameDataModelName
{
    public const string BRICKS_TO_PLACE = "BRICKS_TO_PLACE";
    /// <summary>
    /// Shares its field name with AudioName.BRICK_COUNT, but that one holds SFX_BRICK_COUNT, so the
    /// two values never compare equal and the class name matters at each use.
    /// </summary>
    public const string BRICK_COUNT = "BRICK_COUNT";
    public const string BRICK_LEFT = "BRICK_LEFT";
    public const string DROP_SPEED = "DROP_SPEED";
    public const string HEALTH = "HEALTH";
    public const string HIGHEST_TOWER = "HIGHEST_TOWER";
    public const string LOWEST_TOWER = "LOWEST_TOWER";
    public const string WIDEST_TOWER = "WIDEST_TOWER";
    public const string PLAYER = "PLAYER";
    public const string PROGRESS = "PROGRESS";
    public const string SINGLE_PLAYER = "SINGLE_PLAYER";
    public const string TIME = "TIME";
    public const string TIME_LEFT = "TIME_LEFT";
    public const string TOWER_HEIGHT = "TOWER_HEIGHT";
    public const string TOWER_WIDTH = "TOWER_WIDTH";
    public const string WIND_STRENGTH_MAX = "WIND_STRENGTH_MAX";
    public const string WIND_STRENGTH_MIN = "WIND_STRENGTH_MIN";
    public const string NEXT_BRICK = "NEXT_BRICK";
    public const string RANK = "RANK";
    public const string SPELL = "SPELL";
    public const string SPELL_PREVIEW = "SPELL_PREVIEW";
    public const string SPELL_DARK = "SPELL_DARK";
    public const string SPELL_DARK_PREVIEW = "SPELL_DARK_PREVIEW";
    public const string TARGET_HEIGHT = "TARGET_HEIGHT";
    public const string WINNING_X_POS = "WINNING_X_POS";
    public const string WIZARD_INVINCIBLE = "WIZARD_INVINCIBLE";
    public const string BRICKS_SPAWNED = "BRICKS_SPAWNED";
    public const string BRICKS_USED = "BRICKS_USED";
    public const string MOST_BRICKS = "MOST_BRICKS";
    public const string HIGHSCORE = "HIGHSCORE";
    public const string BRICKS_ZAPPED = "BRICKS_ZAPPED";
    /// <summary>
    /// A separate key from RANK; the two strings differ, so they address different entries.
    /// </summary>
    public const string MATCH_RANK = "MATCH_RANK";
    public const string CAMERA_OFFSET = "CAMERA_OFFSET";
}
