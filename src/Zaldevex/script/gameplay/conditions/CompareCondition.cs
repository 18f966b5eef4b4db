/*
 * Compares a generic DataModel value against a fixed target whenever the model changes, and hands
 * the CompareTo result to _UpdateStatus.
 */
using System;

// @formatter:off
public class CompareCondition<T> : AbstractCompareCondition where T : IComparable, IConvertible
{
    private DataModel<T> _model;
    private T _targetValue;

    public CompareCondition(DataModel<T> model, T targetValue, ComparisonType comparisonTypeIn = ComparisonType.EQUAL,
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
        // A string gives progress 1 only when CompareTo returns exactly 1, meaning the model sorts
        // after the target. Other types are converted to float, so 3 against 4 gives 0.75.
        if (_model.value is string)
            return _model.value.CompareTo(_targetValue) == 1 ? 1 : 0;
        return Convert.ToSingle(_model.value) / Convert.ToSingle(_targetValue);
    }

    private void _HandleModelValueChanged(T value, T prevValue)
    {
        var valueCompare = value.CompareTo(_targetValue);
        _UpdateStatus(valueCompare);
    }
}
