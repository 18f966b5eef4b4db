/*
 * Shows a bubble on a brick for 0.7 seconds, then removes it with a pop sound, detaches this
 * modifier from the brick and signals completion. Cleanup destroys the bubble directly if it is
 * still present.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class BubbleFailModifier : AbstractBrickModifier
{
	private const float _TIME_OUT = 0.7f;

	private string _resourceName;

	private GameObject _bubbleObject;
	private Tweener _bubblePopTween;
	private AudioEffect _audioEffect;

	public BubbleFailModifier(string resourceName)
	{
		_resourceName = resourceName;
	}

	public override void Cleanup()
	{
		if (_bubbleObject != null)
		{
			UnityEngine.Object.Destroy(_bubbleObject);
			_bubbleObject = null;
		}
		
		if (_bubblePopTween != null && _bubblePopTween.IsActive())
		{
			_bubblePopTween.Kill();
		}
		
		_bubblePopTween = null;
		
		if (_audioEffect != null)
		{
			_audioEffect.Cleanup();
			_audioEffect = null;
		}
	}
	
	public override void Apply()
	{
		_bubbleObject = _brick.AddChild(new BrickChildStruct(_resourceName, false, true));
		
		// The captured local only gives the tween something to drive; a 0-to-0 tween acts as a 0.7
		// second delay.
		float dummyTimer = 0.0f;
		_bubblePopTween = DOTween.To(()=> dummyTimer, x=> dummyTimer = x, 0f, _TIME_OUT).OnComplete(_RemoveBubble)
			.OnKill(()=>{
				_bubblePopTween = null;
			});
	}

	public override AbstractBrickModifier Clone()
	{
		return new BubbleFailModifier(_resourceName);
	}

	private void _RemoveBubble()
	{
		if (_bubbleObject != null)
		{
			_brick.RemoveChild(_resourceName);

			_bubbleObject = null;

			_audioEffect = new RandomAudioEffect(new string[] {"SFX_BUBBLE_POP"}, 1, 0, 0.95f, 1.05f);
			_audioEffect.Start();
		}
		
		// Removal and completion happen even when the bubble was already gone.
		_brick.RemoveModifier(this);

		_OnComplete();
	}
}
