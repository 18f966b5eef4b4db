/*
 * Builds a world curse spawner factory with the same seven curses as SharedAgonyHelper, but every
 * wave is a WorldCurseWaveBrickCount that takes one integer instead of two bounds. The curses are
 * grouped into easy, normal, hard and expert levels of 5, 8, 8 and 12 waves. These are stored in
 * that order and passed to WorldCurseSpawnerFactory with 15, 29, 1 and 1000. Curse objects are
 * shared by reference across all waves, and the whole graph is rebuilt on each call.
 */
using Random = System.Random;
using System;

/// <summary>
/// Static-only helper; the constructor and instances hold nothing.
/// </summary>
public class SharedAgonyLeaderboardHelper
{
    public SharedAgonyLeaderboardHelper() { }
    
    /// <summary>
    /// The curse definitions here are copies of those in SharedAgonyHelper.CreateSharedAgony, not
    /// references to them. A change to a curse must be made in both helpers to keep them alike.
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
        
        // No-rotate passes false to ApplyModifierEffect, as ghoster does; large, fast and ice pass
        // true.
        var noRotateWorldCurse = new WorldCurse(
                new AbstractEffect[]{
                    new GetCurrentBrickEffect(),
                    new ApplyModifierEffect(new NoRotateBrickModifier(), false),
                    new ClearEffectPipeEffect()
                },
                true);
        
        // Applies FastBrickModifier despite the petrify name.
        var petrifyFastWorldCurse = new WorldCurse(
                new AbstractEffect[]{
                    new GetCurrentBrickEffect(),
                    new ApplyModifierEffect(new FastBrickModifier(), true),
                    new ClearEffectPipeEffect()
                },
                true);
        
        var iceWorldCurse = new WorldCurse(
                new AbstractEffect[]{
                    new GetCurrentBrickEffect(),
                    new ApplyModifierEffect(new IceBrickModifier(), true),
                    new ClearEffectPipeEffect()
                },
                true);

        // Mist is the only curse constructed with false as its second WorldCurse argument.
        var mistWorldCurse = new WorldCurse(
                new AbstractEffect[]{
                    new GetTopTowerpartFromTowerEffect(),
                    new SpawnMistEffect(),
                    new ClearEffectPipeEffect()
                },
                false);

        // GhostsBrickModifier is both in the type list for GetLastBrickFromTowerEffect and the
        // modifier applied afterwards. Ghoster waves appear only at hard and expert.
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

        // Mystery takes the current brick, runs SpawnMysteryBrickEffect, then clears the pipe like
        // the others.
        var mysteryWorldCurse = new WorldCurse(
                new AbstractEffect[]{
                    new GetCurrentBrickEffect(),
                    new SpawnMysteryBrickEffect(),
                    new ClearEffectPipeEffect()
                },
                true);
        
        // Stcked waves

        // Easy
        WorldCurseWave easy0 = new WorldCurseWaveBrickCount(new WorldCurse[]{ lyingDownWorldCurse }, 2);
        // WorldCurseWaveBrickCount is assignable to WorldCurseWave variables and arrays. Its
        // single argument replaces the two bounds that SharedAgonyHelper passes.
        WorldCurseWave easy1 = new WorldCurseWaveBrickCount(new WorldCurse[]{ mistWorldCurse }, 3);
        WorldCurseWave easy2 = new WorldCurseWaveBrickCount(new WorldCurse[]{ mysteryWorldCurse }, 2);
        // Easy counts range from 2 to 4; petrifyFast gets the highest (4) in this level.
        WorldCurseWave easy3 = new WorldCurseWaveBrickCount(new WorldCurse[]{ petrifyFastWorldCurse }, 4);
        WorldCurseWave easy4 = new WorldCurseWaveBrickCount(new WorldCurse[]{ noRotateWorldCurse }, 3);

        WorldCurseWaveDifficultyLevel difficultyLevel0 = new WorldCurseWaveDifficultyLevel(new WorldCurseWave[]
        {
            easy0, easy1, easy2, easy3, easy4
        });

        // Normal
        WorldCurseWave normal0 = new WorldCurseWaveBrickCount(new WorldCurse[]{ lyingDownWorldCurse }, 3);
        WorldCurseWave normal1 = new WorldCurseWaveBrickCount(new WorldCurse[]{ mysteryWorldCurse }, 3);
        WorldCurseWave normal2 = new WorldCurseWaveBrickCount(new WorldCurse[]{ iceWorldCurse }, 3);
        WorldCurseWave normal3 = new WorldCurseWaveBrickCount(new WorldCurse[]{ petrifyFastWorldCurse }, 5);
        WorldCurseWave normal4 = new WorldCurseWaveBrickCount(new WorldCurse[]{ noRotateWorldCurse }, 4);    
        // The two-curse normal waves all use 2, while the single-curse ones use 3 to 5.
        WorldCurseWave normal5 = new WorldCurseWaveBrickCount(new WorldCurse[]{ petrifyFastWorldCurse, lyingDownWorldCurse}, 2);
        WorldCurseWave normal6 = new WorldCurseWaveBrickCount(new WorldCurse[]{ mysteryWorldCurse, noRotateWorldCurse }, 2);
        WorldCurseWave normal7 = new WorldCurseWaveBrickCount(new WorldCurse[]{ mistWorldCurse, lyingDownWorldCurse }, 2);

