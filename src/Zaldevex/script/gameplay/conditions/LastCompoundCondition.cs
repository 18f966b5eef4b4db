/*
 * Succeeds when all but one child have succeeded, and then raises success once for each child
 * still outstanding.
 */
using System.Collections.Generic;

// @formatter:off
public class LastCompoundCondition : AbstractCompoundCondition
{
    public LastCompoundCondition(bool revertable = false) : base(revertable, false)
    {
    }

    public override void Reset()
    {
        _succeededConditions = new List<AbstractCondition>();
    }

    protected override void _CheckStatus(AbstractCondition condition)
    {
        if (_succeededConditions.Count == _conditions.Count - 1)
        {
            // With 4 children and 3 succeeded, success is raised with the remaining child.
            foreach (var abstractCondition in _conditions)
                if (!_succeededConditions.Contains(abstractCondition))
                    _OnSuccess(abstractCondition);
        }
        else if (_conditions.Count == 1 && _succeededConditions.Count == 1)
        {
            // With a single child, that child's own success completes the compound.
            _OnSuccess(condition);
        }
    }

    protected override float _GetProgress()
    {
        // 2 of 4 children gives 2 / 3.
        return (float)_succeededConditions.Count / (_conditions.Count - 1);
    }
}
