/*
 * Compares two live float models and evaluates again whenever either one changes.
 */
using System;

// @formatter:off
public class CompareConditionFloat : AbstractCompareCondition
{
    protected DataModelFloat _model;
    protected DataModelFloat _targetModel;

    public CompareConditionFloat(DataModelFloat model,
        DataModelFloat targetValue,
        ComparisonType comparisonTypeIn = ComparisonType.EQUAL,
        ValueDirection valueDirectionIn = ValueDirection.NONE) : base(comparisonTypeIn, valueDirectionIn)
    {
        _model = model;
        _targetModel = targetValue;

        _model.valueChanged += _HandleValuesChanged;
        // The virtual handler is the one subscribed, so a subclass override such as
        // DifferenceCompareConditionFloat's receives both events.
        _targetModel.valueChanged += _HandleValuesChanged;
    }

    public override void Cleanup()
    {
        if (_model != null)
            _model.valueChanged -= _HandleValuesChanged;
        if (_targetModel != null)
            _targetModel.valueChanged -= _HandleValuesChanged;
    }

    protected override float _GetProgress()
    {
        return Convert.ToSingle(_model.value) / Convert.ToSingle(_targetModel.value);
    }

    protected virtual void _HandleValuesChanged(float value, float prevValue)
    {
        // Reads both models rather than the event arguments, because the event may come from
        // either side; a model of 8 against a target of 4 compares as 1 with progress 2.
        var valueCompare = _model.value.CompareTo(_targetModel.value);
        _UpdateStatus(valueCompare);
    }
}
