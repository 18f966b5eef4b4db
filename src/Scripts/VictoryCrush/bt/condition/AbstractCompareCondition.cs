/// <summary>
/// Maps the sign of an A-versus-B comparison to SUCCESS, FAILED or NEUTRAL, using the comparison
/// type and value direction, and overwrites status on each call. FREE settles every case: for
/// example, A &gt; B gives SUCCESS for GREATER_THAN and FAILED for LESS_THAN. ASCENDING never fails
/// when A &gt; B, and fails GREATER_THAN, GREATER_THAN_OR_EQUAL and EQUAL when A &lt; B; DESCENDING
/// mirrors this. On equality, EQUAL and the inclusive types succeed and NOT_EQUAL fails. Strict
/// types fail under FREE, or LESS_THAN under ASCENDING and GREATER_THAN under DESCENDING; all
/// remaining cases stay NEUTRAL.
/// </summary>
public class AbstractCompareCondition : AbstractCondition {
	protected ComparisonType _comparisonType;
	protected ValueDirection _valueDirection;

	public AbstractCompareCondition(ComparisonType comparisonTypeIn = ComparisonType.EQUAL, ValueDirection valueDirectionIn = default(ValueDirection)) {
		_comparisonType = comparisonTypeIn;
		_valueDirection = valueDirectionIn;
	}

	protected void _UpdateStatus(int comparisionResult) {
		Status s = Status.NEUTRAL;
		if(comparisionResult == 0) {
			if(_comparisonType == ComparisonType.GREATER_THAN_OR_EQUAL
			|| _comparisonType == ComparisonType.LESS_THAN_OR_EQUAL
			|| _comparisonType == ComparisonType.EQUAL
			) {
				s = Status.SUCCESS;
			} else if(_valueDirection == ValueDirection.ASCENDING  && _comparisonType == ComparisonType.LESS_THAN
			|| _valueDirection == ValueDirection.DESCENDING && _comparisonType == ComparisonType.GREATER_THAN
			|| _valueDirection == ValueDirection.FREE && (_comparisonType == ComparisonType.LESS_THAN || _comparisonType == ComparisonType.GREATER_THAN)
			|| _comparisonType == ComparisonType.NOT_EQUAL
			) {
				s = Status.FAILED;
			}
		} else if(comparisionResult > 0) {// A > B
			if(_valueDirection == ValueDirection.ASCENDING) {
				if(_comparisonType == ComparisonType.GREATER_THAN
				|| _comparisonType == ComparisonType.GREATER_THAN_OR_EQUAL
				|| _comparisonType == ComparisonType.NOT_EQUAL
				) {
					s = Status.SUCCESS;
				}
			} else if(_valueDirection == ValueDirection.DESCENDING) {
				if(_comparisonType == ComparisonType.LESS_THAN
				|| _comparisonType == ComparisonType.LESS_THAN_OR_EQUAL
				|| _comparisonType == ComparisonType.EQUAL
				) {
					s = Status.FAILED;
				}
			} else if(_valueDirection == ValueDirection.FREE) {
				if(_comparisonType == ComparisonType.GREATER_THAN
				|| _comparisonType == ComparisonType.GREATER_THAN_OR_EQUAL
				|| _comparisonType == ComparisonType.NOT_EQUAL
				) {
					s = Status.SUCCESS;
				} else {
					s = Status.FAILED;
				}
			}
		} else if(comparisionResult < 0) {// A < B
			if(_valueDirection == ValueDirection.DESCENDING) {
				if(_comparisonType == ComparisonType.LESS_THAN || _comparisonType == ComparisonType.LESS_THAN_OR_EQUAL || _comparisonType == ComparisonType.NOT_EQUAL) {
					s = Status.SUCCESS;
				}
			} else if(_valueDirection == ValueDirection.ASCENDING) {
				if(_comparisonType == ComparisonType.GREATER_THAN
				|| _comparisonType == ComparisonType.GREATER_THAN_OR_EQUAL
				|| _comparisonType == ComparisonType.EQUAL
				) {
					s = Status.FAILED;
				}
			} else if(_valueDirection == ValueDirection.FREE) {
				if(_comparisonType == ComparisonType.LESS_THAN
				|| _comparisonType == ComparisonType.LESS_THAN_OR_EQUAL
				|| _comparisonType == ComparisonType.NOT_EQUAL
				) {
					s = Status.SUCCESS;
				} else {
					s = Status.FAILED;
				}
			}
		}

		status = s;
	}
}
