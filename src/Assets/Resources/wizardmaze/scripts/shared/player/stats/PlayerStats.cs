/*
 * Keeps one player's settings and progress plus a GamePlayStats entry for each of the nine mode
 * and difficulty pairs. It saves them to a flat Hashtable in which each pair's stats are a nested
 * Hashtable. Both the constructor and Deserialize push the quality profile and the audio flags to
 * their singleton managers, so those managers must exist whenever a PlayerStats is built or
 * loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class PlayerStats : AbstractSaveModel
{
    private const string _WIZARD_ID = "WID";
    private const string _MUSIC_ON  = "MSC";
    private const string _SFX_ON    = "SFX";
    private const string _TIME_PLAYED = "TMP";
    private const string _PS4_SFX_ON = "PS4SFX";
    private const string _EXPERIENCE = "EXP";
    private const string _LEADERBOARD_GAMES_PLAYED = "LBGP";
    private const string _GUID = "GUID";
    private const string _QUALITY_PROFILE = "QP";

    /// <summary>
    /// The first letters of these arrays form the stats keys, so within each array every entry
    /// needs a distinct, non-empty first letter.
    /// </summary>
    public static string[] gameModes = new string[]{"RACE", "PUZZLE", "SURVIVAL"};
    public static string[] difficulties = new string[]{"EASY", "NORMAL", "PRO"};

    public DataModelInt chosenWizardId;
    public bool musicOn;
    public bool sfxOn;
    public bool ps4sfxOn;
    public float timePlayed;
    public int leaderboardGamesPlayed;
    public int experience;
    public DataModelString guid;
    public string qualityProfile;

    private Dictionary<string, GamePlayStats> _gameStatsByType;

    public PlayerStats() {
        timePlayed      = 0f;
        chosenWizardId  = new DataModelInt(true);
        // -1 is the default until a saved id replaces it.
        chosenWizardId.value = -1;
        musicOn         = true;
        sfxOn           = true;
        ps4sfxOn        = true;
        _gameStatsByType = new Dictionary<string, GamePlayStats>();
        guid            = new DataModelString(false);
        guid.value      = string.Empty;
        experience      = 0;
        qualityProfile  = "HIGH";

        // Fills all nine slots so that Serialize and Deserialize can index every key without a
        // lookup check.
        foreach(string gameMode in gameModes) {
            foreach(string difficulty in difficulties) {
                _gameStatsByType.Add(_GetGamePlayStatsID(gameMode, difficulty), new GamePlayStats());
            }
        }
        _UpdateQualitySettings();
        _UpdateAudio();
    }
    
    /// <summary>
    /// Returns null for a pair outside gameModes and difficulties rather than throwing.
    /// </summary>
    public GamePlayStats GetGamePlayStats(string gameMode, string difficulty) {
        string key = _GetGamePlayStatsID(gameMode, difficulty);
        if(_gameStatsByType.ContainsKey(key)) {
            return _gameStatsByType[key];
        }
        return null;
    }

    /// <summary>
    /// Produces nine scalar entries plus nine nested stats tables, eighteen keys in all.
    /// </summary>
    public override Hashtable Serialize() {
        Hashtable data = new Hashtable();
        data.Add(_WIZARD_ID, chosenWizardId.value);
        data.Add(_MUSIC_ON, musicOn);
        data.Add(_SFX_ON, sfxOn);
        data.Add(_PS4_SFX_ON, ps4sfxOn);
        data.Add(_TIME_PLAYED, timePlayed);
        data.Add(_LEADERBOARD_GAMES_PLAYED, leaderboardGamesPlayed);
        data.Add(_EXPERIENCE, experience);
        data.Add(_GUID, guid.value);
        data.Add(_QUALITY_PROFILE, qualityProfile);
        foreach(string gameMode in gameModes) {
            foreach(string difficulty in difficulties) {
                string key = _GetGamePlayStatsID(gameMode, difficulty);
                GamePlayStats gameStat = _gameStatsByType[key];
                data.Add(key, gameStat.Serialize());
            }
        }
        return data;
    }

    /// <summary>
    /// data must not be null. Missing keys keep their current values, and quality settings are
    /// reapplied before the stats load while audio is reapplied after.
    /// </summary>
    public override void Deserialize(Hashtable data) {
        if(data.ContainsKey(_WIZARD_ID)) {
            chosenWizardId.value = Convert.ToInt32(data[_WIZARD_ID]);
        }
        if(data.ContainsKey(_MUSIC_ON)) {
            musicOn = Convert.ToBoolean(data[_MUSIC_ON]);
        }
        if(data.ContainsKey(_SFX_ON)) {
            sfxOn = Convert.ToBoolean(data[_SFX_ON]);
        }
        if(data.ContainsKey(_PS4_SFX_ON)) {
            ps4sfxOn = Convert.ToBoolean(data[_PS4_SFX_ON]);
        }
        if(data.ContainsKey(_TIME_PLAYED)) {
            timePlayed = Convert.ToSingle(data[_TIME_PLAYED]);
        }
        if(data.ContainsKey(_LEADERBOARD_GAMES_PLAYED)) {
            leaderboardGamesPlayed = Convert.ToInt32(data[_LEADERBOARD_GAMES_PLAYED]);
        }
        if(data.ContainsKey(_EXPERIENCE)) {
            experience = Convert.ToInt32(data[_EXPERIENCE]);
        }
        if(data.ContainsKey(_GUID)) {
            guid.value = Convert.ToString(data[_GUID]);
        }
        if(data.ContainsKey(_QUALITY_PROFILE)) {
            qualityProfile = Convert.ToString(data[_QUALITY_PROFILE]);
        }

        _UpdateQualitySettings();
        foreach(string gameMode in gameModes) {
            foreach(string difficulty in difficulties) {
                string key = _GetGamePlayStatsID(gameMode, difficulty);
                GamePlayStats gameStat = _gameStatsByType[key];
                // A missing or null entry leaves that pair's stats untouched, and a value that is
                // not a Hashtable makes the cast throw.
                if(data.ContainsKey(key) && data[key] != null) {
                    gameStat.Deserialize((Hashtable)data[key]);
                }
            }
        }

        _UpdateAudio();
    }

    public override AbstractSaveModel Clone() {
        return new PlayerStats();
    }

    private void _UpdateQualitySettings() {
        QualitySettingsManager.instance.SetQualityProfile(qualityProfile);
    }

    private void _UpdateAudio() {
        // sfxOn drives both the sound effect and the ambient mute flags.
        MonoBehaviourSingleton<AudioManager>.instance.sfxMuted = sfxOn ? false : true;
        MonoBehaviourSingleton<AudioManager>.instance.ambientMuted = sfxOn ? false : true;
        MonoBehaviourSingleton<AudioManager>.instance.musicMuted = musicOn ? false : true;
        MonoBehaviourSingleton<AudioManager>.instance.ps4SfxMuted = ps4sfxOn ? false : true;

		MonoBehaviourSingleton<AudioManager>.instance.ps4SfxMuted = true;
    }

    /// <summary>
    /// For example, ("RACE", "EASY") gives "GP_RE" and ("PUZZLE", "PRO") gives "GP_PP"; an empty
    /// argument makes Substring throw.
    /// </summary>
    private string _GetGamePlayStatsID(string world, string difficulty) {
        return "GP_" + world.Substring(0, 1) + difficulty.Substring(0, 1);
    }
}
