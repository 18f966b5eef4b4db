/*
 * Builds every spell when Execute runs, registers each with SpellManager, then reports success.
 * Each spell has three effect lists: pre-cast, spell and post-cast. Dark spells get a generated
 * wizard-beam sequence around the caller's effects: the caller's pre-cast effects come after the
 * generated ones and its post-cast effects come before them. Light spells get a shorter self-cast
 * sequence placed the same way. Compound spells list other spell names instead of effects, and
 * subclasses tune speed, fast casting and delays through the protected fields and the two virtual
 * hooks.
 */
using System;
using System.Collections.Generic;

public abstract class AbstractInitSpellsCommand : AbstractCommand
{
	/// <summary>
	/// Passed to both the cast-upward and the beam-down effects of each dark spell; read when
	/// Execute builds them, so a subclass constructor can change it.
	/// </summary>
	protected float _beamSpeed = 1;
	/// <summary>
	/// Chooses between the two pre-cast and post-cast orderings in _CreateDarkBrickCastEffects.
	/// </summary>
	protected bool _fastCasting =  false;
	/// <summary>
	/// When false, _CreateDelayEffect makes every delay zero; DelayEffect instances created
	/// directly are not affected.
	/// </summary>
	protected bool _useDelays = true;
	
	/// <summary>
	/// These three arrays are built once, so the same effect objects appear in every spell that
	/// uses them.
	/// </summary>
	private AbstractEffect[] _defaultPreCastEffects;
	private AbstractEffect[] _compoundPreCastEffects;
	private AbstractEffect[] _defaultPostCastEffects;

	/// <summary>
	/// This runs before a subclass constructor body, so _useDelays is still true here and the
	/// default 0.3 post-cast delay keeps its length even when a subclass turns delays off.
	/// </summary>
	public AbstractInitSpellsCommand() : base(null, null)
	{
		_defaultPreCastEffects = new AbstractEffect[]
		{
			new MoveBrickUpEffect()
		};
		
		_compoundPreCastEffects = new AbstractEffect[]
		{
			new MoveBrickUpEffect(),
			new AudioEffect("SFX_CAST_DARK_MAGIC_INTENSE")
		};

		_defaultPostCastEffects = new AbstractEffect[]
		{
			_CreateDelayEffect(0.3f)
		};
	}

