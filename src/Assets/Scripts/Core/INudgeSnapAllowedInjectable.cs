public interface INudgeSnapAllowedInjectable : IInjectable
{
    void SetNudgeSnapAllowed(bool nudgeSnapAllowed);
}
