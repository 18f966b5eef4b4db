/*
 * Wraps the brick just placed, read from the shared effect pipe, in a bubble. The brick's size and
 * a random roll choose the asset name, and bricks whose modifiers rule out a bubble get a fail
 * modifier instead. In every case the effect completes and finishes within _Start.
 */
using UnityEngine;

public class BubbleEffect : AbstractEffect, IEffectPipeInjectable, IGameStatsInjectable, IInjectable, ITowerInjectable
{
    private const int _MIN_BUBBLE_SIZE = 2;
    private const int _MAX_BUBBLE_SIZE = 4;

    private Tower _tower;
    private EffectPipe _effectPipe;
    private GameStats _gameStats;


    public BubbleEffect() : base(false, null)
    {

    }

    public void SetTower(Tower tower)
    {
        _tower = tower;
    }

    public void SetEffectPipe(EffectPipe effectPipe)
    {
        _effectPipe = effectPipe;
    }

    public void SetGameStats(GameStats gameStats)
    {
        _gameStats = gameStats;
    }

    public override AbstractEffect Clone()
    {
        return new BubbleEffect();
    }

    protected override void _Start()
    {
        Brick placedBrick = _effectPipe.GetObject<Brick>(EffectPipe.BRICK);

        if (placedBrick != null && placedBrick.hasGameObject == true)
        {
            // Random.Range with int bounds excludes the upper bound, so this is 1 or 2.
            int explosionSmoke = Random.Range(1, 3);

            // Size is measured in units of the brick's scale and then clamped to 2..4; e.g. width
            // 6, height 2, scale 1 gives 6, which clamps to 4 and yields the name "BUBBLE4_1" or
            // "BUBBLE4_2".
            int bubbleSize = Mathf.RoundToInt(Mathf.Max(placedBrick.width / placedBrick.scale, placedBrick.height / placedBrick.scale));

            if (bubbleSize < _MIN_BUBBLE_SIZE)
            {
                bubbleSize = _MIN_BUBBLE_SIZE;
            }
            else if (bubbleSize > _MAX_BUBBLE_SIZE)
            {
                bubbleSize = _MAX_BUBBLE_SIZE;
            }

            // Ivy, ivy-child and petrified bricks cannot take a bubble; they get
            // BubbleFailModifier with the same asset name instead.
            if (placedBrick.HasModifier<IvyBrickModifier>() == false && placedBrick.HasModifier<IvyChildBrickModifier>() == false && placedBrick.HasModifier<PetrifyBrickModifier>() == false ) 
            {
                // Grassy bricks pass a growth-time multiplier of 1.5; all other bricks pass 1.
                float growTimeMult = placedBrick.HasModifier<GrassyBrickModifier>() == true ? 1.5f : 1f;
                BubbleBrickModifier modifier = new BubbleBrickModifier(_tower, "BUBBLE" + bubbleSize + "_" + explosionSmoke, placedBrick.scale, growTimeMult);

                modifier.SetGameStats(_gameStats);

                placedBrick.ApplyModifier(modifier);
            }
            else
            {
                placedBrick.ApplyModifier(new BubbleFailModifier("BUBBLE" + bubbleSize + "_" + explosionSmoke));
            }
        }
        else
        {
            Debug.Log("Tower is empty OR no placed part in tower is of Brick type");
        }

        _CompleteAndFinish();
    }
}
