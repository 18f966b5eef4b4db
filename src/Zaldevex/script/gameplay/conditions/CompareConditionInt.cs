/*
 * Compares an int model against a fixed target on each change and on ForceUpdate, and reports
 * progress as their ratio.
 */
using System;

// @formatter:off
public class CompareConditionInt : AbstractCompareCondition
{
    private int _targetValue;
    private DataModelInt _model;

    public CompareConditionInt(DataModelInt model, int targetValue, ComparisonType comparisonTypeIn = ComparisonType.EQUAL,
        ValueDirection valueDirectionIn = ValueDirection.NONE) : base(comparisonTypeIn, valueDirectionIn)
    {
        _model = model;
        _targetValue = targetValue;
        _model.valueChanged += _HandleModelValueChanged;
    }

    public override void Cleanup()
    {
        if (_model != null)
            _model.valueChanged -= _HandleModelValueChanged;
    }

    protected override float _GetProgress()
    {
        // For example, 7 against a target of 10 gives progress 0.7 and a comparison of -1.
        return Convert.ToSingle(_model.value) / Convert.ToSingle(_targetValue);
    }

    public override void ForceUpdate()
    {
        // Passing the current value as both the new and the previous value runs the comparison
        // again without a real change.
        _HandleModelValueChanged(_model.value, _model.value);
    }

    private void _HandleModelValueChanged(int value, int prevValue)
    {
        int valueCompare = value.CompareTo(_targetValue);
        _UpdateStatus(valueCompare);
    }
}
