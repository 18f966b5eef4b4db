/// <summary>
/// Hands out the given spells in order, one per spell line collected; the last one repeats.
/// </summary>
public class OrderedSpellPickerFactory : ISpellPickerFactory
{
  private string[] _spells;

  public OrderedSpellPickerFactory(string[] spells)
  {
    _spells = spells;
  }

  public AbstractSpellPicker CreateSpellPicker(GameModel gameModel)
  {
    return new OrderedSpellPicker(gameModel, _spells);
  }
}
