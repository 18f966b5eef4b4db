using System;

/// <summary>
/// A (platform) user playing the game: identity, per game statistics and the user's own save data.
/// </summary>
public interface IUser
{
	event Action<IUser> change;

	string id
	{
		get;
	}

	string name
	{
		get;
	}

	string username
	{
		get;
	}

	GameStats gameStats
	{
		get;
		set;
	}

	void Save( object saveData );

	object Load();
}
