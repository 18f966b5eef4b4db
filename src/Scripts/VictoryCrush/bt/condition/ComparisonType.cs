/// <summary>
/// How a compare condition compares its value (A) with the value it is compared to (B).
/// </summary>
public enum ComparisonType {
	EQUAL,
	NOT_EQUAL,
	GREATER_THAN,
	GREATER_THAN_OR_EQUAL,
	LESS_THAN,
	LESS_THAN_OR_EQUAL
}