	/// <summary>
	/// The first block, MINIBASE, like EXTRA_LIFE and UNDO, calls _RegisterSpell directly with its
	/// own full sequence and the default light flag, so it gets none of the generated light effects
	/// such as PauseSpellControlEffect or the shake. Light-flagged spells are registered first,
	/// then single dark spells, then a section of single-use variants, compounds and repeating
	/// spells that refer to other spells by name.
	/// </summary>
	public override void Execute()
	{
		// WIZARD SPELLS
		#region MINIBASE
		_RegisterSpell(
			"MINIBASE",
			"MINIBASE_SPELL_ICON",
			new AbstractEffect[]
			{
				new PauseBrickControlEffect(),
				new MoveBrickUpEffect(),
				new WizardCastSelfAnimationEffect()
			},
			new AbstractEffect[]
			{
				new AudioEffect("SFX_SPAWN_MINIBASE", 1, 0, 1, false, false, false, true),
				new SpawnTowerPieceEffect()
			},
			new AbstractEffect[]
			{
				new RandomCompoundEffect(new AbstractEffect[]
				{
					new AudioEffect("SFX_CAST_LIGHT_MAGIC_1", 1, 0.1f, 1, false, false, false, true),
					new AudioEffect("SFX_CAST_LIGHT_MAGIC_2", 1, 0.1f, 1, false, false, false, true)
				}),
				new WizardLightningEffect(),
				new DelayEffect(0.3f),
				new ResumeBrickControlEffect(),
				new ClearEffectPipeEffect()
			}
		);
		#endregion

		#region PETRIFY
		// Light helper spell: these become the main spell effects, wrapped by the generated
		// self-cast sequence, with the light flag left true.
		_AddLightCurrentBrickSpell(
			"PETRIFY",
			"PETRIFY_SPELL_ICON",
			new AbstractEffect[]
			{
				new ApplyModifierEffect(new PetrifyBrickModifier())
			}
		);
		#endregion

		#region IVY
		_AddLightCurrentBrickSpell(
			"IVY",
			"IVY_SPELL_ICON",
			new AbstractEffect[]
			{
				new IvyEffect()
			}
		);
		#endregion

		#region AUTO BUILD
		// The sound and the modifier are built first so the sound can be tied to this exact
		// modifier instance; both instances then go into the spell's effects.
		ApplyRepeatingModifierEffect autoBuildModifier = new ApplyRepeatingModifierEffect(new AutoBuildBrickModifier(), 5);
		DependentLoopingAudioEffect autoBuildSfx = new DependentLoopingAudioEffect("SFX_AUTO_BUILD", 1, 0f, 1f);
		autoBuildSfx.AddDependeeEffect(autoBuildModifier);
		_AddLightCurrentBrickSpell(
			"AUTO_BUILD",
			"AUTO_BUILD_SPELL_ICON",
			new AbstractEffect[]
			{
				autoBuildSfx,
				autoBuildModifier
			}
		);
		#endregion
			
		#region EXTRA LIFE
		// Registered directly with its own sequence, like MINIBASE, but it has no
		// MoveBrickUpEffect and fetches no brick.
		_RegisterSpell(
			"EXTRA_LIFE",
			"EXTRA_LIFE_SPELL_ICON",
			new AbstractEffect[]
			{
				new PauseBrickControlEffect(),
				new WizardCastSelfAnimationEffect()
			},
			new AbstractEffect[]
			{
				new AudioEffect("SFX_SPAWN_LIFE", 1, 0, 1, false, false, false, true),
				new SpawnExtraLifeEffect()
			},
			new AbstractEffect[]
			{
				new RandomCompoundEffect(new AbstractEffect[]
				{
					new AudioEffect("SFX_CAST_LIGHT_MAGIC_1", 1, 0.1f, 1, false, false, false, true),
					new AudioEffect("SFX_CAST_LIGHT_MAGIC_2", 1, 0.1f, 1, false, false, false, true)
				}),
				new WizardLightningEffect(),
				new DelayEffect(0.3f),
				new ResumeBrickControlEffect(),
				new ClearEffectPipeEffect()
			}
		);
		#endregion
		
		#region UNDO
		// Its own brick getter, GetLastBrickFromTowerEffect, sits in the spell list before the
		// undo effect; the pre-cast list has no getter.
		_RegisterSpell(
			"UNDO",
			"UNDO_SPELL_ICON",
			new AbstractEffect[]
			{
				new PauseBrickControlEffect(),
				new WizardCastSelfAnimationEffect()
			},
			new AbstractEffect[]
			{
				new GetLastBrickFromTowerEffect(),
				new UndoLastPlacedBrickEffect()
			},
			new AbstractEffect[]
			{
				new RandomCompoundEffect(new AbstractEffect[]
				{
					new AudioEffect("SFX_CAST_LIGHT_MAGIC_1", 1, 0.1f, 1, false, false, false, true),
					new AudioEffect("SFX_CAST_LIGHT_MAGIC_2", 1, 0.1f, 1, false, false, false, true)
				}),
				new WizardLightningEffect(),
				new DelayEffect(0.3f),
				new ResumeBrickControlEffect(),
				new ClearEffectPipeEffect()
			}
		);
		#endregion
		
		// MONSTER SPELLS
		#region BUBBLE
		_AddDarkTowerBrickSpell(
			"BUBBLE",
			"BUBBLE_SPELL_ICON",
			new AbstractEffect[]
			{},
			new AbstractEffect[]
			{
				new GetLastBrickFromTowerEffect(new Type[] { typeof(BubbleBrickModifier), typeof(BubbleFailModifier) }),
				new AudioEffect("SFX_BUBBLE", 1, 0, 1, false, false, false, true),
				new BubbleEffect()
			},
			new AbstractEffect[]
			{
				_CreateDelayEffect(0.5f)
			},
			new Type[] { typeof(BubbleBrickModifier), typeof(BubbleFailModifier) }
		);
		#endregion

		#region LARGE
		// Three-argument dark overload: the shared default pre-cast and the 0.3 default post-cast
		// delay go around the generated beam sequence, which fetches the current brick once more
		// before this list fetches it again.
		_AddDarkCurrentBrickSpell(
			"LARGE",
			"LARGE_SPELL_ICON",
			new AbstractEffect[]
			{
				new GetCurrentBrickEffect(),
				new ApplyModifierEffect(new LargeBrickModifier(), true)
			}
		);
		#endregion

		#region MYSTERY
		// Four-argument overload, so the first array replaces the default pre-cast effects; it
		// runs after the generated beam sequence and ends by removing the shake it applied.
		_AddDarkCurrentBrickSpell(
			"MYSTERY",
			"MYSTERY_SPELL_ICON",
			new AbstractEffect[]
			{
				new MoveBrickUpEffect(),
				new ApplyModifierEffect(new ShakeModifier(), true),
				new DelayEffect(0.15f),
				new RemoveModifierEffect<ShakeModifier>()
			},
			new AbstractEffect[]
			{
				new GetCurrentBrickEffect(),
				new SpawnMysteryBrickEffect()
			}
		);
		#endregion

		#region SLOW
		// The balloon orb carries its own nested effect list, which pauses, shakes, slows and
		// resumes the brick; the spell list itself only fetches targets and spawns the orb. The
		// default pre-cast and post-cast effects apply, and the generated getter is
		// GetTopTowerpartFromTowerEffect.
		_AddDarkTowerTopPartSpell(
			"SLOW",
			"SLOW_SPELL_ICON",
			new AbstractEffect[]
			{
				new GetCurrentBrickEffect(),
				new GetTopTowerpartFromTowerEffect(),
				new AudioEffect("SFX_SPAWN_BALLOON", 1, 0, 1, false, false, false, true),
				new SpawnBalloonOrbEffect(new AbstractEffect[]
				{
					new PauseBrickControlEffect(),
					new GetCurrentBrickEffect(),
					new ApplyModifierEffect(new ShakeModifier(), true),
					new AudioEffect("SFX_BALLOON_COLLISION", 1, 0, 1, false, false, false, true),
					_CreateDelayEffect(0.3f),
					new RemoveModifierEffect<ShakeModifier>(),
					new RandomAudioEffect(new string[]
					{
						"SFX_BALLOON_DOWN_1",
						"SFX_BALLOON_DOWN_2"
					}),
					new ApplyModifierEffect(new SlowBrickModifier()),
					_CreateDelayEffect(0.3f),
					new ResumeBrickControlEffect(),
					new ClearEffectPipeEffect()
				}, "SLOW")
			}
		);
		#endregion

		#region MIST
		// No extra pre-cast effects and a 0.5 optional delay afterwards; with _useDelays false, as
		// in single-player, that delay becomes zero.
		_AddDarkTowerTopPartSpell(
			"MIST",
			"MIST_SPELL_ICON",
			new AbstractEffect[]
			{},
			new AbstractEffect[]
			{
				new SpawnMistEffect()
			},
			new AbstractEffect[]
			{
				_CreateDelayEffect(0.5f)
			}
		);
		#endregion

		#region GRASSY
		// The generated getter gets a null exclusion list here, and the spell list fetches the
		// last tower brick again before GrassyEffect.
		_AddDarkTowerBrickSpell(
			"GRASSY",
			"GRASSY_SPELL_ICON",
			new AbstractEffect[]
			{},
			new AbstractEffect[]
			{
				new GetLastBrickFromTowerEffect(),
				new GrassyEffect()
			},
			new AbstractEffect[]
			{
				_CreateDelayEffect(0.3f)
			}
		);
		#endregion

		#region AUTO ROTATE
		_AddDarkCurrentBrickSpell(
			"AUTO_ROTATE",
			"AUTO_ROTATE_SPELL_ICON",
			new AbstractEffect[]
			{
				new GetCurrentBrickEffect(),
				new AudioEffect("SFX_AUTO_ROTATE_START", 1, 0, 1, false, false, false, true),
				new ApplyModifierEffect(new AutoRotateBrickModifier())
			}
		);
		#endregion

		#region NO ROTATE
		_AddDarkCurrentBrickSpell(
			"NO_ROTATE",
			"NO_ROTATE_SPELL_ICON",
			new AbstractEffect[]
			{
				new GetCurrentBrickEffect(),
				new ApplyModifierEffect(new NoRotateBrickModifier())
			}
		);
		#endregion

		#region FAST
		// Applies the modifier through ApplyRepeatingModifierEffect with argument 5; FAST_SINGLE
		// below uses a plain ApplyModifierEffect for the same modifier.
		_AddDarkCurrentBrickSpell(
			"FAST",
			"FAST_SPELL_ICON",
			new AbstractEffect[]
			{
				new GetCurrentBrickEffect(),
				new AudioEffect("SFX_FAST_BRICKS", 1, 0, 1, false, false, false, true),
				new ApplyRepeatingModifierEffect(new FastBrickModifier(), 5)
			}
		);
		#endregion

		#region ICE
		// Same pattern as FAST, with argument 4; ICE_SINGLE below is the plain-modifier form.
		_AddDarkCurrentBrickSpell(
			"ICE",
			"ICE_SPELL_ICON",
			new AbstractEffect[]
			{
				new GetCurrentBrickEffect(),
				new ApplyRepeatingModifierEffect(new IceBrickModifier(), 4)
			}
		);
		#endregion

		#region GHOST
		// The same four modifier types go to both fetches: the generated pre-cast getter and the
		// spell's own GetLastBrickFromTowerEffect. The pre-cast array passed is the shared default
		// one.
		_AddDarkTowerBrickSpell(
			"GHOST",
			"GHOST_SPELL_ICON",
			_defaultPreCastEffects,
			new AbstractEffect[]
			{
				new GetLastBrickFromTowerEffect(new Type[]
				{
					typeof(GhostsBrickModifier),
					typeof(PetrifyBrickModifier),
					typeof(IvyBrickModifier),
					typeof(IvyChildBrickModifier)
				}),
				new ApplyModifierEffect(new GhostsBrickModifier(1.5f))
			},
			new AbstractEffect []
			{
				_CreateDelayEffect(0.5f)
			},
			new Type []
			{
				typeof(GhostsBrickModifier),
				typeof(PetrifyBrickModifier),
				typeof(IvyBrickModifier),
				typeof(IvyChildBrickModifier)
			}
		);
		#endregion
		
		#region --- COMPOUND SPELLS ---
		#region FAST (SINGLE)
		// Registered before the compound and repeating spells that list FAST_SINGLE and ICE_SINGLE
		// by name.
		_AddDarkCurrentBrickSpell(
			"FAST_SINGLE",
			"FAST_SPELL_ICON",
			new AbstractEffect[]
			{
				new GetCurrentBrickEffect(),
				new AudioEffect("SFX_FAST_BRICKS", 1, 0, 1, false, false, false, true),
				new ApplyModifierEffect(new FastBrickModifier(), true)
			}
		);
		#endregion
		
		#region ICE (SINGLE)
		_AddDarkCurrentBrickSpell(
			"ICE_SINGLE",
			"ICE_SPELL_ICON",
			new AbstractEffect[]
			{
				new GetCurrentBrickEffect(),
				new ApplyModifierEffect(new IceBrickModifier(), true)
			}
		);
		#endregion
		
		#region LARGE NO ROTATE
		// Compound spell: the components are named rather than built. The helper adds the shared
		// compound pre-cast (MoveBrickUpEffect plus an intense dark-magic sound) and the default
		// post-cast delay around the generated beam sequence.
		_AddDarkCurrentBrickCompoundSpell(
			"LARGE_NO_ROTATE",
			"SUPER_SPELL_ICON",
			new string[]
			{
				"LARGE",
				"NO_ROTATE"
			}
		);
		#endregion
		
		#region LARGE MYSTERY
		// Component order differs between compounds, with several putting MYSTERY first, and it is
		// passed to CompoundSpell exactly as written.
		_AddDarkCurrentBrickCompoundSpell(
			"LARGE_MYSTERY",
			"SUPER_SPELL_ICON",
			new string[]
			{
				"MYSTERY",
				"LARGE"
			}
		);
		#endregion
		
		#region LARGE NO ROTATE MYSTERY
		_AddDarkCurrentBrickCompoundSpell(
			"LARGE_NO_ROTATE_MYSTERY",
			"SUPER_SPELL_ICON",
			new string[]
			{
				"MYSTERY",
				"LARGE",
				"NO_ROTATE"
			}
		);
		#endregion
		
		#region LARGE ICE
		_AddDarkCurrentBrickCompoundSpell(
			"LARGE_ICE",
			"SUPER_SPELL_ICON",
			new string[]
			{
				"LARGE",
				"ICE"
			}
		);
		#endregion
		
		#region LARGE ICE (SINGLE)
		_AddDarkCurrentBrickCompoundSpell(
			"LARGE_ICE_SINGLE",
			"SUPER_SPELL_ICON",
			new string[]
			{
				"LARGE",
				"ICE_SINGLE"
			}
		);
		#endregion
		
		#region LARGE AUTO ROTATE
		_AddDarkCurrentBrickCompoundSpell(
			"LARGE_AUTO_ROTATE",
			"SUPER_SPELL_ICON",
			new string[]
			{
				"LARGE",
				"AUTO_ROTATE"
			}
		);
		#endregion
		
		#region FAST NO ROTATE
		_AddDarkCurrentBrickCompoundSpell(
			"FAST_NO_ROTATE",
			"SUPER_SPELL_ICON",
			new string[]
			{
				"FAST",
				"NO_ROTATE"
			}
		);
		#endregion
		
		#region FAST NO ROTATE (REPEATING)
		// Not a compound: it is an ordinary dark spell whose only spell effect is a
		// RepeatingSpellEffect over named spells, so it gets the default pre-cast instead of the
		// compound one.
		_AddDarkCurrentBrickSpell(
			"FAST_NO_ROTATE_REPEATING",
			"SUPER_DUPER_SPELL_ICON",
			new AbstractEffect[]
			{
				new RepeatingSpellEffect(new string[]
				{
					"FAST_SINGLE",
					"NO_ROTATE",
				}, 4, false)
			}
		);
		#endregion
		
		#region FAST LARGE
		_AddDarkCurrentBrickCompoundSpell(
			"FAST_LARGE",
			"SUPER_SPELL_ICON",
			new string[]
			{
				"LARGE",
				"FAST"
			}
		);
		#endregion
		
		#region FAST MIST
		// MIST on its own targets the tower top, but here the generated getter is
		// GetCurrentBrickEffect, as it is for every compound built through this helper.
		_AddDarkCurrentBrickCompoundSpell(
			"FAST_MIST",
			"SUPER_SPELL_ICON",
			new string[]
			{
				"FAST",
				"MIST"
			}
		);
		#endregion
		
		#region FAST MYSTERY
		_AddDarkCurrentBrickCompoundSpell(
			"FAST_MYSTERY",
			"SUPER_SPELL_ICON",
			new string[]
			{
				"MYSTERY",
				"FAST"
			}
		);
		#endregion

		#region FAST LARGE MYSTERY NO ROTATE
		_AddDarkCurrentBrickCompoundSpell(
			"FAST_LARGE_NO_ROTATE_MYSTERY",
			"SUPER_SPELL_ICON",
			new string[]
			{
				"MYSTERY",
				"LARGE",
				"FAST",
				"NO_ROTATE"
			}
		);
		#endregion
		
		#region NO ROTATE MIST
		_AddDarkCurrentBrickCompoundSpell(
			"NO_ROTATE_MIST",
			"SUPER_SPELL_ICON",
			new string[]
			{
				"NO_ROTATE",
				"MIST"
			}
		);
		#endregion

		#region NO ROTATE MYSTERY
		_AddDarkCurrentBrickCompoundSpell(
			"NO_ROTATE_MYSTERY",
			"SUPER_SPELL_ICON",
			new string[]
			{
				"MYSTERY",
				"NO_ROTATE"
			}
		);
		#endregion
		
		#region ICE MYSTERY
		_AddDarkCurrentBrickCompoundSpell(
			"ICE_MYSTERY",
			"SUPER_SPELL_ICON",
			new string[]
			{
				"MYSTERY",
				"ICE"
			}
		);
		#endregion
		
		#region ICE AUTO ROTATE
		_AddDarkCurrentBrickCompoundSpell(
			"ICE_AUTO_ROTATE",
			"SUPER_SPELL_ICON",
			new string[]
			{
				"ICE",
				"AUTO_ROTATE"
			}
		);
		#endregion

		#region ICE AUTO ROTATE MYSTERY (REPEATING)
		// Its own pre-cast repeats the compound pre-cast (MoveBrickUpEffect and the intense sound)
		// and adds a short shake; then the repeating effect runs over three named spells.
		_AddDarkCurrentBrickSpell(
			"ICE_AUTO_ROTATE_MYSTERY",
			"SUPER_DUPER_SPELL_ICON",
			new AbstractEffect[]
			{
				new MoveBrickUpEffect(),
				new AudioEffect("SFX_CAST_DARK_MAGIC_INTENSE"),
				new ApplyModifierEffect(new ShakeModifier(), true),
				new DelayEffect(0.15f),
				new RemoveModifierEffect<ShakeModifier>()
			},
			new AbstractEffect[]
			{
				new RepeatingSpellEffect(new string[]
				{
					"MYSTERY",
					"ICE_SINGLE",
					"AUTO_ROTATE",
				}, 4, false)
			}
		);
		#endregion
		
		#region SLOW AUTO ROTATE
		_AddDarkCurrentBrickCompoundSpell(
			"SLOW_AUTO_ROTATE",
			"SUPER_SPELL_ICON",
			new string[]
			{
				"SLOW",
				"AUTO_ROTATE"
			}
		);
		#endregion
		#endregion
		
		// Success is reported only after every registration above has run in sequence.
		_CommandDone(AbstractCommand.SUCCESS);
	}
	#region --- HELPERS ---
	/// <summary>
	/// Wraps spellEffects with empty pre-cast and post-cast lists.
	/// </summary>
	private void _RegisterSpell(string spellName, string resourceName, AbstractEffect[] spellEffects, bool light = true)
	{
		_RegisterSpell(spellName, resourceName, new AbstractEffect[]{}, spellEffects, new AbstractEffect[]{}, light);
	}
	
