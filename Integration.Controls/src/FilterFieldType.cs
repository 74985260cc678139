/*
 * The kinds of field a column's filter reads: text, numbers or dates.
 */
namespace Integration.Controls
{
    public enum FilterFieldType
    {
        Text,
        String,
        Integer,
        Double,
        Date
    }
}
