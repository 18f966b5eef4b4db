/*
 * Drops a line spell container downward after a delay, falling faster the farther it is above the
 * tower height. It is active only inside a band that runs from just above the tower to just below
 * the maximum collect height. Collecting restarts the delay.
 */
using UnityEngine;
using DG.Tweening;

public class MoveDownLineSpellContainer : LineSpellContainer
{
    private const float _GAP_BELOW_FINISH = 2f;
    private const float _GAP_ABOVE_TOWER = 5f;

    public float moveDelay;
    
    private TowerHeightModel _towerHeightModel;
    private float _constantDropSpeed;
    private DataModelFloat _maxCollectHeight;
    private float _initialMoveDelay;
    private float _dropSpeed;

    public MoveDownLineSpellContainer(DataModelFloat maxCollectHeight, TowerHeightModel towerHeightModel, GameObject startParent, int widthIn, float dropSpeed, float moveDownDelay) : base(startParent, widthIn)
    {
        _maxCollectHeight = maxCollectHeight;
        _towerHeightModel = towerHeightModel;
        _initialMoveDelay = moveDelay = moveDownDelay;
        _constantDropSpeed = dropSpeed;
        _dropSpeed = dropSpeed;
        // Starts inactive; _Init pushes this state onto the GameObject with a forced _SetActive.
        _active = false;
    }

    protected override void _Init()
    {
        base._Init();

        _SetActive(active, true);
        _CheckVisibility();
    }

    public override void Update()
    {
        float dist = (globalPosition.y - _towerHeightModel.value);
        // Subtracts the mist height plus gaps (5 + 2 + 2 = 9) and clamps at 0. At y = 30 with the
        // tower at 10, dist is 11, so the delay is skipped and the speed gains 5.5.
        dist = Mathf.Max(dist - (Mist.HEIGHT + _GAP_BELOW_FINISH + 2), 0);

        if (dist > 10)
        {
            moveDelay = 0;
        }

        _dropSpeed = _constantDropSpeed + (dist / 2);

        // Counts the delay down each frame; movement starts on the frame after it reaches zero or
        // below.
        if (moveDelay > 0)
        {
            moveDelay -= Time.deltaTime;
        }
        else
        {
            _Move();
        }

        _CheckVisibility();
        base.Update();
    }

    public override void PlayCollectedAnimation(Vector3 collisionPoint, string spellName, string spellDarkName = null)
    {
        base.PlayCollectedAnimation(collisionPoint, spellName, spellDarkName);
        moveDelay = _initialMoveDelay;
    }

    private void _Move()
    {
        Vector3 pos = globalPosition;
        pos.y -= _dropSpeed * Time.deltaTime;
        globalPosition = pos;
    }

    private void _CheckVisibility()
    {
        if (_maxCollectHeight != null)
        {
            // Between the two thresholds the previous state is kept. With max 50 and tower 10, for
            // example, it turns inactive at 48 or above and active from 15 up to below 48.
            if (localPosition.y >= _maxCollectHeight.value - _GAP_BELOW_FINISH)
            {
                active = false;
            }
            else if (localPosition.y >= _towerHeightModel.value + _GAP_ABOVE_TOWER)
            {
                active = true;
            }
        }
        else
        {
            // Without a max collect height, the container is always active.
            active = true;
        }
    }  
}
