using System;

// @formatter:off
public abstract class AbstractCondition
{
    // I set alwaysDispatchStatus in AbstractCompareCondition because it supports very dynamic condition changes
    // and regular _SetStatus rejecting a change of value or dispatching an event could cause edge bugs
    // however it causes the neutral success and fail callbacks to dispatch every time there is a valid change
    // causing potential bugs in existing game logic scripts that depend on those callbacks and a different
    // dispatch strategy, as such it is disabled by default
    public bool alwaysDispatchStatus;

    private Status _status;
    protected AbstractCondition()
    {
    }

    public event Action<AbstractCondition> success;
    public event Action<AbstractCondition> fail;
    public event Action<AbstractCondition> neutral;

    /// <summary>
    /// Subclasses must override _GetProgress, because the base version throws.
    /// </summary>
    public float progress => _GetProgress();

    public Status status
    {
        get { return _status; }
        protected set { _SetStatus(value); }
    }

    public virtual void Cleanup()
    {
    }

    public virtual void ForceUpdate()
    {
    }

    /// <summary>
    /// These helpers set the field and fire the event unconditionally, bypassing the change check
    /// in _SetStatus.
    /// </summary>
    protected void _OnSuccess(AbstractCondition condition)
    {
        _status = Status.SUCCESS;
        success?.Invoke(condition);
    }

    protected void _OnNeutral(AbstractCondition condition)
    {
        _status = Status.NEUTRAL;
        neutral?.Invoke(condition);
    }

    protected void _OnFail(AbstractCondition condition)
    {
        _status = Status.FAILED;
        fail?.Invoke(condition);
    }

    protected virtual float _GetProgress()
    {
        throw new Exception("_GetProgress should be implemented in sub class");
    }

    private void _SetStatus(Status value)
    {
        // Without alwaysDispatchStatus, setting the same status again fires nothing.
        if (_status != value || alwaysDispatchStatus)
        {
            // Assigned before dispatch so handlers that read status see the new value.
            _status = value;
            switch (status)
            {
                case Status.SUCCESS:
                    _OnSuccess(this);
                    break;
                case Status.NEUTRAL:
                    _OnNeutral(this);
                    break;
                case Status.FAILED:
                    _OnFail(this);
                    break;
            }
        }
    }

    /// <summary>
    /// The numeric values are -1, 0 and 1.
    /// </summary>
    public enum Status
    {
        FAILED = -1,
        NEUTRAL = 0,
        SUCCESS = 1
    }
}
