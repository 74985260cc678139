/*
 * Mirrors a tree of data items as a tree of row records for a table control, one RowData per item.
 * BuildChildrenData walks an ITreeItem's Children recursively. AttachEvents subscribes each row to
 * its item's property and collection changes, so expansion changes and child adds, removes, moves
 * and resets keep the row tree in step and then ask the owning table to redraw. Sorting and
 * filtering are separate recursive passes: BuildSortedList orders every level first, and
 * BuildFilteredList then reads those sorted lists. Later readers such as GetValidRows and
 * BuildSubElementFlags pick the filtered list, then the sorted list, then Children, depending on
 * the table's HasFilter and HasSorting.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Reflection;

namespace Integration.Controls
{
    /// <summary>
    /// A row owns the rows in Children: disposing it disposes the whole subtree below it and drops
    /// the event subscriptions each of those rows made in AttachEvents.
    /// </summary>
    public class RowData : IDisposable
    {
        /// <summary>
        /// Shared by every row of one table. Its HasFilter and HasSorting switches choose which
        /// child list the display passes read, and its OwningTable supplies the sort order and the
        /// filter columns.
        /// </summary>
        public TableDisplayData TableData;

        public int RowIndex = -1;
        /// <summary>
        /// The item this row shows. Which features apply depends on what it implements: ITreeItem
        /// gives expansion and children, ISelectableInfo gives selection, and
        /// INotifyPropertyChanged gives change events. Lookups compare it by reference.
        /// </summary>
        public object DataItem;

        /// <summary>
        /// Direct child rows, kept in the same order as the item's Children collection by
        /// BuildChildrenData and the collection-change handler. Sorting and filtering never reorder
        /// this list.
        /// </summary>
        public List<RowData> Children = new List<RowData>();
        /// <summary>
        /// Children reordered by the last BuildSortedList call; that call replaces it with a new
        /// list rather than editing it.
        /// </summary>
        List<RowData> SortedList = new List<RowData>();
        /// <summary>
        /// Children that passed the last BuildFilteredList call or have a passing descendant. It is
        /// taken from SortedList when sorting is on, so it keeps the sorted order.
        /// </summary>
        public List<RowData> FilteredList = new List<RowData>();

        public double DesiredHeight;
        public bool IsHeightMeasured;
        public Row Row;

        /// <summary>
        /// This row's own part of the flag: one character for a root, two for any other row.
        /// </summary>
        string SubElementFlag;
        /// <summary>
        /// Ancestor sibling digits followed by SubElementFlag; BuildSubElementFlags puts it
        /// together.
        /// </summary>
        public string FullSubElementsFlag { get; set; }
        /// <summary>
        /// Null for a root row. It is set by whoever creates a child row and cleared by Dispose.
        /// </summary>
        public RowData Parent;
        internal bool HasParent;
        internal bool HasChildren;
        /// <summary>
        /// Whether a later sibling follows this row in the parent's active list. It is recomputed
        /// on each BuildSubElementFlags or BuildSiblingFlags call that reaches this row.
        /// </summary>
        internal bool HasNextSibling;

        public bool IsExplicitlySelected;
        /// <summary>
        /// Key used by BuildSortedList: a boxed int, double, DateTime or string, depending on the
        /// sort field type.
        /// </summary>
        public object SortFieldValue;
        public string FilterFieldValue;
        public bool? HasItems = false;
        public int TmpIndex = -1;

        /// <summary>
        /// Only the table data is set here. A caller must then assign Parent and DataItem and call
        /// SetIsExpandedFlag and AttachEvents, in that order, as BuildChildrenData does.
        /// </summary>
        public RowData(TableDisplayData tabledisplaydata)
        {
            TableData = tabledisplaydata;
        }

        bool _isExpanded;
        /// <summary>
        /// Kept in step with the item's own IsExpanded in both directions: this setter pushes the
        /// value into the item, and OnDataItem_PropertyChanged pulls the item's value back.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                // Returning when nothing changes, and writing the item only when its value
                // differs, stops the round trip from looping. When the item then reports its new
                // IsExpanded, the handler finds both sides equal and does nothing.
                if (_isExpanded == value)
                    return;

                _isExpanded = value;

                var treeitem = DataItem as ITreeItem;
                if (treeitem != null && treeitem.IsExpanded != _isExpanded)
                {
                    treeitem.IsExpanded = _isExpanded;
                }
            }
        }

        bool _isSelected;
        /// <summary>
        /// Mirrors the value onto an ISelectableInfo item in the same way; IsExplicitlySelected is
        /// a separate field and is not touched here.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected == value)
                    return;

                _isSelected = value;

                var selectableitem = DataItem as ISelectableInfo;
                if (selectableitem != null && selectableitem.IsSelected != _isSelected)
                {
                    selectableitem.IsSelected = _isSelected;
                }
            }
        }

        #region Build SubElements Flags

        /// <summary>
        /// Fills FullSubElementsFlag from three facts: whether this row has children in the active
        /// list, whether it is expanded, and whether it has a later sibling. One digit is added for
        /// each ancestor level between the root and the parent. The active list is FilteredList
        /// when filtering, else SortedList when sorting, else Children, so the filter and sort
        /// lists must already be built.
        /// </summary>
        public void BuildSubElementFlags()
        {
            List<RowData> parentlist = null;
            List<RowData> mylist = null;

            if (Parent != null)
            {
                if (TableData.HasFilter)
                    parentlist = Parent.FilteredList;
                else if (TableData.HasSorting)
                    parentlist = Parent.SortedList;
                else
                    parentlist = Parent.Children;
            }

            if (TableData.HasFilter)
                mylist = FilteredList;
            else if (TableData.HasSorting)
                mylist = SortedList;
            else
                mylist = Children;

            // The last entry of the parent's list has no next sibling. For example, in a list of
            // three, indexes 0 and 1 get true and index 2 gets false.
            if (Parent != null && parentlist.Count > 0 && parentlist.IndexOf(this) < (parentlist.Count - 1))
            {
                HasNextSibling = true;
            }
            else
            {
                HasNextSibling = false;
            }

            // A root gets a one-character flag from two facts: whether it has children, and, if it
            // does, whether it is expanded.
            if (Parent == null && mylist.Count == 0)
            {
                SubElementFlag = "0";
            }
            else if (Parent == null && mylist.Count > 0 && !IsExpanded)
            {
                SubElementFlag = "5";
            }
            else if (Parent == null && mylist.Count > 0 && IsExpanded)
            {
                SubElementFlag = "6";
            }

            // A root's flag has no prefix, and the root level never adds a digit to its
            // descendants' prefixes either.
            if (Parent == null)
            {
                FullSubElementsFlag = this.SubElementFlag;
                return;
            }
            else
            {
                // For a child row, the first character tells whether it has a next sibling. The
                // second tells whether it has no children, is collapsed or is expanded. All six
                // combinations are listed.
                if (Parent != null && mylist.Count == 0 && !HasNextSibling)
                {
                    SubElementFlag = "32";
                }
                else if (Parent != null && mylist.Count == 0 && HasNextSibling)
                {
                    SubElementFlag = "42";
                }
                else if (Parent != null && mylist.Count > 0 && !IsExpanded && !HasNextSibling)
                {
                    SubElementFlag = "35";
                }
                else if (Parent != null && mylist.Count > 0 && !IsExpanded && HasNextSibling)
                {
                    SubElementFlag = "45";
                }
                else if (Parent != null && mylist.Count > 0 && IsExpanded && !HasNextSibling)
                {
                    SubElementFlag = "36";
                }
                else if (Parent != null && mylist.Count > 0 && IsExpanded && HasNextSibling)
                {
                    SubElementFlag = "46";
                }

                // A direct child of a root gets no prefix. Deeper rows ask their parent for one
                // digit per level from the root's children down to that parent.
                string parentflag = null;
                if (Parent != null && Parent.Parent != null)
                    parentflag = Parent.BuildSiblingFlags();
                // Example: take a childless last row whose parent has a next sibling and whose
                // grandparent is the root. It gets "1" from the parent and "32" of its own, so
                // "132". A null prefix joins as empty text.
                FullSubElementsFlag = parentflag + SubElementFlag;
            }
        }

        /// <summary>
        /// Returns one digit per level, from the root's children down to this row, outermost first.
        /// The digit is "1" where that row has a later sibling in its parent's active list and "0"
        /// where it is last. A root returns null, which ends the recursion and adds nothing. Along
        /// the way it refreshes HasNextSibling on each row it visits.
        /// </summary>
        string BuildSiblingFlags()
        {
            if (Parent == null)
                return null;

            List<RowData> parentlist = null;

            if (Parent != null)
            {
                if (TableData.HasFilter)
                    parentlist = Parent.FilteredList;
                else if (TableData.HasSorting)
                    parentlist = Parent.SortedList;
                else
                    parentlist = Parent.Children;
            }

            if (Parent != null && parentlist.Count > 0 && parentlist.IndexOf(this) < (parentlist.Count - 1))
            {
                HasNextSibling = true;
            }
            else
            {
                HasNextSibling = false;
            }

            // The parent's digits come first, so the string reads from the outermost level inward.
            // A row two levels under the root, where both levels have later siblings, yields "11".
            if (HasNextSibling)
                return Parent.BuildSiblingFlags() + "1";
            else
                return Parent.BuildSiblingFlags() + "0";
        }
        #endregion

        #region override

        /// <summary>
        /// Returns null, not empty text, when there is no item.
        /// </summary>
        public override string ToString()
        {
            if (DataItem != null)
                return DataItem.ToString();

            return null;
        }

        #endregion

        #region Dispose Events

        /// <summary>
        /// Undoes AttachEvents on this row, then recurses so every descendant does the same. It
        /// then clears Children and Parent so the subtree is cut off from here. The item objects
        /// themselves are left alone.
        /// </summary>
        public void Dispose()
        {
            if (DataItem != null && DataItem is INotifyPropertyChanged)
            {
                (DataItem as INotifyPropertyChanged).PropertyChanged -= OnDataItem_PropertyChanged;
            }
            var treeitem = DataItem as ITreeItem;
            if (treeitem != null)
            {
                if (treeitem.Children != null)
                    treeitem.Children.CollectionChanged -= OnDataItemChildren_CollectionChanged;
            }

            foreach (var child in Children)
            {
                child.Dispose();
            }
            Children.Clear();
            Parent = null;
        }

        /// <summary>
        /// Subscribes this row to its item's property changes and, for tree items, to changes in
        /// the item's Children collection. Each call adds another subscription, so call it once per
        /// row and pair it with Dispose.
        /// </summary>
        public void AttachEvents()
        {
            if (DataItem != null && DataItem is INotifyPropertyChanged)
            {
                (DataItem as INotifyPropertyChanged).PropertyChanged += OnDataItem_PropertyChanged;
            }
            var treeitem = DataItem as ITreeItem;
            if (treeitem != null)
            {
                if (treeitem.Children != null)
                    treeitem.Children.CollectionChanged += OnDataItemChildren_CollectionChanged;
            }
        }

        /// <summary>
        /// Copies the item's expansion into this row through the IsExpanded setter. Because the
        /// values then match, the setter does not write back to the item. For items that aren't
        /// ITreeItem, the row's expansion stays as it was.
        /// </summary>
        public void SetIsExpandedFlag()
        {
            if (DataItem is ITreeItem)
                IsExpanded = (DataItem as ITreeItem).IsExpanded;
        }

        /// <summary>
        /// Builds the whole row subtree under this row at once, depth first, with one RowData per
        /// item in the item's Children. It appends to Children without clearing it, so a rebuild
        /// must clear first, as the Reset branch of the collection handler does.
        /// </summary>
        public void BuildChildrenData()
        {
            var treeitem = DataItem as ITreeItem;
            if (treeitem != null)
            {
                if (treeitem.Children != null)
                {
                    foreach (var child in treeitem.Children)
                    {
                        RowData rowData = new RowData(TableData);
                        // Parent and DataItem are set before SetIsExpandedFlag and AttachEvents
                        // because both of those read DataItem.
                        rowData.Parent = this;
                        rowData.DataItem = child;
                        rowData.SetIsExpandedFlag();
                        rowData.AttachEvents();
                        Children.Add(rowData);

                        rowData.BuildChildrenData();
                    }
                }
            }
        }

        /// <summary>
        /// Appends every visible row under this one, in display order: each row's children come
        /// right after it, and only expanded rows contribute their children. This row itself is not
        /// added, so the caller adds the roots. Example: an expanded row with children A (expanded,
        /// holding A1) and B (collapsed, holding B1) adds A, A1, B.
        /// </summary>
        public void GetValidRows(ref List<RowData> validrows)
        {
            if (IsExpanded)
            {
                List<RowData> mylist = null;
                if (TableData.HasFilter)
                    mylist = FilteredList;
                else if (TableData.HasSorting)
                    mylist = SortedList;
                else
                    mylist = Children;

                foreach (var child in mylist)
                {
                    validrows.Add(child);
                    child.GetValidRows(ref validrows);
                }
            }
        }

        /// <summary>
        /// Unlike GetValidRows, this adds the row itself and walks Children in preorder, whatever
        /// the expansion, filter or sort.
        /// </summary>
        public void GetAllRows(ref List<RowData> allrows)
        {
            allrows.Add(this);
            foreach (var child in Children)
            {
                child.GetAllRows(ref allrows);
            }
        }

        /// <summary>
        /// Finds the row for an item by reference identity. It checks this row, then searches each
        /// subtree depth first, and returns the first match or null.
        /// </summary>
        public RowData GetDataItemRowData(object dataItem)
        {
            if (DataItem == dataItem)
                return this;

            foreach (var child in Children)
            {
                RowData ret = child.GetDataItemRowData(dataItem);
                if (ret != null)
                    return ret;
            }

            return null;
        }

        #endregion

        #region Events

        /// <summary>
        /// Acts only when the item is an ITreeItem reporting IsExpanded. The row then takes the new
        /// value, rebuilds its flag (which depends on expansion) and asks the table to redraw.
        /// </summary>
        void OnDataItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is ITreeItem)
            {
                if (e.PropertyName == "IsExpanded")
                {
                    var treeitem = DataItem as ITreeItem;
                    if (treeitem != null)
                    {
                        // Skipped when this row already holds the value, which is the case when
                        // the change started in this row's own IsExpanded setter.
                        if (_isExpanded != treeitem.IsExpanded)
                        {
                            IsExpanded = treeitem.IsExpanded;
                            BuildSubElementFlags();
                            if (TableData != null)
                            {
                                TableData.InvalidateOwningTable();
                            }
                        }
                    }
                }
                else if (e.PropertyName == "Children")
                {
                }
                else if (e.PropertyName == "HasItems")
                {
                }
            }
        }

        /// <summary>
        /// Keeps Children in step with the item's Children collection for each kind of change. It
        /// creates fully wired rows for new items, disposes rows for removed ones, and then asks
        /// the owning table to redraw. Positions in the event are used directly as indexes into
        /// Children, so the two lists must have the same order and length.
        /// </summary>
        void OnDataItemChildren_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // An index at or past the end, or -1 when no position is known, means an append;
                // otherwise the new rows are inserted one after another from NewStartingIndex.
                bool append = e.NewStartingIndex >= Children.Count || e.NewStartingIndex < 0;
                int position = e.NewStartingIndex;
                foreach (var newitem in e.NewItems)
                {
                    RowData added = new RowData(TableData);
                    added.Parent = this;
                    added.DataItem = newitem;
                    added.SetIsExpandedFlag();
                    added.AttachEvents();
                    if (append)
                    {
                        Children.Add(added);
                    }
                    else
                    {
                        Children.Insert(position, added);
                        // Each insert moves the position on, so several new items keep their
                        // order. With three rows and two new items at index 1, the items land at 1
                        // and 2, and the old rows at 1 and 2 move to 3 and 4.
                        position++;
                    }
                    // The new row's own subtree is built after the row is placed, as
                    // BuildChildrenData does.
                    added.BuildChildrenData();
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // The same index is used each time because every removal shifts the following rows
                // down. Removing two items at index 1 from rows a, b, c, d drops b and then c.
                for (int i = 0; i < e.OldItems.Count; i++)
                {
                    Children[e.OldStartingIndex].Dispose();
                    Children.RemoveAt(e.OldStartingIndex);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                // The old rows are taken out at NewStartingIndex, which for a collection replace
                // names the same position the old items held. The new rows then go in at that
                // place.
                for (int i = 0; i < e.OldItems.Count; i++)
                {
                    Children[e.NewStartingIndex].Dispose();
                    Children.RemoveAt(e.NewStartingIndex);
                }

                // After the removal, the index equals Children.Count when the replaced items were
                // at the end, so the new rows are appended there.
                bool append = e.NewStartingIndex >= Children.Count;
                int position = e.NewStartingIndex;
                foreach (var newitem in e.NewItems)
                {
                    RowData replacement = new RowData(TableData);
                    replacement.Parent = this;
                    replacement.DataItem = newitem;
                    replacement.SetIsExpandedFlag();
                    replacement.AttachEvents();
                    if (append)
                    {
                        Children.Add(replacement);
                    }
                    else
                    {
                        Children.Insert(position, replacement);
                        position++;
                    }
                    replacement.BuildChildrenData();
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Move)
            {
                // The moved rows keep their state and are put back at the new index.
                var moved = Children.GetRange(e.OldStartingIndex, e.OldItems.Count);
                // The new index applies after the rows are taken out. Moving b from index 1 to 3
                // in a, b, c, d gives a, c, d, then a, c, d, b.
                Children.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                Children.InsertRange(e.NewStartingIndex, moved);
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Reset gives no item lists, so all child rows are dropped and built again from
                // the item's collection.
                foreach (var child in Children)
                {
                    child.Dispose();
                }
                Children.Clear();
                BuildChildrenData();
            }

            // Runs after every action, including ones not listed above.
            if (TableData != null)
            {
                TableData.InvalidateOwningTable();
            }
        }

        /// <summary>
        /// Reads the named public property of the item through reflection and stores it in
        /// SortFieldValue as the type given by sortFieldType, so BuildSortedList compares like with
        /// like. Nothing changes when sorting is off or the property isn't found, so the previous
        /// value stays. DataItem must not be null once sorting is on.
        /// </summary>
        public void BuildSortFieldValue(bool ishierarchyColumn, SortFieldType sortFieldType, SortFieldValueType sortFieldValueType, string sortFieldName)
        {
            if (!TableData.HasSorting)
                return;

            Type type = DataItem.GetType();
            PropertyInfo propertyInfo = type.GetProperty(sortFieldName);
            if (propertyInfo != null)
            {
                if (sortFieldType == SortFieldType.Integer)
                {
                    int value = 0;
                    if (sortFieldValueType == SortFieldValueType.String)
                    {
                        // Text that isn't an integer, and a null or non-string value, sorts as 0.
                        if (!Int32.TryParse(propertyInfo.GetValue(DataItem, null) as string, out value))
                            value = 0;
                    }
                    else
                    {
                        // The property must hold a boxed int; a null or any other type makes this
                        // cast throw.
                        value = (int)propertyInfo.GetValue(DataItem, null);
                    }
                    SortFieldValue = value;
                }
                else if (sortFieldType == SortFieldType.Double)
                {
                    double value = 0;
                    if (sortFieldValueType == SortFieldValueType.String)
                    {
                        if (!Double.TryParse(propertyInfo.GetValue(DataItem, null) as string, out value))
                            value = 0;
                    }
                    else
                    {
                        // The property must hold a boxed double; a null or any other type makes
                        // this cast throw.
                        value = (double)propertyInfo.GetValue(DataItem, null);
                    }
                    SortFieldValue = value;
                }
                else if (sortFieldType == SortFieldType.Date)
                {
                    // For text dates, empty or missing text sorts first as MinValue and FOREVER
                    // sorts last as MaxValue. The two today markers become the current time, and
                    // anything else is read as month/day/year split on '/'.
                    DateTime value = DateTime.Now;

                    if (sortFieldValueType == SortFieldValueType.String)
                    {
                        string datestring = propertyInfo.GetValue(DataItem, null) as string;
                        if (string.IsNullOrEmpty(datestring))
                        {
                            value = DateTime.MinValue;
                        }
                        else if (string.Compare(datestring, "FOREVER", true) == 0)
                        {
                            value = DateTime.MaxValue;
                        }
                        else if (string.Compare(datestring, "(**Today**)", true) == 0 || string.Compare(datestring, "(**Current Date**)", true) == 0)
                        {
                            value = DateTime.Now;
                        }
                        else
                        {
                            var splits = datestring.Split(new char[] { '/' });
                            // Text that doesn't split into three integers keeps the current time
                            // set above. Three integers that form no real date make the DateTime
                            // constructor throw.
                            if (splits != null && splits.Count() == 3)
                            {
                                int year = 0;
                                int month = 0;
                                int day = 0;
                                if (Int32.TryParse(splits[0], out month) && Int32.TryParse(splits[1], out day) && Int32.TryParse(splits[2], out year))
                                {
                                    value = new DateTime(year, month, day);
                                }
                            }
                        }
                    }

                    SortFieldValue = value;
                }
                else
                {
                    // Any other sort type uses the value as text; a non-string value becomes null.
                    string value = propertyInfo.GetValue(DataItem, null) as string;
                    SortFieldValue = value;
                }
            }
        }

        /// <summary>
        /// Sorts each level of the subtree separately by SortFieldValue, so rows only move among
        /// their siblings. Children are handled first so that their sort values exist before this
        /// row orders them. This row's own value is also computed here, for its parent to use. It
        /// must run before BuildFilteredList, which reads SortedList.
        /// </summary>
        public void BuildSortedList(bool ishierarchyColumn, SortFieldType sortFieldType, SortFieldValueType sortFieldValueType, string sortFieldName)
        {
            SortedList.Clear();

            if (TableData.HasSorting)
            {
                BuildSortFieldValue(ishierarchyColumn, sortFieldType, sortFieldValueType, sortFieldName);
            }

            foreach (var child in Children)
            {
                child.BuildSortedList(ishierarchyColumn, sortFieldType, sortFieldValueType, sortFieldName);
            }

            List<RowData> sortedItemsList = null;

            // Only Ascending counts as ascending; any other order sorts descending. The default
            // comparer is applied to the boxed values, so in ascending order nulls come first.
            // Siblings must hold comparable values of one type, and equal values keep their
            // Children order.
            if (TableData.OwningTable.SortOrder == SortOrder.Ascending)
            {
                sortedItemsList = Children.OrderBy(tmpRowdata => tmpRowdata.SortFieldValue).ToList();
            }
            else
            {
                sortedItemsList = Children.OrderByDescending(tmpRowdata => tmpRowdata.SortFieldValue).ToList();
            }

            {
                SortedList = sortedItemsList;
            }
        }

        #region Filtering

        /// <summary>
        /// Rebuilds FilteredList for every level of the subtree. isSelected says whether this row
        /// itself was accepted. A child is kept when it passes FilterCheck or when anything below
        /// it is kept, so ancestors of a match stay visible. With useTopDownFilterSearch on, once a
        /// row is accepted all its descendants are kept without being checked.
        /// </summary>
        public void BuildFilteredList(bool useTopDownFilterSearch, bool isSelected)
        {
            FilteredList.Clear();

            List<RowData> thelist = null;
            // Reading SortedList when sorting is on keeps the filtered rows in sorted order, so
            // BuildSortedList has to have run first.
            if (TableData.HasSorting)
            {
                thelist = SortedList;
            }
            else
            {
                thelist = Children;
            }

            List<RowData> filteredItemsList = new List<RowData>();

            foreach (var childData in thelist)
            {
                bool added = false;

                if (useTopDownFilterSearch && isSelected != false)
                {
                    added = true;
                }
                else
                {
                    added = childData.FilterCheck();
                }

                // The child's own list is built before the keep decision because that decision
                // looks at its count. Example: if only a grandchild matches, it is kept, its
                // parent is kept because its list holds the grandchild, and this row's list holds
                // that parent.
                childData.BuildFilteredList(useTopDownFilterSearch, added);
                if (added || childData.FilteredList.Count > 0)
                {
                    filteredItemsList.Add(childData);
                }
            }

            FilteredList = filteredItemsList;
        }

        /// <summary>
        /// Returns true only when the item meets every column filter that has both a field name and
        /// a condition value. The columns are combined with AND, and the first failing one returns
        /// false. A condition that the matching branch below doesn't handle lets that column pass.
        /// Rows without an item always pass.
        /// </summary>
        public bool FilterCheck()
        {
            if (DataItem == null)
                return true;

            var owningtable = TableData.OwningTable;

            Type type = null;
            if (DataItem != null)
                type = DataItem.GetType();

            foreach (var column in owningtable.Columns)
            {
                if (!string.IsNullOrEmpty(column.FilterFieldName) && !string.IsNullOrEmpty(column.FilterConditionValue))
                {
                    // The filter field must name a public property of the item, because the
                    // branches below call GetValue on it without a null check.
                    PropertyInfo propertyInfo = type.GetProperty(column.FilterFieldName);

                    FilterConditionType conditionType = FilterConditionType.None;
                    if (column.FilterConditionItem != null)
                    {
                        conditionType = column.FilterConditionItem.FilterConditionType;
                    }

                    // None and Any put no limit on the column.
                    if (conditionType == FilterConditionType.None || conditionType == FilterConditionType.Any)
                    {
                        continue;
                    }

                    if (column.FilterFieldType == FilterFieldType.String || column.FilterFieldType == FilterFieldType.Text)
                    {
                        // Text checks ignore case by upper-casing both sides, and a missing value
                        // counts as empty text.
                        string colvalue = propertyInfo.GetValue(DataItem, null) as string;
                        colvalue = colvalue != null ? colvalue.ToUpper() : string.Empty;
                        string filtervalue = column.FilterConditionValue != null ? column.FilterConditionValue.ToUpper() : string.Empty;

                        if (conditionType == FilterConditionType.Contains)
                        {
                            if (colvalue.Contains(filtervalue))
                                continue;
                            else
                                return false;
                        }
                        else if (conditionType == FilterConditionType.DoesNotContain)
                        {
                            if (!colvalue.Contains(filtervalue))
                                continue;
                            else
                                return false;
                        }
                        else if (conditionType == FilterConditionType.StartsWith)
                        {
                            if (colvalue.StartsWith(filtervalue))
                                continue;
                            else
                                return false;
                        }
                        else if (conditionType == FilterConditionType.DoesNotStartWith)
                        {
                            if (!colvalue.StartsWith(filtervalue))
                                continue;
                            else
                                return false;
                        }
                        else if (conditionType == FilterConditionType.EndsWith)
                        {
                            if (colvalue.EndsWith(filtervalue))
                                continue;
                            else
                                return false;
                        }
                        else if (conditionType == FilterConditionType.DoesNotEndWith)
                        {
                            if (!colvalue.EndsWith(filtervalue))
                                continue;
                            else
                                return false;
                        }

                        else if (conditionType == FilterConditionType.Equals)
                        {
                            if (string.Compare(colvalue, filtervalue, true) == 0)
                                continue;
                            else
                                return false;
                        }
                        else if (conditionType == FilterConditionType.DoesNotEqual)
                        {
                            if (!(string.Compare(colvalue, filtervalue, true) == 0))
                                continue;
                            else
                                return false;
                        }
                    }
                    else if (column.FilterFieldType == FilterFieldType.Integer)
                    {
                        int colvalue = -1;
                        if (column.FilterFieldValueType == FilterFieldValueType.String)
                        {
                            // Text that isn't an integer lets this column pass instead of failing
                            // the row. So do a value type other than String or Integer and a
                            // filter value that isn't an integer.
                            if (!Int32.TryParse(propertyInfo.GetValue(DataItem, null) as string, out colvalue))
                                continue;
                        }
                        else if (column.FilterFieldValueType == FilterFieldValueType.Integer)
                        {
                            // The property must hold a boxed int; a null or any other type makes
                            // this cast throw.
                            colvalue = (int)propertyInfo.GetValue(DataItem, null);
                        }
                        else
                            continue;

                        string filtervalue = column.FilterConditionValue != null ? column.FilterConditionValue.ToUpper() : string.Empty;
                        int filternumber = -1;
                        if (!Int32.TryParse(filtervalue, out filternumber))
                            continue;

                        if (conditionType == FilterConditionType.Equals)
                        {
                            if (colvalue == filternumber)
                                continue;
                            else
                                return false;
                        }
                        else if (conditionType == FilterConditionType.DoesNotEqual)
                        {
                            if (colvalue != filternumber)
                                continue;
                            else
                                return false;
                        }
                        else if (conditionType == FilterConditionType.LessThan)
                        {
                            if (colvalue < filternumber)
                                continue;
                            else
                                return false;
                        }
                        else if (conditionType == FilterConditionType.GreaterThan)
                        {
                            if (colvalue > filternumber)
                                continue;
                            else
                                return false;
                        }
                        else if (conditionType == FilterConditionType.LessThanOrEquals)
                        {
                            if (colvalue <= filternumber)
                                continue;
                            else
                                return false;
                        }
                        else if (conditionType == FilterConditionType.GreaterThanOrEquals)
                        {
                            if (colvalue >= filternumber)
                                continue;
                            else
                                return false;
                        }
                    }
                    else if (column.FilterFieldType == FilterFieldType.Double)
                    {
                        double colvalue = -1;
                        if (column.FilterFieldValueType == FilterFieldValueType.String)
                        {
                            // Here, text that isn't a number, or a value type other than String or
                            // Double, fails the row. A filter value that isn't a number still lets
                            // the column pass.
                            if (!Double.TryParse(propertyInfo.GetValue(DataItem, null) as string, out colvalue))
                                return false;
                        }
                        else if (column.FilterFieldValueType == FilterFieldValueType.Double)
                        {
                            colvalue = (double)propertyInfo.GetValue(DataItem, null);
                        }
                        else
                            return false;

                        string filtervalue = column.FilterConditionValue != null ? column.FilterConditionValue.ToUpper() : string.Empty;
                        double filternumber = -1;
                        if (!Double.TryParse(filtervalue, out filternumber))
                            continue;

                        if (conditionType == FilterConditionType.Equals)
                        {
                            if (colvalue == filternumber)
                                continue;
                            else
                                return false;
                        }
                        else if (conditionType == FilterConditionType.DoesNotEqual)
                        {
                            if (colvalue != filternumber)
                                continue;
                            else
                                return false;
                        }
                        else if (conditionType == FilterConditionType.LessThan)
                        {
                            if (colvalue < filternumber)
                                continue;
                            else
                                return false;
                        }
                        else if (conditionType == FilterConditionType.GreaterThan)
                        {
                            if (colvalue > filternumber)
                                continue;
                            else
                                return false;
                        }
                        else if (conditionType == FilterConditionType.LessThanOrEquals)
                        {
                            if (colvalue <= filternumber)
                                continue;
                            else
                                return false;
                        }
                        else if (conditionType == FilterConditionType.GreaterThanOrEquals)
                        {
                            // Fails only when the value is below the filter number; otherwise the
                            // loop goes on to the next column.
                            if (colvalue < filternumber)
                                return false;
                        }
                    }
                    else if (column.FilterFieldType == FilterFieldType.Date)
                    {
                        // Dates are compared as month/day/year text. On both the filter side and
                        // the item side, a today marker is replaced by today's date with a
                        // two-digit month and day and a four-digit year. FOREVER and any other
                        // text are used as written.
                        string filtervalue = column.FilterConditionValue;

                        string checkfilterdate = filtervalue;
                        if (!string.IsNullOrEmpty(checkfilterdate))
                        {
                            if (string.Compare(checkfilterdate, "FOREVER", true) != 0)
                            {
                                if (string.Compare(checkfilterdate, "(**Current Date**)", true) == 0 || string.Compare(checkfilterdate, "(**Today**)", true) == 0)
                                {
                                    DateTime now = DateTime.Today;
                                    filtervalue = string.Format("{0:d2}/{1:d2}/{2:d4}", now.Month, now.Day, now.Year);
                                }
                                else
                                {
                                    DateTime now = DateTime.Now;

                                    var splits = checkfilterdate.Split(new char[] { '/' });
                                    if (splits != null && splits.Count() == 3)
                                    {
                                        int year = 0;
                                        int month = 0;
                                        int day = 0;
                                        if (Int32.TryParse(splits[0], out month) && Int32.TryParse(splits[1], out day) && Int32.TryParse(splits[2], out year))
                                        {
                                            now = new DateTime(year, month, day);
                                        }
                                    }
                                }
                            }

                            // The item's value is upper-cased before the checks, though every
                            // comparison below ignores case anyway.
                            string checkcoldate = propertyInfo.GetValue(DataItem, null) as string;
                            checkcoldate = checkcoldate != null ? checkcoldate.ToUpper() : string.Empty;

                            if (string.Compare(checkcoldate, "FOREVER", true) != 0)
                            {
                                if (string.Compare(checkcoldate, "(**Current Date**)", true) == 0 || string.Compare(checkcoldate, "(**Today**)", true) == 0)
                                {
                                    DateTime now = DateTime.Today;
                                    checkcoldate = string.Format("{0:d2}/{1:d2}/{2:d4}", now.Month, now.Day, now.Year);
                                }
                                else
                                {
                                    DateTime now = DateTime.Now;

                                    var splits = checkcoldate.Split(new char[] { '/' });
                                    if (splits != null && splits.Count() == 3)
                                    {
                                        int year = 0;
                                        int month = 0;
                                        int day = 0;
                                        if (Int32.TryParse(splits[0], out month) && Int32.TryParse(splits[1], out day) && Int32.TryParse(splits[2], out year))
                                        {
                                            now = new DateTime(year, month, day);
                                        }
                                    }
                                }
                            }

                            // Equals and Today compare the two texts, so both sides must be
                            // written in the same form: a one-digit month does not equal the same
                            // month written with two digits.
                            if (conditionType == FilterConditionType.Equals || conditionType == FilterConditionType.Today)
                            {
                                if (string.Compare(checkcoldate, filtervalue, true) == 0)
                                    continue;
                                else
                                    return false;
                            }
                            else if (conditionType == FilterConditionType.LessThan || conditionType == FilterConditionType.LessThanOrEquals || conditionType == FilterConditionType.GreaterThan || conditionType == FilterConditionType.GreaterThanOrEquals)
                            {
                                // For ranges, both sides are parsed as month/day/year. A side that
                                // doesn't split into three integers, FOREVER included, is treated
                                // as the current time.
                                DateTime filterdate = DateTime.Now;
                                DateTime coldate = DateTime.Now;

                                var splits = filtervalue.Split(new char[] { '/' });
                                if (splits != null && splits.Count() == 3)
                                {
                                    int year = 0;
                                    int month = 0;
                                    int day = 0;
                                    if (Int32.TryParse(splits[0], out month) && Int32.TryParse(splits[1], out day) && Int32.TryParse(splits[2], out year))
                                    {
                                        filterdate = new DateTime(year, month, day);
                                    }
                                }

                                splits = checkcoldate.Split(new char[] { '/' });
                                if (splits != null && splits.Count() == 3)
                                {
                                    int year = 0;
                                    int month = 0;
                                    int day = 0;
                                    if (Int32.TryParse(splits[0], out month) && Int32.TryParse(splits[1], out day) && Int32.TryParse(splits[2], out year))
                                    {
                                        coldate = new DateTime(year, month, day);
                                    }
                                }

                                if (conditionType == FilterConditionType.LessThan)
                                {
                                    if (coldate < filterdate)
                                        continue;
                                    else
                                        return false;
                                }
                                else if (conditionType == FilterConditionType.LessThanOrEquals)
                                {
                                    if (coldate <= filterdate)
                                        continue;
                                    else
                                        return false;
                                }
                                else if (conditionType == FilterConditionType.GreaterThan)
                                {
                                    if (coldate > filterdate)
                                        continue;
                                    else
                                        return false;
                                }
                                else if (conditionType == FilterConditionType.GreaterThanOrEquals)
                                {
                                    // Fails only when the item's date is before the filter date;
                                    // otherwise the loop goes on to the next column.
                                    if (coldate < filterdate)
                                        return false;
                                }
                            }
                        }
                    }
                }
            }



            // Reached when no column rejected the item, including when no column has a filter set.
            return true;
        }
        #endregion
        #endregion

    }
}