	/// <summary>
	/// The name passes through _CreateSpellName, and only the main spell effects pass through
	/// _CreateEffects, so pre-cast and post-cast lists keep any MoveBrickUpEffect.
	/// </summary>
	private void _RegisterSpell(string spellName, string resourceName, AbstractEffect[] preCastEffects, AbstractEffect[] spellEffects, AbstractEffect[] postCastEffects, bool light = true)
	{
		spellName = _CreateSpellName(spellName);
		spellEffects = _CreateEffects(spellEffects);
		SpellManager.instance.RegisterSpell(new Spell(spellName, resourceName, preCastEffects, spellEffects, postCastEffects, light));
	}
	
	/// <summary>
	/// Only the compound's own name passes through _CreateSpellName; the component names are handed
	/// on unchanged and nothing is filtered. Example: in single-player, LARGE_ICE is registered as
	/// LARGE_ICE_SINGLE_PLAYER while its components stay LARGE and ICE.
	/// </summary>
	private void _RegisterSpell(string spellName, string resourceName, AbstractEffect[] preCastEffects, string[] spellNames, AbstractEffect[] postCastEffects, bool light = true)
	{
		spellName = _CreateSpellName(spellName);
		SpellManager.instance.RegisterSpell(new CompoundSpell(spellName, resourceName, preCastEffects, spellNames, postCastEffects, light));
	}

