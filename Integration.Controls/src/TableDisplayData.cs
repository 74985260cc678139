/*
 * Keeps the table's top-level rows as RowData objects that mirror an item source, one per item in
 * source order, and keeps that list in step with the source's change notifications. Sorted and
 * filtered views are built from that list on request. BuildSortedList should run first, because
 * BuildFilteredList starts from the sorted view whenever any column is sorted. GetValidRows then
 * flattens the view that applies, choosing filtered over sorted over unsorted, with each row's
 * visible descendants placed after it. Every handled change from the source ends by asking the
 * table's rows presenter to measure again.
 */
using System;
using System.Windows;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;

namespace Integration.Controls
{
    /// <summary>
    /// Owns the RowData objects it creates: a row is disposed when it is removed or replaced, on a
    /// reset, when the source changes, or on Dispose.
    /// </summary>
    public class TableDisplayData : IDisposable
    {
        /// <summary>
        /// Must be set before HasFilter, HasSorting, BuildSortedList or BuildFilteredList are used,
        /// because they read its columns and settings without a null check. InvalidateOwningTable
        /// allows it to be null.
        /// </summary>
        public Table OwningTable;

        private IEnumerable<object> _itemsSource = null;

        /// <summary>
        /// Detaches from the source, drops it, disposes every top-level row and empties the list.
        /// </summary>
        public void Dispose()
        {
            // Only a source that raises change notifications was ever subscribed, so only that
            // kind is unsubscribed here.
            if ((_itemsSource as INotifyCollectionChanged) != null)
            {
                (_itemsSource as INotifyCollectionChanged).CollectionChanged -= OnItemsSource_CollectionChanged;
            }
            _itemsSource = null;

            foreach (var rd in InternalList)
            {
                rd.Dispose();
            }
            InternalList.Clear();
        }

        /// <summary>
        ///   Gets or sets the source of the items displayed in the rows presenter.
        /// </summary>
        /// <value>The source of the items displayed in the rows presenter.</value>
        public IEnumerable<object> ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                // Assigning the same reference again does nothing, so the rows are not rebuilt.
                // The Reset handling below relies on this by setting the source to null first.
                if (_itemsSource == value)
                {
                    return;
                }

                if (_itemsSource != null && (_itemsSource as INotifyCollectionChanged) != null)
                {
                    (_itemsSource as INotifyCollectionChanged).CollectionChanged -= OnItemsSource_CollectionChanged;
                }

                //lets refresh our rows
                foreach (RowData rd in InternalList)
                {
                    // The old rows are disposed before the new source is read, so no row outlives
                    // the source it came from.
                    rd.Dispose();
                }
                InternalList.Clear();

                _itemsSource = value;

                if (_itemsSource != null && (_itemsSource as INotifyCollectionChanged) != null)
                {
                    (_itemsSource as INotifyCollectionChanged).CollectionChanged += OnItemsSource_CollectionChanged;
                }

