/*
 * Brick sound effects that receive their brick through injection setters before they start. The
 * placed-brick effect picks a sound by brick kind and runs an inner audio effect, completing at
 * once but finishing only when that sound ends. The rotate effect swaps in a random piano note for
 * the mystery brick, and the collision effect attaches a collision sound component to mystery
 * bricks. The current-brick effect loops a sound until its brick collides or is removed, and the
 * dependent effect loops until every effect it watches has completed or finished.
 */
using UnityEngine;

public class BrickPlacedAudioEffect : AbstractEffect, IInjectable, IPlacedBrickInjectable
{
	Brick _placedBrick;
	AudioEffect _audioEffect;

	public BrickPlacedAudioEffect() : base()
	{}

	protected override void _Cleanup()
	{
		_CleanupAudioEffect();
	}

	void _CleanupAudioEffect()
	{
		if (_audioEffect != null)
		{
			_audioEffect.finish -= _HandleAudioFinished;
			_audioEffect.Cleanup();
		}
	}

	public override AbstractEffect Clone()
	{
		return new BrickPlacedAudioEffect();
	}

    public void SetPlacedBrick(Brick brick)
    {
        _placedBrick = brick;
    }

    protected override void _Start()
	{
		_audioEffect = null;

        // The checks run in order, so the first match wins: a "BRICK_MYSTERY_03" brick always gets
        // piano sounds even if it has modifiers, and a large brick that also has an ice modifier
        // gets the heavy sound.
        if (_placedBrick.resourceId == "BRICK_MYSTERY_03")
        {
            // One of three piano clips is picked, with pitch drawn between 0.95 and 1.05.
            _audioEffect = new LocalRandomAudioEffect(new string[] { "SFX_BRICK_PLACED_PIANO_1", "SFX_BRICK_PLACED_PIANO_2", "SFX_BRICK_PLACED_PIANO_3" }, 1, 0, 0.95f, 1.05f);
        }
        else if (_placedBrick.HasModifier<LargeBrickModifier>())
        {
            _audioEffect = new LocalAudioEffect("SFX_BRICK_PLACED_HEAVY");
        }
        else if (_placedBrick.HasModifier<AutoBuildBrickModifier>())
        {
            _audioEffect = new LocalRandomAudioEffect(new string[] { "SFX_BRICK_PLACED_AUTO_1", "SFX_BRICK_PLACED_AUTO_2", "SFX_BRICK_PLACED_AUTO_3", "SFX_BRICK_PLACED_AUTO_4", "SFX_BRICK_PLACED_AUTO_5" }, 1, 0, 0.95f, 1.05f);
        }
        else if (_placedBrick.HasModifier<IceBrickModifier>())
        {
            _audioEffect = new LocalRandomAudioEffect(new string[] { "SFX_BRICK_PLACED_ICE_1", "SFX_BRICK_PLACED_ICE_2", "SFX_BRICK_PLACED_ICE_3", "SFX_BRICK_PLACED_ICE_4" }, 1, 0, 0.95f, 1.05f);
        }
        else
        {
            _audioEffect = new LocalAudioEffect("SFX_BRICK_PLACED");
        }

        // Subscribing before Start catches a finish raised inside Start, as happens when no audio
        // controller is returned and the inner effect completes and finishes at once.
        _audioEffect.finish += _HandleAudioFinished;

		_audioEffect.Start();

		// Completes right after the sound starts, so whatever waits on complete can move on while
		// the sound plays; finish comes later from _HandleAudioFinished.
		_OnComplete();
	}

	void _HandleAudioFinished(AbstractEffect effect)
	{
		// The inner effect is unsubscribed and cleaned before this effect raises finish.
		_CleanupAudioEffect();

		_OnFinish();
	}
}

public class BrickRotatedAudioEffect : AudioEffect, IInjectable, IRotatedBrickInjectable
{
	Brick _rotatedBrick;

