using System;
using UnityEngine;
using TMPro;

/// <summary>
/// Shown while an online match moves to a new host after the host left. It has no buttons: the game closes it
/// when the match goes on. It stays up at least a short while (minTimeVisible tells when that has passed), so
/// it does not flash by; the owner calls Update every frame (real time: the game is paused meanwhile).
/// </summary>
public class HostMigrationPopup : BasePopup
{
	private const float _MIN_TIME_VISIBLE = 2f;

	public event Action minTimeVisible;

	private float _openedAt = -1f;

	public HostMigrationPopup() : base("HOST_MIGRATION_POPUP", true, false)
	{
		WBTools.FindChildByName(_container, "Background/Title").GetComponent<TextMeshProUGUI>().text = LanguageManager.Gets("POPUP_HOST_MIGRATION_TITLE");
		WBTools.FindChildByName(_container, "Background/Description").GetComponent<TextMeshProUGUI>().text = LanguageManager.Gets("POPUP_HOST_MIGRATION_MESSAGE");
	}

	public bool minTimeVisiblePassed
	{
		get;
		private set;
	}

	public void Update()
	{
		if (_openedAt >= 0f && !minTimeVisiblePassed && Time.realtimeSinceStartup >= _openedAt + _MIN_TIME_VISIBLE)
		{
			minTimeVisiblePassed = true;
			_OnMinTimeVisible();
		}
	}

	protected override void _Open()
	{
		_openedAt = Time.realtimeSinceStartup;
		minTimeVisiblePassed = false;

		base._Open();
	}

	protected override void _Close()
	{
		_openedAt = -1f;

		base._Close();
	}

	private void _OnMinTimeVisible()
	{
		if (minTimeVisible != null)
		{
			minTimeVisible();
		}
	}
}
