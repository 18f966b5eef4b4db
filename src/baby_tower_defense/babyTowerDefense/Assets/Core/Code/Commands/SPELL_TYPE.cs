/// <summary>
/// Light spells a level can hand out; ToString() gives the name the spell is registered under.
/// </summary>
public enum SPELL_TYPE
{
  MINIBASE,
  PETRIFY,
  IVY
}
