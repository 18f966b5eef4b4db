/* TowerPartTags - the tags a TowerPart's game object gets while it is the falling brick or part of a tower. */
public class TowerPartTags
{
    public const string CURRENT_BRICK = "currentBrick";
    public const string TOWER_PART = "tower";
}
