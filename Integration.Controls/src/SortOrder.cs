/*
 * The direction Table.Sort uses; None is the Table's starting value.
 */
namespace Integration.Controls
{
    public enum SortOrder
    {
        None,
        Ascending,
        Descending
    }
}