	/// <summary>
	/// Returns the name unchanged by default; the single-player subclass turns PETRIFY into
	/// PETRIFY_SINGLE_PLAYER.
	/// </summary>
	protected virtual string _CreateSpellName(string baseSpellName)
	{
		return baseSpellName;
	}
	
	protected virtual AbstractEffect[] _CreateEffects(AbstractEffect[] baseEffects)
	{
		return baseEffects;
	}
	
	/// <summary>
	/// Keeps the delay when required is true or delays are on, and uses zero otherwise. Example:
	/// 0.5 with _useDelays false gives DelayEffect(0). It reads _useDelays at call time, so calls
	/// from the constructor and from Execute can differ.
	/// </summary>
	private DelayEffect _CreateDelayEffect(float delay, bool required = false)
	{
		float effectDelay = required || _useDelays ? delay : 0;
		return new DelayEffect(effectDelay);
	}
	
	/// <summary>
	/// Dark spells on the falling brick: each call creates a new GetCurrentBrickEffect as the
	/// generated getter, and any pre-cast or post-cast list not passed falls back to the shared
	/// defaults.
	/// </summary>
	private void _AddDarkCurrentBrickSpell(string spellName, string iconResource, AbstractEffect[] spellEffects)
	{
		_SetupDarkBrickSpellEffects(spellName, iconResource, _defaultPreCastEffects, spellEffects, _defaultPostCastEffects, new GetCurrentBrickEffect());
	}
	
