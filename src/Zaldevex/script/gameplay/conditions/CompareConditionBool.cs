/*
 * Compares a bool model against a fixed target on each change and on ForceUpdate.
 */
using System;

// @formatter:off
public class CompareConditionBool : AbstractCompareCondition
{
    private bool _targetValue;
    private DataModelBool _model;

    public CompareConditionBool(DataModelBool model, bool targetValue,
        ComparisonType comparisonTypeIn = ComparisonType.EQUAL,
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
        // The bool converts to 1 or 0, so with a true target progress is either 1 or 0.
        return Convert.ToSingle(_model.value) / Convert.ToSingle(_targetValue);
    }

    public override void ForceUpdate()
    {
        // Replays the current value as if it had just changed, letting a compound condition with
        // checkAllOnUpdate refresh this status on demand.
        _HandleModelValueChanged(_model.value, _model.value);
    }

    private void _HandleModelValueChanged(bool value, bool prevValue)
    {
        var valueCompare = value.CompareTo(_targetValue);
        _UpdateStatus(valueCompare);
    }
}
