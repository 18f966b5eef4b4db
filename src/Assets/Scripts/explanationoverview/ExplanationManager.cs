/*
 * Holds the shared explanation data: keyed explanation entries and an ordered list of overview
 * models, filled through the Add methods and read back by id or as a whole list. It also keeps two
 * one-shot flags that read true once and false after that.
 */
using System.Collections.Generic;

public class ExplanationManager : Singleton<ExplanationManager>
{
	private Dictionary<string, ExplanationStruct> _explanations;
	private List<ExplanationOverviewModel> _overviewExplanations;
	private bool _showMultiplayerControls;
	private bool _showSinglePlayerControls;

	public ExplanationManager()
	{
		_showMultiplayerControls = true;
		_showSinglePlayerControls = true;
		_explanations = new Dictionary<string, ExplanationStruct>();
		_overviewExplanations = new List<ExplanationOverviewModel>();
	}

	/// <summary>
	/// Dictionary.Add throws on a duplicate or null id, so each id can be registered only once.
	/// </summary>
	public void AddExplanation(string id, ExplanationStruct explanation)
	{
		_explanations.Add(id, explanation);
	}

	public void AddExplanationOverview(ExplanationOverviewModel explanation)
	{
		_overviewExplanations.Add(explanation);
	}

	/// <summary>
	/// An unknown id yields null instead of an exception.
	/// </summary>
	public ExplanationStruct GetExplanation(string id)
	{
		if (_explanations.ContainsKey(id))
		{
			return _explanations[id];
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Returns the live list, so its order is registration order and changes made by a caller alter
	/// the manager's data.
	/// </summary>
	public List<ExplanationOverviewModel> GetOverviewExplanations()
	{
		return _overviewExplanations;
	}

	/// <summary>
	/// One-shot read: the first call returns true and clears the flag, so every later call returns
	/// false.
	/// </summary>
	public bool GetShowMultiplayerControls()
	{
		bool showMultiplayerControls = _showMultiplayerControls;
		_showMultiplayerControls = false;
		return showMultiplayerControls;
	}

	public bool GetShowSinglePlayerControls()
	{
		bool showSinglePlayerControls = _showSinglePlayerControls;
		_showSinglePlayerControls = false;
		return showSinglePlayerControls;
	}
}
