/*
 * Int label that adds ForceShowValue. This writes a value straight to the labels without changing
 * the model.
 */
using UnityEngine;

public class BricksToPlaceView : LabelViewInt
{
	private Animator _bricksViewAnimator;
	
	
	public BricksToPlaceView(DataModelInt model, GameObject skin) : base(model, skin)
	{
		_bricksViewAnimator = skin.GetComponent<Animator>();
	}

	
	public void ForceShowValue(int value)
	{
		foreach(var labelView in _labels)
		{
			labelView.text = value.ToString();
		}

		// A new clip starts only when neither update clip is playing on layer 0, so repeated calls
		// do not restart the animation.
		if(!_bricksViewAnimator.GetCurrentAnimatorStateInfo(0).IsName("UpdateVar01"))
		{		
			if(!_bricksViewAnimator.GetCurrentAnimatorStateInfo(0).IsName("UpdateVar02"))
			{
				string[] clips = { "UpdateVar01", "UpdateVar02" }; //animations
				_bricksViewAnimator.Play(clips[Random.Range(0,clips.Length)]);
			}
		}
	}
}
