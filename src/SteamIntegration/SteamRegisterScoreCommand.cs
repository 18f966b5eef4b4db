using Steamworks;
using System;
using UnityEngine;

#if USING_STEAM
/// <summary>
/// Steam command for registering a score on a leaderboard.
/// </summary>
public class SteamRegisterScoreCommand : AbstractCommand
{
    private int _leaderboardId;
    private float _score;
    private Action<ILeaderBoardEntry> _scoreRegisteredHandler;
    private ELeaderboardSortMethod _sortingMethod;
    private ELeaderboardUploadScoreMethod _uploadMethod;
    
    private CallResult<LeaderboardFindResult_t> _leaderboardFoundOrCreated;
    private CallResult<LeaderboardScoreUploaded_t> _leaderboardScoreUploaded;

    public SteamRegisterScoreCommand(int leaderboardID, float score, bool higherIsBetter = true, bool overwriteWithNew = false, Action<ILeaderBoardEntry> scoreRegisteredHandler = null) : base(null, null)
    {
        this._leaderboardId = leaderboardID;
        this._score = score;
        this._scoreRegisteredHandler = scoreRegisteredHandler;
        this._sortingMethod = higherIsBetter ? ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending : ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending;
        this._uploadMethod = overwriteWithNew ? ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate : ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest;
    }
    public override void Execute()
    {
        if(SteamManager.Initialized)
        {
            this._leaderboardFoundOrCreated = CallResult<LeaderboardFindResult_t>.Create(this._HandleLeaderboardFoundOrCreated);
            SteamAPICall_t call = SteamUserStats.FindOrCreateLeaderboard(this._leaderboardId.ToString(), this._sortingMethod, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
            this._leaderboardFoundOrCreated.Set(call);
        }
        else
        {
            this._CommandDone(SteamRegisterScoreCommand.FAILED);
        }
    }
    private void _OnScoreSaved(ILeaderBoardEntry entry)
    {
        if(this._scoreRegisteredHandler != null)
        {
            this._scoreRegisteredHandler(entry);
        }
    }
    private void _HandleLeaderboardFoundOrCreated(LeaderboardFindResult_t param, bool ioFailure)
    {
        if(param.m_bLeaderboardFound != 0 && !ioFailure)
        {
            string name = SteamUserStats.GetLeaderboardName(param.m_hSteamLeaderboard);
            if(name == this._leaderboardId.ToString())
            {
                this._leaderboardScoreUploaded = CallResult<LeaderboardScoreUploaded_t>.Create(this._HandleScoreUploaded);
                SteamAPICall_t call = SteamUserStats.UploadLeaderboardScore(param.m_hSteamLeaderboard, this._uploadMethod, (int)this._score, null, 0);
                this._leaderboardScoreUploaded.Set(call);
            }
        }
        else
        {
            Debug.LogWarning("Leaderboard " + this._leaderboardId + " not found");
            this._CommandDone(SteamRegisterScoreCommand.FAILED);
        }
    }
    private void _HandleScoreUploaded(LeaderboardScoreUploaded_t param, bool ioFailure)
    {
        //This callback gets fired when the result of the score upload is ready
        if(param.m_bSuccess != 1)
        {
            this._CommandDone(SteamRegisterScoreCommand.FAILED);
        }
        else if(param.m_bScoreChanged != 0)
        {
            //The score changed
            this._OnScoreSaved(new LeaderboardEntry(MonoBehaviourSingleton<UserManager>.instance.currentUser.id, MonoBehaviourSingleton<UserManager>.instance.currentUser.name, param.m_nScore, 0, param.m_nGlobalRankNew));
            this._CommandDone(SteamRegisterScoreCommand.SUCCESS);
        }
        else
        {
            //There was no change in score (highscore or otherwise), nothing to do
            this._CommandDone(SteamRegisterScoreCommand.SUCCESS);
        }
    }
}
#endif
