/*
 * Combines child conditions. AddCompareCondition subscribes to each child's events and collects
 * successes in _succeededConditions; after each success, the subclass's _CheckStatus decides
 * whether the compound itself succeeds. Without checkAllOnUpdate, failure and neutral events can
 * only remove a child, and only when revertable, so a non-revertable compound keeps counting any
 * child that has ever succeeded. With checkAllOnUpdate, any child event instead rebuilds the list
 * by forcing every child to evaluate again.
 */
using System;
using System.Collections.Generic;

// @formatter:off
public abstract class AbstractCompoundCondition : AbstractCondition
{
    private readonly bool _revertable;
    private bool _checkAllOnUpdate;
    protected List<AbstractCondition> _conditions = new List<AbstractCondition>();
    protected List<AbstractCondition> _succeededConditions = new List<AbstractCondition>();

    public AbstractCompoundCondition(bool revertable = false, bool checkAllOnUpdate = false)
    {
        _revertable       = revertable;
        _checkAllOnUpdate = checkAllOnUpdate;
    }

    public override void Cleanup()
    {
        base.Cleanup();
        foreach (var condition in _conditions)
        {
            condition.success -= _HandleConditionSuccess;
            condition.fail -= _HandleConditionNotMet;
            condition.neutral -= _HandleConditionNotMet;
        }
    }

    public void AddCompareCondition(AbstractCondition condition)
    {
        _conditions.Add(condition);
        condition.success += _HandleConditionSuccess;
        condition.fail += _HandleConditionNotMet;
        condition.neutral += _HandleConditionNotMet;
    }

    public virtual void Reset()
    {
    }

    protected abstract void _CheckStatus(AbstractCondition condition);

    private void _CheckAll()
    {
        foreach (var condition in _conditions)
        {
            condition.ForceUpdate();
            // The Contains check keeps each child in the list at most once, which the count-based
            // subclasses rely on.
            if (condition.status == Status.SUCCESS && !_succeededConditions.Contains(condition))
                _succeededConditions.Add(condition);
            if (_revertable)
                if (condition.status != Status.SUCCESS)
                    if (_succeededConditions.Contains(condition))
                        _succeededConditions.Remove(condition);
        }
    }

    private void _HandleConditionSuccess(AbstractCondition condition)
    {
        if (_checkAllOnUpdate)
            _CheckAll();
        else if (!_succeededConditions.Contains(condition)) _succeededConditions.Add(condition);
        // Runs after the list update, so the subclass sees the current count.
        _CheckStatus(condition);
    }

    private void _HandleConditionNotMet(AbstractCondition condition)
    {
        if (_checkAllOnUpdate)
            _CheckAll();
        else if (_revertable)
            if (_succeededConditions.Contains(condition))
                _succeededConditions.Remove(condition);
    }
}
