/// <summary>
/// Represents a single error.
/// </summary>
public class LeaderboardError
{
    /// <summary>
    /// Passed as the error object to the error handlers when the user is not logged on.
    /// </summary>
    public const string NOT_LOGGED_IN = "NOT_LOGGED_IN";
}
