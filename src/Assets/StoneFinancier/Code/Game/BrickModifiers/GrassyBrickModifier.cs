/*
 * Dresses a brick in grass and moss by applying two edge-decoration modifiers to it, and plays a
 * grow sound whenever a grass part starts animating. Apply does its work at once and completes.
 * The stored delay is passed to both decorators and carried over by Clone.
 */
using System.Collections.Generic;
using UnityEngine;

public class GrassyBrickModifier : AbstractBrickModifier, INetworkBrickModifier
{
	//-------------------------------------------------------------------------
	private const float _GRASS_MIN_DELAY = 0.5f;
	private const float _GRASS_MAX_DELAY = 0.8f;
	private const float _MOSS_CHANCE = 0.5f;
	private const float _MOSS_MIN_DELAY = 0.2f;
	private const float _MOSS_MAX_DELAY = 0.5f;
	private const string _GRASS_FOREGROUND_LAYER = "GrassForeground";
	//-------------------------------------------------------------------------
	private float _delay;
	private EdgeDecorationModifier _grassEdgeDecorator;
	//-------------------------------------------------------------------------
	public GrassyBrickModifier() : base(null)
	{
		_delay = 0f;
	}
	//-------------------------------------------------------------------------
	public GrassyBrickModifier(float delay) : base(null)
	{
		_delay = delay;
	}
	//-------------------------------------------------------------------------
	public override void Cleanup()
	{
		// Stays null when _AddGrass returned early for a brick without a game object, so in that
		// case there is nothing to unsubscribe.
		if (_grassEdgeDecorator != null)
		{
			_grassEdgeDecorator.decorationPartAnimationStart -= _HandleDecorationPartAnimationStart;
		}
	}
	//-------------------------------------------------------------------------
	public override void Apply()
	{
		_AddGrass(_brick);
		_OnComplete();
	}
	//-------------------------------------------------------------------------
	public override AbstractBrickModifier Clone()
	{
		return new GrassyBrickModifier(_delay);
	}
	//-------------------------------------------------------------------------
	private void _AddGrass(Brick brick)
	{
		// With no game object there is nothing to decorate, and Apply still completes.
		if (brick == null || !brick.hasGameObject)
		{
			return;
		}


		List<string> resources = new List<string>();
		// Builds the names GRASS_LARGE_0 to GRASS_LARGE_3.
		for (int i = 0; i < 4; i++)
		{
			resources.Add("GRASS_LARGE_" + i);
		}

		_grassEdgeDecorator = new EdgeDecorationModifier(resources, _GRASS_FOREGROUND_LAYER, _GRASS_MIN_DELAY, _GRASS_MAX_DELAY, _delay, 1f, null, true);
		// Only the grass decorator is stored and subscribed, so the grow sound follows grass parts
		// and not moss.
		_grassEdgeDecorator.decorationPartAnimationStart += _HandleDecorationPartAnimationStart;
		brick.ApplyModifier(_grassEdgeDecorator);

		resources.Clear();
		// These bounds give MOSS_3 through MOSS_8, six names. The moss decorator gets _MOSS_CHANCE
		// in the slot where the grass decorator gets 1.
		for (int i = 3; i < 9; i++)
		{
			resources.Add("MOSS_" + i);
		}
		brick.ApplyModifier(new EdgeDecorationModifier(resources, _GRASS_FOREGROUND_LAYER, _MOSS_MIN_DELAY, _MOSS_MAX_DELAY, _delay, _MOSS_CHANCE, null, true));
	}
	//-------------------------------------------------------------------------
	private void _HandleDecorationPartAnimationStart()
	{
		// Each started grass part fires a new, unstored effect that picks one of four grow sounds.
		new RandomAudioEffect(new string[] { "SFX_GRAS_GROW_1", "SFX_GRAS_GROW_2", "SFX_GRAS_GROW_3", "SFX_GRAS_GROW_4" }, 1f, 0f, 0.95f, 1.05f, false, false, true, true).Start();
	}
}
