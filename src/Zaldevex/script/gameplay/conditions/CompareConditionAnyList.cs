/*
 * Tracks whether a list model holds at least one of the target strings, checking again on every
 * list change.
 */
using System.Collections.Generic;

// @formatter:off
public class CompareConditionAnyList : AbstractCompareCondition
{
    private DataModelList    _model;
    private List<string> _targetValue;

    public CompareConditionAnyList(DataModelList model, List<string> targetValue) : base(ComparisonType.EQUAL,
                                                                                          ValueDirection.NONE)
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
        return _ContainsAny(_targetValue, _model) ? 1 : 0;
    }

    private bool _ContainsAny(List<string> target, DataModelList model)
    {
        foreach (var i in target)
            if (model.Contains(i))
                return true;
        return false;
    }

    /// <summary>
    /// Both arguments are ignored and the whole target list is scanned again. A match yields 0,
    /// which is equal under the fixed EQUAL comparison, and no match yields 1, so an empty target
    /// never matches.
    /// </summary>
    private void _HandleModelValueChanged(List<string> list, string newValue)
    {
        var valueCompare = _ContainsAny(_targetValue, _model) ? 0 : 1;
        _UpdateStatus(valueCompare);
    }
}
