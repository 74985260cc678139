/*
 * The type in which a column's filter value is held.
 */
namespace Integration.Controls
{
    public enum FilterFieldValueType
    {
        String,
        Integer,
        Double
    }
}
