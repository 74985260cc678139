/*
 * Virtualizes the owning Table's rows: only rows that overlap the vertical viewport, plus the
 * table's current row, exist as Row controls in Children, while every other RowData keeps only an
 * estimated or last measured DesiredHeight. MeasureOverride matches Children to
 * DisplayData.GetValidRows, measures realized rows, clamps or recomputes Table.VerticalOffset
 * (including scrolling to EnsureVisibleRowDataItem), realizes rows entering the viewport, drops
 * rows that left it and reports the summed height. ArrangeOverride stacks Children starting from
 * the offset into the first visible row, and GenerateRow realizes one row between passes.
 * RowData.Row and Row.RowData form a two-way link, and Children is kept in GetValidRows order so
 * insertion positions can be counted. Dropped rows are pooled in RecycledRows when the table's
 * RecycleRows is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Integration.Controls
{
    /// <summary>
    /// Every child is expected to be a Row with a non-null RowData; the measure and arrange loops
    /// cast children to Row and read RowData directly.
    /// </summary>
    public class RowsPresenter : Panel
    {
        /// <summary>
        /// With no owner or no ItemsSource, measuring falls back to the base Panel.
        /// </summary>
        public Table OwningTable;
        /// <summary>
        /// Sum of DesiredHeight over all valid rows, realized or not, with ROWHEIGHT_MINIMUM for
        /// rows never measured, so the scroll extent covers the whole list.
        /// </summary>
        public double DesiredRowsHeight;
        /// <summary>
        /// Widest DesiredSize.Width among the realized rows only.
        /// </summary>
        public double DesiredRowsWidth;

        /// <summary>
        /// Last width given to MeasureOverride; GenerateRow measures rows against it between
        /// passes.
        /// </summary>
        public double MeasureAvailableWidth;
        public double MeasureAvailableHeight;
        /// <summary>
        /// Height assumed for any row whose IsHeightMeasured is false, used when summing heights
        /// and converting VerticalOffset to row positions.
        /// </summary>
        public double ROWHEIGHT_MINIMUM = 22;
        /// <summary>
        /// Pool of detached, collapsed rows; rows are taken from index 0 and appended at the end,
        /// and IndexOf checks keep a row from being pooled twice.
        /// </summary>
        public List<Row> RecycledRows = new List<Row>();

        /// <summary>
        /// Readies a detached row for reuse by collapsing it, clearing its DataContext and forcing
        /// a fresh measure of the row, its CellsPresenter, every Cell and every cell's content.
        /// </summary>
        private void ResetRecycledRowHeight(Row row)
        {
            row.Visibility = Visibility.Collapsed;
            row.DataContext = null;
            row.InvalidateMeasure();
            row.CellsPresenter.InvalidateMeasure();

            foreach (Cell cell in row.CellsPresenter.Children)
            {
                cell.InvalidateMeasure();
                (cell.Content as FrameworkElement).InvalidateMeasure();
            }

            // Width and Height set to NaN return each element to automatic sizing, so a height
            // measured for the previous data item does not carry over.
            row.Height = Double.NaN;
            row.Width = Double.NaN;
            row.CellsPresenter.Height = Double.NaN;
            row.CellsPresenter.Width = Double.NaN;

            foreach (Cell cell in row.CellsPresenter.Children)
            {
                cell.Height = Double.NaN;
                cell.Width = Double.NaN;
                (cell.Content as FrameworkElement).Height = Double.NaN;
                (cell.Content as FrameworkElement).Width = Double.NaN;
            }

            // Marks the row's CellData heights as unmeasured and zero so they are computed again
            // for the next item.
            foreach (CellData cellData in row.CellsPresenter.CelldataColl)
            {
                cellData.IsHeightMeasured = false;
                cellData.DesiredHeight = 0;
            }
        }

        /// <summary>
        /// Runs the whole virtualization cycle; every later step reads the DesiredHeight values
        /// fixed by the earlier steps, so the order of the passes below matters.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            ControlLog.Text(System.Reflection.MethodBase.GetCurrentMethod());

            MeasureAvailableWidth = availableSize.Width;
            MeasureAvailableHeight = availableSize.Height;

            // Rows are measured at the panel's width with unlimited height, so each reports its
            // natural height.
            Size clip = new Size(availableSize.Width, Double.PositiveInfinity);
            if (OwningTable == null || OwningTable.ItemsSource == null)
            {
                return base.MeasureOverride(availableSize);
            }

            TableDisplayData displaydata = OwningTable.DisplayData;

            int i = 0;
            List<RowData> old_rows_list = new List<RowData>();
            List<RowData> new_rows_list;

            // TmpIndex is reset to -1 on the RowData of each current child; the next loop gives
            // still-valid rows their new position, so any row still at -1 has left the list.
            foreach (Row itm in this.Children)
            {
                old_rows_list.Add(itm.RowData);
                itm.RowData.TmpIndex = -1;
            }

            new_rows_list = new List<RowData>();
            displaydata.GetValidRows(ref new_rows_list);

            i = 0;
            foreach (RowData new_datait in new_rows_list)
            {
                new_datait.TmpIndex = i;
                i++;
            }

            // Walks backwards so RemoveAt(i) does not shift entries that are still to be visited.
            i = old_rows_list.Count - 1;
            while (i >= 0)
            {
                if (old_rows_list[i].TmpIndex == -1)
                {
                    RowData row_dati_todelete = old_rows_list[i];
                    Row row_to_delete = row_dati_todelete.Row;

                    // Breaks the two-way link before removal; without recycling the row is simply
                    // dropped.
                    row_to_delete.RowData = null;
                    row_dati_todelete.Row = null;

                    ResetRecycledRowHeight(row_to_delete);

                    this.Children.Remove(row_to_delete);

                    if (OwningTable.RecycleRows && RecycledRows.IndexOf(row_to_delete) == -1)
                    {
                        RecycledRows.Add(row_to_delete);
                        row_to_delete.IsMouseOver = false;
                    }

                    old_rows_list.RemoveAt(i);
                }
                i--;
            }

            // Children must keep GetValidRows order because insert positions are counted from it;
            // if two surviving rows are now in reverse order (for example after a sort), every row
            // is unlinked, Children is emptied and scrolling returns to the top, so the passes
            // below realize the viewport from scratch.
            for (i = 1; i < old_rows_list.Count; i++)
            {
                if (old_rows_list[i - 1].TmpIndex > old_rows_list[i].TmpIndex)
                {
                    foreach (object itm in this.Children)
                    {
                        (itm as Row).RowData.Row = null;
                    }
                    this.Children.Clear();
                    OwningTable.VerticalOffset = 0;
                    break;
                }
            }

            // Rows never measured get the 22 estimate; realized rows are measured again next,
            // since column widths or content may have changed since the last pass.
            foreach (RowData new_data_it in new_rows_list)
            {
                if (new_data_it.IsHeightMeasured == false)
                {
                    new_data_it.DesiredHeight = ROWHEIGHT_MINIMUM;
                }
            }
            // For example, 3 realized rows of 30 plus 97 unmeasured rows at 22 give 90 + 2134 =
            // 2224.
            double total_rowsheight = 0;
            foreach (RowData new_data_it in new_rows_list)
            {
                Row realized_row = new_data_it.Row;

                if (realized_row != null)
                {
                    //Its possible table's column widths may not have been initialised yet for some cases. Like when Rowspresenter.measure doesn't get called after Table.Measure comleted only
                    //Hence Present row's cell is measured with size equal to current column_widths
                    realized_row.Measure(clip);
                    new_data_it.DesiredHeight = realized_row.DesiredSize.Height;
                    new_data_it.IsHeightMeasured = true;
                    total_rowsheight += new_data_it.DesiredHeight;
                }
                else
                {
                    total_rowsheight += new_data_it.DesiredHeight;
                }
            }

            // Keeps the offset from scrolling past the end: with a total of 500, a height of 200
            // and an offset of 400, the offset becomes 300; lists shorter than the viewport give a
            // negative value, which is set to 0.
            if (OwningTable.VerticalOffset > (total_rowsheight - availableSize.Height))
            {
                OwningTable.VerticalOffset = total_rowsheight - availableSize.Height;
                if (OwningTable.VerticalOffset <= 0)
                {
                    OwningTable.VerticalOffset = 0;
                }
            }

            //Check if ensurerowvisible and ensurevisiblerowdataitem both are null, boz sometimes Table's Measure happens after rowspresenter which may mess ensurerowvisibility 
            if (OwningTable.EnsureRowVisibility && OwningTable.EnsureVisibleRowDataItem == null)
            {
                OwningTable.EnsureRowVisibility = false;
            }

            // Finds the first valid row whose DataItem is == EnsureVisibleRowDataItem; if none is
            // found, no scrolling is done for it.
            int ensurerow_index = -1;
            if (OwningTable.EnsureRowVisibility && OwningTable.EnsureVisibleRowDataItem != null)
            {
                for (i = 0; i < new_rows_list.Count; i++)
                {
                    if (new_rows_list[i].DataItem == OwningTable.EnsureVisibleRowDataItem)
                    {
                        ensurerow_index = i;
                        break;
                    }
                }
            }

            // The target's index is compared with the list positions of the first and last child;
            // a target strictly between them is already in view and matches no branch, so the
            // offset stays. With no children both positions are -1, so the below-range branch
            // runs.
            if (ensurerow_index != -1)
            {
                //Check where target row lies - in current range or outside range
                Row prevrow = null;
                Row nextrow = null;
                int prevrow_indexif = -1;
                int nextrow_indexif = -1;
                object target_ensuredataitem = null;

                if (this.Children.Count > 0)
                {
                    prevrow = this.Children[0] as Row;
                    nextrow = this.Children[this.Children.Count - 1] as Row;
                    prevrow_indexif = new_rows_list.IndexOf(prevrow.RowData);
                    nextrow_indexif = new_rows_list.IndexOf(nextrow.RowData);
                }

                target_ensuredataitem = new_rows_list[ensurerow_index].DataItem;
                // Above the range or on the first child, the offset becomes the sum of heights
                // before the target, which puts the target's top at the top of the viewport.
                if (ensurerow_index < prevrow_indexif)
                {
                    //Above current range
                    double offset = 0;
                    foreach (RowData rdat in new_rows_list)
                    {
                        if (rdat.DataItem == target_ensuredataitem)
                        {
                            break;
                        }
                        else
                        {
                            offset += rdat.DesiredHeight;
                        }
                    }
                    OwningTable.VerticalOffset = offset;
                }
                else if (ensurerow_index == prevrow_indexif)
                {
                    //Target row is exact first row
                    double offset = 0;
                    foreach (RowData rdat in new_rows_list)
                    {
                        if (rdat.DataItem == target_ensuredataitem)
                        {
                            break;
                        }
                        else
                        {
                            offset += rdat.DesiredHeight;
                        }
                    }
                    OwningTable.VerticalOffset = offset;
                }
                else if (ensurerow_index == nextrow_indexif)
                {
                    //Target row is exact last row
                    double offset = 0;
                    // Places the target's bottom edge at the height of the table's PresenterRow:
                    // offset = bottom of the target minus PresenterRow.ActualHeight.
                    double trackoffset = 0;
                    foreach (RowData rowdat in new_rows_list)
                    {
                        trackoffset += rowdat.DesiredHeight;
                        if (rowdat.DataItem == target_ensuredataitem)
                        {
                            offset = trackoffset - OwningTable.PresenterRow.ActualHeight;
                            break;
                        }
                    }
                    OwningTable.VerticalOffset = offset;
                }
                else if (ensurerow_index > nextrow_indexif)
                {
                    //Below current range
                    double height_toconsider = 0;
                    // Inserting each new row at the fixed index childrencount while walking from
                    // the target backwards leaves them in ascending order after the existing
                    // children; the walk stops at an already realized row or once the rows fill
                    // the available height.
                    int childrencount = this.Children.Count;
                    for (i = ensurerow_index; i >= 0; i--)
                    {
                        RowData rowdat = new_rows_list[i];
                        Row existing_row = rowdat.Row;
                        //Check if the row is already realized
                        if (existing_row != null)
                        {
                            break;
                        }

                        existing_row = new Row();

                        existing_row.DataContext = rowdat.DataItem;
                        existing_row.OwningTable = OwningTable;
                        existing_row.IsSelected = rowdat.IsSelected;

                        if (childrencount < this.Children.Count)
                        {
                            this.Children.Insert(childrencount, existing_row);
                        }
                        else
                        {
                            this.Children.Add(existing_row);
                        }

                        rowdat.Row = existing_row;
                        existing_row.RowData = rowdat;

                        existing_row.Measure(clip);
                        rowdat.DesiredHeight = existing_row.DesiredSize.Height;
                        rowdat.IsHeightMeasured = true;
                        height_toconsider += rowdat.DesiredHeight;
                        if (height_toconsider >= availableSize.Height)
                        {
                            //Until we fill the measuring height available
                            break;
                        }
                    }

                    // The target's bottom is then aligned with the viewport's bottom: with a
                    // bottom at 500 and a height of 200 the offset is 300, never below 0.
                    double final_offset = 0;
                    height_toconsider = 0;
                    foreach (RowData new_rowdat in new_rows_list)
                    {
                        height_toconsider += new_rowdat.DesiredHeight;
                        if (new_rowdat.DataItem == target_ensuredataitem)
                        {
                            final_offset = height_toconsider - availableSize.Height;
                            if (final_offset < 0)
                            {
                                final_offset = 0;
                            }
                            break;
                        }
                    }
                    OwningTable.VerticalOffset = final_offset;
                }
            }

            // Both requests are cleared on every pass, whether or not a target was found.
            OwningTable.EnsureRowVisibility = false;
            OwningTable.EnsureVisibleRowDataItem = null;

            double height_sofar = 0;
            // child_index counts the realized rows passed so far, which is the Children index
            // where a newly realized row must go to keep list order.
            int child_index = 0;
            foreach (RowData currentdata in new_rows_list)
            {
                Row existing_row = currentdata.Row;

                if (existing_row != null)
                {
                    //Increment only if row is already present in viewport
                    child_index++;
                }

                // A row overlaps the viewport once its bottom edge passes the offset; rows fully
                // above it only add their height.
                if ((height_sofar + currentdata.DesiredHeight) > OwningTable.VerticalOffset)
                {
                    //Aft RowPresenter, current row lies in our viewport 

                    if (existing_row != null)
                    {
                        //This row is already realized in viewport, no need to do anything
                        height_sofar += currentdata.DesiredHeight;
                        continue;
                    }

                    //Need to realize this row in viewport
                    if (OwningTable.RecycleRows && RecycledRows.Count > 0)
                    {
                        // A pooled row still holds the cells of its previous item; its RowData is
                        // marked unmeasured, the cells are removed if the table asks for it, and
                        // the row is rebound to the new item.
                        existing_row = RecycledRows[0];
                        existing_row.Visibility = Visibility.Visible;
                        RecycledRows.RemoveAt(0);

                        if (existing_row.RowData != null)
                        {
                            existing_row.RowData.IsHeightMeasured = false;
                        }

                        if (OwningTable.DeleteCellsOnRecycling == true)
                        {
                            existing_row.RemoveCells();
                        }

                        existing_row.DataContext = currentdata.DataItem;
                        existing_row.OwningTable = OwningTable;
                        existing_row.IsSelected = currentdata.IsSelected;
                        existing_row.ApplyRowState();

                        // Cells of a DataItemColumn are bound to that column's DataItem, not the
                        // row's item, so their DataContext is set again after the row's
                        // DataContext changes.
                        foreach (CellData cellData in existing_row.CellsPresenter.CelldataColl)
                        {
                            Cell cellcontrol = cellData.Cell;
                            if (cellcontrol != null && cellcontrol.Column is DataItemColumn)
                            {
                                cellcontrol.DataContext = (cellcontrol.Column as DataItemColumn).DataItem;
                            }
                        }
                    }
                    else
                    {
                        existing_row = new Row();

                        existing_row.DataContext = currentdata.DataItem;
                        existing_row.OwningTable = OwningTable;
                        existing_row.IsSelected = currentdata.IsSelected;
                    }

                    currentdata.Row = existing_row;
                    existing_row.RowData = currentdata;

                    if (child_index < Children.Count)
                    {
                        Children.Insert(child_index, existing_row);
                    }
                    else
                    {
                        Children.Add(existing_row);
                    }

                    child_index++;

                    existing_row.Measure(clip);
                    currentdata.DesiredHeight = existing_row.DesiredSize.Height;
                    currentdata.IsHeightMeasured = true;
                    height_sofar += currentdata.DesiredHeight;
                    // Realizing stops once the rows reach the viewport's bottom (offset + height);
                    // later rows keep their estimated heights.
                    if (height_sofar >= (OwningTable.VerticalOffset + availableSize.Height))
                    {
                        break;
                    }
                }
                else
                {
                    height_sofar += currentdata.DesiredHeight;
                }
            }

            // The viewport is not filled, for example when the offset points near the end and rows
            // turned out shorter than estimated. Rows are counted and realized backwards from the
            // last row until they fill the height, and the offset is then moved so those rows end
            // at the bottom.
            if (height_sofar < OwningTable.VerticalOffset + availableSize.Height)
            {
                //In bottom case, viewport is not fully filled. Check prev ness of rows
                double height_requirement_foraddingrows = 0;

                for (i = new_rows_list.Count - 1; i >= 0; i--)
                {
                    RowData currentdata = new_rows_list[i];

                    if (currentdata.Row != null)
                    {
                        height_requirement_foraddingrows += currentdata.DesiredHeight;
                        if (height_requirement_foraddingrows >= availableSize.Height)
                        {
                            break;
                        }
                        continue;
                    }

                    Row existed_row = null;
                    if (OwningTable.RecycleRows && RecycledRows.Count > 0)
                    {
                        existed_row = RecycledRows[0];
                        existed_row.Visibility = Visibility.Visible;
                        RecycledRows.RemoveAt(0);

                        if (existed_row.RowData != null)
                        {
                            existed_row.RowData.IsHeightMeasured = false;
                        }

                        if (OwningTable.DeleteCellsOnRecycling == true)
                        {
                            existed_row.RemoveCells();
                        }

                        existed_row.DataContext = currentdata.DataItem;
                        existed_row.OwningTable = OwningTable;
                        existed_row.IsSelected = currentdata.IsSelected;
                        existed_row.ApplyRowState();

                        foreach (CellData cellData in existed_row.CellsPresenter.CelldataColl)
                        {
                            Cell cellcontrol = cellData.Cell;
                            if (cellcontrol != null && cellcontrol.Column is DataItemColumn)
                            {
                                cellcontrol.DataContext = (cellcontrol.Column as DataItemColumn).DataItem;
                            }
                        }
                    }
                    else
                    {
                        existed_row = new Row();

                        existed_row.DataContext = currentdata.DataItem;
                        existed_row.OwningTable = OwningTable;
                        existed_row.IsSelected = currentdata.IsSelected;
                    }

                    currentdata.Row = existed_row;
                    existed_row.RowData = currentdata;

                    // Rows realized here are placed at the front of Children.
                    if (this.Children.Count > 0)
                    {
                        this.Children.Insert(0, existed_row);
                    }
                    else
                    {
                        this.Children.Add(existed_row);
                    }

                    existed_row.Measure(clip);
                    currentdata.DesiredHeight = existed_row.DesiredSize.Height;
                    currentdata.IsHeightMeasured = true;
                    height_requirement_foraddingrows += currentdata.DesiredHeight;
                    if (height_requirement_foraddingrows >= availableSize.Height)
                    {
                        break;
                    }
                }

                // For example, a total of 1000, a height of 300 and 320 counted from the bottom
                // (capped to 300) give an offset of 700; a list shorter than the viewport gives 0.
                if (height_requirement_foraddingrows > availableSize.Height)
                {
                    height_requirement_foraddingrows = availableSize.Height;
                }

                height_sofar = 0;
                foreach (RowData curdat in new_rows_list)
                {
                    height_sofar += curdat.DesiredHeight;
                }
                OwningTable.VerticalOffset = height_sofar - height_requirement_foraddingrows;
                if (OwningTable.VerticalOffset <= 0)
                {
                    OwningTable.VerticalOffset = 0;
                }
            }

            // Removes realized rows that ended up outside the final viewport, those with bottom <=
            // offset or top >= offset + height. With offset 100 and height 200, a row spanning 80
            // to 100 is removed, one spanning 90 to 112 stays.
            height_sofar = 0;

            foreach (RowData currentdata in new_rows_list)
            {
                if (currentdata.Row == null)
                {
                    height_sofar += currentdata.DesiredHeight;
                    continue;
                }

                bool bIsCurrentRowByDefault = false;
                if (currentdata == OwningTable.CurrentRowData)
                {
                    bIsCurrentRowByDefault = true;
                }

                if ((height_sofar + currentdata.DesiredHeight) <= OwningTable.VerticalOffset || height_sofar >= (OwningTable.VerticalOffset + availableSize.Height))
                {
                    // The table's CurrentRowData row is never removed here, even out of view;
                    // ArrangeOverride hides it with an empty clip.
                    if (bIsCurrentRowByDefault == false)
                    {
                        ResetRecycledRowHeight(currentdata.Row);

                        this.Children.Remove(currentdata.Row);
                        if (OwningTable.RecycleRows && RecycledRows.IndexOf(currentdata.Row) == -1)
                        {
                            RecycledRows.Add(currentdata.Row);

                            currentdata.Row.IsMouseOver = false;
                        }
                        currentdata.Row.RowData = null;
                        currentdata.Row = null;
                    }
                }

                height_sofar += currentdata.DesiredHeight;
            }

            // Rows still unmeasured are counted at 22, so DesiredRowsHeight is the full scroll
            // extent, not the viewport height.
            DesiredRowsHeight = 0;
            DesiredRowsWidth = 0;
            foreach (RowData new_data_it in new_rows_list)
            {
                if (new_data_it.Row != null)
                {
                    if (DesiredRowsWidth < new_data_it.Row.DesiredSize.Width)
                    {
                        DesiredRowsWidth = new_data_it.Row.DesiredSize.Width;
                    }
                }

                if (new_data_it.IsHeightMeasured == false)
                {
                    new_data_it.DesiredHeight = ROWHEIGHT_MINIMUM;
                }

                DesiredRowsHeight += new_data_it.DesiredHeight;
            }

            // Refreshes the sub-element flags of every child's RowData and copies the result to
            // the level indicator of each cell in a hierarchy column.
            foreach (Row rowit in this.Children)
            {
                if (rowit.RowData != null)
                {
                    rowit.RowData.BuildSubElementFlags();

                    if (rowit.CellsPresenter != null)
                    {
                        foreach (CellData cellData in rowit.CellsPresenter.CelldataColl)
                        {
                            Cell cellcontrol = cellData.Cell;
                            if (cellcontrol != null && cellcontrol.LevelIndicator != null && cellcontrol.Column != null && (cellcontrol.Column.HierarchyColumn))
                            {
                                cellcontrol.LevelIndicator.SubElementsFlag = rowit.RowData.FullSubElementsFlag;
                            }
                        }
                    }
                }
            }

            // Scroll bars are laid out from the offset finally settled on in this pass.
            OwningTable.ComputeScrollBarsLayout(OwningTable.VerticalOffset);

            // This count includes the current row when it is kept out of view.
            OwningTable.VisibleRowsCount = this.Children.Count;
            OwningTable.UpdateRowsCount();

            // The size handed back is capped at 16000 in each direction; the DesiredRowsWidth and
            // DesiredRowsHeight fields keep the uncapped values.
            double width_toreturn = DesiredRowsWidth;
            if (DesiredRowsWidth > 16000)
            {
                width_toreturn = 16000;
            }
            double height_toreturn = DesiredRowsHeight;
            if (DesiredRowsHeight > 16000)
            {
                height_toreturn = 16000;
            }

            return new Size(width_toreturn, height_toreturn);
        }

        /// <summary>
        /// Stacks Children top to bottom; the first child is shifted up by the part of it already
        /// scrolled past.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (this.Children == null || this.Children.Count == 0)
            {
                return base.ArrangeOverride(finalSize);
            }

            //Calculte how much rows currently are out of view
            double sum = 0;
            double offsetranged = 0;
            Boolean bIsCurrentRowByDefaultFoundinOffset = false;
            // Walks valid rows until one crosses the offset; offsetranged is how far the offset
            // reaches into that row. With rows of 22 and an offset of 30 the second row crosses
            // (22 + 22 > 30), giving 8, so rows start at y = -8.
            if (OwningTable.VerticalOffset > 0)
            {
                List<RowData> new_rows_list = new List<RowData>();
                OwningTable.DisplayData.GetValidRows(ref new_rows_list);
                foreach (RowData rowdat in new_rows_list)
                {
                    if ((sum + rowdat.DesiredHeight) > OwningTable.VerticalOffset)
                    {
                        offsetranged = OwningTable.VerticalOffset - sum;
                        break;
                    }

                    // Only rows entirely above the offset are checked, so this flag marks a
                    // current row that is kept in Children while scrolled out of view.
                    if (rowdat == OwningTable.CurrentRowData)
                    {
                        bIsCurrentRowByDefaultFoundinOffset = true;
                    }

                    sum += rowdat.DesiredHeight;
                }
            }

            double cur_y = 0;
            if (offsetranged > 0)
            {
                cur_y = -offsetranged;
            }

            foreach (Row rowit in this.Children)
            {
                // Each row gets the table's PresenterColumn width, not finalSize's width.
                double width = OwningTable.PresenterColumn.ActualWidth;
                Rect bounds = new Rect(0, cur_y, width, rowit.DesiredSize.Height);
                rowit.Arrange(bounds);

                // Every row is clipped to the panel's bounds, given in the row's own coordinates,
                // so a row that is partly scrolled out does not draw outside the panel.
                RectangleGeometry hider = new RectangleGeometry();
                hider.Rect = new Rect(0, -cur_y, finalSize.Width, finalSize.Height);
                rowit.Clip = hider;

                // A current row held above the viewport gets an empty clip and does not advance
                // cur_y, so it is invisible and takes no space.
                if (bIsCurrentRowByDefaultFoundinOffset == true && rowit.RowData == OwningTable.CurrentRowData)
                {
                    RectangleGeometry currentrowhider = new RectangleGeometry();
                    currentrowhider.Rect = new Rect(0, 0, 0, 0);
                    rowit.Clip = currentrowhider;
                }
                else
                {
                    cur_y += rowit.DesiredSize.Height;
                }
            }

            return finalSize;
        }

        /// <summary>
        /// Realizes one row outside the measure pass and inserts it into Children at the count of
        /// realized rows that come before it in GetValidRows order, the order of Children.
        /// </summary>
        internal Row GenerateRow(RowData rowdata)
        {
            Row row = null;
            // A pooled row is linked to the new RowData first, so it is that RowData which is
            // marked unmeasured; the flag is set again after the measure below.
            if (OwningTable.RecycleRows && RecycledRows.Count > 0)
            {
                row = RecycledRows[0];
                row.Visibility = Visibility.Visible;
                RecycledRows.RemoveAt(0);

                rowdata.Row = row;
                row.RowData = rowdata;

                if (row.RowData != null)
                {
                    row.RowData.IsHeightMeasured = false;
                }

                if (OwningTable.DeleteCellsOnRecycling == true)
                {
                    row.RemoveCells();
                }

                row.DataContext = rowdata.DataItem;
                row.OwningTable = OwningTable;
                row.IsSelected = rowdata.IsSelected;
                row.ApplyRowState();

                foreach (CellData cellData in row.CellsPresenter.CelldataColl)
                {
                    Cell cellcontrol = cellData.Cell;
                    if (cellcontrol != null && cellcontrol.Column is DataItemColumn)
                    {
                        cellcontrol.DataContext = (cellcontrol.Column as DataItemColumn).DataItem;
                    }
                }
            }
            else
            {
                row = new Row();

                rowdata.Row = row;
                row.RowData = rowdata;

                row.DataContext = rowdata.DataItem;
                row.OwningTable = OwningTable;
                row.IsSelected = rowdata.IsSelected;
            }

            //Corrected calculation of index where the row is to be inserted
            TableDisplayData displaydata = OwningTable.DisplayData;
            List<RowData> rowslist = new List<RowData>();
            displaydata.GetValidRows(ref rowslist);

            // Counts realized rows before rowdata in list order. For example, with rows A, B, C,
            // D, where B and D are realized and rowdata is C, index is 1 and the row goes between
            // B and D.
            int index = 0;
            foreach (RowData rowdat in rowslist)
            {
                if (rowdat == rowdata)
                {
                    break;
                }
                if (rowdat.Row != null)
                {
                    index++;
                }
            }

            //Needed boz children may not contain same no as in diplaydata, Ex: Bottom realization
            if (index == this.Children.Count)
            {
                this.Children.Add(row);
            }
            else
            {
                this.Children.Insert(index, row);
            }

            double rowsavailablewidth = MeasureAvailableWidth;

            // An available width of 0, such as before any measure pass, is replaced by an
            // unlimited width.
            if (rowsavailablewidth == 0)
            {
                rowsavailablewidth = Double.PositiveInfinity;
            }

            Size curavailablesize = new Size(rowsavailablewidth, Double.PositiveInfinity);

            row.Measure(curavailablesize);
            rowdata.DesiredHeight = row.DesiredSize.Height;
            rowdata.IsHeightMeasured = true;

            // Gives the new row's hierarchy cells the same sub-element flags as MeasureOverride
            // gives the rows it realizes.
            row.RowData.BuildSubElementFlags();

            if (row.CellsPresenter != null)
            {
                foreach (CellData cellData in row.CellsPresenter.CelldataColl)
                {
                    Cell cellcontrol = cellData.Cell;
                    if (cellcontrol != null && cellcontrol.LevelIndicator != null && cellcontrol.Column != null && (cellcontrol.Column.HierarchyColumn))
                    {
                        cellcontrol.LevelIndicator.SubElementsFlag = row.RowData.FullSubElementsFlag;
                    }
                }
            }

            return row;
        }
    }
}
