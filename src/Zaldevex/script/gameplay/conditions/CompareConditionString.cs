/*
 * Compares a string model with a fixed target string, and reports progress numerically when both
 * parse as floats.
 */
using System;

// @formatter:off
public class CompareConditionString : AbstractCompareCondition
{
    private string _targetValue;
    private DataModelString _model;

    public CompareConditionString(DataModelString model, string targetValue,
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
        float modelNumber, targetNumber;
        // When both parse, "5" against "20" gives 0.25; otherwise progress is 1 on exact equality
        // and 0 if not.
        if (!float.TryParse(_model.value, out modelNumber) || !float.TryParse(_targetValue, out targetNumber))
            return _model.value == _targetValue ? 1f : 0f;
        return modelNumber / targetNumber;
    }

    public override void ForceUpdate()
    {
        _HandleModelValueChanged(_model.value, _model.value);
    }

    private void _HandleModelValueChanged(string value, string prevValue)
    {
        // Negating the target's CompareTo gives the value-versus-target sign the other conditions
        // use. It also handles a null value: a non-null target sorts after null, so the result is
        // -1.
        int valueCompare = -_targetValue.CompareTo(value);
        _UpdateStatus(valueCompare);
    }
}
