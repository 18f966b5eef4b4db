/*
 * Turns on the FPSTracker singleton's counter and appends a subtotal line under it at each tower
 * milestone. By default a milestone is every 25 bricks, summed over all brick count models. When
 * _useTowerHeight is set, a milestone is every 10 units of the highest tower height model instead.
 * Each line gives the average FPS since the previous line, plus the lowest and highest FPS
 * reported through fpsUpdated in that span. Cleanup unsubscribes and removes the tracker instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class FPSTrackingView : ICleanup, IUpdatable
{
	private const float _HEIGHT_INTERVAL = 10f;
	private const int _BRICKS_INTERVAL = 25;
	
	/// <summary>
	/// The last milestone reached in each mode; each new milestone is exactly one interval above
	/// it.
	/// </summary>
	private float _lastReportedHeight = 0;
	private int _lastReportedBrickCount = 0;
	
	private FPSTracker _fpsTracker;
	/// <summary>
	/// Running totals as they stood at the last report, or at construction. Subtracting them gives
	/// the average for the current interval only.
	/// </summary>
	private float _lastReportedTotalAccumulatedFPS;
	private uint _lastReportedTotalFrames;
	/// <summary>
	/// Min starts high and max starts at zero, so the first FPS reading after a report replaces
	/// both.
	/// </summary>
	private float _minFPS = 1000;
	private float _maxFPS = 0;
	private string _subTotals = string.Empty;
	
	private bool _useTowerHeight;
	
	private List<TowerHeightModel> _towerHeightModelsModels = new List<TowerHeightModel>();
	private List<DataModelInt> _brickCountModels = new List<DataModelInt>();
	
	
	public FPSTrackingView()
	{
		_fpsTracker = MonoBehaviourSingleton<FPSTracker>.instance;
		_fpsTracker.showFpsCounter = true;
		_fpsTracker.fpsCounterPostfix = string.Empty;
		_fpsTracker.fpsUpdated += new System.Action<float>(_HandleFPSUpdated);

		_lastReportedTotalAccumulatedFPS = _fpsTracker.totalAccumulatedFPS;
		_lastReportedTotalFrames = _fpsTracker.totalFrames;
	}

	
	public void Cleanup()
	{
		if (_fpsTracker != null)
		{
			_fpsTracker.fpsUpdated -= new System.Action<float>(_HandleFPSUpdated);
		}
		MonoBehaviourSingleton<FPSTracker>.instance.RemoveInstance();
	}
	
	
	public void AddTowerHeightModel(TowerHeightModel towerHeightModel)
	{
		_towerHeightModelsModels.Add(towerHeightModel);
	}

	
	public void AddBrickCountModel(DataModelInt brickCountModel)
	{
		_brickCountModels.Add(brickCountModel);
	}
	
	
	public void Update()
	{
		float towerHeight = 0f;
		// Height is the largest value across all height models, while the brick count is their
		// sum.
		foreach (var towerHeightModel in _towerHeightModelsModels)
		{
			if (towerHeightModel.value > towerHeight)
			{
				towerHeight = towerHeightModel.value;
			}
		}

		int brickCount = 0;
		foreach (var brickCountModel in _brickCountModels)
		{
			brickCount += brickCountModel.value;
		}

		if (_useTowerHeight)
		{
			// Only one interval is advanced per frame. If the height jumps from 0 to 35, lines for
			// 10, 20 and 30 come on three consecutive Updates.
			if (towerHeight > _lastReportedHeight + _HEIGHT_INTERVAL)
			{
				_lastReportedHeight = _lastReportedHeight + _HEIGHT_INTERVAL;
				_LogSubtotal(_lastReportedHeight, brickCount);
			}
		}
		else if (brickCount >= _lastReportedBrickCount + _BRICKS_INTERVAL)
		{
			_lastReportedBrickCount = _lastReportedBrickCount + _BRICKS_INTERVAL;
			_LogSubtotal(Mathf.Round(towerHeight), _lastReportedBrickCount);
		}
	}
	
	/// <summary>
	/// Computes the average FPS as the accumulated FPS divided by the frames elapsed since the last
	/// report. Each line is appended to the text shown after the counter. A line looks like "Bricks
	/// 25 / Height 12: 58.31 45.00 60.00", giving average, minimum and maximum.
	/// </summary>
	private void _LogSubtotal(float height, int brickCount)
	{
		// get the info based on the last report
		float totalAccumulatedFPS = _fpsTracker.totalAccumulatedFPS - _lastReportedTotalAccumulatedFPS;
		float totalFrames = _fpsTracker.totalFrames - _lastReportedTotalFrames;

		// setup for the next report
		_lastReportedTotalAccumulatedFPS = _fpsTracker.totalAccumulatedFPS;
		_lastReportedTotalFrames = _fpsTracker.totalFrames;
		
		float avgFPS = totalAccumulatedFPS / totalFrames;

		// log the message and add it to subtotals
		string logMessage = string.Empty;
		if (_useTowerHeight)
		{
			logMessage += "Height " + height + " / Bricks " + brickCount + ": ";
		}
		else
		{
			logMessage += "Bricks " + brickCount + " / Height " + height + ": ";
		}
		logMessage += string.Format("{0:F2} ", avgFPS);
		logMessage += string.Format("{0:F2} ", _minFPS);
		logMessage += string.Format("{0:F2}", _maxFPS);
		
		_subTotals += logMessage + "\n";
		// The two leading newlines place the growing list of subtotals below the FPS counter text.
		_fpsTracker.fpsCounterPostfix = "\n\n" + _subTotals;

		// setup for the next report
		_minFPS = 1000;
		_maxFPS = 0;
	}
	
	private void _HandleTowerHeightChanged(float value, float prevValue)
	{
		if (value > _lastReportedHeight + _HEIGHT_INTERVAL)
		{
			_lastReportedHeight = _lastReportedHeight + _HEIGHT_INTERVAL;
		}
	}

	/// <summary>
	/// Tracks the extreme readings between two subtotals; _LogSubtotal resets them afterwards.
	/// </summary>
	private void _HandleFPSUpdated(float fps)
	{
		if (fps < _minFPS)
		{
			_minFPS = fps;
		}

		if (fps > _maxFPS)
		{
			_maxFPS = fps;
		}
	}
}
