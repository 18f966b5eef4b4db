/// <summary>
/// The direction in which the compared value is expected to move.
/// NONE: the value can change freely and is only tested as it is,
/// ASCENDING: the value only grows, so once passed a condition can fail for good,
/// DESCENDING: the value only shrinks,
/// FREE: the value moves both ways, every change succeeds or fails.
/// </summary>
public enum ValueDirection {
	NONE,
	ASCENDING,
	DESCENDING,
	FREE
}
