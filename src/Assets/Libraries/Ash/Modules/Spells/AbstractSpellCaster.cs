/*
 * Turns a spell name into per-controller effect clones and hands them to the registered game
 * controllers. _CastSpell looks the spell up in SpellManager and asks _GetTarget for the default
 * target. It sorts each registered controller into SELF, OTHERS and ALL buckets by whether the
 * controller accepts the effects aimed at that bucket. It then clones each effect once per
 * receiving controller in the GAME state, links dependent clones to their dependee clones, and
 * adds the clones, optionally limited to a filter list. Only controllers added through
 * AddGameController before a cast can be targeted, and subclasses change the default target or
 * wrap _CastSpell.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class AbstractSpellCaster : ICleanup {
    /// <summary>
    /// Filled by AddGameController and read on every cast to build the target buckets.
    /// </summary>
    protected List<AbstractGameController> _gameControllers = new List<AbstractGameController>();

    public AbstractSpellCaster() {
        
    }

    public virtual void Cleanup() {
        
    }

    public void AddGameController(AbstractGameController gameController) {
        _gameControllers.Add(gameController);
    }

    /// <summary>
    /// Forwards to the virtual _CastSpell with no filter, so a subclass decides whether the cast
    /// runs locally or is relayed.
    /// </summary>
    public void CastSpell(AbstractGameController castingGameController, string spellName) {
        _CastSpell(spellName, castingGameController);
    }

    /// <summary>
    /// When filteredGameControllers is not null it only limits who receives AddSpellEffect at the
    /// last step; clones are still built and linked for every eligible controller.
    /// </summary>
    protected virtual void _CastSpell(string spellName, AbstractGameController castingGameController, List<AbstractGameController> filteredGameControllers=null) {
        AbstractSpell spell = SpellManager.instance.GetSpell(spellName);
        // Default target, used by any effect whose own target is null or empty.
        string cast_target = _GetTarget(spell);
        
        // Calculate target game controllers
        Dictionary<string, List<AbstractGameController>> gameControllersPerTarget = new Dictionary<string, List<AbstractGameController>>();
        // All three buckets exist up front so lookups by target name succeed; an effect target
        // with any other name fails the ContainsKey check below and is never cloned.
        gameControllersPerTarget.Add("SELF", new List<AbstractGameController>());
        gameControllersPerTarget.Add("ALL", new List<AbstractGameController>());
        gameControllersPerTarget.Add("OTHERS", new List<AbstractGameController>());

        AbstractEffect[] effects;
   
        // A controller can land in several buckets, because it is tested separately against the
        // effects each bucket would receive.
        foreach(AbstractGameController gameController in _gameControllers) {
            if (gameController == castingGameController) {
                // Self
                effects = _GetTargetEffects(cast_target, "SELF", spell.effects);
                if(gameController.IsSpellEffectsAllowed(effects)) {
                    gameControllersPerTarget["SELF"].Add(gameController);
                }
            }

            // With a single registered controller the caster also counts as OTHERS, so an OTHERS
            // spell still lands on that one controller, e.g. a lone player casting a non-light
            // spell under DefaultSpellCaster hits itself.
            if (gameController != castingGameController || _gameControllers.Count == 1) {
                // Enemy or self, if only one player
                effects = _GetTargetEffects(cast_target, "OTHERS", spell.effects);
                if (gameController.IsSpellEffectsAllowed(effects)) {
                    gameControllersPerTarget["OTHERS"].Add(gameController);
                }
            }

            // All
            effects = _GetTargetEffects(cast_target, "ALL", spell.effects);
            // Every controller, the caster included, is checked for ALL.
            if (gameController.IsSpellEffectsAllowed(effects)) {
                gameControllersPerTarget["ALL"].Add(gameController);
            }
        }
        
        // Per controller, the clones to add, in spell order.
        Dictionary<AbstractGameController, List<AbstractEffect>> effectsPerGameController = new Dictionary<AbstractGameController, List<AbstractEffect>>();
        // Per controller, each original effect, nested sub effects included, mapped to that
        // controller's clone.
        Dictionary<AbstractGameController, Dictionary<AbstractEffect, AbstractEffect>> effectClonesPerGameController = new Dictionary<AbstractGameController, Dictionary<AbstractEffect, AbstractEffect>>();
        // Per original effect, all of its clones across controllers.
        Dictionary<AbstractEffect, List<AbstractEffect>> effectClones = new Dictionary<AbstractEffect, List<AbstractEffect>>();
        
        // Only top-level spell effects are cloned here; the sub effects of a compound effect
        // arrive inside its clone and are recorded by _RegisterEffectClone.
        foreach(AbstractEffect effect in spell.effects) {
            effectClones.Add(effect, new List<AbstractEffect>());

            string effectTarget = !String.IsNullOrEmpty(effect.target) ? effect.target : cast_target;
            if (gameControllersPerTarget.ContainsKey(effectTarget)) {
                List<AbstractGameController> targetGameControllers = gameControllersPerTarget[effectTarget];

                foreach(AbstractGameController targetGameController in targetGameControllers) {
                    // Controllers outside the GAME state get no clones and no entry in the maps
                    // below.
                    if (targetGameController.stateMachine.state != "GAME") {
                        continue;
                    }

                    if (!effectsPerGameController.ContainsKey(targetGameController)) {
                        effectsPerGameController.Add(targetGameController, new List<AbstractEffect>());
                    }

                    if (!effectClonesPerGameController.ContainsKey(targetGameController)) {
                        effectClonesPerGameController.Add(targetGameController, new Dictionary<AbstractEffect, AbstractEffect>());
                    }

                    // A fresh clone per target controller keeps effect state separate between
                    // controllers.
                    AbstractEffect clonedEffect = effect.Clone();

                    // Inject casting gameController if needed
                    if (clonedEffect is ICastingGameControllerInjectable) {
                        (clonedEffect as ICastingGameControllerInjectable).SetCastingGameController(castingGameController);
                    }

                    // Must happen before _LinkDependeeEffects, which looks clones up in these
                    // maps.
                    _RegisterEffectClone(effect, clonedEffect, effectClones, targetGameController, effectClonesPerGameController);

                    effectsPerGameController[targetGameController].Add(clonedEffect);
                }
            }
        }
        
        // Linking runs only after every clone exists, because a dependee may be cloned later in
        // spell order or for another controller.
        foreach(AbstractEffect effect in spell.effects) {
            _LinkDependeeEffects(effect, cast_target, effectClonesPerGameController, effectClones);
        }

        // Add spell effects
        foreach (AbstractGameController gameController in effectsPerGameController.Keys) {
            foreach (AbstractEffect effect in effectsPerGameController[gameController]) {
                // Remote casts pass the local controllers here, so only those receive effects.
                if (filteredGameControllers == null || filteredGameControllers.Contains(gameController)) {
                    gameController.AddSpellEffect(effect);
                }
            }
        }
    }

    /// <summary>
    /// Records the original-to-clone pair for effect and, recursively, for each sub effect of a
    /// compound effect, matching sub effects by array index, so the clone's effects array must have
    /// the same length and order as the original's. A sub effect gets its effectClones entry on
    /// first sight, while top-level effects already have one from _CastSpell.
    /// </summary>
    private void _RegisterEffectClone(AbstractEffect effect, AbstractEffect clonedEffect, Dictionary<AbstractEffect, List<AbstractEffect>> effectClones, AbstractGameController targetGameController, Dictionary<AbstractGameController, Dictionary<AbstractEffect, AbstractEffect>> effectClonesPerGameController) {
        // Create a reference to the clones of all sub effects
        if (effect is AbstractCompoundEffect) {
            for (int i = 0; i < (effect as AbstractCompoundEffect).effects.Length; i++) {
                AbstractEffect subEffect = (effect as AbstractCompoundEffect).effects[i];
                AbstractEffect clonedSubEffect = (clonedEffect as AbstractCompoundEffect).effects[i];

                if (!effectClones.ContainsKey(subEffect)) {
                    effectClones.Add(subEffect, new List<AbstractEffect>());
                }
                
                _RegisterEffectClone(subEffect, clonedSubEffect, effectClones, targetGameController, effectClonesPerGameController);
            }
        }

        effectClonesPerGameController[targetGameController].Add(effect, clonedEffect);
        effectClones[effect].Add(clonedEffect);
    }

    /// <summary>
    /// Recurses into compound sub effects first, then for a dependent effect connects each of its
    /// clones to clones of its dependees. When both resolve to the same target name each
    /// controller's clone gets that controller's dependee clone; otherwise every clone of the
    /// effect gets every clone of the dependee, e.g. a SELF effect depending on an OTHERS effect
    /// with two enemies is linked to both enemy clones.
    /// </summary>
    private void _LinkDependeeEffects(AbstractEffect effect, string target, Dictionary<AbstractGameController, Dictionary<AbstractEffect, AbstractEffect>> effectClonesPerGameController, Dictionary<AbstractEffect, List<AbstractEffect>> effectClones) {
        // Link dependees first
        if (effect is AbstractCompoundEffect) {
            foreach(AbstractEffect subEffect in (effect as AbstractCompoundEffect).effects) {
                _LinkDependeeEffects(subEffect, target, effectClonesPerGameController, effectClones);
            }
       }
        
        // Get the effect's target. If none defined use the default target
        if (effect is IDependentEffect) {
            string effectTarget = !String.IsNullOrEmpty(effect.target) ? effect.target : target;

            foreach(AbstractEffect dependeeEffect in (effect as IDependentEffect).dependeeEffects) {
                string dependeeTarget = !String.IsNullOrEmpty(dependeeEffect.target) ? dependeeEffect.target : target;
                
                // Equal target names put both originals in the same bucket, so the pairing stays
                // within one controller.
                if(dependeeTarget == effectTarget) {
                    // Effect and dependee target the same game controller
                    foreach(AbstractGameController targetGameController in effectClonesPerGameController.Keys) {
                        if (effectClonesPerGameController[targetGameController].ContainsKey(effect)) {
                            IDependentEffect targetDependentEffect = (effectClonesPerGameController[targetGameController][effect] as IDependentEffect);
                            AbstractEffect targetDependeeEffect = effectClonesPerGameController[targetGameController][dependeeEffect];
                            
                            targetDependentEffect.AddDependeeEffect(targetDependeeEffect);
                        }
                    }
                }
                else {
                    // effect and dependee target different game controllers
                    foreach (AbstractEffect clonedEffect in effectClones[effect]) {
                        foreach (AbstractEffect clonedDependeeEffect in effectClones[dependeeEffect]) {
                            (clonedEffect as IDependentEffect).AddDependeeEffect(clonedDependeeEffect);
                        }
                    } 
                }
            }
        }
    }    
    
    /// <summary>
    /// Base default is SELF; subclasses override to choose per spell.
    /// </summary>
    protected virtual string _GetTarget(AbstractSpell spell) {
        return "SELF";
    }

    /// <summary>
    /// Collects effects at any nesting depth whose own target, or the spell target when unset,
    /// equals controllerTarget. A compound effect and its matching sub effects are both included,
    /// and a sub effect can match even when its parent does not.
    /// </summary>
    private AbstractEffect[] _GetTargetEffects(string spellTarget, string controllerTarget, AbstractEffect[] effects) {
        List<AbstractEffect> targetEffects = new List<AbstractEffect>();

        foreach (AbstractEffect effect in effects) {
            string effectTarget = !String.IsNullOrEmpty(effect.target) ? effect.target : spellTarget;

            if (effectTarget == controllerTarget) {
                targetEffects.Add(effect);
            }

            if (effect is AbstractCompoundEffect) {
                targetEffects.AddRange(_GetTargetEffects(spellTarget, controllerTarget, (effect as AbstractCompoundEffect).effects));
            }
        }

        return targetEffects.ToArray();
    }
}
