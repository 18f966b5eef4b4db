/*
 * Compares the gap between two float models, model minus target, against a fixed difference.
 */
using System;

// @formatter:off
public class DifferenceCompareConditionFloat : CompareConditionFloat
{
    /// <summary>
    /// The fixed gap that both the comparison and the progress are measured against.
    /// </summary>
    private float _targetDifference;

    public DifferenceCompareConditionFloat(DataModelFloat model,
        DataModelFloat targetModel,
        float targetDifference,
        ComparisonType comparisonTypeIn = ComparisonType.EQUAL,
        ValueDirection valueDirectionIn = ValueDirection.NONE) : base(model, targetModel, comparisonTypeIn, valueDirectionIn)
    {
        _targetDifference = targetDifference;
    }

    protected override float _GetProgress()
    {
        return Convert.ToSingle(_model.value - _targetModel.value) / Convert.ToSingle(_targetDifference);
    }

    protected override void _HandleValuesChanged(float value, float prevValue)
    {
        // With model 12, target 5 and difference 10, the gap of 7 compares as -1 and progress is
        // 0.7.
        var valueCompare = (_model.value - _targetModel.value).CompareTo(_targetDifference);
        _UpdateStatus(valueCompare);
    }
}