        WorldCurseWaveDifficultyLevel difficultyLevel1 = new WorldCurseWaveDifficultyLevel(new WorldCurseWave[]
        {
            normal0, normal1, normal2, normal3, normal4, normal5, normal6, normal7
        });
        
        // Hard
        WorldCurseWave hard0 = new WorldCurseWaveBrickCount(new WorldCurse[]{ lyingDownWorldCurse }, 4);
        WorldCurseWave hard1 = new WorldCurseWaveBrickCount(new WorldCurse[]{ iceWorldCurse }, 4);
        WorldCurseWave hard2 = new WorldCurseWaveBrickCount(new WorldCurse[]{ noRotateWorldCurse }, 5);
        // Ghoster alone gets 2, the lowest count in the hard level.
        WorldCurseWave hard3 = new WorldCurseWaveBrickCount(new WorldCurse[]{ ghosterWorldCurse }, 2);
        WorldCurseWave hard4 = new WorldCurseWaveBrickCount(new WorldCurse[]{ mistWorldCurse, noRotateWorldCurse }, 4);    
        WorldCurseWave hard5 = new WorldCurseWaveBrickCount(new WorldCurse[]{ mysteryWorldCurse, iceWorldCurse }, 3);
        WorldCurseWave hard6 = new WorldCurseWaveBrickCount(new WorldCurse[]{ noRotateWorldCurse, petrifyFastWorldCurse }, 4);
        WorldCurseWave hard7 = new WorldCurseWaveBrickCount(new WorldCurse[]{ noRotateWorldCurse, lyingDownWorldCurse }, 3);

        WorldCurseWaveDifficultyLevel difficultyLevel2 = new WorldCurseWaveDifficultyLevel(new WorldCurseWave[]
        {
            hard0, hard1, hard2, hard3, hard4, hard5, hard6, hard7
        });

        // Expert
        WorldCurseWave expert0 = new WorldCurseWaveBrickCount(new WorldCurse[]{ petrifyFastWorldCurse }, 5);
        // Here expert1 is lying-down alone with 7, the largest count in any level.
        // SharedAgonyHelper's expert1 is no-rotate instead, and its expert7 doubles lying-down,
        // which this version does not.
        WorldCurseWave expert1 = new WorldCurseWaveBrickCount(new WorldCurse[]{ lyingDownWorldCurse }, 7);
        WorldCurseWave expert2 = new WorldCurseWaveBrickCount(new WorldCurse[]{ noRotateWorldCurse }, 6);
        WorldCurseWave expert3 = new WorldCurseWaveBrickCount(new WorldCurse[]{ iceWorldCurse }, 5);
        WorldCurseWave expert4 = new WorldCurseWaveBrickCount(new WorldCurse[]{ mysteryWorldCurse }, 6);    
        WorldCurseWave expert5 = new WorldCurseWaveBrickCount(new WorldCurse[]{ ghosterWorldCurse, petrifyFastWorldCurse }, 3);
        WorldCurseWave expert6 = new WorldCurseWaveBrickCount(new WorldCurse[]{ iceWorldCurse, lyingDownWorldCurse }, 4);
        WorldCurseWave expert7 = new WorldCurseWaveBrickCount(new WorldCurse[]{ mysteryWorldCurse, iceWorldCurse }, 5);
        WorldCurseWave expert8 = new WorldCurseWaveBrickCount(new WorldCurse[]{ mistWorldCurse, mysteryWorldCurse }, 5);
        WorldCurseWave expert9 = new WorldCurseWaveBrickCount(new WorldCurse[]{ lyingDownWorldCurse, ghosterWorldCurse }, 5);    
        // expert10 and expert11 are the only three-curse waves, with counts 4 and 5.
        WorldCurseWave expert10 = new WorldCurseWaveBrickCount(new WorldCurse[]{ mysteryWorldCurse, lyingDownWorldCurse, noRotateWorldCurse }, 4);
        WorldCurseWave expert11 = new WorldCurseWaveBrickCount(new WorldCurse[]{ lyingDownWorldCurse, petrifyFastWorldCurse, noRotateWorldCurse }, 5);

        WorldCurseWaveDifficultyLevel difficultyLevel3 = new WorldCurseWaveDifficultyLevel(new WorldCurseWave[]
        {
            expert0, expert1, expert2, expert3, expert4, expert5, expert6, expert7, expert8, expert9, expert10, expert11
        });

        // Array order sets the level index: easy is 0 and expert is 3.
        WorldCurseWaveDifficultyLevel[] worldCurseWaveLevels =
        {
            difficultyLevel0,
            difficultyLevel1,
            difficultyLevel2,
            difficultyLevel3,
        };

        // Passes 15, 29, 1 and 1000 where SharedAgonyHelper passes 12, 18, 1 and 1000; the two
        // helpers share no constants.
        return new WorldCurseSpawnerFactory(worldCurseWaveLevels, 15, 29, 1, 1000);
    }
}