                if (_itemsSource != null)
                {
                    // Rows are built in source order. On this path, children are built only for
                    // items that implement ITreeItem.
                    foreach (object dt in _itemsSource)
                    {
                        var r = new RowData(this);
                        r.DataItem = dt;
                        r.SetIsExpandedFlag();
                        r.AttachEvents();
                        InternalList.Add(r);
                        if ((dt is ITreeItem))
                        {
                            r.BuildChildrenData();
                        }
                    }  
                }
            }
        }

        /// <summary>
        ///   Called when [items source collection changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // An index at or past the end appends the rows, as does an index of -1, which is
                // sent when no position is known.
                if (e.NewStartingIndex >= InternalList.Count || e.NewStartingIndex < 0)
                {
                    foreach (object dt in e.NewItems)
                    {
                        var r = new RowData(this);
                        r.Parent = null;
                        r.DataItem = dt;
                        r.SetIsExpandedFlag();
                        r.AttachEvents();
                        InternalList.Add(r);

                        r.BuildChildrenData();
                    }
                }
                else
                {
                    // Inserts the new rows one after another from NewStartingIndex. For example,
                    // adding [a, b] at index 2 to [r0, r1, r2] gives [r0, r1, a, b, r2].
                    int i = e.NewStartingIndex;
                    foreach (object dt in e.NewItems)
                    {
                        var r = new RowData(this);
                        r.Parent = null;
                        r.DataItem = dt;
                        r.SetIsExpandedFlag();
                        r.AttachEvents();
                        InternalList.Insert(i, r);

                        r.BuildChildrenData();

                        i++;
                    }


                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // Each pass removes at the same index because the later rows shift down. For
                // example, removing 2 items at index 1 from [r0, r1, r2, r3] takes r1 and then r2,
                // leaving [r0, r3].
                foreach (object dt in e.OldItems)
                {
                    InternalList[e.OldStartingIndex].Dispose();
                    InternalList.RemoveAt(e.OldStartingIndex);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                // Old rows are disposed and removed at NewStartingIndex, then the new rows go in
                // at that index, or are appended when that index is now past the end.
                foreach (object dt in e.OldItems)
                {
                    InternalList[e.NewStartingIndex].Dispose();
                    InternalList.RemoveAt(e.NewStartingIndex);
                }

                if (e.NewStartingIndex >= InternalList.Count)
                {
                    foreach (object dt in e.NewItems)
                    {
                        var r = new RowData(this);
                        r.Parent = null;
                        r.DataItem = dt;
                        r.SetIsExpandedFlag();
                        r.AttachEvents();
                        InternalList.Add(r);

                        r.BuildChildrenData();
                    }
                }
                else
                {
                    int i = e.NewStartingIndex;
                    foreach (object dt in e.NewItems)
                    {
                        var r = new RowData(this);
                        r.Parent = null;
                        r.DataItem = dt;
                        r.SetIsExpandedFlag();
                        r.AttachEvents();
                        InternalList.Insert(i, r);

                        r.BuildChildrenData();

                        i++;
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Move)
            {
                // The moved rows keep their state and are put back at the new index.
                var moved = InternalList.GetRange(e.OldStartingIndex, e.OldItems.Count);
                // For example, moving 1 item from index 0 to index 2 in [r0, r1, r2] first removes
                // r0, leaving [r1, r2], then inserts it at 2, giving [r1, r2, r0].
                InternalList.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                InternalList.InsertRange(e.NewStartingIndex, moved);
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                //lets refresh our rows
                foreach (RowData rd in InternalList)
                {
                    rd.Dispose();
                }
                InternalList.Clear();

                // Reset gives no item lists, so the rows are built again from the source, as
                // setting the source builds them.
                IEnumerable<object> source = _itemsSource;
                // The null assignment is needed because the setter ignores the same reference. The
                // round trip subscribes again and rebuilds every row.
                ItemsSource = null;
                ItemsSource = source;
            }

            // Runs after every action, including Reset, so the table measures its rows again.
            InvalidateOwningTable();
        }

        public void InvalidateOwningTable()
        {
            if (OwningTable != null && OwningTable.RowsPresenter != null)
            {
                OwningTable.RowsPresenter.InvalidateMeasure();
            }
        }

        /// <summary>
        /// True when any column has a non-empty filter value; the filter condition type plays no
        /// part in this check.
        /// </summary>
        public bool HasFilter
        {
            get
            {
                foreach (Column c in OwningTable.Columns)
                {
                    if (!string.IsNullOrEmpty(c.FilterConditionValue))
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// True when any column has a sort order other than None.
        /// </summary>
        public bool HasSorting
        {
            get
            {
                foreach (Column c in OwningTable.Columns)
                {
                    if (c.SortOrder != SortOrder.None)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Appends to the caller's list, after any rows it already holds. Each top-level row of the
        /// chosen view goes in, followed by whatever RowData.GetValidRows adds for it. The filtered
        /// view wins because, when sorting is on, it was built from the sorted view and so keeps
        /// that order.
        /// </summary>
        public void GetValidRows(ref List<RowData> validrows)
        {
            List<RowData> TheRows = null;
            if (this.HasFilter)
            {
                TheRows = this.FilteredList;
            }
            else if (this.HasSorting)
            {
                TheRows = this.SortedList;
            }
            else
            {
                TheRows = this.InternalList;
            }

            foreach (var rd in TheRows)  
            {
                validrows.Add(rd);
                rd.GetValidRows(ref validrows);
            }
        }

        /// <summary>
        /// Walks the unsorted, unfiltered list and passes each top-level row to RowData.GetAllRows;
        /// unlike GetValidRows, it does not add the top-level row itself here.
        /// </summary>
        public void GetAllRows(ref List<RowData> allrows)
        {
            foreach (RowData rd in this.InternalList)
            {
                rd.GetAllRows(ref allrows);
            }
        }

        /// <summary>
        /// A depth-first search by reference equality: each row is checked before its descendants,
        /// and the first match is returned.
        /// </summary>
        public RowData GetDataItemRowData(Object dataItem)
        {
            foreach (var rd in InternalList)
            {
                if (rd.DataItem == dataItem)
                    return rd;

                var result = rd.GetDataItemRowData(dataItem);
                if (result != null)
                    return result;
            }
            return null;
        }

        #region Sort

        /// <summary>
        /// Each row's children are sorted first using the table's field settings, then the
        /// top-level rows are ordered by SortFieldValue. OrderBy is stable, so rows with equal keys
        /// keep their source order. With SortOrder None, SortedList becomes the same list object as
        /// InternalList.
        /// </summary>
        public void BuildSortedList(bool ishierarchyColumn)
        {
            var fieldType = OwningTable.SortFieldType;
            var valueType = OwningTable.SortFieldValueType;
            var fieldName = OwningTable.SortFieldName;

            foreach (var rd in InternalList)
            {
                rd.BuildSortedList(ishierarchyColumn, fieldType, valueType, fieldName);
            }

            List<RowData> sortedlist = null;
            if (OwningTable.SortOrder == SortOrder.Ascending)
            {
                sortedlist = InternalList.OrderBy(tmpRowdata => tmpRowdata.SortFieldValue).ToList();
            }
            else if (OwningTable.SortOrder == SortOrder.Descending)
            {
                sortedlist = InternalList.OrderByDescending(tmpRowdata => tmpRowdata.SortFieldValue).ToList();
            }
            else
            {
                sortedlist = InternalList;
            }

            SortedList = sortedlist;
        }

        /// <summary>
        /// Stays empty until BuildSortedList runs; GetValidRows and BuildFilteredList read it as it
        /// stands.
        /// </summary>
        List<RowData> SortedList = new List<RowData>();
        #endregion

        #region Filter

        /// <summary>
        /// A row stays when it passes its own filter check, or when any of its children survive
        /// RowData.BuildFilteredList. For example, a parent that fails the filter but has one
        /// matching child is kept. HierarchySearchMode is passed down as the first flag.
        /// </summary>
        public void BuildFilteredList()
        {
            List<RowData> tabledatalist = null;
            if (HasSorting)
            {
                tabledatalist = SortedList;
            }
            else
            {
                tabledatalist = InternalList;
            }

            var retfilteredrows = new List<RowData>();
            foreach (RowData rd in tabledatalist)
            {
                var isrowfilterready = rd.FilterCheck();
                var hierarchyisfilterready = false;
                if (OwningTable.HierarchySearchMode)
                    hierarchyisfilterready = true;

                rd.BuildFilteredList(hierarchyisfilterready, isrowfilterready);

                if (isrowfilterready || (rd.FilteredList.Count > 0))
                {
                    retfilteredrows.Add(rd);
                }
            }

            FilteredList = retfilteredrows;
        }

        /// <summary>
        /// Replaced on each BuildFilteredList call, and read by GetValidRows while HasFilter is
        /// true.
        /// </summary>
        List<RowData> FilteredList = new List<RowData>();
        #endregion

        /// <summary>
        /// Holds the top-level rows only, in source order, so the indices in collection-change
        /// notifications apply to it directly.
        /// </summary>
        internal List<RowData> InternalList = new List<RowData>();
    }
}
