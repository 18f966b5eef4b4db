/// <summary>
/// Selectable entry that adds a wizard id to the id and name it passes to its base.
/// </summary>
public class CharacterModel : SelectModel
{
    public int wizardId;
    public CharacterModel(int wizardIdIn, string idIn = "", string nameIn = "") : base(idIn, nameIn)
    {
        wizardId = wizardIdIn;
    }
}
