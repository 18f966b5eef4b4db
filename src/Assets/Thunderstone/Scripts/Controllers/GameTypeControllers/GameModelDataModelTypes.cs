/// <summary>
/// Ids of the data models of a game model that are kept in sync between the players of an online game.
/// </summary>
public class GameModelDataModelTypes
{
    public const string HEALTH = "HEALTH";
    public const string BRICK_LEFT = "BRICK_LEFT";
    public const string BRICKS_USED = "BRICKS_USED";
    public const string NEXT_BRICK = "NEXT_BRICK";
    public const string SPELL = "SPELL";
    public const string SPELL_DARK = "SPELL_DARK";
    public const string CAMERA_OFFSET = "CAMERA_OFFSET";
    public const string BRICKS_ZAPPED = "BRICKS_ZAPPED";
    public const string WIZARD_INVINCIBLE = "WIZARD_INVINCIBLE";
    public const string TOWER_HEIGHT = "TOWER_HEIGHT";
    public const string BRICK_COUNT = "BRICK_COUNT";
    public const string MATCH_RANK = "MATCH_RANK";
}
