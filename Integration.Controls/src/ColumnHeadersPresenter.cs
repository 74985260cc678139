/*
 * Lays out a Table's header row as a panel that owns one HeaderCell per column but keeps as
 * children only the headers that can be seen. MeasureOverride drops the headers of removed
 * columns, creates and measures missing ones, and sums the column widths. It then keeps row-status
 * headers, the first FrozenColumnsCount other headers and any header overlapping the scrolled
 * viewport, and removes the rest. ArrangeOverride pins the kept fixed headers at the left, shifts
 * the others by the table's HorizontalOffset and clips any that slide under the fixed area. Both
 * passes walk Cells in the order the headers were created.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;
using System.Linq;


namespace Integration.Controls
{
    public class ColumnHeadersPresenter : Panel
    {
        public ColumnHeadersPresenter()
        {
        }
        

        /// <summary>
        /// Must be set before layout; while it or its Columns is null, MeasureOverride falls back
        /// to the base panel.
        /// </summary>
        public Table OwningTable;

        /// <summary>
        /// Every header this panel manages, visible or not, in creation order; Children holds only
        /// the visible subset.
        /// </summary>
        public ObservableCollection<HeaderCell> Cells = new ObservableCollection<HeaderCell>();

        /// <summary>
        /// Height of the tallest header, which every kept header is arranged with.
        /// </summary>
        public double DesiredCellsHeight;

        /// <summary>
        /// Sum of all column widths from the last measure pass, capped at 16000 in the size it
        /// returns; TotalScrollWidth keeps the uncapped sum.
        /// </summary>
        public double DesiredCellsWidth;

        public double TotalScrollWidth;

        private void CreateAndMeasureHeaderCell(Size availableSize)
        {
            //
            // create placeholder header cell for each column if not exist
            //
            foreach (Column col in OwningTable.Columns)
            {
                // Check if the element has not been created
                if (col.HeaderCell == null)
                {
                    // Create the element
                    col.CreateHeaderCell();
                    col.HeaderCell.Table = OwningTable;
                    Cells.Add(col.HeaderCell);
                }
            }

            //
            // measure header cell for each column
            //
            foreach (Column col in OwningTable.Columns)
            {
                HeaderCell headerCell = col.HeaderCell;

                double initialWidth = col.InitialWidth;
                // InitialWidth seeds the width only while DesiredCellsWidth is still zero, so a
                // width already set is kept.
                if (initialWidth > 0 && col.DesiredCellsWidth == 0)
                {
                    col.DesiredCellsWidth = initialWidth;
                }

                // A known width constrains the header's width and leaves its height unlimited, so
                // the height can grow to fit. With no width, the header is measured without limits
                // and its natural width becomes the column width.
                if (col.DesiredCellsWidth > 0)
                {
                    Size orgsize = new Size(col.DesiredCellsWidth, double.PositiveInfinity);
                    headerCell.Measure(orgsize);
                }
                else
                {
                    Size infiniteSize = new Size(double.PositiveInfinity, double.PositiveInfinity);
                    headerCell.Measure(infiniteSize);

                    // Rounded up so that the summed widths stay whole pixels and the content fits.
                    // For example, a header that measures 87.6 gets width 88.
                    col.DesiredCellsWidth = Math.Ceiling(headerCell.DesiredSize.Width);
                }
            }
        }



        protected override Size MeasureOverride(Size availableSize)
        {
            // Check for uninitialized situation
            if (OwningTable == null || OwningTable.Columns == null)
            {
                return base.MeasureOverride(availableSize);
            }

            DesiredCellsWidth = 0;

            List<HeaderCell> temp = new List<HeaderCell>();
            // The headers of columns no longer in OwningTable.Columns are collected first and
            // removed afterwards, because Cells cannot be changed while it is being enumerated.
            foreach (HeaderCell hc in Cells)
            {
                if (OwningTable.Columns.IndexOf(hc.Column) == -1)
                {
                    temp.Add(hc);
                }
            }
            foreach (HeaderCell hc in temp)
            {
                Cells.Remove(hc);
                Children.Remove(hc);
            }

            CreateAndMeasureHeaderCell(availableSize);

            DesiredCellsHeight = 0;

            // The total width counts every column, visible or not, so the scroll extent covers the
            // whole table.
            foreach (Column col in OwningTable.Columns)
            {
                HeaderCell headerCell = col.HeaderCell;
                DesiredCellsWidth += col.DesiredCellsWidth;
                if (DesiredCellsHeight < headerCell.DesiredSize.Height)
                {
                    DesiredCellsHeight = headerCell.DesiredSize.Height;
                }
            }

            // The frozen width adds row-status columns plus the first FrozenColumnsCount other
            // columns, and stops at the first column past that count; a row-status column placed
            // after that point is not counted.
            int visibleColumnIndex = 0;
            double colsFrozenWidth = 0;


            foreach (HeaderCell hc in this.Cells)
            {
                Column col = hc.Column;
                if (col is TableRowStatusColumn)
                {
                    colsFrozenWidth += col.DesiredCellsWidth;
                    continue;
                }
                if (visibleColumnIndex < OwningTable.FrozenColumnsCount)
                {
                    colsFrozenWidth += col.DesiredCellsWidth;
                    visibleColumnIndex++;
                }
                else
                    break;

            }

            // The viewport is measured without scrolling: it starts after the frozen area shifted
            // by the offset and ends at the offset plus the available width. For example, a frozen
            // width of 100, an offset of 50 and a width of 400 give the range 150 to 450.
            double scrolledPortLeft = colsFrozenWidth + OwningTable.HorizontalOffset;
            double scrolledPortRight = OwningTable.HorizontalOffset + availableSize.Width;

            // columnIndex is the child position for the next kept header, so inserted headers keep
            // the same order in Children as in Cells.
            int columnIndex = 0;

            // Running left edge of the current column, measured from the start of the first column
            // without scrolling.
            double columnDesiredWidth = 0;

            visibleColumnIndex = 0;

            foreach (HeaderCell hc in this.Cells)
            {
                Column col = hc.Column;

                if (col is TableRowStatusColumn)
                {
                    if (Children.IndexOf(hc) == -1)
                    {
                        if (columnIndex < Children.Count)
                            Children.Insert(columnIndex, hc);
                        else
                            Children.Add(hc);
                    }
                    columnIndex++;
                    columnDesiredWidth += col.DesiredCellsWidth;
                    continue;
                }
                if (visibleColumnIndex < OwningTable.FrozenColumnsCount)
                {
                    if (Children.IndexOf(hc) == -1)
                    {
                        if (columnIndex < Children.Count)
                            Children.Insert(columnIndex, hc);
                        else
                            Children.Add(hc);
                    }
                    columnIndex++;
                    visibleColumnIndex++;
                    columnDesiredWidth += col.DesiredCellsWidth;
                    continue;
                }


                //
                // (columnRightBoundary >= scrolledPortLeft &&  columnLeftBoundary <= scrolledPortLeft)  
                // || (columnLeftBoundary >= scrolledPortLeft && columnLeftBoundary <= scrolledPortRight)
                //
                if (columnDesiredWidth >= scrolledPortLeft ||
                    columnDesiredWidth + col.DesiredCellsWidth > scrolledPortLeft)
                {
                    // A scrolling header is kept when it starts at or after the viewport's left
                    // edge, or reaches past it, and it also starts before the right edge. With the
                    // range 150 to 450, a column at 120 with width 60 is kept because it ends at
                    // 180, while one starting at 450 is removed.
                    if (columnDesiredWidth < scrolledPortRight)
                    {
                        if (Children.IndexOf(hc) == -1)
                        {
                            if (columnIndex < Children.Count)
                                Children.Insert(columnIndex, hc);
                            else
                                Children.Add(hc);
                        }
                        columnIndex++;
                        columnDesiredWidth += col.DesiredCellsWidth;
                        continue;
                    }
                }

                //
                //  remove the children that are non visible. support design time scroll
                //
                if (Children.IndexOf(hc) != -1)
                {
                    // A header outside the viewport leaves Children but stays in Cells, so
                    // scrolling back re-adds the same instance.
                    Children.Remove(hc);
                }

                // The left edge advances for hidden columns too, so the columns after them keep
                // their true positions.
                columnDesiredWidth += col.DesiredCellsWidth;
            }

            // When ShowFilters is false, the height is taken again from the headers that are
            // currently children only.
            if (!OwningTable.ShowFilters)
            {
                DesiredCellsHeight = 0;
                foreach (var v in Children)
                {
                    var col = v as HeaderCell;
                    if (DesiredCellsHeight < col.DesiredSize.Height)
                    {
                        DesiredCellsHeight = col.DesiredSize.Height;
                    }
                }
            }
            // Only the size reported to layout is capped in each direction; TotalScrollWidth keeps
            // the full width for scrolling.
            TotalScrollWidth = DesiredCellsWidth;
            if (DesiredCellsWidth > 16000)
            {
                DesiredCellsWidth = 16000;
            }
            if (DesiredCellsHeight > 16000)
            {
                DesiredCellsHeight = 16000;
            }
            return new Size(DesiredCellsWidth, DesiredCellsHeight);
        }


        protected override Size ArrangeOverride(Size finalSize)
        {
            // There is nothing to place until a measure pass has filled Cells.
            if (Cells.Count == 0)
            {
                return base.ArrangeOverride(finalSize);
            }

            // Row-status and frozen columns also advance this offset, so a scrolling column's x is
            // the sum of all widths before it minus HorizontalOffset.
            double columnLeftOffset = -OwningTable.HorizontalOffset;

            int visibleColumnIndex = 0;

            // Right edge of the fixed area: row-status columns always add their width, frozen
            // columns only when they are children.
            double fixedWidth = 0;
            foreach (HeaderCell hc in this.Cells)
            {
                Column col = hc.Column;
                if (col is TableRowStatusColumn)
                {
                    if (Children.IndexOf(hc) != -1)
                    {
                        // Row-status columns are placed one after another from the left.
                        Rect rect = new Rect(fixedWidth, 0, col.DesiredCellsWidth, DesiredCellsHeight);
                        hc.Arrange(rect);
                    }
                    fixedWidth += col.DesiredCellsWidth;
                    columnLeftOffset += col.DesiredCellsWidth;
                    continue;
                }
                if (visibleColumnIndex < OwningTable.FrozenColumnsCount)
                {
                    if (Children.IndexOf(hc) != -1)
                    {
                        Rect rect = new Rect(fixedWidth, 0, col.DesiredCellsWidth, DesiredCellsHeight);
                        hc.Arrange(rect);
                        fixedWidth += col.DesiredCellsWidth;
                    }
                    visibleColumnIndex++;
                    columnLeftOffset += col.DesiredCellsWidth;
                    continue;
                }

                if (Children.IndexOf(hc) != -1)
                {
                    Rect rect = new Rect(columnLeftOffset, 0, col.DesiredCellsWidth, DesiredCellsHeight);
                    hc.Arrange(rect);

                    // A header lying partly under the fixed area is clipped starting at fixedWidth
                    // in its own coordinates. For example, a fixedWidth of 100 and a header at x
                    // 70 give a clip from 30, which hides its first 30 pixels.
                    if (columnLeftOffset < fixedWidth)
                    {
                        double clipOffset = fixedWidth - columnLeftOffset;
                        RectangleGeometry rg = new RectangleGeometry();
                        rg.Rect = new Rect(clipOffset, 0, col.DesiredCellsWidth, DesiredCellsHeight);
                        hc.Clip = rg;
                    }
                    else
                    {
                        hc.Clip = null;
                    }
                }

                columnLeftOffset += col.DesiredCellsWidth;
            }

            // The panel clips itself to its final size, so headers past the right edge are not
            // drawn outside it.
            RectangleGeometry r = new RectangleGeometry();
            r.Rect = new Rect(0, 0, finalSize.Width, finalSize.Height);
            this.Clip = r;
            return finalSize;
        }


    }

}
