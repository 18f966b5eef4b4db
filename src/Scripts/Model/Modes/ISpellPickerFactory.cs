/// <summary>
/// Makes the spell picker of one game controller, reading the models it needs from that game controller's game model.
/// </summary>
public interface ISpellPickerFactory
{
	AbstractSpellPicker CreateSpellPicker(GameModel gameModel);
}
