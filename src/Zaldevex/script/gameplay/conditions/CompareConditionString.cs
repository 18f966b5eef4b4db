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
        return Convert.ToSingle(_model.value) / Convert.ToSingle(_targetValue);
    }

    public override void ForceUpdate()
    {
        _HandleModelValueChanged(_model.value, _model.value);
    }

    private void _HandleModelValueChanged(string value, string prevValue)
    {
        int valueCompare = -_targetValue.CompareTo(value);
        _UpdateStatus(valueCompare);
    }
}
