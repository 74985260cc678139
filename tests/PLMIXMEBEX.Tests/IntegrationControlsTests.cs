/*
 * Checks that the child rows of a tree row follow moves, removals, index-less adds and resets of
 * the item's children. It also checks that a disposed table data no longer tracks its source.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Integration.Controls;
using Xunit;

namespace PLMIXMEBEX.Tests
{
    public class IntegrationControlsTests
    {
        /// <summary>
        /// Writing to base.Items skips ObservableCollection's own notifications, so only the event
        /// raised here is seen.
        /// </summary>
        class Items : ObservableCollection<object>
        {
            public void AddWithoutIndex(object item)
            {
                base.Items.Add(item);
                // This Add event carries no starting index (-1); the row is expected to append the
                // item, as the "d" check shows.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
            }

            public void ResetTo(params object[] items)
            {
                base.Items.Clear();
                foreach (object item in items)
                    base.Items.Add(item);
                // A Reset tells listeners only that everything changed, so they must rebuild from
                // the current contents.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        class TreeItem : ITreeItem
        {
            public bool IsExpanded { get; set; }
            public ObservableCollection<object> Children { get; } = new Items { "a", "b", "c" };
        }

        [Fact]
        public void RowsFollowMovesAddsWithoutIndexAndResetsOfTheirItemsAndLetGoOfTheSourceOnDispose()
        {
            TreeItem tree = new TreeItem();
            Items children = (Items)tree.Children;
            RowData row = new RowData(null);
            row.DataItem = tree;
            row.AttachEvents();
            row.BuildChildrenData();

            // Moving index 0 to 2 turns a, b, c into b, c, a.
            children.Move(0, 2);
            Assert.Equal(new object[] { "b", "c", "a" }, row.Children.Select(rd => rd.DataItem));
            children.RemoveAt(0);
            Assert.Equal(new object[] { "c", "a" }, row.Children.Select(rd => rd.DataItem));
            children.AddWithoutIndex("d");
            Assert.Equal(new object[] { "c", "a", "d" }, row.Children.Select(rd => rd.DataItem));
            children.ResetTo("x", "y");
            Assert.Equal(new object[] { "x", "y" }, row.Children.Select(rd => rd.DataItem));

            Items source = new Items { "a", "b" };
            TableDisplayData data = new TableDisplayData();
            data.ItemsSource = source;
            data.Dispose();
            source.RemoveAt(0);
            Assert.Null(data.GetDataItemRowData("b"));
        }
    }
}
