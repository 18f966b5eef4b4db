/// <summary>
/// Makes, for one game controller, a condition comparing an int model of its game model (for example HEALTH) with a
/// target value. The condition starts with the status of the model's current value.
/// </summary>
public class CompareConditionIntFactory
{
    private string _modelName;
    private int _targetValue;
    private ComparisonType _comparisonType;
    private ValueDirection _valueDirection;

    public CompareConditionIntFactory(string modelName, int targetValue, ComparisonType comparisonType = ComparisonType.EQUAL, ValueDirection valueDirection = ValueDirection.NONE)
    {
        _modelName = modelName;
        _targetValue = targetValue;
        _comparisonType = comparisonType;
        _valueDirection = valueDirection;
    }

    public AbstractCondition CreateCondition(GameModel gameModel)
    {
        DataModelInt model = gameModel.GetDataModel<DataModelInt>(_modelName);
        if (model == null)
        {
            throw new System.Exception("CompareConditionIntFactory: the game model has no int model " + _modelName);
        }

        CompareConditionInt condition = new CompareConditionInt(model, _targetValue, _comparisonType, _valueDirection);
        condition.ForceUpdate();

        return condition;
    }
}
