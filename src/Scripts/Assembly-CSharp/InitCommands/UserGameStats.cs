using System;
using System.Collections;

/// <summary>
/// Saves the part of a user's GameStats that lasts from game to game
/// (the best times and waves shown to the user); the rest is reset every level.
/// </summary>
public class UserGameStats : AbstractSaveModel
{
	private const string _FASTEST_NORMAL_RACE_TIME = "FNRT";
	private const string _HIGHEST_WAVE_NUMBER = "HWN";

	private GameStats _gameStats;

	public UserGameStats(GameStats gameStats)
	{
		_gameStats = gameStats;
	}

	public override Hashtable Serialize()
	{
		Hashtable data = new Hashtable();
		data.Add(_FASTEST_NORMAL_RACE_TIME, _gameStats.fastestNormalRaceTime.value);
		data.Add(_HIGHEST_WAVE_NUMBER, _gameStats.highestWaveNumber.value);
		return data;
	}

	public override void Deserialize(Hashtable data)
	{
		if(data.ContainsKey(_FASTEST_NORMAL_RACE_TIME))
		{
			_gameStats.fastestNormalRaceTime.value = Convert.ToSingle(data[_FASTEST_NORMAL_RACE_TIME]);
		}
		if(data.ContainsKey(_HIGHEST_WAVE_NUMBER))
		{
			_gameStats.highestWaveNumber.value = Convert.ToInt32(data[_HIGHEST_WAVE_NUMBER]);
		}
	}
}
