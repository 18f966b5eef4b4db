/*
 * Treats a list model as meeting the condition only when it contains every target string.
 */
using System;
using System.Collections.Generic;

// @formatter:off
public class CompareConditionList : AbstractCompareCondition
{
    private DataModelList _model;
    private List<string> _targetValue;

    public CompareConditionList(DataModelList model, List<string> targetValue) : base(ComparisonType.EQUAL,
        ValueDirection.NONE)
    {
        _model = model;

        _targetValue = targetValue;

        _model.valueChanged += _HandleModelValueChanged;
    }

    public override void Cleanup()
    {
        if (_model != null) _model.valueChanged -= _HandleModelValueChanged;
    }

    protected override float _GetProgress()
    {
        int containCount = 0;
        foreach (var obj in _targetValue)
        {
            if (_model.Contains(obj))
                containCount++;
        }
        // This is the fraction of target strings present: 2 of 4 gives 0.5, and a string repeated
        // in the target counts once per occurrence.
        return (float)containCount / _targetValue.Count;
    }

    private void _HandleModelValueChanged(List<string> list, string value)
    {
        var containCount = 0;
        foreach (var obj in _targetValue)
        {
           if (_model.Contains(obj))
               containCount++;
        }
        // The count can reach the target size only when every string is present, which gives 0;
        // any missing string gives -1. An empty target compares 0 with 0.
        var valueCompare = containCount.CompareTo(_targetValue.Count);
        _UpdateStatus(valueCompare);
    }
}
