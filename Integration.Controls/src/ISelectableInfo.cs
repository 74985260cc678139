namespace Integration.Controls
{
    /// <summary>
    /// An item that keeps its own selection state, which follows the selection of its row.
    /// </summary>
    public interface ISelectableInfo
    {
        bool IsSelected { get; set; }
    }
}