	private void _AddDarkCurrentBrickSpell(string spellName, string iconResource, AbstractEffect[] preCastEffects, AbstractEffect[] spellEffects)
	{
		_SetupDarkBrickSpellEffects(spellName, iconResource, preCastEffects, spellEffects, _defaultPostCastEffects, new GetCurrentBrickEffect());
	}
	
	private void _AddDarkCurrentBrickSpell(string spellName, string iconResource, AbstractEffect[] preCastEffects, AbstractEffect[] spellEffects, AbstractEffect[] postCastEffects)
	{
		_SetupDarkBrickSpellEffects(spellName, iconResource, preCastEffects, spellEffects, postCastEffects, new GetCurrentBrickEffect());
	}
	
	/// <summary>
	/// excludingBrickModifiers defaults to null and goes unchanged to the generated
	/// GetLastBrickFromTowerEffect.
	/// </summary>
	private void _AddDarkTowerBrickSpell(string spellName, string iconResource, AbstractEffect[] preCastEffects, AbstractEffect[] spellEffects, AbstractEffect[] postCastEffects, Type[] excludingBrickModifiers = null)
	{
		_SetupDarkBrickSpellEffects(spellName, iconResource, preCastEffects, spellEffects, postCastEffects, new GetLastBrickFromTowerEffect(excludingBrickModifiers));
	}
	
