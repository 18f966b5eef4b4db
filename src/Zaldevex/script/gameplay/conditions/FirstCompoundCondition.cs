// @formatter:off
public class FirstCompoundCondition : AbstractCompoundCondition
{
    /// <summary>
    /// Latches after the first success, so this instance reports success at most once.
    /// </summary>
    private bool _succeeded;

    public FirstCompoundCondition(bool revertable = false) : base(revertable, false)
    {

    }

    protected override void _CheckStatus(AbstractCondition condition)
    {
        // A single recorded child success is enough, and the child that triggered it is passed
        // along.
        if (_succeededConditions.Count > 0 && !_succeeded)
        {
            _OnSuccess(condition);
            _succeeded = true;
        }
    }

    protected override float _GetProgress()
    {
        // Progress is the highest child progress; with no children it stays float.MinValue.
        float highestProgress = float.MinValue;
        foreach (var cond in _conditions)
        {
            if (cond.progress > highestProgress)
            {
                highestProgress = cond.progress;
            }
        }
        return highestProgress;
    }
}
