/// <summary>
/// A user identified only by the string passed in. Its username is always the fixed text "PC User"
/// and its avatar is empty.
/// </summary>
public class PCUser : BaseUser
{
	private const string NOT_FOUND = "NOT_FOUND";


	private string _id;


	public PCUser( string user )
	{
		_id = user;
	}

    public override string ToString()
	{
		return "PCUser::" + _id;
    }

	#region Getters

    public string avatar
    {
        get
        {
			return string.Empty;
        }
    }

	protected override string _GetId()
    {
		return _id;
    }

    protected override string _GetUsername()
    {
		return "PC User";
    }

	#endregion
}
