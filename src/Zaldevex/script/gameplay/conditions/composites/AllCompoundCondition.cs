/*
 * Succeeds once every child is in the succeeded list, and reports progress as the fraction that
 * have succeeded.
 */
using System.Collections.Generic;

// @formatter:off
public class AllCompoundCondition : AbstractCompoundCondition
{
    public AllCompoundCondition(bool revertable = false, bool checkAllOnUpdate = false) : base(revertable,
                                                                                               checkAllOnUpdate)
    {
    }

    public override void Reset()
    {
        // Forgets all recorded successes.
        _succeededConditions = new List<AbstractCondition>();
    }

    protected override void _CheckStatus(AbstractCondition condition)
    {
        // With 3 children, the third distinct success triggers it and reports that child.
        if (_succeededConditions.Count == _conditions.Count)
            _OnSuccess(condition);
    }

    protected override float _GetProgress()
    {
        return (float)_succeededConditions.Count / _conditions.Count;
    }
}
