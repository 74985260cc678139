/*
 * The conditions a column filter can test a field with: text matches and their negations, ordered
 * comparisons, Today, Checked and Unchecked.
 */
namespace Integration.Controls
{
    public enum FilterConditionType
    {
        None,
        Any,
        Equals,
        DoesNotEqual,
        StartsWith,
        DoesNotStartWith,
        EndsWith,
        DoesNotEndWith,
        Contains,
        DoesNotContain,
        LessThan,
        LessThanOrEquals,
        GreaterThan,
        GreaterThanOrEquals,
        Today,
        Checked,
        Unchecked
    }
}