	private void _AddDarkTowerTopPartSpell(string spellName, string iconResource, AbstractEffect[] spellEffects)
	{
		_SetupDarkBrickSpellEffects(spellName, iconResource, _defaultPreCastEffects, spellEffects, _defaultPostCastEffects, new GetTopTowerpartFromTowerEffect());
	}
	
	private void _AddDarkTowerTopPartSpell(string spellName, string iconResource, AbstractEffect[] preCastEffects, AbstractEffect[] spellEffects, AbstractEffect[] postCastEffects)
	{
		_SetupDarkBrickSpellEffects(spellName, iconResource, preCastEffects, spellEffects, postCastEffects, new GetTopTowerpartFromTowerEffect());
	}
	
	/// <summary>
	/// Uses the shared compound pre-cast and the default post-cast list.
	/// </summary>
	private void _AddDarkCurrentBrickCompoundSpell(string spellName, string iconResource, string[] spellNames)
	{
		_AddDarkCurrentBrickCompoundSpell(spellName, iconResource, _compoundPreCastEffects, spellNames, _defaultPostCastEffects);
	}
	
	private void _AddDarkCurrentBrickCompoundSpell(string spellName, string iconResource, AbstractEffect[] preCastEffects, string[] spellNames, AbstractEffect[] postCastEffects)
	{
		_SetupDarkBrickCompoundSpellEffects(spellName, iconResource, preCastEffects, spellNames, postCastEffects, new GetCurrentBrickEffect());
	}
	#endregion
	
