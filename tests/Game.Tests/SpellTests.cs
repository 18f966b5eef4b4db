using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Issue 7: spells cast in a local match (through the keys a player presses) and the effect triggers.
    public class SpellTests
    {
        // the title, Local Battle, a pad and the keyboard join and pick wizards, race, the two popups, the countdown
        private static readonly string[] ToRacePlay =
        {
            "press Return", "wait 120", "pad add", "wait 90", "press Return", "wait 120",
            "press Return", "wait 30", "pad 1 press Action1", "wait 60",
            "press Return", "wait 30", "pad 1 press Action1", "wait 60",
            "press Return", "wait 120", "press Return", "wait 120", "press Return", "wait 300",
            "pad 1 press Action1", "wait 120", "pad 1 press Action1", "wait 100",
            "hold DownArrow 60", "wait 60",
        };

        private static void StartRace(string data)
        {
            IsolatedGame.Boot(data);
            foreach (string line in ToRacePlay)
            {
                Player.Execute(line);
            }
            Assert.Equal("GAME", Singleton<StateManager>.instance.currentState);
        }

        // J casts the keyboard player's light spell (the debug setting names the spell instead of a collected orb)
        private static void Cast(string spell, string key)
        {
            Settings.debug.instantSpell = new[] { spell };
            Player.Execute("press " + key);
            IsolatedGame.Frames(200);
            Settings.debug.instantSpell = null;
        }

        [Fact]
        public void LightIvySpellWrapsTheCastersTowerInIvy()
        {
            IsolatedGame.Run(IvyBody);
        }

        private static void IvyBody(string data)
        {
            StartRace(data);
            IsolatedGame.Frames(400);                           // the first bricks placed, for the ivy to wrap
            Assert.DoesNotContain("IvyCluster", Player.ScreenText());

            Cast("IVY", "J");

            string screen = Player.ScreenText();
            Assert.Contains("GameWorld KEYBOARD/BrickContainer/IvyCluster/BRICK_", screen);
            Assert.Contains("/Graphic/Ivy", screen);
            Assert.DoesNotContain("GameWorld CONTROLLER_1/BrickContainer/IvyCluster", screen);
        }

        [Fact]
        public void DarkLargeSpellMakesTheOthersNextBrickLarge()
        {
            IsolatedGame.Run(LargeBody);
        }

        private static void LargeBody(string data)
        {
            StartRace(data);
            Assert.Equal(1f, LargestBrickScale("GameWorld CONTROLLER_1/BrickContainer"));

            Cast("LARGE", "K");
            IsolatedGame.Frames(300);

            Assert.True(LargestBrickScale("GameWorld CONTROLLER_1/BrickContainer") > 1f, "the other's brick was not made large");
            Assert.Equal(1f, LargestBrickScale("GameWorld KEYBOARD/BrickContainer"));
        }

        private static float LargestBrickScale(string container)
        {
            GameObject bricks = GameObject.Find(container);
            float largest = 1f;
            foreach (Transform brick in bricks.transform)
            {
                if (brick.name.StartsWith("BRICK_") && !brick.name.Contains("Rotated"))
                {
                    largest = Math.Max(largest, Math.Max(brick.localScale.x, brick.Find("Graphic") != null ? brick.Find("Graphic").localScale.x : 0f));
                }
            }
            return largest;
        }

        [Fact]
        public void WizardStateEnterTriggerPlaysItsSpeechWhenTheWizardLaughs()
        {
            IsolatedGame.Run(TriggerBody);
        }

        private class EffectRecorder : IEffectable
        {
            public readonly List<AbstractEffect> effects = new List<AbstractEffect>();

            public void AddEffect(AbstractEffect effect)
            {
                effects.Add(effect);
            }
        }

        private static void TriggerBody(string data)
        {
            IsolatedGame.Boot(data);
            var registered = (IDictionary)typeof(EffectTriggerManager)
                .GetField("_effectTriggers", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(Singleton<EffectTriggerManager>.instance);
            var trigger = (WizardStateEnterEffectTrigger)((AbstractEffectTriggerListener)registered["WIZARD_LAUGH_AUDIO"]).Clone();
            var recorder = new EffectRecorder();
            trigger.SetEffectable(recorder);

            GameObject wizard = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Game/Wizards/Wizard01"));
            var animation = new WizardAnimationController();
            animation.SetAnimator(wizard.transform.Find("WizardObject/Wizard").GetComponent<Animator>());
            trigger.SetWizardAnimationController(animation);

            animation.Cheer();
            IsolatedGame.Frames(3);
            Assert.Empty(recorder.effects);                     // another state: not this trigger's

            animation.Laugh(true);
            IsolatedGame.Frames(3);
            Assert.Single(recorder.effects);
            Assert.IsType<WizardSpeechEffect>(recorder.effects[0]);
        }
    }
}
