/*
 * Collects analytics hits from subscribed AnalyticsEvent objects and posts them to Google
 * Analytics as query-string payloads. Init must run first: it reads the player's saved guid and
 * queues a START session hit. Triggered events append to a pending list, and
 * SendCollectedAnalytics drains that list along with any queued session hit. Hits go one per
 * request to the collect endpoint, or grouped into batches of up to 20. Cleanup unsubscribes from
 * the events and, unless an END hit has already gone out, queues END and sends whatever is still
 * pending.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine;

/// <summary>
/// Guide: https://developers.google.com/analytics/devguides/collection/protocol/v1/devguide
///        https://developers.google.com/analytics/devguides/collection/protocol/v1/parameters
///        https://developers.google.com/analytics/devguides/collection/protocol/v1/email
/// </summary>
public class AnalyticsManager : MonoBehaviourSingleton<AnalyticsManager>
{   
    private const string _GOOGLE_ANALYTICS_ENDPOINT = "http://www.google-analytics.com/collect";
    private const string _GOOGLE_ANALYTICS_ENDPOINT_BATCH = "http://www.google-analytics.com/batch";
    private const int _MAX_HITS_PER_BATCH = 20;

    // Session types for individual analytics data.
    private const string _START = "START";
    private const string _END = "END";

    /// <summary>
    /// This id is set on the Google Analytics webpage by the publisher.
    /// </summary>
    public string trackingId;

    private bool _initialized;
    private List<AnalyticsEvent> _analyticsEvents;
    private List<AnalyticsData> _unsentAnalytics;
    private string _playerGUID;
    /// <summary>
    /// Set when any pending hit asks for it, and reset after each send attempt, so one such event
    /// governs the whole pending batch.
    /// </summary>
    private bool _checkAllUsers; // this flag will be turned on if any unsent analytics require all users.
    private bool _endSessionAnalyticsSent;
    /// <summary>
    /// Holds _START, _END or null; SendCollectedAnalytics sends at most one session hit per call
    /// and then resets this to null.
    /// </summary>
    private string _queuedSessionAnalytics; // this is the only piece of analytics we queue for being send, either at the beginning or end of a session.
    private string _appVersion;
    private string _applicationName;

    /// <summary>
    /// Repeat calls return early, so the guid and application name are fixed by the first call.
    /// </summary>
    public void Init(string applicationName)
    {
        if (this._initialized)
        {
            return;
        }
        // trackingId is a public field, so it has to be filled in on the component before Init is
        // called.
        if (string.IsNullOrEmpty(this.trackingId))
        {
            throw new System.Exception("Tracking ID not set!");
        }

        DontDestroyOnLoad(this.gameObject);

        this._appVersion = "01.10";
        this._applicationName = applicationName;        

        this._analyticsEvents = new List<AnalyticsEvent>();
        this._unsentAnalytics = new List<AnalyticsData>();
        
        // The save data holding the "PS" PlayerStats model must already be loaded, because this
        // guid becomes the cid of every hit.
        this._playerGUID = Singleton<SaveDataManager>.instance.GetSaveModel<PlayerStats>("PS").guid.value;
        this._queuedSessionAnalytics = _START;

        this._initialized = true;
    }

    public override void Cleanup()
    {
        foreach (AnalyticsEvent analyticsEvent in this._analyticsEvents)
        {
            analyticsEvent.eventTrigger -= this._HandleAnalyticsEventTriggered;
            analyticsEvent.Cleanup();
        }
        
        // This replaces any START that is still queued, so a session that never flushed sends only
        // its END hit.
        if (!this._endSessionAnalyticsSent)
        {
            this._queuedSessionAnalytics = _END;
            this.SendCollectedAnalytics();
        }
    }

    public void AddEvent(AnalyticsEvent analyticsEvent)
    {
        if (!this._initialized)
        {
            throw new System.Exception("AddEvent called before Init");
        }

        // The Contains check keeps the handler from being subscribed twice, which would record
        // each trigger twice.
        if (!this._analyticsEvents.Contains(analyticsEvent))
        {
            analyticsEvent.eventTrigger += this._HandleAnalyticsEventTriggered;
            this._analyticsEvents.Add(analyticsEvent);
        }
    }

    public void SendCollectedAnalytics()
    {
        if (!this._initialized)
        {
            throw new System.Exception("SendCollectedAnalytics called before Init");
        }
        // The permission check only runs when something is pending. When it refuses, pending hits
        // are discarded instead of kept for later.
        if (this._queuedSessionAnalytics != null || this._unsentAnalytics.Count > 0)
        {
            if (!this._CheckAllowedToSend(this._checkAllUsers))
            {
                Debug.Log("We are not allowed to send collected analytics, checkAllUsers: " + this._checkAllUsers);
                this._unsentAnalytics.Clear();
                this._checkAllUsers = false;
                return;
            }
        }

        // The session hit goes out on its own through _SendSessionAnalytics, ahead of and apart
        // from the batched payloads.
        if (this._queuedSessionAnalytics == _START)
        {
            this._SendSessionAnalytics(true);
        }
        else if (this._queuedSessionAnalytics == _END)
        {
            this._SendSessionAnalytics(false);
            this._endSessionAnalyticsSent = true;
        }
        this._queuedSessionAnalytics = null;

        // Payload strings are built before the list is cleared, so hits that arrive after this
        // point wait for the next call.
        string[] payloads = new string[this._unsentAnalytics.Count];
        for (int i = 0, iMax = this._unsentAnalytics.Count; i < iMax; i++)
        {
            AnalyticsData data = this._unsentAnalytics[i];
            payloads[i] = this._GetPayload(data);
        }
        this._unsentAnalytics.Clear();
        this._SendPayloads(payloads);

        this._checkAllUsers = false;
    }

    private bool _CheckAllowedToSend(bool checkAllUsers)
    {
        return true;
    }

    /// <summary>
    /// Session hits add sc=start or sc=end, the screen size and, when a LanguageManager exists, its
    /// current language as ul.
    /// </summary>
    private void _SendSessionAnalytics(bool start)
    {
        AnalyticsData sessionData = new AnalyticsData();
        sessionData.category = "APPLICATION";
        sessionData.action = start ? "GAME_START" : "GAME_END";
        string manualAdditions = start ? "&sc=start" : "&sc=end";
        if (Singleton<LanguageManager>.exists)
        {
            manualAdditions += string.Concat("&ul=", Singleton<LanguageManager>.instance.currentLanguage);
        }
        manualAdditions += string.Concat("&sr=", Screen.width, "x", Screen.height);

        this._SendPayload(this._GetPayload(sessionData, manualAdditions));
    }

    private void _SendPayloads(string[] payloads)
    {
        if (payloads.Length == 0)
        {
            Debug.Log("No analytics to send!");
            return;
        }
        // Splits recursively. For example, 45 payloads become 20 and 25, and the 25 become 20 and
        // 5, giving three batch requests. With 21 payloads, the single leftover goes to the
        // collect endpoint instead.
        if (payloads.Length > _MAX_HITS_PER_BATCH)
        {
            string[] firstPayloads = new string[_MAX_HITS_PER_BATCH];
            string[] secondPayloads = new string[payloads.Length - _MAX_HITS_PER_BATCH];
            System.Array.Copy(payloads, firstPayloads, _MAX_HITS_PER_BATCH);
            System.Array.Copy(payloads, _MAX_HITS_PER_BATCH, secondPayloads, 0, secondPayloads.Length);
            this._SendPayloads(firstPayloads);
            this._SendPayloads(secondPayloads);
        }
        else if (payloads.Length == 1)
        {
            this._SendPayload(payloads[0]);
        }
        else
        {
            // Batched hits are separated by newlines, one hit per line.
            string batchPayload = string.Join("\n", payloads);
            this._Send(_GOOGLE_ANALYTICS_ENDPOINT_BATCH, batchPayload);
        }
    }

    private void _SendPayload(string payload)
    {
        this._Send(_GOOGLE_ANALYTICS_ENDPOINT, payload);
    }

    /// <summary>
    /// The fields are concatenated as they are, without escaping. manualAdditions must start with
    /// "&amp;" to stay well formed.
    /// </summary>
    private string _GetPayload(AnalyticsData data, string manualAdditions = "")
    {
        string dataString = "v=1";
        // event hit type
        dataString += "&t=event";
        // tracking id
        dataString = string.Concat(dataString, "&tid=", this.trackingId);
        // Anonymous Client Identifier, using the player's saved guid
        dataString = string.Concat(dataString, "&cid=", this._playerGUID);
        // App/Game version, optional
        dataString = string.Concat(dataString, "&av=", this._appVersion);
        // App/Game name, optional
        dataString = string.Concat(dataString, "&an=", this._applicationName);
        // Event Category, required
        dataString = string.Concat(dataString, "&ec=", data.category);
        // Event Action, required
        dataString = string.Concat(dataString, "&ea=", data.action);
        // The value is added only when there is a label, so hasValue has no effect on an event
        // without a label.
        if (!string.IsNullOrEmpty(data.label))
        {
            // Event Label, optional
            dataString = string.Concat(dataString, "&el=", data.label);
            if (data.hasValue)
            {
                // Event Value, optional
                dataString = string.Concat(dataString, "&ev=", data.value.ToString());
            }
        }
        dataString += manualAdditions;
        return dataString;
    }

    private void _Send(string url, string postData)
    {
        Debug.Log("Sending analytics to " + url + ": \n" + postData);
        // The request starts when the WWW object is constructed. The body is ASCII-encoded, and
        // nothing here reads the response.
        WWW www = new WWW(url, Encoding.ASCII.GetBytes(postData));
    }

    /// <summary>
    /// Events are only stored here; nothing is sent until SendCollectedAnalytics is called.
    /// </summary>
    private void _HandleAnalyticsEventTriggered(AnalyticsData analyticsEvent)
    {
        if (analyticsEvent.checkAllUsers)
        {
            this._checkAllUsers = true;
        }

        this._unsentAnalytics.Add(analyticsEvent);
    }
}