	/// <summary>
	/// The pitch is drawn once per instance at construction, between 0.8 and 1.2; Clone builds a
	/// new instance, so each clone draws a fresh pitch.
	/// </summary>
	public BrickRotatedAudioEffect() : base("SFX_BRICK_ROTATE", 1, 0, UnityEngine.Random.Range(0.8f, 1.2f))
	{}

	public override AbstractEffect Clone()
	{
		return new BrickRotatedAudioEffect();
	}

	public void SetRotatedBrick(Brick brick)
	{
		_rotatedBrick = brick;
	}

	protected override void _Start()
	{
		// random piano sound
		if (_rotatedBrick.resourceId == "BRICK_MYSTERY_03")
		{
			// Unity's integer Random.Range excludes the maximum, so this yields 1 to 23; for
			// example, 7 gives "SFX_BRICK_ROTATED_PIANO_7".
			int randomPianoSound = Random.Range(1, 24);
			_resourceName = "SFX_BRICK_ROTATED_PIANO_" + randomPianoSound;
			// Piano notes play at pitch 1 instead of the random pitch set in the constructor.
			_pitch = 1.0f;
		}

		base._Start();
	}
}

public class CollisionAudioEffect : AbstractEffect, IInjectable, ISpawnedBrickInjectable
{
	Brick _spawnedBrick;

	public CollisionAudioEffect() : base()
	{}

	public override AbstractEffect Clone()
	{
		return new CollisionAudioEffect();
	}

	public void SetSpawnedBrick(Brick brick)
	{
		_spawnedBrick = brick;
	}

    protected override void _Start()
	{
		// random piano sound
		if (_spawnedBrick.resourceId == "BRICK_MYSTERY_03")
		{
			// The added component receives the note names; this effect itself plays no sound.
			CollisionSoundBehaviour soundBehaviour = _spawnedBrick.gameObject.AddComponent<CollisionSoundBehaviour>();
			string[] resources = new string[21];
			// Indices 0 to 20 are filled with notes 1 to 21.
			for (int i = 1; i <= 21; i++)
			{
				resources[i - 1] = "SFX_BRICK_ROTATED_PIANO_" + i;
			}
			soundBehaviour.resources = resources;
		}

		// Completes and finishes at once; any sound comes from the added component.
		_CompleteAndFinish();
	}
}

/// <summary>
/// 
/// This effect plays the sound of the brick in the current player's hand.
/// It stops the audio if that brick has collided with anything or been removed it.
/// 
/// </summary>
public class CurrentBrickAudioEffect : AudioEffect, IBrickInjectable, IInjectable, ISpawnedBrickInjectable
{
	protected Brick _brick;
	protected AbstractGamePlayController _gamePlayController;

	/// <summary>
	/// Loop is forced to true and online sync to false, so the sound runs until stopped;
	/// waitOnComplete defaults to true, so complete waits for the sound to end.
	/// </summary>
	public CurrentBrickAudioEffect(string resourceName, float volume = 1, float delay = 0, float pitch = 1, bool waitOnComplete = true, bool instant = true): base(resourceName, volume, delay, pitch, true, waitOnComplete, instant, false)
	{}

	protected override void _Cleanup()
	{
		_RemoveEventListeners();
		// A started, unfinished effect still has sound playing, so the sound is stopped before the
		// base drops the controller; if playback had failed, _Start would already have finished
		// the effect.
		if (_started && _finished == false)
		{
			_audioController.Stop();
		}

		base._Cleanup();
	}

	public void SetSpawnedBrick(Brick brick)
	{
		_brick = brick;
	}

	/// <summary>
	/// Both injection setters write the same field, so whichever runs last sets the brick.
	/// </summary>
	public void SetBrick(Brick brick)
	{
		_brick = brick;
	}

	public override AbstractEffect Clone()
	{
		return new CurrentBrickAudioEffect(_resourceName, _volume, _delay, _pitch, _waitOnComplete, instant);
	}

	protected override void _Start()
	{
		// The base starts the sound before the brick listeners are added; _brick must be set by
		// this point or this throws NullReferenceException.
		base._Start();

		_brick.collisionEnter += _HandleBrickCollisionEnter;
		_brick.remove += _HandleBrickRemoved;
	}

