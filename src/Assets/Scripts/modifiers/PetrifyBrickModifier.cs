using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns a brick to stone: it looks petrified (with moss and grass on its edges) and, once it lies in the tower, it no
/// longer moves. A brick still falling turns solid when it lands; with instant (bricks already in the tower, as at the
/// end of a game) it turns solid at once. Silent skips the petrify sound.
/// </summary>
public class PetrifyBrickModifier : AbstractBrickModifier, IWorldIdInjectable {
	private const int						_DESERT_WORLD_ID		= 2;
	private const int						_GRASS_COUNT			= 7;
	private const int						_MOSS_COUNT				= 3;
	private const float						_GRASS_CHANCE			= 0.5f;
	private const float						_MOSS_CHANCE			= 0.5f;
	private const float						_DECORATION_MIN_DELAY	= 0.1f;
	private const float						_DECORATION_MAX_DELAY	= 0.3f;
	private const string					_DECORATION_LAYER		= "GrassForeground";

	private static readonly string[]		_PETRIFY_SOUNDS			= new string[] {"SFX_PETRIFY_1", "SFX_PETRIFY_2", "SFX_PETRIFY_3", "SFX_PETRIFY_4", "SFX_PETRIFY_5"};

	private bool							_instant;
	private bool							_silent;
	private int								_worldId;

	public PetrifyBrickModifier(bool instant = false, bool silent = false) : base() {
		_instant = instant;
		_silent = silent;
	}

	public override void Cleanup() {
		if(_brick != null) {
			_brick.makePhysical -= _HandleMadePhysical;
		}
	}

	public override void Apply() {
		if(!_silent) {
			new RandomAudioEffect(_PETRIFY_SOUNDS, 1, 0, 0.95f, 1.05f).Start();
		}

		// A brick already turned to stone keeps its look
		if(_brick.hasGameObject && !_brick.HasModifier<PetrifyBrickModifier>()) {
			_brick.ShowAnimation(_brick.HasModifier<IceBrickModifier>() ? "Iced_Petrified" : "Petrified");
			_AddDecorations();
		}

		if(_instant || _brick.physical) {
			_brick.solid = true;
		} else {
			_brick.makePhysical += _HandleMadePhysical;
		}

		_OnComplete();
	}

	public void SetWorldId(int worldId) {
		_worldId = worldId;
	}

	public override AbstractBrickModifier Clone() {
		PetrifyBrickModifier modifier = new PetrifyBrickModifier(_instant, _silent);
		modifier.SetWorldId(_worldId);
		return modifier;
	}

	private void _AddDecorations() {
		if(!Singleton<ResourceManager>.instance.ResourceExists(_brick.resourceId + "_EDGE_DECORATION_CONTAINER")) {
			return;
		}

		List<string> grass = new List<string>();
		for(int i = 0; i < _GRASS_COUNT; i++) {
			grass.Add("GRASS_" + i);
		}

		string mossName = _worldId == _DESERT_WORLD_ID ? "MOSS_DESERT_" : "MOSS_";
		List<string> moss = new List<string>();
		for(int i = 0; i < _MOSS_COUNT; i++) {
			moss.Add(mossName + i);
		}

		_brick.ApplyModifier(new EdgeDecorationModifier(moss, _DECORATION_LAYER, _DECORATION_MIN_DELAY, _DECORATION_MAX_DELAY, 0f, _MOSS_CHANCE, null, false));
		_brick.ApplyModifier(new EdgeDecorationModifier(grass, _DECORATION_LAYER, _DECORATION_MIN_DELAY, _DECORATION_MAX_DELAY, 0f, _GRASS_CHANCE, null, true));
	}

	private void _HandleMadePhysical(Brick brick) {
		_brick.makePhysical -= _HandleMadePhysical;
		_brick.solid = true;
	}
}
