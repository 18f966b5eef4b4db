/*
 * Casts a set of named spells several times, one round per new brick. Start casts the first round
 * and reports complete; each later round is flagged when the local gameplay controller spawns a
 * brick and is cast on the next Update. A forced brick replacement adds a round and skips the
 * following spawn. Placing a brick, or losing a non-physical one, finishes the effect once no
 * rounds remain.
 */
using System;
using System.Collections.Generic;

public class RepeatingSpellEffect : AbstractEffect, IGameControllerInjectable, IInjectable, ILocalGameInjectable, IUpdatable
{
	private LocalGamePlayController _localGamePlayController;

	private AbstractGameController _gameController;

	private int _repeatCount;

	private bool _ignoreNextBrick;

	private string[] _spellNames;

	private bool _castSpells;

	public RepeatingSpellEffect(string[] spellNames, int repeatCountIn, bool instantIn = false, string targetIn = null) : base(instantIn, targetIn)
	{
		this._spellNames = spellNames;
		this._repeatCount = repeatCountIn;
	}

	protected override void _Cleanup()
	{
		base._Cleanup();
		if (this._localGamePlayController != null)
		{
			this._localGamePlayController.spawnBrick -= new Action<Brick>(this._HandleBrickSpawned);
			this._localGamePlayController.replaceBrick -= new Action<Brick, bool>(this._HandleBrickReplaced);
			this._localGamePlayController.placeBrick -= new Action<Brick>(this._HandleBrickPlaced);
			this._localGamePlayController.loseBrick -= new Action<Brick>(this._HandleBrickLost);
		}
	}

	public void Update()
	{
		if (this._castSpells)
		{
			this._castSpells = false;
			this._NextSpells();
		}
	}

	public void SetLocalGamePlayController(LocalGamePlayController localGamePlayController)
	{
		this._localGamePlayController = localGamePlayController;
		this._localGamePlayController.spawnBrick += new Action<Brick>(this._HandleBrickSpawned);
		this._localGamePlayController.replaceBrick += new Action<Brick, bool>(this._HandleBrickReplaced);
		this._localGamePlayController.placeBrick += new Action<Brick>(this._HandleBrickPlaced);
		this._localGamePlayController.loseBrick += new Action<Brick>(this._HandleBrickLost);
	}

	public void SetGameController(AbstractGameController gameController)
	{
		this._gameController = gameController;
	}

	public override AbstractEffect Clone()
	{
		// The names array is copied, and the clone takes the rounds still left, not the original
		// count.
		return new RepeatingSpellEffect(this._spellNames.Clone() as string[], this._repeatCount, base.instant, base.target);
	}

	protected override void _Start()
	{
		this._NextSpells();
		this._OnComplete();
	}

	/// <summary>
	/// Each round collects the spellEffects of every named spell from the SpellManager and hands a
	/// clone of each to the game controller.
	/// </summary>
	private void _NextSpells()
	{
		if (this._repeatCount > 0)
		{
			this._repeatCount--;
			List<AbstractEffect> list = new List<AbstractEffect>();
			string[] spellNames = this._spellNames;
			for (int i = 0; i < spellNames.Length; i++)
			{
				string text = spellNames[i];
				AbstractSpell spell = Singleton<SpellManager>.instance.GetSpell(text);
				list.AddRange(spell.spellEffects);
			}
			foreach (AbstractEffect current in list)
			{
				AbstractEffect abstractEffect = current.Clone();
				this._gameController.AddSpellEffect(abstractEffect);
			}
		}
	}

	private void _CheckFinished()
	{
		// With a count of 2, start casts round one and leaves 1. The next spawn casts round two
		// and leaves 0, and the next placement finishes.
		if (this._repeatCount == 0)
		{
			this._OnFinish();
		}
	}

	private void _HandleBrickSpawned(Brick brick)
	{
		if (!this._ignoreNextBrick && brick.hasGameObject)
		{
			this._castSpells = true;
		}
		this._ignoreNextBrick = false;
	}

	private void _HandleBrickReplaced(Brick brick, bool forced)
	{
		if (forced)
		{
			this._repeatCount++;
		}
		// Set so that the next spawn event does not start a round.
		this._ignoreNextBrick = true;
	}

	private void _HandleBrickPlaced(Brick brick)
	{
		this._CheckFinished();
	}

	private void _HandleBrickLost(Brick brick)
	{
		if (!brick.physical)
		{
			this._HandleBrickPlaced(brick);
		}
	}
}
