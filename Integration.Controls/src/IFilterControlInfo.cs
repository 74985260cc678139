namespace Integration.Controls
{
    /// <summary>
    /// A custom filter control of a column header, which hands its value to the header's filter.
    /// </summary>
    public interface IFilterControlInfo
    {
        bool IsFilterControl { get; }

        object FilterValue { get; }
    }
}
