/*
 * Keeps one leaderboard's score locally and hands submissions and queries to platform subclasses.
 * The constructor registers a LeaderboardSaveModel with the save manager. RegisterScore stores a
 * better score as unsent, saves it and calls the subclass's _RegisterScore, and Init resends any
 * score still unsent. Subclasses report asynchronous results through the protected _Handle hooks.
 * Those hooks update the save model, save it for the current user when there is one, and then
 * raise the matching public event through a private _On relay.
 */
using System;

/// <summary>
/// The base class for all Leaderboard implementations.
/// </summary>
public abstract class LeaderBoard
{
    public event Action<ILeaderBoardEntry> scoreSaved;
    public event Action<object> scoreSaveError;
    public event Action<ILeaderBoardEntry[]> friendScoresLoaded;
    public event Action<ILeaderBoardEntry[]> globalScoresLoaded;
    public event Action<ILeaderBoardEntry> ownScoreLoaded;
    public event Action<object> ownScoreLoadError;
    public event Action<object> friendScoresLoadError;
    public event Action<object> scoresLoadError;
    
    public int id { get; private set; }
    /// <summary>
    /// Score and rank read the save model, so they show the last stored values rather than querying
    /// the platform.
    /// </summary>
    public float score { get { return _GetScore(); } }
    public int rank { get { return _GetRank(); } }

    protected bool _higherIsBetter;
    protected bool _overwriteWithNew;
    protected LeaderboardSaveModel _saveModel;
    /// <summary>
    /// Restored as the score when the platform reports no entry for the user.
    /// </summary>
    private int _defaultScore;

    public LeaderBoard(int idIn, int defaultScore, bool higherIsBetter = true, bool overwriteWithNew = false)
    {
        this.id = idIn;
        this._higherIsBetter = higherIsBetter;
        this._overwriteWithNew = overwriteWithNew;
        this._defaultScore = defaultScore;
        this._saveModel = new LeaderboardSaveModel();
        this._saveModel.score = this._defaultScore;
        // The key is LBD_ plus the id, for example LBD_7 for id 7, so two boards sharing an id
        // would use the same key.
        Singleton<SaveDataManager>.instance.RegisterSaveObject("LBD_" + this.id.ToString(), _saveModel);
    }
    public virtual void Init()
    {
        // The save model defaults to sent, so only a score left unsent by RegisterScore or by a
        // save error is resubmitted here.
        if(!this._saveModel.scoreSent)
        {
            this._RegisterScore(MonoBehaviourSingleton<UserManager>.instance.currentUser, this._saveModel.score);
        }
    }
    public void RegisterScore(IUser user, float newScore)
    {
        // && binds tighter than ||, so this accepts any score when overwriting and otherwise only
        // a strictly better one: with higher-is-better and 500 stored, 450 and 500 are ignored and
        // 600 is kept.
        if(this._overwriteWithNew || (this._higherIsBetter && newScore > this._saveModel.score || !this._higherIsBetter && newScore < this._saveModel.score))
        {
            this._saveModel.score = newScore;
            // Cleared before saving so that, if the upload never confirms, Init sends the score
            // again later.
            this._saveModel.scoreSent = false;
            Singleton<SaveDataManager>.instance.SaveUser(user);
            this._RegisterScore(user, newScore);
            return;
        }
        return;
    }
    /// <summary>
    /// The base query methods throw, so each subclass must override the ones it is used for.
    /// </summary>
    public virtual void GetScores(IUser user, int scoreCount)
    {
        throw new NotImplementedException();
    }
    public virtual void GetFriendScores(IUser user, int scoreCount)
    {
        throw new NotImplementedException();
    }
    public virtual void GetOwnScore(IUser user)
    {
        throw new NotImplementedException();
    }
    protected virtual void _RegisterScore(IUser user, float score)
    {
        throw new NotImplementedException();
    }

    // Actual event handling and propagation

