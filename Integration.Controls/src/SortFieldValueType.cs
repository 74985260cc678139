/*
 * The type in which a column's sort values are read.
 */
namespace Integration.Controls
{
    public enum SortFieldValueType
    {
        String,
        Integer,
        Double,
        Date
    }
}