	#region --- HELPERS ---
	/// <summary>
	/// Builds new lists for each spell, so the shared default arrays are copied in rather than
	/// changed, then registers the spell with light set to false.
	/// </summary>
	private void _SetupDarkBrickSpellEffects(string spellName, string iconResource, AbstractEffect[] preCastEffects, AbstractEffect[] spellEffects, AbstractEffect[] postCastEffects, AbstractEffect brickGetterEffect)
	{
		var preCastEffectList = new List<AbstractEffect>();
		var postCastEffectList = new List<AbstractEffect>();
		
		_SetupDarkBrickCastEffects(preCastEffectList, preCastEffects, postCastEffectList, postCastEffects, brickGetterEffect);
		
		_RegisterSpell(spellName, iconResource, preCastEffectList.ToArray(), spellEffects, postCastEffectList.ToArray(), false);
	}

	private void _SetupDarkBrickCompoundSpellEffects(string spellName, string iconResource, AbstractEffect[] preCastEffects, string[] spellNames, AbstractEffect[] postCastEffects, AbstractEffect brickGetterEffect)
	{
		var preCastEffectList = new List<AbstractEffect>();
		var postCastEffectList = new List<AbstractEffect>();
		
		_SetupDarkBrickCastEffects(preCastEffectList, preCastEffects, postCastEffectList, postCastEffects, brickGetterEffect);
		
		_RegisterSpell(spellName, iconResource, preCastEffectList.ToArray(), spellNames, postCastEffectList.ToArray(), false);
	}

	/// <summary>
	/// The caller's post-cast effects go first in the post list and the generated ones follow; the
	/// generated pre-cast effects go first and the caller's follow. Example for multiplayer LARGE:
	/// pre-cast is the beam sequence, then MoveBrickUpEffect; post-cast is DelayEffect(0.3), the
	/// dummy, shake removal, resume, laugh and clear.
	/// </summary>
	private void _SetupDarkBrickCastEffects(List<AbstractEffect> preCastEffectList, AbstractEffect[] preCastEffects, List<AbstractEffect> postCastEffectList, AbstractEffect[] postCastEffects, AbstractEffect brickGetterEffect)
	{
		postCastEffectList.AddRange(postCastEffects);

		_CreateDarkBrickCastEffects(preCastEffectList, postCastEffectList, brickGetterEffect);
		
		preCastEffectList.AddRange(preCastEffects);
	}

