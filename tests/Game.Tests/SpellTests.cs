using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Spells cast in a local match (through the keys a player presses), the enemy wizard's scripted curses in a
    // single-player level, and the effect triggers.
    public class SpellTests
    {
        // The title, Local Battle, a pad and the keyboard join and pick wizards, then the mode select: the lines marked
        // "mode" and "difficulty" are replaced to pick another one; then the two popups, the countdown, the match.
        private static string[] ToLocalMatch(bool survival, bool normal)
        {
            var script = new List<string>
            {
                "press Return", "wait 120", "pad add", "wait 90", "press Return", "wait 120",
                "press Return", "wait 30", "pad 1 press Action1", "wait 60",
                "press Return", "wait 30", "pad 1 press Action1", "wait 60",
                "press Return", "wait 120",
            };
            if (survival) script.AddRange(new[] { "press DownArrow", "wait 30" });        // Race -> Survival
            script.AddRange(new[] { "press Return", "wait 120" });
            if (normal) script.AddRange(new[] { "press DownArrow", "wait 30" });          // Easy -> Normal (dark magic on)
            script.AddRange(new[] { "press Return", "wait 300", "pad 1 press Action1", "wait 120", "pad 1 press Action1", "wait 100" });
            return script.ToArray();
        }

        private static void StartMatch(string data, bool survival, bool normal)
        {
            IsolatedGame.Boot(data);
            Run(ToLocalMatch(survival, normal));
            Assert.Equal("GAME", Singleton<StateManager>.instance.currentState);
        }

        private static void Run(params string[] lines)
        {
            foreach (string line in lines)
            {
                Player.Execute(line);
            }
        }

        // both players drop a brick straight down
        private static void Drops(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Run("hold DownArrow 40", "pad 1 hold DPadDown 40", "wait 60");
            }
        }

        // J casts the keyboard player's light spell, K its dark one (the debug setting names the spell instead of a collected orb)
        private static void Cast(string spell, string key, int frames = 200)
        {
            Settings.debug.instantSpell = new[] { spell };
            Player.Execute("press " + key);
            IsolatedGame.Frames(1);
            Settings.debug.instantSpell = null;
            IsolatedGame.Frames(frames);
        }

        #region the game's objects
        private static object Field(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    return field.GetValue(owner);
                }
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        private static IEnumerable<AbstractGameController> Games()
        {
            var states = (IDictionary)Field(Singleton<StateManager>.instance, "_stateControllers");
            var controllers = (IDictionary)Field(Field(states["GAME"], "_gameTypeController"), "_gameControllers");
            return controllers.Values.Cast<AbstractGameController>();
        }

        private static AbstractGameController GameOf(string id)
        {
            return Games().Single(controller => controller.id == id);
        }

        private static Tower TowerOf(string id)
        {
            return (Tower)Field(GameOf(id), "_tower");
        }

        private static Brick CurrentBrickOf(string id)
        {
            return (Brick)Field(Field(GameOf(id), "_currentStateController"), "_currentBrick");
        }

        private static int HealthOf(string id)
        {
            return ((GameModel)Field(GameOf(id), "_gameModel")).GetDataModel<DataModelInt>("HEALTH").value;
        }

        private static List<AbstractEffect> SpellEffectsOf(string id)
        {
            return (List<AbstractEffect>)Field(Field(Field(GameOf(id), "_spellEffectRunner"), "_effectQueue"), "_effects");
        }

        private static DataModelString DarkSpellOf(string id)
        {
            return (DataModelString)Field(Field(Field(GameOf(id), "_currentStateController"), "_spellControl"), "_spellModelDark");
        }
        #endregion

        [Fact]
        public void OrbsAreCollectedByStackingAndDarkSpellsHitTheOthersTower()
        {
            IsolatedGame.Run(DarkBody);
        }

        private static void DarkBody(string data)
        {
            StartMatch(data, false, true);
            const string darkCloud = "GameWorld KEYBOARD/WizardContainer/SpellCloudContainerDark/SpellCloud/SpellContainer/";
            Assert.DoesNotContain(darkCloud, Player.ScreenText());

            Drops(9);                                           // both towers reach the first orb line: each wizard gets a spell
            string screen = Player.ScreenText();
            Assert.Matches("GameWorld KEYBOARD/WizardContainer/SpellCloudContainer/SpellCloud/SpellContainer/[A-Za-z]+Icon\\(Clone\\)", screen);
            Assert.Matches(darkCloud.Replace("(", "\\(").Replace(")", "\\)") + "[A-Za-z]+Icon\\(Clone\\)", screen);

            AbstractSpell collected = Singleton<SpellManager>.instance.GetSpell(DarkSpellOf("KEYBOARD").value);
            Assert.False(collected.light);
            Player.Execute("press K");                          // the collected dark spell goes to the other's tower
            IsolatedGame.Frames(30);
            Assert.Equal("USED_SPELL", DarkSpellOf("KEYBOARD").value);
            List<string> others = SpellEffectsOf("CONTROLLER_1").Select(effect => effect.GetType().Name).ToList();
            Assert.All(collected.spellEffects, effect => Assert.Contains(effect.GetType().Name, others));
            Assert.All(SpellEffectsOf("KEYBOARD"), effect => Assert.Equal("SELF", effect.target));   // the caster only laughs
            IsolatedGame.Frames(300);

            Cast("LARGE", "K", 120);                            // the other's current brick becomes large, the caster's doesn't
            Brick large = CurrentBrickOf("CONTROLLER_1");
            Assert.NotNull(large.GetModifier<LargeBrickModifier>());
            Assert.Equal(2f, large.scale);
            Assert.Null(CurrentBrickOf("KEYBOARD").GetModifier<LargeBrickModifier>());
            Run("pad 1 hold DPadDown 60", "wait 120");
            Assert.Contains(large, TowerOf("CONTROLLER_1").towerParts);
        }

        [Fact]
        public void LightSpellsWorkOnTheCastersOwnTower()
        {
            IsolatedGame.Run(LightBody);
        }

        private static void LightBody(string data)
        {
            StartMatch(data, true, false);
            Drops(3);

            // EXTRA_LIFE: a brick pushed off the floor costs a heart; the orb the spell sends up gives it back when the
            // falling brick touches it
            Assert.Equal(3, HealthOf("KEYBOARD"));
            Run("hold LeftArrow 60", "hold DownArrow 60", "wait 150");
            Assert.Equal(2, HealthOf("KEYBOARD"));
            Run("hold LeftArrow 34", "wait 34");
            Cast("EXTRA_LIFE", "J", 0);
            int health = 0;
            for (int frame = 0; frame < 300 && health != 3; frame++)
            {
                IsolatedGame.Frames(1);
                health = HealthOf("KEYBOARD");
            }
            Assert.Equal(3, health);
            IsolatedGame.Frames(200);
            Drops(2);

            // UNDO takes the brick placed last off the tower
            Tower tower = TowerOf("KEYBOARD");
            Brick last = tower.GetLastBrick();
            int parts = tower.towerPartCount;
            Cast("UNDO", "J");
            Assert.DoesNotContain(last, tower.towerParts);
            Assert.Equal(parts - 1, tower.towerPartCount);
            Assert.False(last.hasGameObject);

            // PETRIFY turns the current brick to stone: it stays so in the tower
            Cast("PETRIFY", "J", 60);
            Brick stone = CurrentBrickOf("KEYBOARD");
            Assert.NotNull(stone.GetModifier<PetrifyBrickModifier>());
            Drops(1);
            Assert.Contains(stone, tower.towerParts);
            Assert.NotNull(stone.GetModifier<PetrifyBrickModifier>());

            // IVY wraps the current brick and the bricks it lands on
            Assert.DoesNotContain("IvyCluster", Player.ScreenText());
            Cast("IVY", "J");
            Drops(1);
            string screen = Player.ScreenText();
            Assert.Contains("GameWorld KEYBOARD/BrickContainer/IvyCluster/BRICK_", screen);
            Assert.Contains("/Graphic/Ivy", screen);
            Assert.DoesNotContain("GameWorld CONTROLLER_1/BrickContainer/IvyCluster", screen);
        }

        [Fact]
        public void CompoundLargeSpellGivesTheOtherALargeChainedMysteryBrick()
        {
            IsolatedGame.Run(CompoundBody);
        }

        private static void CompoundBody(string data)
        {
            StartMatch(data, true, true);
            Drops(2);

            Cast("LARGE_NO_ROTATE_MYSTERY", "K", 150);          // MYSTERY, LARGE and NO_ROTATE, one after the other
            Brick brick = CurrentBrickOf("CONTROLLER_1");
            Assert.StartsWith("BRICK_MYSTERY_", brick.resourceId);
            Assert.Equal(2f, brick.scale);
            Assert.NotNull(brick.GetModifier<LargeBrickModifier>());
            Assert.NotNull(brick.GetModifier<NoRotateBrickModifier>());
            Assert.DoesNotContain("MYSTERY", CurrentBrickOf("KEYBOARD").resourceId);
        }

        [Fact]
        public void EnemyWizardsScriptedCurseMakesTheEighthBrickLarge()
        {
            IsolatedGame.Run(CurseBody);
        }

        private static void CurseBody(string data)
        {
            // Single Player, Trials, the third level of the first world (SS_01: after 8 bricks the enemy casts LARGE)
            IsolatedGame.Boot(data);
            Run("press Return", "wait 120", "press DownArrow", "wait 5", "press Return", "wait 120", "press Return", "wait 60",
                "press Return", "wait 120", "press RightArrow", "wait 10", "press RightArrow", "wait 10", "press Return", "wait 120",
                "press Return", "wait 120", "press Return", "wait 120", "press Return", "wait 300");
            Assert.Equal("GAME", Singleton<StateManager>.instance.currentState);
            Tower tower = TowerOf("KEYBOARD");
            for (int i = 0; i < 12 && tower.brickCount < 7; i++)
            {
                Assert.Null(CurrentBrickOf("KEYBOARD").GetModifier<LargeBrickModifier>());
                Run("hold DownArrow 60", "wait 60");
            }

            // seven bricks placed: the eighth one spawned is cursed, the enemy wizard's beam makes it large
            Assert.Equal(7, tower.brickCount);
            Brick cursed = CurrentBrickOf("KEYBOARD");
            for (int frame = 0; frame < 300 && cursed.GetModifier<LargeBrickModifier>() == null; frame++)
            {
                IsolatedGame.Frames(1);
            }
            Assert.NotNull(cursed.GetModifier<LargeBrickModifier>());
            IsolatedGame.Frames(60);
            Assert.Equal(2f, cursed.scale);

            // and it is the player's to place (the brick control given back after the curse)
            Player.Execute("hold DownArrow 200");
            for (int frame = 0; frame < 300 && tower.brickCount < 8; frame++)
            {
                IsolatedGame.Frames(1);
            }
            Assert.Contains(cursed, tower.towerParts);

            // the cast's effects have all run to their end: none is left running, the sound that waits on another too
            foreach (AbstractGameController controller in Games())
            {
                Assert.DoesNotContain((List<AbstractEffect>)Field(Field(controller, "_spellEffectRunner"), "_runningEffects"), effect => effect is DependentEffect);
            }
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