	protected void _Stop()
	{
		if (_audioController != null)
		{
			_audioController.Stop();
		}

		// Finish is raised directly rather than waiting for the audio controller's complete event.
		_OnFinish();
	}

	protected void _RemoveEventListeners()
	{
		if (_brick != null)
		{
			_brick.collisionEnter -= _HandleBrickCollisionEnter;
			_brick.remove -= _HandleBrickRemoved;
		}
	}

    private void _HandleBrickRemoved(WorldObject worldObject)
    {
        _RemoveEventListeners();
        _Stop();
    }

    private void _HandleBrickCollisionEnter(Brick brick, Collision2D collision2D)
    {
        // Listeners are removed before stopping, so a second collision or a removal cannot stop
        // and finish the effect twice.
        _RemoveEventListeners();
        _Stop();
    }
}

public class DependentLoopingAudioEffect : AudioEffect, IDependentEffect
{
    public System.Collections.Generic.List<AbstractEffect> dependeeEffects
    {
        get; private set;
    }
    private Brick _placedBrick;
    private bool _dependantOnFinish;

    /// <summary>
    /// This overload passes false for syncOnline; the other overload leaves it at the AudioEffect
    /// default.
    /// </summary>
    public DependentLoopingAudioEffect(AbstractEffect dependeeEffect, string resourceName, float volume = 1, float delay = 0, float pitch = 1, bool waitOnComplete = false, bool instant = false, bool dependantOnFinish = false) : base(resourceName, volume, delay, pitch, true, waitOnComplete, instant, false)
    {
        _dependantOnFinish = dependantOnFinish;
        dependeeEffects = new System.Collections.Generic.List<AbstractEffect>();
        AddDependeeEffect(dependeeEffect);
    }

    public DependentLoopingAudioEffect(string resourceName, float volume = 1, float delay = 0, float pitch = 1, bool waitOnComplete = false, bool instant = false, bool dependantOnFinish = false) : base(resourceName, volume, delay, pitch, true, waitOnComplete, instant)
    {
        _dependantOnFinish = dependantOnFinish;
        dependeeEffects = new System.Collections.Generic.List<AbstractEffect>();
    }

    protected override void _Cleanup()
	{
        if (_started && _finished == false && _audioController != null)
        {
		    _audioController.Stop();
        }

        base._Cleanup();

        // Both handlers are removed from every remaining dependee, because which one was added
        // depends on _dependantOnFinish.
        foreach (AbstractEffect dependeeEffect in dependeeEffects)
        {
            dependeeEffect.finish -= _HandleComplete;
            dependeeEffect.complete -= _HandleComplete;
        }
    }

    public void AddDependeeEffect(AbstractEffect effect)
    {
        dependeeEffects.Add(effect);

        // Either finish or complete of the dependee is watched, as chosen once by
        // _dependantOnFinish.
        if (_dependantOnFinish)
        {
            effect.finish += _HandleComplete;
        }
        else
        {
            effect.complete += _HandleComplete;
        }
    }

    public override AbstractEffect Clone()
	{
		// Clone uses the overload without dependees, so a clone watches nothing until
		// AddDependeeEffect is called.
		return new DependentLoopingAudioEffect(_resourceName, _volume, _delay, _pitch, _waitOnComplete, instant, _dependantOnFinish);
    }

    protected override void _Start()
    {
		base._Start();
    }

    protected void _Stop()
    {
        if (_audioController != null)
        {
            _audioController.Stop();
        }

        _OnFinish();
    }
    
    private void _HandleComplete(AbstractEffect effect)
    {
        effect.complete -= _HandleComplete;
        effect.finish -= _HandleComplete;
        dependeeEffects.Remove(effect);
        // The loop stops only when the last watched effect is removed; with two dependees, the
        // first one leaves one behind and the sound keeps playing.
        if (dependeeEffects.Count == 0)
        {
            _Stop();
        }
    }
}