    private void _OnScoreSaved(ILeaderBoardEntry entry)
    {
        if(this.scoreSaved != null)
        {
            this.scoreSaved(entry);
        }
    }
    private void _OnScoreSaveError(object error)
    {
        if(this.scoreSaveError != null)
        {
            this.scoreSaveError(error);
        }
    }
    private void _OnGlobalScoresLoaded(ILeaderBoardEntry[] entries)
    {
        if(this.globalScoresLoaded != null)
        {
            this.globalScoresLoaded(entries);
        }
    }
    private void _OnScoresLoadError(object error)
    {
        if(this.scoresLoadError != null)
        {
            this.scoresLoadError(error);
        }
    }
    private void _OnFriendScoresLoaded(ILeaderBoardEntry[] entries)
    {
        if(this.friendScoresLoaded != null)
        {
            this.friendScoresLoaded(entries);
        }
    }
    private void _OnFriendScoresLoadError(object error)
    {
        if(this.friendScoresLoadError != null)
        {
            this.friendScoresLoadError(error);
        }
    }
    private void _OnOwnScoreLoaded(ILeaderBoardEntry entry)
    {
        if(this.ownScoreLoaded != null)
        {
            this.ownScoreLoaded(entry);
        }
    }
    private void _OnOwnScoreError(object error)
    {
        if(this.ownScoreLoadError != null)
        {
            this.ownScoreLoadError(error);
        }
    }

    // Callback hooks for derived classes

    protected void _HandleScoreSaved(ILeaderBoardEntry entry)
    {
        OnScreenLog.Add("_HandleScoreSaved() :: " + entry);
        // Marking the score sent stops Init from resubmitting it; without a current user the flag
        // is not saved, only held in memory.
        this._saveModel.scoreSent = true;
        IUser user = MonoBehaviourSingleton<UserManager>.instance.currentUser;
        if(user != null)
        {
            Singleton<SaveDataManager>.instance.SaveUser(user);
        }
        this._OnScoreSaved(entry);
    }
    protected void _HandleScoreSaveError(object error)
    {
        OnScreenLog.Add("_HandleScoreSaveError() :: " + error);
        this._saveModel.scoreSent = false;
        IUser user = MonoBehaviourSingleton<UserManager>.instance.currentUser;
        if(user != null)
        {
            Singleton<SaveDataManager>.instance.SaveUser(user);
        }
        this._OnScoreSaveError(error);
    }
    protected void _HandleScoresLoaded(ILeaderBoardEntry[] entries)
    {
        this._OnGlobalScoresLoaded(entries);
    }
    protected void _HandleScoresLoadError(object error)
    {
        OnScreenLog.Add("_HandleScoresLoadError() :: " + error);
        this._OnScoresLoadError(error);
    }
    protected void _HandleFriendScoresLoaded(ILeaderBoardEntry[] entries)
    {
        this._OnFriendScoresLoaded(entries);
    }
    protected void _HandleFriendScoresLoadError(object error)
    {
        OnScreenLog.Add("_HandleFriendScoresLoadError() :: " + error);
        this._OnFriendScoresLoadError(error);
    }
    protected void _HandleOwnScoreLoaded(ILeaderBoardEntry entry)
    {
        if(entry != null)
        {
            // Rank always follows the platform, but the score is only taken from it once the local
            // score is sent, since an unsent local score is newer and is kept. With
            // higher-is-better, stored 800 and platform 900 gives 900, while platform 700 keeps
            // 800.
            this._saveModel.rank = entry.rank;
            if(this._saveModel.scoreSent)
            {
                if(this._overwriteWithNew)
                {
                    this._saveModel.score = entry.score;
                }
                else if(this._higherIsBetter)
                {
                    if(entry.score > this._saveModel.score)
                    {
                        this._saveModel.score = entry.score;
                    }
                }
                else
                {
                    if(entry.score < this._saveModel.score)
                    {
                        this._saveModel.score = entry.score;
                    }
                }
            }
        }
        else
        {
            // A null entry means the user has no score on the board, so local state falls back to
            // the default and rank 0.
            this._saveModel.score = this._defaultScore;
            this._saveModel.rank = 0;
        }
        IUser user = MonoBehaviourSingleton<UserManager>.instance.currentUser;
        if(user != null)
        {
            Singleton<SaveDataManager>.instance.SaveUser(user);
        }
        // Listeners get the entry as received, which may be null.
        this._OnOwnScoreLoaded(entry);
    }
    protected void _HandleOwnScoreLoadError(object error)
    {
        OnScreenLog.Add("_HandleOwnScoreLoadError() :: " + error);
        this._OnOwnScoreError(error);
    }
    private float _GetScore()
    {
        return this._saveModel.score;
    }
    private int _GetRank()
    {
        return this._saveModel.rank;
    }
}
