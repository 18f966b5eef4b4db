/*
 * Runs matchmaking as a sequence of attempts, each with its own elo search range. The constructor
 * copies the ranges from the saved RemoteSettings. Execute subscribes to NetManager's noMatchFound
 * and starts the first attempt. Each no-match result retries with the next range until the list
 * runs out, and then the command fails.
 */
using System;
using System.Collections.Generic;

public class FindMatchCommand : AbstractCommand
{
    private bool _regional;
    private int _localPlayerAmount;
    private int _eloScore;
    private string _selectedWorld;
    private string _selectedType;

    private List<int> _eloSearchRanges;

    public FindMatchCommand(bool regional, int localPlayerAmount, string selectedWorld = null, string selectedType = null, int eloScore = 0, bool capEloScores = true, Action<object> errorCallbackIn = null) : base(null, errorCallbackIn)
    {
        _regional = regional;
        _localPlayerAmount = localPlayerAmount;
        _selectedWorld = selectedWorld;
        _selectedType = selectedType;
        _eloScore = eloScore;

        _eloSearchRanges = new List<int>();

        int[] searchRanges = SaveDataManager.instance.GetSaveModel<RemoteSettings>("RS").eloSearchRanges;
        int searchCap = SaveDataManager.instance.GetSaveModel<RemoteSettings>("RS").eloSearchCap;
        // Example: ranges [50, 100, 200, 400] with a cap of 2 give [50, 100] when capping, and
        // [50, 100, 200, 400, 0] when not.
        int rangesCount = (capEloScores) ? searchCap : searchRanges.Length;
        for (int i = 0; i < rangesCount; i++)
        {
            _eloSearchRanges.Add(searchRanges[i]);
        }
        if (capEloScores == false)
        {
            //	Add one element to the end of the array with a elo range of zero.
            _eloSearchRanges.Add(0);
        }
    }

    public override void Cleanup()
    {
        NetManager.instance.noMatchFound -= _HandleNoMatchFound;

        base.Cleanup();
    }

    public override void Execute()
    {
        NetManager.instance.noMatchFound += _HandleNoMatchFound;

        _FindMatch();
    }

    private void _FindMatch()
    {
        int eloRange = _eloSearchRanges[0];
        // Each attempt consumes the front range, so the list holds only the ranges not yet tried.
        _eloSearchRanges.RemoveAt(0);

        // localPlayerAmount is passed in the targetMatchSpace position.
        NetManager.instance.FindMatch(_regional, _localPlayerAmount, _selectedWorld, _selectedType, _eloScore, eloRange);
    }

    private void _HandleNoMatchFound()
    {
        if (_eloSearchRanges.Count > 0)
        {
            _FindMatch();
        }
        else
        {
            _CommandDone(FAILED, null);
        }
    }
}
