namespace Integration.Controls
{
    /// <summary>
    /// The data item that a DataItemColumn shows.
    /// </summary>
    public interface IDataItem
    {
    }
}
