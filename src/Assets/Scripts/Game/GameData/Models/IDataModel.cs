/// <summary>
/// A value (or list) of a game model, watched by views, conditions and network syncers.
/// </summary>
public interface IDataModel : ICleanup
{
}
