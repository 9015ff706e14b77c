/*
 * Enumerates comparison operators numbered 0 to 8; NoOperator is 0, so it is the enum's default
 * value.
 */
namespace Bentley.EC.Controls {
    public enum ComparisonOperator {
        NoOperator = 0,
        EqualTo = 1,
        NotEqualTo = 2,
        GreaterThan = 3,
        GreaterThanOrEqualTo = 4,
        LessThan = 5,
        LessThanOrEqualTo = 6,
        Contains = 7,
        BeginsWith = 8,
    }
}
