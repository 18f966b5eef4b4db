/*
 * Assembles the world curse spawner factory that MultiplayerSurvivalModeProFactory uses. Seven
 * WorldCurse objects are built first, each an ordered effect list plus a flag. They are then
 * grouped into WorldCurseWave entries that each carry two integer bounds. The waves form four
 * difficulty levels of 5, 8, 8 and 12 waves, placed in an array in that order and passed with four
 * more numbers to WorldCurseSpawnerFactory. Curse instances are reused by reference across waves
 * and levels, so every wave that lists a curse shares the same object.
 */
using Random = System.Random;
using System;

/// <summary>
/// Holds only the static CreateSharedAgony; instances carry no state.
/// </summary>
public class SharedAgonyHelper
{
    public SharedAgonyHelper() { }

    /// <summary>
    /// Builds everything anew on each call, so two calls return spawner factories with separate
    /// curse, wave and level objects.
    /// </summary>
    public static WorldCurseSpawnerFactory CreateSharedAgony()
    {
        // Lying brick
        var lyingDownWorldCurse = new WorldCurse(
                new AbstractEffect[]{
                    new GetCurrentBrickEffect(),
                    new BrickCameraShakeEffect(),
                    new CurrentBrickAudioEffect("SFX_RUMBLE"),
                    new ApplyModifierEffect(new LargeBrickModifier(), true),
                    new ClearEffectPipeEffect()
                },
                true);
        
        // Unlike the large, fast and ice curses, this ApplyModifierEffect passes false as its
        // second argument. Of the seven curses, only the lying-down one adds camera shake and
        // SFX_RUMBLE audio before its modifier.
        var noRotateWorldCurse = new WorldCurse(
                new AbstractEffect[]{
                    new GetCurrentBrickEffect(),
                    new ApplyModifierEffect(new NoRotateBrickModifier(), false),
                    new ClearEffectPipeEffect()
                },
                true);
        
        // Despite the petrify in its name, this curse applies FastBrickModifier, not
        // PetrifyBrickModifier.
        var petrifyFastWorldCurse = new WorldCurse(
                new AbstractEffect[]{
                    new GetCurrentBrickEffect(),
                    new ApplyModifierEffect(new FastBrickModifier(), true),
                    new ClearEffectPipeEffect()
                },
                true);
        
        // Ice appears in no easy wave; it enters at the normal level (normal2) and recurs in hard
        // and expert waves.
        var iceWorldCurse = new WorldCurse(
                new AbstractEffect[]{
                    new GetCurrentBrickEffect(),
                    new ApplyModifierEffect(new IceBrickModifier(), true),
                    new ClearEffectPipeEffect()
                },
                true);

        // The only curse built with false as the WorldCurse flag, and the only one whose first
        // effect takes the top tower part rather than a brick.
        var mistWorldCurse = new WorldCurse(
                new AbstractEffect[]{
                    new GetTopTowerpartFromTowerEffect(),
                    new SpawnMistEffect(),
                    new ClearEffectPipeEffect()
                },
                false);

        // The type list given to GetLastBrickFromTowerEffect includes GhostsBrickModifier, the
        // same modifier this curse applies next with 1.5f. It is first used at the hard level
        // (hard3) and later in expert4 and expert9.
        var ghosterWorldCurse = new WorldCurse(
            new AbstractEffect[]{
                new GetLastBrickFromTowerEffect(new [] {
                    typeof(GhostsBrickModifier),
                    typeof(PetrifyBrickModifier),
                    typeof(IvyBrickModifier),
                    typeof(IvyChildBrickModifier)
                }),
                new ApplyModifierEffect(new GhostsBrickModifier(1.5f), false),
                new ClearEffectPipeEffect()
            },
            true);

        // Like every curse here, this one ends with ClearEffectPipeEffect after its Get and action
        // effects; new curses keep that same shape.
        var mysteryWorldCurse = new WorldCurse(
                new AbstractEffect[]{
                    new GetCurrentBrickEffect(),
                    new SpawnMysteryBrickEffect(),
                    new ClearEffectPipeEffect()
                },
                true);

        // Stcked waves

        // Easy
        WorldCurseWave easy0 = new WorldCurseWave(new WorldCurse[]{ lyingDownWorldCurse }, 6, 8);
        // Mist is the one wave whose two bounds are equal (14, 14); in every other wave the first
        // number is below the second.
        WorldCurseWave easy1 = new WorldCurseWave(new WorldCurse[]{ mistWorldCurse }, 14, 14);
        WorldCurseWave easy2 = new WorldCurseWave(new WorldCurse[]{ mysteryWorldCurse }, 6, 8);
        WorldCurseWave easy3 = new WorldCurseWave(new WorldCurse[]{ petrifyFastWorldCurse }, 6, 8);
        WorldCurseWave easy4 = new WorldCurseWave(new WorldCurse[]{ noRotateWorldCurse }, 6, 8);

        // The level index follows array position in worldCurseWaveLevels, so this easy set is
        // element 0.
        WorldCurseWaveDifficultyLevel difficultyLevel0 = new WorldCurseWaveDifficultyLevel(new WorldCurseWave[]
        {
            easy0, easy1, easy2, easy3, easy4
        });

        // Normal
        WorldCurseWave normal0 = new WorldCurseWave(new WorldCurse[]{ lyingDownWorldCurse }, 8, 11);
        WorldCurseWave normal1 = new WorldCurseWave(new WorldCurse[]{ mysteryWorldCurse }, 8, 11);
        WorldCurseWave normal2 = new WorldCurseWave(new WorldCurse[]{ iceWorldCurse }, 6, 8);
        WorldCurseWave normal3 = new WorldCurseWave(new WorldCurse[]{ petrifyFastWorldCurse }, 8, 11);
        WorldCurseWave normal4 = new WorldCurseWave(new WorldCurse[]{ noRotateWorldCurse }, 8, 11);    
        // normal5 to normal7 are the first waves with two curses, and they get lower bounds (4-6
        // or 6-8) than most single-curse normal waves.
        WorldCurseWave normal5 = new WorldCurseWave(new WorldCurse[]{ petrifyFastWorldCurse, lyingDownWorldCurse}, 4, 6);
        WorldCurseWave normal6 = new WorldCurseWave(new WorldCurse[]{ mysteryWorldCurse, noRotateWorldCurse }, 4, 6);
        WorldCurseWave normal7 = new WorldCurseWave(new WorldCurse[]{ mistWorldCurse, lyingDownWorldCurse }, 6, 8);

        WorldCurseWaveDifficultyLevel difficultyLevel1 = new WorldCurseWaveDifficultyLevel(new WorldCurseWave[]
        {
            normal0, normal1, normal2, normal3, normal4, normal5, normal6, normal7
        });
        
        // Hard
        WorldCurseWave hard0 = new WorldCurseWave(new WorldCurse[]{ lyingDownWorldCurse }, 12, 16);
        WorldCurseWave hard1 = new WorldCurseWave(new WorldCurse[]{ iceWorldCurse }, 8, 11);
        WorldCurseWave hard2 = new WorldCurseWave(new WorldCurse[]{ noRotateWorldCurse }, 11, 15);
        WorldCurseWave hard3 = new WorldCurseWave(new WorldCurse[]{ ghosterWorldCurse }, 6, 8);
        WorldCurseWave hard4 = new WorldCurseWave(new WorldCurse[]{ mistWorldCurse, noRotateWorldCurse }, 8, 11);    
        WorldCurseWave hard5 = new WorldCurseWave(new WorldCurse[]{ mysteryWorldCurse, iceWorldCurse }, 6, 8);
        WorldCurseWave hard6 = new WorldCurseWave(new WorldCurse[]{ noRotateWorldCurse, petrifyFastWorldCurse }, 8, 11);
        WorldCurseWave hard7 = new WorldCurseWave(new WorldCurse[]{ noRotateWorldCurse, lyingDownWorldCurse }, 8, 11);

        WorldCurseWaveDifficultyLevel difficultyLevel2 = new WorldCurseWaveDifficultyLevel(new WorldCurseWave[]
        {
            hard0, hard1, hard2, hard3, hard4, hard5, hard6, hard7
        });

        // Expert
        WorldCurseWave expert0 = new WorldCurseWave(new WorldCurse[]{ petrifyFastWorldCurse }, 12, 16);
        WorldCurseWave expert1 = new WorldCurseWave(new WorldCurse[]{ noRotateWorldCurse }, 12, 16);
        WorldCurseWave expert2 = new WorldCurseWave(new WorldCurse[]{ iceWorldCurse }, 11, 15);
        WorldCurseWave expert3 = new WorldCurseWave(new WorldCurse[]{ mysteryWorldCurse }, 12, 16);
        WorldCurseWave expert4 = new WorldCurseWave(new WorldCurse[]{ ghosterWorldCurse, petrifyFastWorldCurse }, 6, 8);    
        WorldCurseWave expert5 = new WorldCurseWave(new WorldCurse[]{ iceWorldCurse, lyingDownWorldCurse }, 6, 8);
        WorldCurseWave expert6 = new WorldCurseWave(new WorldCurse[]{ mysteryWorldCurse, iceWorldCurse }, 8, 11);
        // expert7 lists lyingDownWorldCurse twice in one wave.
        WorldCurseWave expert7 = new WorldCurseWave(new WorldCurse[]{ lyingDownWorldCurse, lyingDownWorldCurse }, 6, 8);
        WorldCurseWave expert8 = new WorldCurseWave(new WorldCurse[]{ mistWorldCurse, mysteryWorldCurse }, 8, 11);
        WorldCurseWave expert9 = new WorldCurseWave(new WorldCurse[]{ lyingDownWorldCurse, ghosterWorldCurse }, 7, 10);    
        // expert10 and expert11 are the only waves with three curses.
        WorldCurseWave expert10 = new WorldCurseWave(new WorldCurse[]{ mysteryWorldCurse, lyingDownWorldCurse, noRotateWorldCurse }, 6, 8);
        WorldCurseWave expert11 = new WorldCurseWave(new WorldCurse[]{ lyingDownWorldCurse, petrifyFastWorldCurse, noRotateWorldCurse }, 6, 8);

        WorldCurseWaveDifficultyLevel difficultyLevel3 = new WorldCurseWaveDifficultyLevel(new WorldCurseWave[]
        {
            expert0, expert1, expert2, expert3, expert4, expert5, expert6, expert7, expert8, expert9, expert10, expert11
        });

        WorldCurseWaveDifficultyLevel[] worldCurseWaveLevels =
        {
            difficultyLevel0,
            difficultyLevel1,
            difficultyLevel2,
            difficultyLevel3,
        };

        // The level array is passed with 12, 18, 1 and 1000; the leaderboard helper passes 15, 29,
        // 1 and 1000 instead, alongside brick-count waves.
        return new WorldCurseSpawnerFactory(worldCurseWaveLevels, 12, 18, 1, 1000);
    }
}
