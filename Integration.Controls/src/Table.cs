/*
 * Builds the grid from a TableDisplayData that owns the rows, a ColumnHeadersPresenter and a
 * RowsPresenter, each pointed back at this Table and hosted in the template. Items flow from
 * ItemsSource into DisplayData, whose sorted and filtered lists RebuildLists makes again after any
 * change of items or sort, and columns are generated from the item type only while the caller adds
 * none. Scrolling keeps two pixel offsets: the bar handlers and the mouse wheel set them, then ask
 * for a new layout, and ComputeScrollBarsLayout sizes the bars back from the presenters' totals.
 * One cell at a time is edited, and nearly every change of source, columns, sort, filter or
 * current cell first calls CommitEdit, so the edit reaches its item before the rows change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace Integration.Controls
{
    /// <summary>
    /// The grid: column headers, the rows of ItemsSource with their cells, and two scroll bars.
    /// Offsets are in pixels. Where a caller adds no column, the Table shows one TextColumn per
    /// public readable property of the items.
    /// </summary>
    public class Table : Control
    {
        private const string PART_LayoutGrid = "LayoutGrid";
        private const string PART_ColumnHeadersHost = "ColumnHeadersHost";
        private const string PART_RowsHost = "RowsHost";
        private const string PART_VerticalScrollBar = "VerticalScrollBar";
        private const string PART_HorizontalScrollBar = "HorizontalScrollBar";

        private IEnumerable _itemsSource;
        private ScrollBar _verticalScrollBar;
        private ScrollBar _horizontalScrollBar;
        /// <summary>
        /// Set while ComputeScrollBarsLayout writes the bars' values, so the ValueChanged handlers
        /// that a changed Maximum or Value raises neither write the offsets back nor ask for
        /// another layout.
        /// </summary>
        private bool _updatingScrollBars;
        /// <summary>
        /// The column kind named by the last Sort call; it is kept so that a rebuild after an item
        /// change sorts the same way.
        /// </summary>
        private bool _sortHierarchyColumn;
        /// <summary>
        /// The value the column reported when the edit began; CommitEdit hands it to
        /// OnCommitCanceled when the edited value is not valid.
        /// </summary>
        private object _uneditedValue;

        /// <summary>
        /// The columns that GenerateColumns made; any column outside this list counts as the
        /// caller's and stops generation.
        /// </summary>
        private List<Column> _autoColumns = new List<Column>();
        /// <summary>
        /// The item type the generated columns were made for.
        /// </summary>
        private Type _autoColumnsType;

        static Table()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Table), new FrameworkPropertyMetadata(typeof(Table)));
        }

        public Table()
        {
            Columns = new ObservableCollection<Column>();
            // The handler gives each added column this table as its owner, so columns reach the
            // table only through this collection.
            Columns.CollectionChanged += new NotifyCollectionChangedEventHandler(OnColumns_CollectionChanged);

            DisplayData = new TableDisplayData();
            DisplayData.OwningTable = this;

            ColumnHeadersPresenter = new ColumnHeadersPresenter();
            ColumnHeadersPresenter.OwningTable = this;

            RowsPresenter = new RowsPresenter();
            RowsPresenter.OwningTable = this;

            // By default columns are virtualized, rows are recycled and filters are shown.
            UseColumnVirtualization = true;
            RecycleRows = true;
            ShowFilters = true;
        }

        public event EventHandler<ItemsSelectionChangedEventArgs> ItemsSelectionChanged;

        #region Parts

        public ObservableCollection<Column> Columns { get; private set; }

        public TableDisplayData DisplayData { get; private set; }

        public ColumnHeadersPresenter ColumnHeadersPresenter { get; private set; }

        public RowsPresenter RowsPresenter { get; private set; }

        /// <summary>
        /// The template's row and column that hold the rows: their actual sizes are the viewport.
        /// </summary>
        public RowDefinition PresenterRow { get; private set; }

        public ColumnDefinition PresenterColumn { get; private set; }

        #endregion

        #region State

        public Column CurrentColumn { get; set; }

        public RowData CurrentRowData { get; set; }

        public Cell EditingCell { get; set; }

        public int FrozenColumnsCount { get; set; }

        public double HorizontalOffset { get; set; }

        public double VerticalOffset { get; set; }

        /// <summary>
        /// Zero or less means rows take the height of their tallest cell.
        /// </summary>
        public double MaxRowHeight { get; set; }

        public bool IsPropertyGrid { get; set; }

        public bool UseColumnVirtualization { get; set; }

        public bool RecycleRows { get; set; }

        public bool DeleteCellsOnRecycling { get; set; }

        public bool ShowFilters { get; set; }

        public bool HierarchySearchMode { get; set; }

        public bool EnsureRowVisibility { get; set; }

        public object EnsureVisibleRowDataItem { get; set; }

        /// <summary>
        /// Rows realized by the rows presenter at its last measure.
        /// </summary>
        public int VisibleRowsCount { get; set; }

        /// <summary>
        /// Rows shown after filtering and expanding, as of the last measure.
        /// </summary>
        public int RowsCount { get; private set; }

        public string SortFieldName { get; set; }

        public SortFieldType SortFieldType { get; set; }

        public SortFieldValueType SortFieldValueType { get; set; }

        public SortOrder SortOrder { get; set; }

        #endregion

        #region ItemsSource

        /// <summary>
        /// Handed to DisplayData as the same object, so that its collection changes reach the rows.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                // Setting the same object again changes nothing; a different list, even one with
                // the same items, is a new source and resets the edit, the selection and the
                // vertical offset.
                if (_itemsSource == value)
                    return;

                // The old source's handler comes off, so its later changes no longer rebuild this
                // table.
                if (_itemsSource as INotifyCollectionChanged != null)
                {
                    (_itemsSource as INotifyCollectionChanged).CollectionChanged -= OnItemsSource_CollectionChanged;
                }

                // The edit is written to its item while the old rows still exist.
                CommitEdit(true);
                bool hadSelection = CurrentRowData != null;
                CurrentRowData = null;
                CurrentColumn = null;
                VerticalOffset = 0;

                _itemsSource = value;
                // A sequence of reference types is an IEnumerable<object> through covariance and
                // is handed over as it is; any other, such as a List<int> or an ArrayList, is
                // copied into a new List<object> at this point.
                if (value == null || value is IEnumerable<object>)
                {
                    DisplayData.ItemsSource = value as IEnumerable<object>;
                }
                else
                {
                    DisplayData.ItemsSource = value.Cast<object>().ToList();
                }

                // Subscribed after DisplayData, so the rows already follow a change when it runs.
                if (_itemsSource as INotifyCollectionChanged != null)
                {
                    (_itemsSource as INotifyCollectionChanged).CollectionChanged += OnItemsSource_CollectionChanged;
                }

                GenerateColumns();
                RebuildLists();
                InvalidateColumnsAndRowsMeasure();

                // Listeners hear of the cleared selection, through an empty AddedItems, only when
                // there was a selection.
                if (hadSelection)
                {
                    OnItemsSelectionChanged(new List<object>());
                }
            }
        }

        private void OnItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The first item added to an empty source can now reveal the item type, so columns may
            // be generated here.
            GenerateColumns();
            RebuildLists();

            // The current row went with its item: the selection is cleared.
            if (CurrentRowData != null && DisplayData.GetDataItemRowData(CurrentRowData.DataItem) != CurrentRowData)
            {
                // Any open edit is closed without being written back.
                CommitEdit(false);
                CurrentRowData = null;
                CurrentColumn = null;
                OnItemsSelectionChanged(new List<object>());
            }
        }

        /// <summary>
        /// The sorted and filtered lists hold rows; after the rows or the sort change they are built
        /// again.
        /// </summary>
        private void RebuildLists()
        {
            if (DisplayData.HasSorting)
            {
                DisplayData.BuildSortedList(_sortHierarchyColumn);
            }
            if (DisplayData.HasFilter)
            {
                DisplayData.BuildFilteredList();
            }
            DisplayData.InvalidateOwningTable();
        }

        #endregion

        #region Columns

        private void OnColumns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Every new column gets this table as its owner, whether it is a generated one or one
            // reinserted by a header move.
            if (e.NewItems != null)
            {
                foreach (Column column in e.NewItems)
                {
                    column.OwningTable = this;
                }
            }

            // After a Clear the rows are made again from the new columns. The rows kept for reuse
            // go too: a header move (HeaderCell) reorders the cells of every kept row, so a kept
            // row must hold one cell entry per column. (A move removes and inserts a column and
            // keeps the rows.)
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                CommitEdit(true);
                CurrentColumn = null;
                foreach (Row row in RowsPresenter.Children)
                {
                    // Each realized row's RowData drops its link to the Row that is thrown away,
                    // so no RowData points to a removed row.
                    row.RowData.Row = null;
                }
                RowsPresenter.Children.Clear();
                RowsPresenter.RecycledRows.Clear();
                // The horizontal offset starts again at zero, because the old one was measured
                // against the old columns' widths.
                HorizontalOffset = 0;
            }
            InvalidateColumnsAndRowsMeasure();
        }

        /// <summary>
        /// Shows one TextColumn per public readable property of the items, headed by its name,
        /// while the Columns hold no column that a caller added; they are made again when the type
        /// of the items changes.
        /// </summary>
        private void GenerateColumns()
        {
            // Any column not made here means the caller set up the columns, and nothing is
            // generated; an empty Columns passes this check.
            foreach (Column column in Columns)
            {
                if (!_autoColumns.Contains(column))
                    return;
            }

            Type itemType = GetItemType(_itemsSource);
            // Nothing is done when no type can be found, or when generated columns already match
            // the type; a Columns emptied while the type stays the same is filled again.
            if (itemType == null || (itemType == _autoColumnsType && Columns.Count > 0))
                return;

            _autoColumns.Clear();
            // The Clear raises a Reset, whose handler commits any edit and discards all realized
            // and recycled rows.
            Columns.Clear();
            _autoColumnsType = itemType;

            bool isTree = typeof(ITreeItem).IsAssignableFrom(itemType);
            // For example, items with properties Name (string), Age (int) and Created (DateTime)
            // give three columns, in the order GetProperties returns them: Name sorts and filters
            // as text, Age as an integer, and Created gets no sort field and a hidden filter.
            foreach (PropertyInfo pi in itemType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Indexers are skipped, because a path binding cannot read them without an index.
                if (!pi.CanRead || pi.GetIndexParameters().Length > 0)
                    continue;

                TextColumn column = new TextColumn();
                column.Header = pi.Name;
                column.InitialWidth = 120;
                column.TextWrapping = TextWrapping.NoWrap;
                // Only the first generated column of a tree item type carries the tree lines and
                // the expander.
                column.HierarchyColumn = isTree && _autoColumns.Count == 0;

                // GetSetMethod() without arguments finds only a public setter, so a property with
                // a non-public setter is shown read-only and bound one-way.
                bool isWritable = pi.CanWrite && pi.GetSetMethod() != null;
                Binding binding = new Binding(pi.Name);
                binding.Mode = isWritable ? BindingMode.TwoWay : BindingMode.OneWay;
                column.Binding = binding;
                Binding displayBinding = new Binding(pi.Name);
                displayBinding.Mode = BindingMode.OneWay;
                column.DisplayElementBinding = displayBinding;
                if (!isWritable)
                {
                    // A constant true, so every cell of the column binds its IsReadOnly to it and
                    // refuses edits.
                    column.IsCellReadOnly = new Binding() { Source = true };
                }

                if (pi.PropertyType == typeof(string))
                {
                    column.SortFieldName = pi.Name;
                    column.SortFieldType = SortFieldType.Text;
                    column.SortFieldValueType = SortFieldValueType.String;
                    column.FilterFieldName = pi.Name;
                    column.FilterFieldType = FilterFieldType.Text;
                    column.FilterFieldValueType = FilterFieldValueType.String;
                }
                else if (pi.PropertyType == typeof(int))
                {
                    column.SortFieldName = pi.Name;
                    column.SortFieldType = SortFieldType.Integer;
                    column.SortFieldValueType = SortFieldValueType.Integer;
                    column.FilterFieldName = pi.Name;
                    column.FilterFieldType = FilterFieldType.Integer;
                    column.FilterFieldValueType = FilterFieldValueType.Integer;
                }
                else if (pi.PropertyType == typeof(double))
                {
                    column.SortFieldName = pi.Name;
                    column.SortFieldType = SortFieldType.Double;
                    column.SortFieldValueType = SortFieldValueType.Double;
                    column.FilterFieldName = pi.Name;
                    column.FilterFieldType = FilterFieldType.Double;
                    column.FilterFieldValueType = FilterFieldValueType.Double;
                }
                else
                {
                    // The row checks read only text and numbers.
                    column.HideFilter = true;
                }

                _autoColumns.Add(column);
                Columns.Add(column);
            }
        }

        private static Type GetItemType(IEnumerable source)
        {
            if (source == null)
                return null;

            // The first non-null item decides the type, so a list whose first item is a subclass
            // gets that subclass's properties as columns.
            foreach (object item in source)
            {
                if (item != null)
                    return item.GetType();
            }

            // An empty or all-null source falls back to the T of an IEnumerable<T> it implements:
            // an empty List<string> gives string, while a non-generic list or a list of object
            // gives null.
            foreach (Type type in source.GetType().GetInterfaces())
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                {
                    Type argument = type.GetGenericArguments()[0];
                    if (argument != typeof(object))
                        return argument;
                }
            }
            return null;
        }

        #endregion

        #region Template and scrolling

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            Grid layoutGrid = GetTemplateChild(PART_LayoutGrid) as Grid;
            // Row 1 and column 0 of the layout grid are taken as the rows' area; a grid with fewer
            // definitions leaves the earlier values in place.
            if (layoutGrid != null && layoutGrid.RowDefinitions.Count > 1 && layoutGrid.ColumnDefinitions.Count > 0)
            {
                PresenterRow = layoutGrid.RowDefinitions[1];
                PresenterColumn = layoutGrid.ColumnDefinitions[0];
            }

            HostPresenter(GetTemplateChild(PART_ColumnHeadersHost) as Decorator, ColumnHeadersPresenter);
            HostPresenter(GetTemplateChild(PART_RowsHost) as Decorator, RowsPresenter);

            // Handlers come off the previous template's bars before the new ones are taken, so an
            // old bar no longer scrolls the table.
            if (_verticalScrollBar != null)
            {
                _verticalScrollBar.ValueChanged -= VerticalScrollBar_ValueChanged;
            }
            _verticalScrollBar = GetTemplateChild(PART_VerticalScrollBar) as ScrollBar;
            if (_verticalScrollBar != null)
            {
                _verticalScrollBar.ValueChanged += VerticalScrollBar_ValueChanged;
            }

            if (_horizontalScrollBar != null)
            {
                _horizontalScrollBar.ValueChanged -= HorizontalScrollBar_ValueChanged;
            }
            _horizontalScrollBar = GetTemplateChild(PART_HorizontalScrollBar) as ScrollBar;
            if (_horizontalScrollBar != null)
            {
                _horizontalScrollBar.ValueChanged += HorizontalScrollBar_ValueChanged;
            }
        }

        private static void HostPresenter(Decorator host, FrameworkElement presenter)
        {
            if (host == null)
                return;
            // An element can have only one parent; removing the presenter from an earlier
            // template's host first lets it move into the new host, where setting Child would
            // otherwise throw.
            Decorator oldHost = presenter.Parent as Decorator;
            if (oldHost != null)
            {
                oldHost.Child = null;
            }
            host.Child = presenter;
        }

        /// <summary>
        /// Sizes the vertical bar from the rows' total height (RowsPresenter.DesiredRowsHeight) and
        /// the horizontal bar from the columns' total width (TotalScrollWidth), each against the
        /// viewport, and puts their thumbs at the offsets.
        /// </summary>
        public void ComputeScrollBarsLayout(double verticalOffset)
        {
            _updatingScrollBars = true;
            try
            {
                if (_verticalScrollBar != null)
                {
                    // With unbounded height the viewport is taken to be the content itself, which
                    // gives a Maximum of zero.
                    double viewportHeight = RowsPresenter.MeasureAvailableHeight;
                    if (double.IsInfinity(viewportHeight))
                    {
                        viewportHeight = RowsPresenter.DesiredRowsHeight;
                    }
                    // For example, rows 1000 px high in a 300 px viewport give a Maximum of 700
                    // and a ViewportSize of 300, and an offset of 800 puts the thumb at 700.
                    _verticalScrollBar.Maximum = Math.Max(0, RowsPresenter.DesiredRowsHeight - viewportHeight);
                    _verticalScrollBar.ViewportSize = viewportHeight;
                    // A page is at least one minimum row high, even when the viewport has no
                    // height.
                    _verticalScrollBar.LargeChange = Math.Max(RowsPresenter.ROWHEIGHT_MINIMUM, viewportHeight);
                    _verticalScrollBar.SmallChange = RowsPresenter.ROWHEIGHT_MINIMUM;
                    _verticalScrollBar.Value = Math.Min(verticalOffset, _verticalScrollBar.Maximum);
                }

                if (_horizontalScrollBar != null)
                {
                    double viewportWidth = RowsPresenter.MeasureAvailableWidth;
                    if (double.IsInfinity(viewportWidth))
                    {
                        viewportWidth = ColumnHeadersPresenter.TotalScrollWidth;
                    }
                    double maximum = Math.Max(0, ColumnHeadersPresenter.TotalScrollWidth - viewportWidth);
                    _horizontalScrollBar.Maximum = maximum;
                    _horizontalScrollBar.ViewportSize = viewportWidth;
                    _horizontalScrollBar.LargeChange = Math.Max(1, viewportWidth);
                    _horizontalScrollBar.SmallChange = 20;
                    // Narrower columns or a wider viewport can leave the offset past the end: for
                    // example, 900 px of columns in a 600 px viewport give a Maximum of 300, and
                    // an offset of 450 drops to 300 with a new layout.
                    if (HorizontalOffset > maximum)
                    {
                        HorizontalOffset = maximum;
                        InvalidateColumnsAndRowsMeasure();
                    }
                    _horizontalScrollBar.Value = HorizontalOffset;
                }
            }
            finally
            {
                // Reset in finally, so the handlers work again even when a setter throws.
                _updatingScrollBars = false;
            }
        }

        private void VerticalScrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Skipped while the bars are being sized, so that only user scrolling moves the rows.
            if (_updatingScrollBars)
                return;
            // Only the rows presenter is invalidated, because the headers do not move vertically.
            VerticalOffset = e.NewValue;
            RowsPresenter.InvalidateMeasure();
            RowsPresenter.InvalidateArrange();
        }

        private void HorizontalScrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (_updatingScrollBars)
                return;
            HorizontalOffset = e.NewValue;
            // The headers and every row's cells move together horizontally.
            InvalidateColumnsAndRowsMeasure();
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            if (e.Handled)
                return;
            // Delta is 120 per wheel notch: one notch toward the user (Delta −120) raises the
            // offset by three minimum row heights, one notch away lowers it, and the offset never
            // goes below zero.
            VerticalOffset = Math.Max(0, VerticalOffset - e.Delta / 120.0 * 3 * RowsPresenter.ROWHEIGHT_MINIMUM);
            RowsPresenter.InvalidateMeasure();
            RowsPresenter.InvalidateArrange();
            // Marked handled, so an enclosing scroll viewer does not scroll as well.
            e.Handled = true;
        }

        /// <summary>
        /// Lays out headers, rows and each row's cells again, as after a scroll or a column resize.
        /// </summary>
        public void InvalidateColumnsAndRowsMeasure()
        {
            ColumnHeadersPresenter.InvalidateMeasure();
            ColumnHeadersPresenter.InvalidateArrange();
            RowsPresenter.InvalidateMeasure();
            RowsPresenter.InvalidateArrange();
            foreach (UIElement element in RowsPresenter.Children)
            {
                Row row = element as Row;
                if (row != null)
                {
                    row.CellsPresenter.InvalidateMeasure();
                    row.CellsPresenter.InvalidateArrange();
                }
            }
        }

        public void UpdateRowsCount()
        {
            List<RowData> validRows = new List<RowData>();
            DisplayData.GetValidRows(ref validRows);
            RowsCount = validRows.Count;
        }

        #endregion

        #region Sort and filter

        /// <summary>
        /// Sorts by SortFieldName in SortOrder (set by the header that was clicked), keeping a
        /// filter that is in force.
        /// </summary>
        public void Sort(bool hierarchyColumn)
        {
            // The edit is written before the rows move under it.
            CommitEdit(true);
            _sortHierarchyColumn = hierarchyColumn;
            RebuildLists();
        }

        /// <summary>
        /// Keeps the rows that pass every column's filter condition and value, from the top.
        /// </summary>
        public void ApplyFilter()
        {
            CommitEdit(true);
            // The filtered list is built even when no filter is set, unlike in RebuildLists, which
            // checks HasFilter first.
            DisplayData.BuildFilteredList();
            // Back to the top, since the old offset may lie past the end of a shorter list.
            VerticalOffset = 0;
            DisplayData.InvalidateOwningTable();
        }

        #endregion

        #region Selection and editing

        /// <summary>
        /// Makes the cell the current one: the edit in the previous cell is committed, its row is
        /// unselected, the cell's row is selected, and a change of row raises ItemsSelectionChanged.
        /// </summary>
        internal void SetCurrentCell(Cell cell)
        {
            if (cell.Row == null || cell.Row.RowData == null)
                return;

            RowData rowData = cell.Row.RowData;
            // A second click on the current cell changes nothing and keeps an open edit.
            if (rowData == CurrentRowData && cell.Column == CurrentColumn)
                return;

            CommitEdit(true);

            bool rowChanged = rowData != CurrentRowData;
            if (rowChanged)
            {
                // Only a change of row clears every row's selection, including one made by
                // SelectAll; moving within the row keeps it.
                SetRowsSelection(false);
            }

            CurrentRowData = rowData;
            CurrentColumn = cell.Column;
            rowData.IsSelected = true;
            // Both the RowData and its realized Row are marked, because the Row's colour follows
            // its own IsSelected.
            cell.Row.IsSelected = true;
            cell.Row.CellsPresenter.InvalidateMeasure();

            if (rowChanged)
            {
                // The event carries the one new item; moving between cells of the same row raises
                // nothing.
                OnItemsSelectionChanged(new List<object>() { rowData.DataItem });
            }
        }

        public void SelectAll()
        {
            // Every row in DisplayData is selected and its item reported, whether it is realized
            // or not; the current row and column stay as they were.
            SetRowsSelection(true);
            List<RowData> rows = new List<RowData>();
            DisplayData.GetAllRows(ref rows);
            OnItemsSelectionChanged(rows.Select(rd => rd.DataItem).ToList());
        }

        public void UnselectAll()
        {
            CommitEdit(true);
            SetRowsSelection(false);
            CurrentRowData = null;
            CurrentColumn = null;
            // Raised even when nothing was selected.
            OnItemsSelectionChanged(new List<object>());
        }

        private void SetRowsSelection(bool isSelected)
        {
            List<RowData> rows = new List<RowData>();
            DisplayData.GetAllRows(ref rows);
            foreach (RowData rd in rows)
            {
                rd.IsSelected = isSelected;
                // Only realized rows have a Row to recolour.
                if (rd.Row != null)
                {
                    rd.Row.IsSelected = isSelected;
                }
            }
        }

        private void OnItemsSelectionChanged(IList addedItems)
        {
            // Copied to a local first, so a handler removed at the same moment cannot leave a null
            // to be called.
            EventHandler<ItemsSelectionChangedEventArgs> handler = ItemsSelectionChanged;
            if (handler != null)
            {
                handler(this, new ItemsSelectionChangedEventArgs(addedItems));
            }
        }

        /// <summary>
        /// Called once the editing element of the cell is loaded: keeps the value before the edit.
        /// </summary>
        public void PrepareCellForEdit(Cell cell)
        {
            EditingCell = cell;
            if (cell.Column != null)
            {
                // The column's return value is kept for CommitEdit, which hands it back on the
                // canceled path.
                _uneditedValue = cell.Column.PrepareCellForEdit(cell.Content as FrameworkElement, null);
            }
        }

        /// <summary>
        /// Writes the edit of EditingCell back (its column's commit sets NewValue) unless the edited
        /// item is gone, and lets the cell show its normal element again.
        /// </summary>
        private void CommitEdit(bool writeBack)
        {
            Cell cell = EditingCell;
            // Cleared first, so any call made while this commit runs, from a binding or a handler,
            // finds no cell and returns.
            EditingCell = null;
            if (cell == null || cell.Column == null)
                return;

            // A read-only cell, or a call with writeBack false, writes nothing back.
            if (writeBack && !cell.IsReadOnly)
            {
                if (cell.Column.IsValidValue(cell))
                {
                    cell.Column.CommitEditingElementBindings(cell);
                }
                else
                {
                    // An invalid value is not written; the column gets both the value from before
                    // the edit and the rejected one.
                    cell.Column.OnCommitCanceled(cell, _uneditedValue, cell.NewValue);
                }
            }
            _uneditedValue = null;

            CellsPresenter cellsPresenter = cell.Row != null ? cell.Row.CellsPresenter : null;
            if (cellsPresenter != null)
            {
                // The CellData holding this cell is found, its Cell is set to null and the row is
                // measured again, so the editing cell leaves the row's children.
                foreach (CellData cellData in cellsPresenter.CelldataColl)
                {
                    if (cellData.Cell == cell)
                    {
                        cellsPresenter.Children.Remove(cell);
                        cellData.Cell = null;
                        cellsPresenter.InvalidateMeasure();
                        break;
                    }
                }
            }
        }

        #endregion
    }
}
