using Steamworks;
using System;
using UnityEngine;

#if USING_STEAM

/// <summary>
/// Base class for get scores commands
/// </summary>
public class AbstractSteamGetScoresCommand : AbstractCommand
{
    private int _leaderboardId;
    private ELeaderboardDataRequest _leaderboardDataRequest;
    private int _numScores;

    private CallResult<LeaderboardFindResult_t> _leaderboardFound;
    private CallResult<LeaderboardScoresDownloaded_t> _scoresDownloaded;

    /// <summary>
    /// Instantiates a AbstractSteamGetScoresCommand
    /// </summary>
    /// <param name="leaderboardId">Leaderboard id.</param>
    /// <param name="leaderboardDataRequest">Leaderboard data request.</param>
    /// <param name="numScores">Max number of scores from the leaderboard to get</param>
    public AbstractSteamGetScoresCommand(int leaderboardId, ELeaderboardDataRequest leaderboardDataRequest, int numScores) : base(null, null)
    {
        this._leaderboardId = leaderboardId;
        this._leaderboardDataRequest = leaderboardDataRequest;
        this._numScores = numScores;
    }
    /// <summary>
    /// Executes the command.
    /// </summary>
    public override void Execute()
    {
        if(SteamManager.Initialized)
        {
            this._leaderboardFound = CallResult<LeaderboardFindResult_t>.Create(this._HandleLeaderboardFound);
            SteamAPICall_t call = SteamUserStats.FindLeaderboard(this._leaderboardId.ToString());
            this._leaderboardFound.Set(call);
        }
        else
        {
            this._CommandDone(AbstractSteamGetScoresCommand.FAILED);
        }
    }
    /// <summary>
    /// Callback method to be overridden by derived classes when the scores are loaded.
    /// </summary>
    /// <param name="entries"></param>
    protected virtual bool _OnRankLoaded(ILeaderBoardEntry[] entries)
    {
        throw new NotImplementedException();
    }
    private void _HandleLeaderboardFound(LeaderboardFindResult_t param, bool ioFailure)
    {
        if(param.m_bLeaderboardFound != 0 && !ioFailure)
        {
            string name = SteamUserStats.GetLeaderboardName(param.m_hSteamLeaderboard);
            if(name == this._leaderboardId.ToString())
            {
                this._scoresDownloaded = CallResult<LeaderboardScoresDownloaded_t>.Create(this._HandleScoresDownloaded);
                SteamAPICall_t call = SteamUserStats.DownloadLeaderboardEntries(param.m_hSteamLeaderboard, this._leaderboardDataRequest, 0, this._numScores);
                this._scoresDownloaded.Set(call);
            }
        }
        else
        {
            Debug.LogWarning("Leaderboard " + this._leaderboardId + " not found");
            this._CommandDone(AbstractSteamGetScoresCommand.FAILED);
        }
    }
    private void _HandleScoresDownloaded(LeaderboardScoresDownloaded_t param, bool ioFailure)
    {
        if(!ioFailure)
        {
            LeaderboardEntry_t[] entries = new LeaderboardEntry_t[param.m_cEntryCount];
            SteamLeaderboardEntry[] lbEntries = new SteamLeaderboardEntry[param.m_cEntryCount];
            for(int i = 0; i < param.m_cEntryCount; ++i)
            {
                SteamUserStats.GetDownloadedLeaderboardEntry(param.m_hSteamLeaderboardEntries, i, out entries[i], null, 0);
                lbEntries[i] = new SteamLeaderboardEntry(entries[i].m_steamIDUser, entries[i].m_nScore, entries[i].m_nGlobalRank);
            }
            if(this._OnRankLoaded(lbEntries))
            {
                this._CommandDone(AbstractSteamGetScoresCommand.SUCCESS);
            }
            else
            {
                this._CommandDone(AbstractSteamGetScoresCommand.FAILED);
            }
        }
        else
        {
            this._CommandDone(AbstractSteamGetScoresCommand.FAILED);
        }
    }
}

/// <summary>
/// Steam command for getting own score
/// </summary>
public class SteamGetOwnScoresCommand : AbstractSteamGetScoresCommand
{
    private Action<ILeaderBoardEntry> _resultTypedCallback;

    /// <summary>
    /// Instantiates a SteamGetOwnScoresCommand
    /// </summary>
    /// <param name="leaderboardId">Leaderboard id.</param>
    /// <param name="resultTypedCallback"> Callback that takes a single parameter of type <see cref="ILeaderBoardEntry"/></param>
    public SteamGetOwnScoresCommand(int leaderboardId, Action<ILeaderBoardEntry> resultTypedCallback) : base(leaderboardId, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, 0)
    {
        this._resultTypedCallback = resultTypedCallback;
    }
    protected override bool _OnRankLoaded(ILeaderBoardEntry[] entries)
    {
        if(this._resultTypedCallback != null)
        {
            this._resultTypedCallback(entries.Length == 0 ? null : entries[0]);
        }
        return true;
    }
}

/// <summary>
/// Steam command for getting scores
/// </summary>
public class SteamGetScoresCommand : AbstractSteamGetScoresCommand
{
    private Action<ILeaderBoardEntry[]> _resultTypedCallback;

    /// <summary>
    /// Instantiates a SteamGetScoresCommand
    /// </summary>
    /// <param name="leaderboardId">Leaderboard id.</param>
    /// <param name="leaderboardDataRequest">Leaderboard data request.</param>
    /// <param name="numScores">Max number of scores from the leaderboard to get.</param>
    /// <param name="resultTypedCallback"> Callback that takes a single parameter of type <see cref="ILeaderBoardEntry"/>[]</param>
    public SteamGetScoresCommand(int leaderboardId, ELeaderboardDataRequest leaderboardDataRequest, int numScores, Action<ILeaderBoardEntry[]> resultTypedCallback) : base(leaderboardId, leaderboardDataRequest, numScores)
    {
        this._resultTypedCallback = resultTypedCallback;
    }
    protected override bool _OnRankLoaded(ILeaderBoardEntry[] entries)
    {
        if(this._resultTypedCallback != null)
        {
            this._resultTypedCallback(entries);
        }
        return true;
    }
}
#endif
