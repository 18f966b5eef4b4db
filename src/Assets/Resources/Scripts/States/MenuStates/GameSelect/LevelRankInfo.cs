/*
 * Drives a rank progress bar whose value is a float: the integer part is the level and the
 * fraction is the fill within it. SetProgress first fades in a positive or negative overlay and
 * recolours the glyph and wave children. It then tweens the value from start to end, pushing each
 * step through _SetProgress, which resizes the bar and raises levelChanged whenever the integer
 * part changes. When the tween finishes, the overlays fade out, colours return to neutral and
 * complete is raised. Tweens are registered under this instance so Cleanup can release them along
 * with any count audio.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelRankInfo : ICleanup
{
    public GameObject skin;

    private GameObject _progressObject;
    private GameObject _waveObject;

    /// <summary>
    /// Full bar width read from the neutral bar at construction; the fill for a fraction p is p
    /// times this.
    /// </summary>
    private float _width;
    private float _tweenProgress;

    /// <summary>
    /// Integer level last shown on the label; each new floored value is compared against it to
    /// decide whether levelChanged fires.
    /// </summary>
    private float _currentShownLevel;

    private const float _UPDATE_TIME = 1.75f;
    private GameObject _glyphContainer, _waveContainer;

    private const uint _COLOR_GLYPH_NEUTRAL = 0xE422DD;
    private const uint _COLOR_GLYPH_POSITIVE = 0xFFFBDD;
    private const uint _COLOR_GLYPH_NEGATIVE = 0xFFFBDD;
    private const uint _COLOR_WAVE_NEUTRAL = 0xEC7D97;
    private const uint _COLOR_WAVE_POSITIVE = 0xFFF2B8;
    private const uint _COLOR_WAVE_NEGATIVE = 0xEC0456;

    private const float _BAR_FADE_TIME = 0.5f;

    public event Action<float, float> levelChanged;
    public event Action complete;

    private GameObject _barNeutral, _barPositive, _barNegative;
    private TextMeshProUGUI _levelLabel;

    private LocalAudioEffect _countAudio;

    public LevelRankInfo(GameObject parent)
    {
        skin = Singleton<ResourceManager>.instance.InstantiateByName("LEVEL_RANK_INFO", Vector3.zero, parent);

        _glyphContainer = skin.FindChildByName("RankBar/Progress/Glyphs");
        _waveContainer = skin.FindChildByName("RankBar/WaveMask/WaveObject/Wave");

        GameObject userName = skin.FindChildByName("UserName");
        userName.GetComponent<TextMeshProUGUI>().text = MonoBehaviourSingleton<UserManager>.instance.currentUser.username;

        _levelLabel = skin.FindChildByName("RankTitle").GetComponent<TextMeshProUGUI>();

        skin.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        _progressObject = skin.FindChildByName("RankBar/Progress");
        _waveObject = skin.FindChildByName("RankBar/WaveMask/WaveObject");

        _barNeutral = _progressObject.FindChildByName("Neutral");
        _barPositive = _progressObject.FindChildByName("Positive");
        _barNegative = _progressObject.FindChildByName("Negative");

        _ColorParts(_glyphContainer, ColorUtil.FromHex(_COLOR_GLYPH_NEUTRAL), 0, 0);
        _ColorParts(_waveContainer, ColorUtil.FromHex(_COLOR_WAVE_NEUTRAL), 0, 0);

        _width = _barNeutral.GetComponent<RectTransform>().sizeDelta.x;
    }

    public void Cleanup()
    {
        _CleanupAudio();
        DoTweenUtil.CleanupTweens(this);
    }

    private void _CleanupAudio()
    {
        if (_countAudio != null)
        {
            _countAudio.Stop();
            _countAudio.Cleanup();
            _countAudio = null;
        }
    }

    public void SetProgressInstant(float progress)
    {
        // _currentShownLevel is not reset here, so _SetProgress still raises levelChanged if the
        // floored value differs from the last shown level.
        _levelLabel.text = Singleton<PlayerLevelManager>.instance.GetLevelName(Mathf.FloorToInt(progress));
        _SetProgress(progress);
    }

    public void SetProgress(float start, float end, float animationDelay = 0, string audioResource = null)
    {
        // Seeding the shown level with floor(start) keeps the first _SetProgress call from raising
        // levelChanged.
        _currentShownLevel = Mathf.Floor(start);
        _SetProgress(start);

        // Equal start and end take the negative branch; for example 3.5 to 3.5 fades in the
        // negative overlay and colours.
        if (start < end)
        {
            _ColorParts(_glyphContainer, ColorUtil.FromHex(_COLOR_GLYPH_POSITIVE), _BAR_FADE_TIME, animationDelay);
            _ColorParts(_waveContainer, ColorUtil.FromHex(_COLOR_WAVE_POSITIVE), _BAR_FADE_TIME, animationDelay);
            DoTweenUtil.AddTween(this, _barPositive.GetComponent<Image>().DOFade(1, _BAR_FADE_TIME).SetDelay(animationDelay).SetUpdate(true));
        }
        else
        {
            _ColorParts(_glyphContainer, ColorUtil.FromHex(_COLOR_GLYPH_NEGATIVE), _BAR_FADE_TIME, animationDelay);
            _ColorParts(_waveContainer, ColorUtil.FromHex(_COLOR_WAVE_NEGATIVE), _BAR_FADE_TIME, animationDelay);
            DoTweenUtil.AddTween(this, _barNegative.GetComponent<Image>().DOFade(1, _BAR_FADE_TIME).SetDelay(animationDelay).SetUpdate(true));
        }

        if (audioResource != null)
        {
            // Receives _BAR_FADE_TIME + animationDelay, the same delay the progress tween below
            // uses.
            _countAudio = new LocalAudioEffect(audioResource, 1.0f, _BAR_FADE_TIME + animationDelay, 1f, false, false, true);
            _countAudio.Start();
        }

        // Starts only after the colour fade, then runs 1.75 seconds with InOutQuad easing;
        // SetUpdate(true) keeps it running regardless of Time.timeScale. With animationDelay 1 it
        // begins at 1.5 seconds and ends at 3.25.
        DoTweenUtil.AddTween(this, DOTween.To(x => { _tweenProgress = x; }, start, end, _UPDATE_TIME)
                                          .SetDelay(_BAR_FADE_TIME + animationDelay)
                                          .SetEase(Ease.InOutQuad)
                                          .OnUpdate(_UpdateTween)
                                          .OnComplete(_CompleteTween)
                                          .SetUpdate(true));
    }

    /// <summary>
    /// Recolours each direct child's Image, so every child is expected to have one; a time of 0
    /// applies the colour at once with no tween.
    /// </summary>
    private void _ColorParts(GameObject parent, Color color, float time, float delay)
    {
        foreach (Transform child in parent.transform)
        {
            var image = child.gameObject.GetComponent<Image>();

            if (time == 0)
            {
                image.color = color;
            }
            else
            {
                DoTweenUtil.AddTween(this, image.DOColor(color, time).SetDelay(delay).SetUpdate(true));
            }
        }
    }

    private void _UpdateTween()
    {
        _SetProgress(_tweenProgress);
    }

    /// <summary>
    /// Fades both overlays regardless of which one was shown, then restores neutral colours before
    /// raising complete.
    /// </summary>
    private void _CompleteTween()
    {
        DoTweenUtil.AddTween(this, _barPositive.GetComponent<Image>().DOFade(0, _BAR_FADE_TIME).SetUpdate(true));
        DoTweenUtil.AddTween(this, _barNegative.GetComponent<Image>().DOFade(0, _BAR_FADE_TIME).SetUpdate(true));
        _ColorParts(_glyphContainer, ColorUtil.FromHex(_COLOR_GLYPH_NEUTRAL), _BAR_FADE_TIME, 0);
        _ColorParts(_waveContainer, ColorUtil.FromHex(_COLOR_WAVE_NEUTRAL), _BAR_FADE_TIME, 0);

        if (complete != null)
        {
            complete();
        }
    }

    private void _SetProgress(float progress)
    {
        float floored = Mathf.Floor(progress);

        // Crossing a whole number raises levelChanged before the label is updated, so handlers
        // receive the old and new level.
        if (floored != _currentShownLevel)
        {
            _OnLevelChanged(_currentShownLevel, floored);
            _currentShownLevel = floored;
            _levelLabel.text = Singleton<PlayerLevelManager>.instance.GetLevelName(Mathf.FloorToInt(floored));
        }

        // Only the fraction sets the fill: with _width 400 and progress 2.25, offsetMax.x is
        // 0.25*400 - 400 - 6 = -306 and the wave is 100 wide. Exactly 3.0 gives an empty bar on
        // level 3.
        progress = progress % 1;
        _progressObject.GetComponent<RectTransform>().offsetMax = new Vector2(progress * _width - _width - 6, 10);
        _waveObject.GetComponent<RectTransform>().sizeDelta = new Vector2(progress * _width, 30);
    }

    private void _OnLevelChanged(float previousLevel, float newLevel)
    {
        if (levelChanged != null)
        {
            levelChanged(previousLevel, newLevel);
        }
    }
}
