using System;
using System.Collections;

namespace Integration.Controls
{
    /// <summary>
    /// Raised by a Table when its selection changes: AddedItems holds the newly selected items and
    /// is empty when the selection was cleared.
    /// </summary>
    public class ItemsSelectionChangedEventArgs : EventArgs
    {
        public ItemsSelectionChangedEventArgs(IList addedItems)
        {
            AddedItems = addedItems;
        }

        public IList AddedItems { get; private set; }
    }
}
