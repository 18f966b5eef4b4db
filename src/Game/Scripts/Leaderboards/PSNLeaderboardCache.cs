using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class is for temporarily caching loaded leaderboard entries to support
/// third party leaderboard api's that have some notion of their own maintained cache.
/// </summary>
public class PSNLeaderboardCache
{
	public const string FRIENDS = "FRIENDS";
	public const string GLOBAL = "GLOBAL";

	/// <summary>
	/// Both lifetimes are compared with Time.time, in seconds.
	/// </summary>
	private const float _CACHE_LIFETIME = 300.0f; // Cache lifetime in seconds
    private const float _OWN_CACHE_LIFETIME = 30.0f; // Own cache lifetime in seconds

	private Dictionary<string, LeaderboardCache> _cache;

    private ILeaderBoardEntry _currentOwnEntry;
    private float _ownEntryTimestamp;
    
    /// <summary>
    /// Corresponds to the LeaderboardCache objects to be stored in the cache dictionary in this class.
    /// </summary>
    private class LeaderboardCache
    {
        public float timeStamp;
		public ILeaderBoardEntry[] entries;

        public LeaderboardCache(float timeStampIn, ILeaderBoardEntry[] entriesIn)
        {
            this.timeStamp = timeStampIn;
            this.entries = entriesIn;
        }
    }

	/// <summary>
    /// Creates a new instance of PSNLeaderboardCache.
    /// </summary>
    public PSNLeaderboardCache()
    {
        _cache = new Dictionary<string, LeaderboardCache>();
        // Starts one own-lifetime in the past. At Time.time 0 the check gives 0 - (-30) = 30,
        // which is not over 30, so reload is allowed once any time has passed.
        this._ownEntryTimestamp = -30.0f;
    }

	/// <summary>
    /// Provisionary method for updating own entry on PSN-leaderboards.
    /// </summary>
	/// <param name="entry">Leaderboard entry.</param>
	public void CacheOwnEntry(ILeaderBoardEntry entry)
    {
        if(entry != null)
        {
            // A null entry is ignored. An entry with an unchanged score keeps the old object, but
            // the timestamp is still refreshed.
            if(this._currentOwnEntry == null || entry.score != this._currentOwnEntry.score)
            {
                this._currentOwnEntry = entry;
            }
            this._ownEntryTimestamp = Time.time;
        }
    }
    /// <summary>
    /// Provisionary method for reading own cached entry from PSN-leaderboards.
    /// </summary>
	public ILeaderBoardEntry GetOwnCachedEntry()
    {
        // Has no expiry, unlike GetCachedEntries.
        return this._currentOwnEntry;
    }
    /// <summary>
    /// Checks if reloading own is allowed.
    /// </summary>
    /// <returns>True if reloading own rank is allowed.</returns>
    public bool ReloadOwnEntryAllowed()
    {
        // Strictly greater: an entry cached at 100 s allows a reload only after 130 s.
        if(Time.time - this._ownEntryTimestamp > PSNLeaderboardCache._OWN_CACHE_LIFETIME)
        {
            return true;
        }
        return false;
    }
	/// <summary>
    /// Gets cached entries.
    /// Pass FRIENDS to get friend entries of LeaderboardManager.
    /// Pass GLOBAL to get global entries of LeaderboardManager.
    /// </summary>
	/// <param name="type">Type of cache entries to retrieve.</param>
	public ILeaderBoardEntry[] GetCachedEntries(string type)
    {
        if(_cache.ContainsKey(type))
        {
            LeaderboardCache cache = _cache[type];
            // An expired entry returns null, the same as a missing one, and stays in the
            // dictionary until replaced.
            if(Time.time - cache.timeStamp > _CACHE_LIFETIME)
			{
				return null;
			}
			return cache.entries;
        }
		return null;
    }
    /// <summary>
    /// Caches entries.
    /// Pass FRIENDS to cache friend entries of LeaderboardManager.
    /// Pass GLOBAL to cache global entries of LeaderboardManager.
    /// </summary>
    /// <param name="type">Type of cache entries to store.</param>
    public void CacheEntries(string type, ILeaderBoardEntry[] entries)
    {
        // Replacing restamps the entries with the current time. A null array is stored and
        // returned as is.
        if(_cache.ContainsKey(type))
        {
            _cache.Remove(type);
        }
        _cache.Add(type, new LeaderboardCache(Time.time, entries));
    }
}