	/// <summary>
	/// Builds the dark cast sequence around one DummyEffect. The beam, the lane, the start sound
	/// and the guide effect are all tied to it through AddDependeeEffect, and where it lands in the
	/// post-cast list depends on _fastCasting.
	/// </summary>
	private void _CreateDarkBrickCastEffects(List<AbstractEffect> preCastEffectList, List<AbstractEffect> postCastEffectList, AbstractEffect brickGetterEffect)
	{
		var pauseEffect = new PauseBrickControlEffect();
		var toggleVisibility = new DummyEffect();

		// Created once and added to the pre-cast list once; in fast casting it is also paired with
		// the start sound inside a DependentEffect.
		var wizardCastEffect = new WizardCastUpwardEffect(_beamSpeed, 1, _fastCasting);

		var wizardBeamEffect = new WizardBeamDownEffect(_beamSpeed);
		wizardBeamEffect.AddDependeeEffect(toggleVisibility);
		
		var beamComeEffect = new WizardBeamLaneEffect();
		beamComeEffect.AddDependeeEffect(toggleVisibility);

		// This instance is tied to the dummy; the slow path adds it directly, while the fast path
		// adds it only inside the DependentEffect.
		var startSfx = new DependentLoopingAudioEffect("SFX_CAST_", 1, 0, 0.8f, false, false, false);
		startSfx.AddDependeeEffect(toggleVisibility);
		
		var toggleVisible = new SetGuideInvisibleEffect();
		toggleVisible.AddDependeeEffect(toggleVisibility);

		// Fast casting pauses at once and starts the sound paired with the cast; otherwise a
		// DelayEffect(0.5) comes first and the sound is added on its own. Both paths then share
		// the cast, getter, guide, startle, lane and beam steps.
		if(_fastCasting)
		{
			preCastEffectList.Add(pauseEffect);
			preCastEffectList.Add(new DependentEffect(startSfx, wizardCastEffect, true));
		}
		else
		{
			preCastEffectList.Add(new DelayEffect(0.5f));
			preCastEffectList.Add(pauseEffect);
			preCastEffectList.Add(startSfx);
		}

		// Adds a 0.3 wait before the cast effect; it is built directly, so _useDelays does not
		// zero it.
		if(_fastCasting)
		{
			preCastEffectList.Add(new DelayEffect(0.3f));
		}

		preCastEffectList.Add(wizardCastEffect);
		preCastEffectList.Add(brickGetterEffect);
		preCastEffectList.Add(toggleVisible);
		preCastEffectList.Add(new WizardStartleEffect(false));
		preCastEffectList.Add(beamComeEffect);
		preCastEffectList.Add(wizardBeamEffect);

		var removeShakeEffect = new RemoveModifierEffect<ShakeModifier>();
		// The rumble is tied to removeShakeEffect, the same instance that is added to the
		// post-cast list further down.
		var regularRumbleEffect = new DependantControllerRumbleEffect(128, 128);
		regularRumbleEffect.AddDependeeEffect(removeShakeEffect);
			
		preCastEffectList.Add(regularRumbleEffect);
		preCastEffectList.Add(new ApplyModifierEffect(new ShakeModifier(), true));
		
		// Slow casting puts the dummy before shake removal; fast casting puts it after resume and
		// a 0.4 delay. Example, single-player MIST: DelayEffect(0), shake removal, resume,
		// DelayEffect(0.4), dummy, laugh, clear.
		if(!_fastCasting)
		{
			postCastEffectList.Add(toggleVisibility);
		}

		postCastEffectList.Add(removeShakeEffect);
		postCastEffectList.Add(new ResumeBrickControlEffect());
		
		if(_fastCasting)
		{
			postCastEffectList.Add(new DelayEffect(0.4f));
			
			postCastEffectList.Add(toggleVisibility);
		}
		
		postCastEffectList.Add(new WizardLaughEvilEffect());
		postCastEffectList.Add(new ClearEffectPipeEffect());
	}
	#endregion
	
	#region --- HELPERS ---
	/// <summary>
	/// Light helper with empty caller pre-cast and post-cast lists.
	/// </summary>
	private void _AddLightCurrentBrickSpell(string spellName, string iconResource, AbstractEffect[] spellEffects)
	{
		_AddLightCurrentBrickSpell(spellName, iconResource, new AbstractEffect[]{}, spellEffects, new AbstractEffect[]{});
	}
	
	private void _AddLightCurrentBrickSpell(string spellName, string iconResource, AbstractEffect[] preCastEffects, AbstractEffect[] spellEffects, AbstractEffect[] postCastEffects)
	{
		var preCastEffectList = new List<AbstractEffect>();
		// The post list starts from the caller's effects, so they run before the generated shake
		// removal and resumes; the caller's pre-cast effects run after the generated lightning.
		var postCastEffectList = new List<AbstractEffect>(postCastEffects);

		_CreateLightBrickCastEffects(preCastEffectList, postCastEffectList, new GetCurrentBrickEffect());
		
		preCastEffectList.AddRange(preCastEffects);
		
		_RegisterSpell(spellName, iconResource, preCastEffectList.ToArray(), spellEffects, postCastEffectList.ToArray());
	}

	/// <summary>
	/// Pairs each pause with a resume and the shake with its removal: spell control, then brick
	/// control, pause before the cast, and they resume in reverse order after the shake is removed.
	/// </summary>
	private void _CreateLightBrickCastEffects(List<AbstractEffect> preCastEffects, List<AbstractEffect> postCastEffects, AbstractEffect brickGetterEffect)
	{
		preCastEffects.Add(new PauseSpellControlEffect());
		preCastEffects.Add(new PauseBrickControlEffect());
		preCastEffects.Add(new WizardCastSelfAnimationEffect());
		preCastEffects.Add(brickGetterEffect);
		preCastEffects.Add(new ApplyModifierEffect(new ShakeModifier(), true));
		preCastEffects.Add(new RandomCompoundEffect(new AbstractEffect[]
		{
			new AudioEffect("SFX_CAST_LIGHT_MAGIC_1", 1, 0.1f, 1, false, false, false, true),
			new AudioEffect("SFX_CAST_LIGHT_MAGIC_2", 1, 0.1f, 1, false, false, false, true)
		}));

		preCastEffects.Add(new WizardLightningEffect());
		
		postCastEffects.Add(new RemoveModifierEffect<ShakeModifier>());
		postCastEffects.Add(new ResumeBrickControlEffect());
		postCastEffects.Add(new ResumeSpellControlEffect());
		postCastEffects.Add(new ClearEffectPipeEffect());
	}
	#endregion
}
