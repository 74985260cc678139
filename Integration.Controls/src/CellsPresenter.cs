using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Linq;


namespace Integration.Controls
{
    /// <summary>
    /// CellsPresenter provides the visual appearence of a row.
    /// </summary>
     public class CellsPresenter : Panel
    {
        /// <summary>
        /// Initializes a new instance of the CellsPresenter class.
        /// </summary>
        public CellsPresenter()
            : base()
        {
        }

        /// <summary>
        /// The Table that owns this row.
        /// </summary>
        public Table OwningTable;

        /// <summary>
        /// The Row that owns this CellsPresenter.
        /// </summary>
        public Row OwningRow;

        /// <summary>
        /// The maximum height in the cells of this row.
        /// </summary>
        public double DesiredCellsHeight;

        /// <summary>
        /// The width of the cells in this row.
        /// </summary>
        public double DesiredCellsWidth;

        /// <summary>
        /// Gets or sets a collection of CellData that are currently managed by this CellsPresenter.
        /// </summary>
        /// <returns>A list of CellData.</returns>
        public List<CellData> CelldataColl
        {
            get { return _celldataColl; }
            set { _celldataColl = value;  }
        }
        private List<CellData> _celldataColl = new List<CellData>();


        /// <summary>
        /// Event handler, used by non-editing elements created in MeasureOverride() to handle their Loaded event.
        /// </summary>
        /// <param name="sender">The element being loaded.</param>
        /// <param name="e">The event data.</param>
        private void Element_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (element != null)
            {
                element.Loaded -= new RoutedEventHandler(Element_Loaded);
                Cell cell = element.Parent as Cell;
                if ((cell != null) && (!cell.IsReadOnly))
                {
                    OwningTable.PrepareCellForEdit(cell);
                    Column column = cell.Column;
                    if (!OwningTable.IsPropertyGrid)
                    {
                        column.FocusElement(cell); // sometimes need to set focus to the component associated with this cell
                    }
                }
            }
        }
        private void EditingElement_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (element != null)
            {
                element.Loaded -= new RoutedEventHandler(EditingElement_Loaded);
                Cell cell = element.Parent as Cell;
                if ((cell != null) && (!cell.IsReadOnly))
                {
                    OwningTable.PrepareCellForEdit(cell);
                    Column column = cell.Column;
                    if (!OwningTable.IsPropertyGrid)
                    {
                        column.FocusEditingElement(cell); // sometimes need to set focus to the component associated with this cell
                    }
                }
            }
        }

        /// <summary>
        /// Generates and measures the cells of this row.
        /// </summary>
        /// <param name="availableSize"></param>
        /// <returns></returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Logs the entering method before any work, so every measure pass is recorded,
            // including the early return for a presenter with no owning table or row.
            ControlLog.Text(MethodInfo.GetCurrentMethod());
            // Without an owning table and row there are no columns to build cells from, so the
            // panel falls back to the base measure.
            if (OwningTable == null || OwningRow == null)
                return base.MeasureOverride(availableSize);  // for the NDClone entire row
            // Current-row detection needs a real data item on both sides; a row whose RowData has
            // no DataItem never counts as current.
            Boolean ThisRowIsCurrentRow = false;

            // if this row contains the currentrowdata
            if (OwningRow != null && OwningRow.RowData != null && OwningRow.RowData.DataItem != null && OwningTable != null && OwningTable.CurrentRowData != null
                && OwningRow.RowData == OwningTable.CurrentRowData)
            {
                ThisRowIsCurrentRow = true;
            }

            // Both totals restart at zero each pass, because the height below is the maximum over
            // this pass's cells only.
            DesiredCellsWidth = 0;
            DesiredCellsHeight = 0;

            // The CellData list must have exactly one entry per table column, in column order.
            // When the counts differ, every entry and child cell is thrown away and rebuilt, so
            // cached cells and measured heights are lost.
            if (CelldataColl.Count != OwningTable.Columns.Count)
            {
                CelldataColl.Clear();
                if (Children.Count > 0)
                {
                    Children.Clear();
                }
                foreach (Column aColumn in OwningTable.Columns)
                {
                    CellData aCelldata = new CellData();
                    aCelldata.Column = aColumn;
                    CelldataColl.Add(aCelldata);
                }
            }

            #region Column Virtualization - calculate desired cell presence
            // Frozen width counts every row status column plus the first FrozenColumnsCount other
            // columns. Status columns are not counted against FrozenColumnsCount. With a 20 wide
            // status column and two frozen columns of 100 and 80, the total is 200.
            Double frozenWidth = 0;
            int columnIdx = 0;
            foreach (Column aColumn in OwningTable.Columns)
            {
                if (aColumn is TableRowStatusColumn)
                {
                    frozenWidth += aColumn.DesiredCellsWidth;
                }
                else
                {
                    if (columnIdx >= OwningTable.FrozenColumnsCount)
                    {
                        break;
                    }
                    else
                    {
                        frozenWidth += aColumn.DesiredCellsWidth;
                        columnIdx++;
                    }
                }
            }

            // Both limits are in unscrolled coordinates, the same space as accWidth. With
            // frozenWidth 200, HorizontalOffset 300 and a 600 wide panel, scrolling cells are
            // visible from 500 up to 900.
            Double NScrollingLeftViewableLimit = frozenWidth + OwningTable.HorizontalOffset;  // starting point of scrolling region... matching coordinates
            Double NViewableRegionRightLimit = OwningTable.HorizontalOffset + availableSize.Width;  // end point of the viewable region... matching coordinates

            double accWidth = 0;
            columnIdx = 0;
            // Decides for each CellData whether a Cell must exist. Cells judged off screen are
            // removed from Children and dropped so they can be collected.
            foreach (CellData aCellData in CelldataColl)
            {
                // Uses the same rule as the width loop above: status columns are never frozen, and
                // the first FrozenColumnsCount other columns are.
                bool IsThisAFrozenColumn = false;
                if (!(aCellData.Column is TableRowStatusColumn))
                {
                    if (columnIdx < OwningTable.FrozenColumnsCount)
                    {
                        IsThisAFrozenColumn = true;
                        columnIdx++;
                    }
                }

                // The current cell always stays shown while column virtualization is on, so an
                // edit in progress is not torn down when its column scrolls out of view.
                Boolean ThisIsCurrentCell = false;
                if (ThisRowIsCurrentRow && aCellData.Column == OwningTable.CurrentColumn)
                {
                    ThisIsCurrentCell = true;
                }

                // Column Virtualization is off
                if (OwningTable.UseColumnVirtualization == false)
                {
                    aCellData.Shown = true; // cell is in the "physical area"
                }
                else if (ThisIsCurrentCell)
                {
                    aCellData.Shown = true; // cell is in the "physical area" because its a cell being edited and we are still editing
                }
                else if (aCellData.Column is TableRowStatusColumn)
                {
                    aCellData.Shown = true; // cell is in the "physical area"
                }
                // this is a frozen column
                else if (IsThisAFrozenColumn)
                {
                    if (ThisIsCurrentCell)
                    {
                        aCellData.Shown = true; // cell is in the "physical area"
                    }
                    else if (accWidth < availableSize.Width)  // only scroll rows off in FrozenColumns when the cumulative width of frozen columns is greater than the size of the availablesize of the table panel.
                    {
                        aCellData.Shown = true; // cell is in the "physical area"
                    }
                    else
                    {
                        aCellData.Shown = false; // cell is "off screen"
                        if (aCellData.Cell != null) 
                        {
                            if (Children.IndexOf(aCellData.Cell) != -1)
                            {
                                Children.Remove(aCellData.Cell);
                            }
                            aCellData.Cell = null;
                        }
                    }
                }                  
                // if it overlaps the scrolling region, it can be seen at least partially
                else if ((accWidth >= NScrollingLeftViewableLimit || (accWidth + aCellData.Column.DesiredCellsWidth) > NScrollingLeftViewableLimit) && accWidth < NViewableRegionRightLimit)
                {
                    aCellData.Shown = true; // cell is in the "physical area"
                }
                else
                {
                    aCellData.Shown = false; // cell is "off screen"
                    if (aCellData.Cell != null)
                    {
                        if (Children.IndexOf(aCellData.Cell) != -1)
                        {
                            Children.Remove(aCellData.Cell);
                        }
                        aCellData.Cell = null; //  get rid of memory prints thats no longer being used in order to save memory
                    }
                }

                // accWidth advances for every column, shown or not, so the positions of later
                // columns stay correct.
                accWidth += aCellData.Column.DesiredCellsWidth;
            }//end of Each Cell
            #endregion

            #region Validation and Generation
            // for each cellsdata in celdataColl that belongs to a cell that is about to be measured
            int startIndex = -1;

            foreach (CellData aCellData in CelldataColl)
            {
                if (aCellData.Shown)
                {
                    startIndex++;

                    // grab the column
                    Column CellsColumn = aCellData.Column;

                    // The row's DataContext is the default. A DataItemColumn replaces it with its
                    // own DataItem.
                    object DataContext = ((OwningRow != null) ? OwningRow.DataContext : null); // RowDATA can send to Row a DataContext; so we broadcast that information here

                    if (CellsColumn is DataItemColumn)
                    {
                        DataContext = (CellsColumn as DataItemColumn).DataItem;
                    }

                    // if the cell in this celldata is null... (not needed nor is it in the collection..so make it so(Validation) 
                    if (aCellData.Cell == null)
                    {
                        Cell aCell = new Cell();
                        aCell.Row = OwningRow; // Important to set Row BEFORE Column and other Celldata properties are set
                        aCell.Column = CellsColumn;
                        if (CellsColumn is DataItemColumn)
                        {
                            aCell.DataContext = DataContext;
                        }

                        // Inserting at startIndex keeps Children in the same order as the shown
                        // CellData entries. Adding at the end is only used when there are not
                        // enough children yet.
                        if (startIndex < Children.Count)
                        {
                            Children.Insert(startIndex, aCell);
                        }
                        else
                        {
                            Children.Add(aCell);
                        }

                        // Bind the IsReadOnly dependency property of the Cell
                        aCell.SetIsReadOnlyBinding();

                        // Bind the IsInvalid dependency property of the Cell
                        aCell.SetIsInvalidBinding();

                        // Bind the IsDirty dependency property of the Cell
                        aCell.SetIsDirtyBinding();

                        // Only the current cell of the current row gets an editing element. If the
                        // cell is read-only, or the column returns no editing element, it falls
                        // back to the normal element. Each element hooks a one-time Loaded handler
                        // that prepares the cell for edit and sets focus once the element is in
                        // the tree.
                        FrameworkElement aFrameworkElement = null;

                        // if this row is the current one and this cell Information you are creating is the one that's selected
                        if (ThisRowIsCurrentRow && CellsColumn == OwningTable.CurrentColumn)
                        {
                            if (!aCell.IsReadOnly)
                            {
                                aFrameworkElement = CellsColumn.GenerateEditingElement(aCell, DataContext);
                            }
                            if (aFrameworkElement == null)
                            {
                                aFrameworkElement = CellsColumn.GenerateElement(aCell, DataContext);
                                aFrameworkElement.Loaded += new RoutedEventHandler(Element_Loaded);
                            }
                            else
                            {
                                aFrameworkElement.Loaded += new RoutedEventHandler(EditingElement_Loaded);
                            }
                            // The new current cell becomes the table's EditingCell even when it
                            // got the normal element.
                            OwningTable.EditingCell = aCell; // set cell being edited
                        }
                        else
                        {
                            aFrameworkElement = CellsColumn.GenerateElement(aCell, DataContext);
                        }

                        if (aFrameworkElement != null)
                        {
                            // assign FrameworkElement to aCell
                            aCell.Content = aFrameworkElement;
                        }

                        aCellData.Cell = aCell;
                    }
                    // else if Cell is in the Collection and (its at the row with focus and its also the focused cell{where you clicked})  
                    // We need this because sometimes an editing element for a column is shared with a Editting Element and a Normal Element (e.g., for ComboBox)
                    else if (ThisRowIsCurrentRow && CellsColumn == OwningTable.CurrentColumn)
                    {
                        int elementIndex = Children.IndexOf(aCellData.Cell);
                        if (elementIndex != -1)
                        {
                            if (startIndex != elementIndex)
                            {
                                Children.Remove(aCellData.Cell);

                                if (startIndex < Children.Count)
                                {
                                    Children.Insert(startIndex, aCellData.Cell);
                                }
                                else
                                {
                                    Children.Add(aCellData.Cell);
                                }
                            }
                        }
                        else
                        {
                            if (startIndex < Children.Count)
                            {
                                Children.Insert(startIndex, aCellData.Cell);
                            }
                            else
                            {
                                Children.Add(aCellData.Cell);
                            }
                        }

                        if (aCellData.Cell != OwningTable.EditingCell)
                        {
                            FrameworkElement editingElement = null;
                            bool blocked = false;
                            // When IsPropertyGrid is set and the current column is a
                            // DataItemColumn, no editing element is generated and focus is not
                            // moved.
                            if ((OwningTable.IsPropertyGrid && OwningTable.CurrentColumn is DataItemColumn)) // in the databound we are not in charge of manufacturing the EditingElement; its the user's job in that case
                            {
                                blocked = true;
                            }

                            // if not readonly and not blocked
                            if (!aCellData.Cell.IsReadOnly && !blocked)
                            {
                                editingElement = CellsColumn.GenerateEditingElement(aCellData.Cell, DataContext);
                                if (editingElement != null)
                                {
                                    aCellData.Cell.Content = editingElement;
                                    editingElement.Loaded += new RoutedEventHandler(EditingElement_Loaded);
                                }
                            }

                            // if no editing element was generated
                            if (editingElement == null && !aCellData.Cell.IsReadOnly)
                            {
                                OwningTable.PrepareCellForEdit(aCellData.Cell);
                                if (!blocked)
                                {
                                    CellsColumn.FocusElement(aCellData.Cell); // sometimes need to set focus to the component associated with this cell
                                }
                            }
                            OwningTable.EditingCell = aCellData.Cell; // set cell being edited
                        }
                    }
                    else // cell is from a CellData, but not the one focused and not the current row
                    {
                        // cell is in the CellData and Children already indexed by startIndex
                        int elementIndex = Children.IndexOf(aCellData.Cell);
                        if (elementIndex != -1)
                        {
                            if (startIndex != elementIndex)
                            {
                                Children.Remove(aCellData.Cell);

                                if (startIndex < Children.Count)
                                {
                                    Children.Insert(startIndex, aCellData.Cell);
                                }
                                else
                                {
                                    Children.Add(aCellData.Cell);
                                }
                            }
                        }
                        else
                        {
                            if (startIndex < Children.Count)
                            {
                                Children.Insert(startIndex, aCellData.Cell);
                            }
                            else
                            {
                                Children.Add(aCellData.Cell);
                            }
                        }
                    } // end of Validation and Generation for a cell
                } //end of if(CellData.Shown)
            } //end of foreach
            #endregion

            #region Invalidate Cells
            foreach (Cell cell in Children)
            {
                // Every cell is measured at its column width. The height is capped by MaxRowHeight
                // when that is positive, otherwise it is unbounded.
                Size cellAvailableSize = (OwningTable.MaxRowHeight > 0) ? new Size(cell.Column.DesiredCellsWidth, OwningTable.MaxRowHeight) : new Size(cell.Column.DesiredCellsWidth, double.PositiveInfinity);
                cell.Measure(cellAvailableSize);

                if (DesiredCellsHeight < cell.DesiredSize.Height) // use the single best cel calculation for the heigth for the entire row
                {
                    DesiredCellsHeight = cell.DesiredSize.Height;
                }
            }

            // redo this after the measure override above was performed
            foreach (CellData celldata in CelldataColl)
            {
                if (celldata.Shown && celldata.Cell != null)
                {
                    celldata.IsHeightMeasured = true;
                    celldata.DesiredHeight = celldata.Cell.DesiredSize.Height;
                }
                else
                {
                    if (celldata.IsHeightMeasured)
                    {
                        if (DesiredCellsHeight < celldata.DesiredHeight) // use the single best cel calculation for the heigth for the entire row
                        {
                            DesiredCellsHeight = celldata.DesiredHeight;
                        }
                    }
                }

            }
            #endregion

            // calculate desired width based on size of children
            DesiredCellsWidth = OwningTable.ColumnHeadersPresenter.DesiredCellsWidth;

            Size size = new Size(DesiredCellsWidth, DesiredCellsHeight);
            // Both sizes are clamped to 16000.
            if (size.Width > 16000)
            {
                size.Width = 16000;
            }
            if (size.Height > 16000)
            {
                size.Height = 16000;
            }

            return size;
        }


        /// <summary>
        /// Position the children cells.
        /// </summary>
        /// <param name="finalSize">The size allocated to this Panel.</param>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Cells are placed in three groups. Status and frozen columns are placed one after
            // another from the left. Scrolling columns are placed at their unscrolled position
            // minus HorizontalOffset.
            if (CelldataColl.Count == 0)
                return base.ArrangeOverride(finalSize);

            // The running offset starts at minus HorizontalOffset and advances for every column,
            // shown or not, so each scrolling cell lands at its scrolled position.
            Double desiredWidthOffset = -OwningTable.HorizontalOffset;

            int nFrozenViewed = 0;
            double nXPosition = 0;
            foreach (CellData cellData in CelldataColl)
            {
                double cWidth = cellData.Column.DesiredCellsWidth;
                // Relies on MeasureOverride having given every shown CellData a Cell.
                if (cellData.Shown)
                {
                    Cell cell = cellData.Cell;

                    if (cell.Column is TableRowStatusColumn)
                    {
                        Rect rect = new Rect(nXPosition, 0, cWidth, DesiredCellsHeight);
                        cell.Arrange(rect);

                        nXPosition += cWidth;
                    }
                    else if (nFrozenViewed < OwningTable.FrozenColumnsCount)
                    {
                        Rect rect = new Rect(nXPosition, 0, cWidth, DesiredCellsHeight);
                        cell.Arrange(rect);

                        nXPosition += cWidth;

                        nFrozenViewed++;
                        cell.Clip = null;
                    }
                    else
                    {
                        Rect rect = new Rect(desiredWidthOffset, 0, cWidth, DesiredCellsHeight);
                        cell.Arrange(rect);

                        // if we need to clip it off to the left
                        if (desiredWidthOffset < nXPosition)
                        {
                            double amountToClip = nXPosition - desiredWidthOffset;
                            RectangleGeometry rectangleGeometry = new RectangleGeometry();
                            rectangleGeometry.Rect = new Rect(amountToClip, 0, cWidth, DesiredCellsHeight);
                            cell.Clip = rectangleGeometry;
                        }
                        else
                        {
                            cell.Clip = null;
                        }
                    }
                }
                desiredWidthOffset += cWidth;

                // break if we cannot see the next Cell
                if (OwningTable.UseColumnVirtualization && desiredWidthOffset >= finalSize.Width)
                {
                    break;
                }
            }

            return finalSize;
        }

        /// <summary>
        /// Clears the cached cells of this Panel.
        /// </summary>
        public void RemoveCells()
        {
            // After this call the next measure pass recreates every shown cell from scratch.
            // IsHeightMeasured and DesiredHeight are kept, so the row height stays steady.
            foreach (CellData celldata in CelldataColl)
            {
                celldata.Cell = null;
                celldata.Shown = false;
            }
            if (Children.Count > 0)
            {
                Children.Clear();
            }
        }
    }


}
