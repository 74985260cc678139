using System.Collections.ObjectModel;

namespace Integration.Controls
{
    /// <summary>
    /// An item shown as a tree row: its children are shown under it while it is expanded.
    /// </summary>
    public interface ITreeItem
    {
        bool IsExpanded { get; set; }

        ObservableCollection<object> Children { get; }
    }
}
