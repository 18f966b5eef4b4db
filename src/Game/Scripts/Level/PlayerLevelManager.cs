using System.Collections.Generic;
using UnityEngine;

public class PlayerLevelManager : Singleton<PlayerLevelManager>
{
    public const int EXP_WINNER = 1000;
    public const int EXP_LOSER = 100;
    public const int EXP_ABOVE_LOSER = 250;
    public const int EXP_TWO_ABOVE_LOSER = 500;
    public const int EXP_QUIT = -250;

    private List<int> _levels;
    private int _maxLevel;
    private int _experienceLoop;

    public PlayerLevelManager()
    {
        // Each index is a level, and its value is the total experience needed to reach it. For
        // example, 2500 reaches level 2.
        this._levels = new List<int>{0, 500, 2500, 10000, 25000, 45000, 75000, 112500, 162500, 225000, 300000};
        this._maxLevel = this._levels.Count - 1;
        // Above the last level, each further level costs 300000 - 225000 = 75000.
        this._experienceLoop = this._levels[this._maxLevel] - this._levels[this._maxLevel - 1];
    }
    public override void Cleanup()
    {
    }
    /// <summary>
    /// Returns the level title of level.
    /// </summary>
    /// <returns>The level title of level.</returns>
    /// <param name="level">Level.</param>
    public string GetLevelName(int level)
    {
        // Levels 0 to 9 have their own text ids. From level 10, the max title is shown with
        // subLevel + 1, so level 12 shows 3.
        if(level < this._maxLevel)
        {
            return LanguageManager.Gets("WIZARD_LEVEL_" + level);
        }
        int subLevel = level - this._maxLevel;
        return Singleton<LanguageManager>.instance.GetById("WIZARD_LEVEL_MAX", new Dictionary<string, string>
        {
            {"{subLevel}", (subLevel + 1).ToString()}
        });
    }
    /// <summary>
    /// Returns the level reached based on total experience.
    /// </summary>
    /// <returns>The level.</returns>
    /// <param name="experience">Experience.</param>
    public int GetLevel(int experience)
    {
        for(int i = 0; i < this._levels.Count; ++i)
        {
            // Experience below 0 returns -1.
            if(experience < this._levels[i])
            {
                return i - 1;
            }
        }
        int experienceLeft = experience - this._levels[this._maxLevel];
        // For example, 400000 gives 10 + floor(100000 / 75000) = 11.
        return this._maxLevel + Mathf.FloorToInt((float)experienceLeft / (float)this._experienceLoop);
    }
    /// <summary>
    /// Returns the level reached including the progress based on total experience.
    /// </summary>
    /// <returns>The level with progress.</returns>
    /// <param name="experience">Experience.</param>
    public float GetLevelWithProgress(int experience)
    {
        int level = this.GetLevel(experience);
        int experienceForLevel = this.GetExperienceForLevel(level);
        int experienceForNextLevel = this.GetExperienceForLevel(level + 1);
        // For example, 5000 is level 2 (2500 to 10000), and progress is 2500 / 7500, so the result
        // is about 2.333.
        float progress = (experience - experienceForLevel) / (float)(experienceForNextLevel - experienceForLevel);
        return level + progress;
    }
    /// <summary>
    /// Returns the experience required for reaching a level.
    /// </summary>
    /// <returns>The experience for level.</returns>
    /// <param name="level">Level.</param>
    public int GetExperienceForLevel(int level)
    {
        if(level >= 0 && level < this._levels.Count)
        {
            return this._levels[level];
        }
        // For example, level 12 needs 300000 + 2 * 75000 = 450000.
        return this._levels[this._maxLevel] + (level - this._maxLevel) * this._experienceLoop;
    }
    /// <summary>
    /// Gets the experience earned after the end of a game.
    /// </summary>
    /// <returns>The experience earned.</returns>
    /// <param name="ownRank">Own rank.</param>
    /// <param name="playerCount">Player count.</param>
    public int GetExperienceEarned(int ownRank, int playerCount)
    {
        // Rank is 1-based, and the checks run in order. In a 2-player game rank 1 also equals
        // playerCount - 1, but it gets the winner amount. Ranks not matched earn 0.
        if(ownRank == 1)
        {
            return PlayerLevelManager.EXP_WINNER;
        }
        else if(ownRank == playerCount)
        {
            return PlayerLevelManager.EXP_LOSER;
        }
        else if(ownRank == playerCount - 1)
        {
            return PlayerLevelManager.EXP_ABOVE_LOSER;
        }
        else if(ownRank == playerCount - 2)
        {
            return PlayerLevelManager.EXP_TWO_ABOVE_LOSER;
        }
        return 0;
    }
}
