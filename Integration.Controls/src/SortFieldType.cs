/*
 * How a column's sort field is compared: as text, integer, double or date.
 */
namespace Integration.Controls
{
    public enum SortFieldType
    {
        Text,
        Integer,
        Double,
        Date
    }
}
