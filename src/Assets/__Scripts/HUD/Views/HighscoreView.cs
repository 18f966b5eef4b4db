/*
 * Shows the larger of the stored highscore and the current score, and refreshes when either model
 * changes. A "NewHighscore" child, if there is one, stays hidden until ShowHighscoreMessage is
 * called.
 */
using UnityEngine;

public class HighscoreView : LabelViewInt
{
	protected DataModelInt _highscore;

	private float _currentValue;
	private GameObject _highscoreMessage;
	
	public HighscoreView(DataModelInt highscore, DataModelInt currentScore, GameObject skin) : base(currentScore, skin)
	{
		_highscore = highscore;
		_highscore.valueChanged += new System.Action<int, int>(_HandleValueChanged);
		
		_highscoreMessage = WBTools.FindChildByName(_skin, "NewHighscore");
		if (_highscoreMessage != null)
		{
			_highscoreMessage.SetActive(false);
		}

		_UpdateView();
	}

	public override void Cleanup()
	{
		if (_highscore != null)
		{
			_highscore.valueChanged -= new System.Action<int, int>(_HandleValueChanged);
		}
		base.Cleanup();
	}

	public void ShowHighscoreMessage()
	{
		if (_highscoreMessage != null)
		{
			_highscoreMessage.SetActive(true);
		}
	}

	protected override void _UpdateView()
	{
		// The base constructor calls _UpdateView before _highscore is assigned. This check makes
		// that first call do nothing, and the call at the end of the constructor fills the labels.
		if (_highscore != null && _dataModel != null)
		{
			float prevValue = _currentValue;
			_currentValue = Mathf.Max(_highscore.value, _dataModel.value);
			
			foreach (var label in _labels)
			{
				label.text = _currentValue.ToString();
			}

			// The update animation plays only when the shown value changes. For example, with
			// highscore 40 and score 35 the label shows 40; a score of 41 then shows 41 and
			// animates.
			if (_currentValue != prevValue)
			{
				_AnimateUpdate();
			}
		}
	}
}
