/*
 * A WPF column header for the Table that wires its template parts to the owning Column and Table,
 * showing or hiding the mandatory mark, sort symbol, filter parts and select-all box by column
 * kind. A plain click, where the pointer moved no more than 5 pixels horizontally, cycles the
 * column's sort order and asks the Table to sort. A longer drag shows a translucent copy of the
 * header and a vertical insertion bar, and on release moves the Column, its header cell and every
 * row's cell data to the target index. The grip bar resizes the column from the width recorded at
 * press, and Enter in a filter editor stores its value on the Column and calls Table.ApplyFilter.
 * Table and Column must be set before the template is applied, because OnApplyTemplate reads
 * Column without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;

namespace Integration.Controls
{
	public class HeaderCell : ContentControl
	{
        /// <summary>
        /// Template part names looked up in OnApplyTemplate; the control template must name its
        /// elements with these strings for the matching fields to be filled.
        /// </summary>
        private const string PART_MandatorySymbol = "MandatorySymbol";
		private const string PART_GripBar = "GripBar";
        private const string PART_SortingSymbol = "SortingSymbol";
        private const string PART_FilterTextBox = "FilterTextBox";
        private const string PART_LowerGrid = "LowerGrid";

        private const string PART_FilterControlGrid = "FilterControlGrid";
        private const string PART_FilterControlImageButton = "FilterControlImageButton";
        private const string PART_FilterControlImageButtonPopUp = "FilterControlImageButtonPopUp";
        private const string PART_FilterControlItemsListBox = "FilterControlItemsListBox";
        private const string PART_SelectAllCheckBox = "SelectAllCheckBox";
        private const string PART_FilterControlContentPresenter = "FilterControlContentPresenter";

        /// <summary>
        /// Template parts found in OnApplyTemplate; each stays null when the template has no
        /// element of that name and type.
        /// </summary>
        public System.Windows.Controls.Image MandatorySymbol;
		public SortingSymbol SortingSymbol;
        public TextBox FilterTextBox;
        public Grid LowerGrid;

        private Grid FilterControlGrid;
        public Button FilterControlImageButton;
        private Popup FilterControlImageButtonPopUp;
        private ListBox FilterControlItemsListBox;
        public CheckBox SelectAllCheckBox;
        public ContentPresenter FilterControlContentPresenter;


        /// <summary>
        /// Owning table and column, read by every handler here, from template setup to sorting,
        /// filtering, resizing and moving.
        /// </summary>
        public Table Table;
		public Column Column;
        /// <summary>
        /// Editor returned by Column.GetFilterControl and hosted in FilterControlContentPresenter;
        /// FilterConditionItem mirrors the condition assigned to the Column.
        /// </summary>
        public System.Windows.FrameworkElement FilterControl;
        public FilterConditionItem FilterConditionItem;

        /// <summary>
        /// Click-versus-drag tracking: set on each press, with the moved flag turning true once the
        /// pointer travels more than 5 pixels horizontally from the press position, measured in
        /// this cell's coordinates.
        /// </summary>
        private bool _tmpMouseLeftButtonDown = false;
        private Point _tmpPositionOnMouseLeftButtonDown;
        private bool _tmpMouseMovedAfterLeftButtonDownEvent = false;

        /// <summary>
        /// Resize state: the captured grip, the window-relative press point, and the column width
        /// and header scroll width recorded at press, so each move is computed from the start
        /// rather than by adding up small deltas.
        /// </summary>
        private Grid _gripBar;
        private bool _isGripBarMouseCaptured = false;
        private Point _gripBarInitialClickPoint;
        private double _gripBarInitialWidth;
        private double _gripBarTotalScrollWidth;


        /// <summary>
        /// Drag-to-move state: the window-relative press point, two popups built on first use (a
        /// header copy and an insertion bar), and the header's screen position, kept in a Thickness
        /// of which only Left and Top are used.
        /// </summary>
        private bool _isHeaderCellMouseCaptured = false;
        private Point _headerCellInitialClickPoint;
        private Popup _shiftPopup;
        private Thickness _shiftPopUpInitialMargin;
        private Popup _shiftPopupBar;


		/// <summary>
		/// Click-to-sort and drag-to-move handlers go on the whole cell here, while the grip bar
		/// gets its own in OnApplyTemplate; the grip press is marked handled, so a resize never
		/// also starts a header drag.
		/// </summary>
		public HeaderCell()
        {
			this.DefaultStyleKey = typeof(HeaderCell);

			this.MouseLeftButtonDown += new MouseButtonEventHandler(HeaderCell_MouseLeftButtonDown);
			this.MouseMove += new MouseEventHandler(HeaderCell_MouseMove);
			this.MouseLeftButtonUp += new MouseButtonEventHandler(HeaderCell_MouseLeftButtonUp);
			this.LostMouseCapture += new MouseEventHandler(HeaderCell_LostMouseCapture);
		}

		/// <summary>
		/// Looks up each template part and configures it from the Column. Filter parts are hidden
		/// for the TableRowStatusColumn and for columns with HideFilter, and the default filter
		/// condition is applied last, once the list box and image button have been found.
		/// </summary>
		public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

			// GripBar
			this._gripBar = this.GetTemplateChild(PART_GripBar) as Grid;
			if (this._gripBar != null)
			{
				this._gripBar.MouseLeftButtonDown += new MouseButtonEventHandler(OnGripBar_MouseLeftButtonDown);
				this._gripBar.MouseMove += new MouseEventHandler(OnGripBar_MouseMove);
				this._gripBar.MouseLeftButtonUp += new MouseButtonEventHandler(OnGripBar_MouseLeftButtonUp);
				this._gripBar.LostMouseCapture += new MouseEventHandler(OnGripBar_LostMouseCapture);
			}

            this.MandatorySymbol = this.GetTemplateChild(PART_MandatorySymbol) as System.Windows.Controls.Image;
            // The mandatory mark is set only when both the part and the Column exist; otherwise
            // the template's own Visibility stays.
            if (this.MandatorySymbol != null && this.Column != null)
            {
                if (this.Column.IsMandatory)
                {
                    this.MandatorySymbol.Visibility = Visibility.Visible;
                }
                else
                {
                    this.MandatorySymbol.Visibility = Visibility.Collapsed;
                }
            }
            
			// SortingSymbol
			this.SortingSymbol = this.GetTemplateChild(PART_SortingSymbol) as SortingSymbol;
			if ((this.SortingSymbol != null) && (this.Column as TableRowStatusColumn != null))
			{
				// no sorting symbol for the TableRowStatusColumn, because we cannot sort regarding this column
				this.SortingSymbol.Visibility = Visibility.Collapsed;
			}

            // FilterTextBox
            this.FilterTextBox = this.GetTemplateChild(PART_FilterTextBox) as TextBox;
            if (this.FilterTextBox != null)
            {
                // The Enter handler is attached only when the box stays visible, so a hidden box
                // never writes a filter value.
                if ((this.Column as TableRowStatusColumn != null) || this.Column.HideFilter)
                {
                    // no filter for the TableRowStatusColumn or when the column hides its filter
                    this.FilterTextBox.Visibility = Visibility.Collapsed;
                }
                else
                {
                    this.FilterTextBox.KeyDown += new KeyEventHandler(OnFilterTextBox_KeyDown);
                }
            }

            this.FilterControlGrid = this.GetTemplateChild(PART_FilterControlGrid) as Grid;
            if (this.FilterControlGrid != null)
            {
                // Unlike the text box, the condition grid only has its Visibility changed; the
                // button and list handlers below are attached even when it is hidden.
                if ((this.Column as TableRowStatusColumn != null) || this.Column.HideFilter)
                {
                    // no filter for the TableRowStatusColumn or when the column hides its filter
                    this.FilterControlGrid.Visibility = Visibility.Collapsed;
                }

                this.FilterControlImageButton = this.GetTemplateChild(PART_FilterControlImageButton) as Button;
                if (this.FilterControlImageButton != null)
                {
                    this.FilterControlImageButton.Click += new RoutedEventHandler(FilterControlImageButton_Click);
                    this.FilterControlImageButton.LostFocus += new RoutedEventHandler(FilterControlImageButton_LostFocus);
                }

                this.FilterControlImageButtonPopUp = this.GetTemplateChild(PART_FilterControlImageButtonPopUp) as Popup;

                this.FilterControlItemsListBox = this.GetTemplateChild(PART_FilterControlItemsListBox) as ListBox;
                if (this.FilterControlItemsListBox != null)
                {
                    this.FilterControlItemsListBox.SelectionChanged += new SelectionChangedEventHandler(FilterControlItemsListBox_SelectionChanged);
                    // Registered with handledEventsToo set to true because ListBoxItem handles the
                    // left press itself for selection; without it, clicking the already selected
                    // condition would never reach the handler and the popup would stay open.
                    this.FilterControlItemsListBox.AddHandler(ListBoxItem.MouseLeftButtonDownEvent, new MouseButtonEventHandler(FilterControlItemsListBox_MouseLeftButtonDown), true);
                }
            }

            this.SelectAllCheckBox = this.GetTemplateChild(PART_SelectAllCheckBox) as CheckBox;
            if (this.SelectAllCheckBox != null)
            {
                this.SelectAllCheckBox.Click += new RoutedEventHandler(SelectAllCheckBox_Click);
                // Shown only for a SelectionColumn; other columns keep the template's Visibility,
                // though the Click handler is attached either way.
                if (this.Column as SelectionColumn != null)
                {
                    this.SelectAllCheckBox.Visibility = Visibility.Visible;
                }
            }

        
            this.FilterControlContentPresenter = this.GetTemplateChild(PART_FilterControlContentPresenter) as ContentPresenter;

            // The Column supplies the filter editor; when it returns null the presenter keeps its
            // content and no Enter handling is wired to an editor.
            this.FilterControl = this.Column.GetFilterControl();
            if (this.FilterControl != null)
            {
                this.FilterControlContentPresenter.Content = this.FilterControl;

                this.FilterControl.KeyDown += new KeyEventHandler(OnFilterControl_KeyDown);
                this.FilterControl.GotFocus += new RoutedEventHandler(FilterControl_GotFocus);
                this.FilterControl.LostFocus += new RoutedEventHandler(FilterControl_LostFocus);
            }
           
            this.LowerGrid = this.GetTemplateChild(PART_LowerGrid) as Grid;
            // Presses in the lower area are marked handled so they do not bubble up to this cell
            // and start a sort or a drag.
            this.LowerGrid.MouseLeftButtonDown += new MouseButtonEventHandler(lowerGrid_MouseLeftButtonDown);

            // Must run after the lookups above, since it uses FilterControlImageButton and
            // FilterControlItemsListBox.
            SetDefaultFilterCondition();
		}

       void FilterControlImageButton_LostFocus(object sender, RoutedEventArgs e)
       {
       }

       void FilterControl_GotFocus(object sender, RoutedEventArgs e)
       {
       }

       void FilterControl_LostFocus(object sender, RoutedEventArgs e)
       {
       }

       /// <summary>
       /// On Enter, reads the value from whichever editor kind FilterControl is, stores it as the
       /// Column's FilterConditionValue and reapplies the table filter. The first matching type
       /// check wins: TextBox, then ExtendedDP and ExtendedDDL, then any IFilterControlInfo. An
       /// IFilterControlInfo whose value is not a string, or an editor of another kind, leaves the
       /// previous FilterConditionValue in place.
       /// </summary>
       void OnFilterControl_KeyDown(object sender, KeyEventArgs e)
       {
           if (e.Key == Key.Return)
           {
               if (this.FilterControl is TextBox)
               {
                   var control = this.FilterControl as TextBox;
                    this.Column.FilterConditionValue = control.Text;
               }
               else if (this.FilterControl is ExtendedDP)
               {
                   var control = this.FilterControl as ExtendedDP;
                   // Commit runs before SelectedDate is read, so the stored value is what the
                   // picker holds after committing; the drop-down below follows the same order.
                   control.Commit();
                   
                   this.Column.FilterConditionValue = control.SelectedDate;

               }
               else if (this.FilterControl is ExtendedDDL)
               {
                   var control = this.FilterControl as ExtendedDDL;
                   control.Commit();

                   this.Column.FilterConditionValue = control.SelectedValue;
               }
               else if (this.FilterControl is IFilterControlInfo)
               {
                   var control = this.FilterControl as IFilterControlInfo;
                   if (control.IsFilterControl && control.FilterValue is string)
                   {
                       this.Column.FilterConditionValue = control.FilterValue as string;
                   }
               }
               // ApplyFilter runs on every Enter, even when no branch set a new value; marking the
               // key handled stops Enter from reaching outer elements.
               this.Table.ApplyFilter();
               e.Handled = true;
           }
       }

       void lowerGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
       {
           // do not pass this event to the grid
           e.Handled = true;
		}

        /// <summary>
        /// Assigns the Column's default condition to both this cell and the Column, even when it is
        /// null. With a default, the image button shows its ImagePath2, which requires the
        /// template's button to be an ImageButton. The list is filled from
        /// Column.GetFilterConditionItems only while ItemsSource is still null, with the default
        /// preselected; a later call leaves an existing list and its selection as they are.
        /// </summary>
        void SetDefaultFilterCondition()
        {
            var defaultFilterConditionItem = this.Column.GetDefaultFilterCondition();
            this.FilterConditionItem = this.Column.FilterConditionItem = defaultFilterConditionItem;
            if (defaultFilterConditionItem != null)
            {
                (this.FilterControlImageButton as ImageButton).ImageSourcePath =  defaultFilterConditionItem.ImagePath2;

                // Setting SelectedItem here raises SelectionChanged, but that handler returns at
                // once because the popup is closed.
                if (this.FilterControlItemsListBox.ItemsSource == null)
                {
                    ObservableCollection<FilterConditionItem> items = null;
                    items = this.Column.GetFilterConditionItems();
                    
                    this.FilterControlItemsListBox.ItemsSource = items;
                    this.FilterControlItemsListBox.SelectedItem = defaultFilterConditionItem;
                }
            }

        }
        /// <summary>
        /// Applies a condition picked in the open popup: updates the button image and the condition
        /// on both cell and Column, then closes the popup. Selection changes made while the popup
        /// is closed, such as the preselection in SetDefaultFilterCondition, are ignored.
        /// ApplyFilter is not called here; only the Enter handlers call it.
        /// </summary>
        private void FilterControlItemsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.FilterControlImageButtonPopUp.IsOpen == false)
                return;

            var item = this.FilterControlItemsListBox.SelectedItem as FilterConditionItem;

            if (item != null)
            {
                (this.FilterControlImageButton as ImageButton).ImageSourcePath = item.ImagePath2;
                this.FilterConditionItem = this.Column.FilterConditionItem = item;
            }
            this.FilterControlImageButtonPopUp.IsOpen = false;
        }

        /// <summary>
        /// Clicking the condition that is already selected raises no SelectionChanged, so this
        /// handler closes the popup in that case. It checks the element holding keyboard focus in
        /// the main window rather than the click source, and acts only when that is a ListBoxItem
        /// whose DataContext is the selected item.
        /// </summary>
        private void FilterControlItemsListBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var element = FocusManager.GetFocusedElement(Util.GetMainWindow(this)) as FrameworkElement;
            if (element as ListBoxItem != null)
            {
                var item = element.DataContext as FilterConditionItem;
                if (item != null && item == this.FilterControlItemsListBox.SelectedItem)
                {
                    this.FilterControlImageButtonPopUp.IsOpen = false;
                }
            }
        }
        /// <summary>
        /// Relative placement puts the popup's top-left corner 5 pixels right of and 5 pixels below
        /// the button's top-left corner.
        /// </summary>
        void FilterControlImageButton_Click(object sender, RoutedEventArgs e)
        {
            this.FilterControlImageButtonPopUp.Placement = PlacementMode.Relative;
            this.FilterControlImageButtonPopUp.HorizontalOffset = 5;
            this.FilterControlImageButtonPopUp.VerticalOffset = 5;
            this.FilterControlImageButtonPopUp.PlacementTarget = this.FilterControlImageButton;
            this.FilterControlImageButtonPopUp.AllowsTransparency = true;
            this.FilterControlImageButtonPopUp.IsOpen = true;
        }
        
        /// <summary>
        /// IsChecked is read through Value, so the box is expected to be either checked or
        /// unchecked, never indeterminate.
        /// </summary>
        void SelectAllCheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (this.SelectAllCheckBox.IsChecked.Value)
            {
                this.Table.SelectAll();
            }
            else
            {
                this.Table.UnselectAll();
            }
        }

		/// <summary>
		/// Starts a resize. The mouse is captured on the grip so moves and the release still arrive
		/// when the pointer leaves it. The press point, the column's DesiredCellsWidth and the
		/// header presenter's TotalScrollWidth are recorded, and Handled keeps the press from
		/// reaching HeaderCell_MouseLeftButtonDown.
		/// </summary>
		private void OnGripBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this._gripBar = sender as Grid;
			this._gripBar.CaptureMouse();

			this._isGripBarMouseCaptured = true;

			// GetPosition(null) is relative to the window root, so the measured travel is not
			// thrown off by the grip itself moving as the column widens.
			this._gripBarInitialClickPoint = e.GetPosition(null);
			this._gripBarInitialWidth = this.Column.DesiredCellsWidth;
			this._gripBarTotalScrollWidth = this.Table.ColumnHeadersPresenter.TotalScrollWidth;

			e.Handled = true;
		}

		private void OnGripBar_MouseMove(object sender, MouseEventArgs e)
		{
			if (this._isGripBarMouseCaptured)
			{
				Point initialClickPoint = this._gripBarInitialClickPoint;
				Point currentMousePoint = e.GetPosition(null);
				this.HandleGripBarMouseMove(sender as Grid, initialClickPoint, currentMousePoint);
			}
		}

		private void OnGripBar_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (this._isGripBarMouseCaptured)
			{
				// ReleaseMouseCapture raises LostMouseCapture, whose handler also clears _gripBar
				// and the flag.
				this._gripBar.ReleaseMouseCapture();
				this._isGripBarMouseCaptured = false;
				e.Handled = true;
			}
            this._gripBar = null;
		}

		/// <summary>
		/// Sets the column width to the recorded width plus the horizontal travel, clamped to
		/// 4..16000 and then floored. The clamped delta is added to the recorded TotalScrollWidth.
		/// Example: width 100 and travel -120 would give -20, below 4, so xDelta becomes -96 and
		/// the width 4; travel +30.6 gives 130.6, floored to 130, while the scroll width grows by
		/// 30.6.
		/// </summary>
		private void HandleGripBarMouseMove(Grid gripBar, Point initialClickPoint, Point currentMousePoint)
		{
			double xDelta = currentMousePoint.X - initialClickPoint.X;

			double actualWidth = this._gripBarInitialWidth;

			double minwidth = 4;
			double maxwidth = 16000;
			double newWidth = actualWidth;
			if (xDelta >= 0)
			{
				if (actualWidth + xDelta > maxwidth)
				{
					xDelta = maxwidth - actualWidth;
				}
				newWidth = actualWidth + xDelta;
			}
			else
			{
				if (actualWidth + xDelta < minwidth)
				{
					xDelta = -(actualWidth - minwidth);
				}
				newWidth = actualWidth + xDelta;
			}
			newWidth = Math.Floor(newWidth);
			this.Column.DesiredCellsWidth = newWidth;
			this.Table.ColumnHeadersPresenter.TotalScrollWidth = this._gripBarTotalScrollWidth + xDelta;
			// Both invalidation calls follow every width change so the next layout pass picks up
			// the new width.
			this.Table.InvalidateColumnsAndRowsMeasure();
			this.Table.InvalidateMeasure();
		}

		/// <summary>
		/// Capture can also be lost without a button release, for example when another element
		/// takes it; clearing the state here stops later moves from resizing.
		/// </summary>
		private void OnGripBar_LostMouseCapture(object sender, MouseEventArgs e)
		{
			this._gripBar = null;
			this._isGripBarMouseCaptured = false;
		}

		/// <summary>
		/// Cycles this column's order from None to Ascending to Descending and back to None, resets
		/// every other column and its symbol to None, then hands field name, field type, value type
		/// and order to the Table and calls Table.Sort. When the new order is None the field name
		/// passed is null. Returns without action when there is no sorting symbol or the
		/// SortFieldName is empty.
		/// </summary>
		private void Sort(MouseButtonEventArgs e)
		{
			SortingSymbol sortingSymbol = this.SortingSymbol;
			if (sortingSymbol != null)
			{
		        string sortFieldName = null;
                if (string.IsNullOrEmpty(this.Column.SortFieldName))
                    return;

                // Text is what the table receives as field type when sorting is cleared back to
                // None.
                var sortFieldType = SortFieldType.Text;
                
				if (sortingSymbol.SortOrder == SortOrder.None)
				{
					sortingSymbol.SortOrder = SortOrder.Ascending;
					sortFieldName = this.Column.SortFieldName;
                    sortFieldType = this.Column.SortFieldType;
				}
				else if (sortingSymbol.SortOrder == SortOrder.Ascending)
				{
					sortingSymbol.SortOrder = SortOrder.Descending;
					sortFieldName = this.Column.SortFieldName;
                    sortFieldType = this.Column.SortFieldType;
				}
				else if (sortingSymbol.SortOrder == SortOrder.Descending)
				{
					sortingSymbol.SortOrder = SortOrder.None;
					sortFieldName = null;
				}
  
                foreach (var col in this.Table.Columns)
                {
                    if (col != this.Column)
                    {
                        col.SortOrder = SortOrder.None;
                        // A header that was never in view has no template, so no symbol to reset.
                        if (col.HeaderCell != null && col.HeaderCell.SortingSymbol != null)
                            col.HeaderCell.SortingSymbol.SortOrder = SortOrder.None;
                    }
                }
                // The symbol's order is the state the cycle reads, and the Column is brought in
                // line with it here.
                this.Column.SortOrder = sortingSymbol.SortOrder;

				this.Table.SortFieldName = sortFieldName;
                this.Table.SortFieldType = sortFieldType;
                this.Table.SortFieldValueType = this.Column.SortFieldValueType;
				this.Table.SortOrder = sortingSymbol.SortOrder;
				this.Table.Sort(this.Column.HierarchyColumn);
				e.Handled = true;
			}
		}

        /// <summary>
        /// Enter in the template's plain filter box stores its text as the column's filter value
        /// and reapplies filtering; other keys pass through unhandled.
        /// </summary>
        void OnFilterTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox filterTextBox = sender as TextBox;
            if (e.Key == Key.Return)
            {
                this.Column.FilterConditionValue = filterTextBox.Text;
                this.Table.ApplyFilter();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Begins a possible click or drag. The press point is kept relative to this cell for the
        /// 5-pixel test and relative to the window for moving the header copy. Mouse capture keeps
        /// moves and the release coming here after the pointer leaves the header. Both popups are
        /// built on the first press and lined up with the header's current screen position, but
        /// stay closed until the pointer has moved far enough.
        /// </summary>
        private void HeaderCell_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this._tmpMouseLeftButtonDown = true;
            this._tmpPositionOnMouseLeftButtonDown = e.GetPosition(this);
            this._tmpMouseMovedAfterLeftButtonDownEvent = false;

            this.CaptureMouse();
            this._isHeaderCellMouseCaptured = true;
            this._headerCellInitialClickPoint = e.GetPosition(null);
            e.Handled = true;
            
            // locate the point
            var point = this.PointToScreen(new Point(0, 0));
            // The popups use AbsolutePoint placement, whose offsets count from the screen's
            // top-left corner, so the header's screen position is what gets stored.
            this._shiftPopUpInitialMargin.Left = point.X;
            this._shiftPopUpInitialMargin.Top = point.Y;

            // Built once, so the header copy keeps the DesiredCellsWidth and header text the
            // column had at the first press.
            if (this._shiftPopup == null)
            {
                BuildShiftPopup();
            }
            // shift bar
            if (this._shiftPopupBar == null)
            {
                BuildShiftPopupBar();
            }
            // Only vertical offsets for the bar are set here; its horizontal offset is set on each
            // move.
            this._shiftPopupBar.VerticalOffset = this._shiftPopUpInitialMargin.Top;
            this._shiftPopup.HorizontalOffset = this._shiftPopUpInitialMargin.Left;
            this._shiftPopup.VerticalOffset = this._shiftPopUpInitialMargin.Top;
        }

        /// <summary>
        /// Acts only while a header press holds capture. Until the pointer has moved more than 5
        /// pixels horizontally from the press, for example from x=40 to x=46, nothing happens, so
        /// small jitter still counts as a click; vertical movement never counts. Once dragging, it
        /// opens the header copy, places the insertion bar at the target position or hides it when
        /// GetPlacementIndex returns -1, then slides the copy by the horizontal travel since the
        /// press.
        /// </summary>
        private void HeaderCell_MouseMove(object sender, MouseEventArgs e)
        {
            if (this._isHeaderCellMouseCaptured == false)
                return;

            if (this._tmpMouseLeftButtonDown && (!this._tmpMouseMovedAfterLeftButtonDownEvent))
            {
                Point clickPoint = e.GetPosition(this);
                double xMoved = clickPoint.X - this._tmpPositionOnMouseLeftButtonDown.X;
                if (xMoved > 5 || xMoved < -5)
                {
                    this._tmpMouseMovedAfterLeftButtonDownEvent = true;
                }
            }

            if (!this._tmpMouseMovedAfterLeftButtonDownEvent)
                return;

            if (this._shiftPopup != null)
                this._shiftPopup.IsOpen = true;

            // mouse over
            int placementIndex = this.GetPlacementIndex(e);
            if (this._shiftPopupBar != null)
            {
                if (placementIndex == -1)
                {
                    this._shiftPopupBar.IsOpen = false;
                }
                else
                {
                    double xPos = 0;
                    // Count means after the last column, so the bar goes at that column's left
                    // screen edge plus its DesiredCellsWidth.
                    if (placementIndex == this.Table.Columns.Count)
                    {
                        // insert at the end
                        var column = this.Table.Columns[placementIndex - 1];
                        var cell = column.HeaderCell;
                        // Headers without a Parent are not located on screen; xPos stays 0 for
                        // them.
                        if (cell.Parent != null)
                        {
                            var point1 = cell.PointToScreen(new Point(0, 0));
                            xPos = point1.X + column.DesiredCellsWidth;
                        }
                    }
                    else
                    {
                        var cell = this.Table.Columns[placementIndex].HeaderCell;

                        if (cell.Parent != null)
                        {
                            xPos = cell.PointToScreen(new Point(0, 0)).X;
                        }
                    }

                    this._shiftPopupBar.IsOpen = true;
                    var element = this._shiftPopupBar.Child as FrameworkElement;
                    // Keeps the bar on the primary screen: with a 1920-wide screen and the 1-pixel
                    // bar, an xPos of 1925 becomes 1919.
                    if (xPos + element.ActualWidth > SystemParameters.PrimaryScreenWidth)
                    {
                        xPos = SystemParameters.PrimaryScreenWidth - element.ActualWidth;
                    }

                    this._shiftPopupBar.HorizontalOffset = xPos;
                }
            }

            // on the header
            Point currentMousePoint = e.GetPosition(null);
            // Only horizontal travel moves the header copy; its top stays at the header's screen
            // top.
            double gapX = currentMousePoint.X - this._headerCellInitialClickPoint.X;

            Thickness thickness = new Thickness();
            thickness.Left = this._shiftPopUpInitialMargin.Left + gapX;
            thickness.Top = this._shiftPopUpInitialMargin.Top;

            var child = this._shiftPopup.Child as FrameworkElement;
            var popupX = thickness.Left;
            // Same right-edge clamp as the bar, using the width of the header copy.
            if (popupX + child.ActualWidth > SystemParameters.PrimaryScreenWidth)
            {
                popupX = SystemParameters.PrimaryScreenWidth - child.ActualWidth;
            }
            this._shiftPopup.HorizontalOffset = popupX;
        }

		/// <summary>
		/// Finishes a press. If the pointer never passed the 5-pixel threshold this is a click:
		/// capture is released and the column is sorted when it has a SortFieldName. Otherwise it
		/// is a drop: fixed columns cannot move, a target equal to the current index is ignored,
		/// and the popups close and capture is released either way. A move keeps Table.Columns, the
		/// header presenter's Cells and Children, and each row's CelldataColl and Children in step,
		/// for displayed and recycled rows alike.
		/// </summary>
		private void HeaderCell_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this._tmpMouseLeftButtonDown && (!this._tmpMouseMovedAfterLeftButtonDownEvent))
            {
                // mouse up, do not start drag and move
                this._tmpMouseLeftButtonDown = false;
                this._tmpMouseMovedAfterLeftButtonDownEvent = false;

                if (this._isHeaderCellMouseCaptured)
                {
                    this.ReleaseMouseCapture();
                    this._isHeaderCellMouseCaptured = false;
                    e.Handled = true;
                }

                if (!string.IsNullOrEmpty(this.Column.SortFieldName))
                {
                    Sort(e);
                }
                return;
            }

            this._tmpMouseLeftButtonDown = false;
            this._tmpMouseMovedAfterLeftButtonDownEvent = false;

            int index=-1;
            int oldIndex=-1;
            bool isFixedColumn = false;
            // oldIndex is this column's position in Table.Columns, which is also the index of its
            // cell data in each row's CelldataColl below.
            oldIndex = this.Table.Columns.IndexOf(this.Column);

            int frozenIndex = 0;
            // Walks the leading columns. A drag is refused when this column is the
            // TableRowStatusColumn or one of the first FrozenColumnsCount other columns. Row
            // status columns are skipped by the frozen count, and isFixedColumn marks any column
            // that cannot be moved.
            foreach (var column in this.Table.Columns)
            {
                if (column as TableRowStatusColumn != null)
                {
                    if (this.Column != column)
                        continue;

                    isFixedColumn = true;
                    break;
                }
                if (frozenIndex >= this.Table.FrozenColumnsCount)
                    break;

                if (this.Column == column)
                {
                    isFixedColumn = true;
                    break;
                }
                frozenIndex++;
            }

            // Example: with FrozenColumnsCount 2 and columns [Status, A, B, C], the walk skips
            // Status and counts A and B, so dragging Status, A or B is refused, while C reaches
            // frozenIndex 2 and may move.
            if (isFixedColumn)
            {
                index = -1;
            }
            else
            {
                if (this._isHeaderCellMouseCaptured)
                {
                    // The target is computed again from the release point rather than reusing the
                    // bar's last position.
                    index = this.GetPlacementIndex(e);

                    if (index != -1)
                    {
                        // Dropping on the left half of this column, or on the right half of the
                        // column before it, both give oldIndex, so nothing moves.
                        if (oldIndex == index)
                        {
                            index = -1;
                        }
                    }
                }
            }

            if (this._isHeaderCellMouseCaptured)
            {
                if (this._shiftPopup != null)
                {
                    this._shiftPopup.IsOpen = false;
                }
                if (this._shiftPopupBar != null)
                {
                    this._shiftPopupBar.IsOpen = false;
                }
            }

            if (index != -1)
            {
                // Index Count means append: the column, its header and every row's cell data are
                // taken out and added back at the end.
                if (index == this.Table.Columns.Count)
                {

                    // Cells, Children and Columns are each removed and re-added, so this header
                    // ends last in all three.
                    this.Table.ColumnHeadersPresenter.Cells.Remove(this);
                    this.Table.ColumnHeadersPresenter.Children.Remove(this);
                    this.Table.Columns.Remove(this.Column);

                    this.Table.Columns.Add(this.Column);
                    this.Table.ColumnHeadersPresenter.Cells.Add(this);
                    this.Table.ColumnHeadersPresenter.Children.Add(this);

                    // Rows are gathered from DisplayData; entries without a realized Row or
                    // CellsPresenter have no cells to move and are skipped.
                    List<RowData> rows = new List<RowData>();
                    this.Table.DisplayData.GetAllRows(ref rows);

                    foreach (var rd in rows)
                    {
                        if (rd.Row != null && rd.Row.CellsPresenter != null)
                        {
                            var cp = rd.Row.CellsPresenter;
                            // The cell data is read at oldIndex before anything is removed, so it
                            // is this column's entry in every row.
                            var cd = cp.CelldataColl[oldIndex];
                            cp.CelldataColl.Remove(cd);
                            cp.CelldataColl.Add(cd);

                            if (cd.Cell != null)
                            {
                                cp.Children.Remove(cd.Cell);
                                cp.Children.Add(cd.Cell);
                            }
                        }
                    }

                    // Recycled rows are reordered too, so a row reused later already matches the
                    // new column order.
                    foreach (var row in this.Table.RowsPresenter.RecycledRows)
                    {
                        var cp = row.CellsPresenter;
                        if (cp != null)
                        {
                            var cd = cp.CelldataColl[oldIndex];
                            cp.CelldataColl.Remove(cd);
                            cp.CelldataColl.Add(cd);

                            if (cd.Cell != null)
                            {
                                cp.Children.Remove(cd.Cell);
                                cp.Children.Add(cd.Cell);
                            }
                        }
                    }
                }
                else
                {
                    // The insertion index applies to the list with this column already removed:
                    // moving column 1 before column 4 in [0,1,2,3,4] removes it first, then
                    // inserts at 3, giving [0,2,3,1,4].
                    if (index > oldIndex)
                    {
                        index--;
                    }
                    // The shift is computed in Cells as target minus current Cells index and then
                    // applied as the same offset to this cell's position in Children. Example:
                    // Cells index 2 and target 4 give a difference of 2, so a Children index of 3
                    // becomes 5.
                    int oldCellIndex = this.Table.ColumnHeadersPresenter.Cells.IndexOf(this);
                    int newCellIndex = index;
// use rowindex, it does not take rowstate column, so index is good for row panels
// header panel has one element more
                    int indexDifference = newCellIndex - oldCellIndex;
                    oldCellIndex = this.Table.ColumnHeadersPresenter.Children.IndexOf(this);
                    newCellIndex = oldCellIndex + indexDifference;

                    this.Table.ColumnHeadersPresenter.Cells.Remove(this);
                    this.Table.ColumnHeadersPresenter.Children.Remove(this);
                    this.Table.Columns.Remove(this.Column);

                    this.Table.Columns.Insert(index, this.Column);
                    this.Table.ColumnHeadersPresenter.Cells.Insert(index, this);
                    this.Table.ColumnHeadersPresenter.Children.Insert(newCellIndex, this);

                    // also move the cells
                    
                    List<RowData> rows = new List<RowData>();
                    this.Table.DisplayData.GetAllRows(ref rows);

                    foreach (var rd in rows)
                    {
                        if (rd.Row != null)
                        {
                            var cp = rd.Row.CellsPresenter;
                            if (cp != null)
                            {
                                // Each row's cell data moves from oldIndex to index in
                                // CelldataColl to match Table.Columns, and a realized cell is
                                // moved in Children by the same offset as the header, counted from
                                // its own current position.
                                var cd = cp.CelldataColl[oldIndex];
                                cp.CelldataColl.Remove(cd);
                                cp.CelldataColl.Insert(index, cd);

                                if (cd.Cell != null)
                                {
                                    var ind = cp.Children.IndexOf(cd.Cell);
                                    ind = ind + indexDifference;
                                    cp.Children.Remove(cd.Cell);
                                    cp.Children.Insert(ind, cd.Cell);
                                }
                            }
                        }
                    }

                    // Recycled rows get the same move, so rows reused later match the new column
                    // order.
                    foreach (var row in this.Table.RowsPresenter.RecycledRows)
                    {
                        var cp = row.CellsPresenter;
                        if (cp != null)
                        {
                            var cd = cp.CelldataColl[oldIndex];
                            cp.CelldataColl.Remove(cd);
                            cp.CelldataColl.Insert(index, cd);

                            if (cd.Cell != null)
                            {
                                var ind = cp.Children.IndexOf(cd.Cell);
                                ind = ind + indexDifference;
                                cp.Children.Remove(cd.Cell);
                                cp.Children.Insert(ind, cd.Cell);
                            }
                        }
                    }

                }
            }
            // Capture is released only after the move; this raises LostMouseCapture, whose handler
            // also makes sure both popups are closed.
            if (this._isHeaderCellMouseCaptured)
            {
                this.ReleaseMouseCapture();
                this._isHeaderCellMouseCaptured = false;
                e.Handled = true;
            }
		}

        private int GetPlacementIndex(MouseEventArgs e)
        {
            // Returns the column index to insert before, Count for after the last column, or -1
            // when the pointer is over no visible header or the index lies before or among the
            // row status and frozen columns. A pointer in the right half of a header counts as
            // after that column.
            var point1 = e.GetPosition(null);
            // First pass totals the widths of the leading columns that do not scroll: each
            // TableRowStatusColumn met before the frozen limit is reached, plus the first
            // FrozenColumnsCount other columns.
            double desiredWidthOfFrozenColumns = 0;
            int frozenIndex = 0;
            int fixedColumnsCount = 0;
            foreach (var column in this.Table.Columns)
            {
                if (column as TableRowStatusColumn != null)
                {// the row state column is always visible and not horizontaly scrolled, as well as the frozen cols
                    desiredWidthOfFrozenColumns += column.DesiredCellsWidth;
                    fixedColumnsCount++;
                    continue;
                }
                if (frozenIndex >= this.Table.FrozenColumnsCount)
                    break;
                desiredWidthOfFrozenColumns += column.DesiredCellsWidth;
                frozenIndex++;
                fixedColumnsCount++;
            }

            // The visible scroll window, in the same units as the running sum of column widths: it
            // starts at the frozen width plus the horizontal offset and ends at the offset plus
            // the rows presenter width. Example: frozen width 150, offset 300 and presenter width
            // 800 give 450 to 1100.
            var scrollableWidth = this.Table.RowsPresenter.ActualWidth;
            var scrollStartX = desiredWidthOfFrozenColumns + this.Table.HorizontalOffset;
            var scrollEndX = this.Table.HorizontalOffset + scrollableWidth;

            double desiredScrollableCellWidth = 0;
            frozenIndex = 0;

            Column cellAt = null;
            int outputIndex = -1;
            foreach (var column in this.Table.Columns)
            {
                // not visible
                bool isColumnVisible = false;
                if (column as TableRowStatusColumn != null)
                {// the row state column is always visible and not horizontaly scrolled, as well as the frozen cols
                    isColumnVisible = true;
                }
                else
                {
                    if (frozenIndex < this.Table.FrozenColumnsCount)
                    {
                        frozenIndex++;
                    }
                    else if (desiredScrollableCellWidth >= scrollStartX || (desiredScrollableCellWidth + column.DesiredCellsWidth) > scrollStartX)
                    {
                        // A scrolled column counts as visible when it starts at or after
                        // scrollStartX, or ends past it, and starts before scrollEndX. With
                        // scrollStartX 450, a column spanning 400 to 500 is visible and one
                        // spanning 300 to 450 is not.
                        if (desiredScrollableCellWidth < scrollEndX)
                        {
                            isColumnVisible = true;
                        }
                    }
	            }

                // visible
                if (isColumnVisible)
                {
                     // Visible headers are hit-tested by their window position against the
                     // pointer's window position; the strict comparisons mean a pointer exactly on
                     // a header edge matches neither neighbour.
                     var p = column.HeaderCell.TransformToVisual(Util.GetMainWindow(this.Table)).Transform(new Point(0,0));
                    
                    if (p.X < point1.X && (p.X + column.DesiredCellsWidth) > point1.X)
                    {
                        cellAt = column;
                        outputIndex = this.Table.Columns.IndexOf(cellAt);
                        var placementMode = PlacementMode.Left;
                        var difference = point1.X - p.X;
                        // The left half keeps the column's index (insert before it) and the right
                        // half adds one (insert after it). Example: a header at x=200 with width
                        // 100 and the pointer at 260 gives a difference of 60, not below 50, so
                        // the result is the column's index plus one.
                        if (difference < (column.DesiredCellsWidth / 2))
                        {
                            placementMode = PlacementMode.Left;
                        }
                        else
                        {
                            placementMode = PlacementMode.Right;
                        }

                        if (placementMode == PlacementMode.Right)
                        {
                            outputIndex++;
                        }
                        break;
                    }
                }
                desiredScrollableCellWidth += column.DesiredCellsWidth;
            }
            // Also covers the no-hit case, since -1 is below any fixedColumnsCount of zero or
            // more.
            if (outputIndex < fixedColumnsCount)
            {
                outputIndex = -1;
            }
            return outputIndex;
        }

        /// <summary>
        /// Whatever ends the capture, both popups close so none stays on screen; the click and drag
        /// flags are reset at the next press.
        /// </summary>
        private void HeaderCell_LostMouseCapture(object sender, MouseEventArgs e)
        {
            this._isHeaderCellMouseCaptured = false;
            if (this._shiftPopup != null)
                this._shiftPopup.IsOpen = false;
            if (this._shiftPopupBar != null)
                this._shiftPopupBar.IsOpen = false;
        }

        /// <summary>
        /// Builds the header copy shown while dragging: a 20-pixel-high black rectangle with alpha
        /// 70 of 255, as wide as the column at build time, carrying the header text in white.
        /// AllowsTransparency lets the partly transparent background show what lies beneath, and
        /// AbsolutePoint placement means HeaderCell_MouseMove positions it in screen coordinates.
        /// </summary>
        private void BuildShiftPopup()
        {
            this._shiftPopup = new Popup();
            int style = 1;
            Grid colorGrid = null;
            Border colorBorder = null;
            if (style == 1)
            {
                // GRID
                colorGrid = new Grid();
                colorGrid.HorizontalAlignment = HorizontalAlignment.Left;
                colorGrid.VerticalAlignment = VerticalAlignment.Top;
                colorGrid.Width = this.Column.DesiredCellsWidth;
                colorGrid.Height = 20;
                var color2 = new Color { R = 0, G = 0, B = 0, A = 70 };
                colorGrid.Background = new SolidColorBrush(color2);
            }
            else
            {
                // BORDER
                colorBorder = new Border();
                colorBorder.HorizontalAlignment = HorizontalAlignment.Left;
                colorBorder.VerticalAlignment = VerticalAlignment.Top;
                colorBorder.Width = this.Column.DesiredCellsWidth;
                colorBorder.Height = 20;
                var color2 = new Color { R = 0, G = 0, B = 0, A = 100 };
                colorBorder.Background = new SolidColorBrush(color2);

                var color = new Color { R = 0, G = 0, B = 0, A = 255 };
                colorBorder.BorderThickness = new Thickness(1);
                colorBorder.BorderBrush = new SolidColorBrush(color);
            }
            var tb = new TextBlock();
            tb.HorizontalAlignment = HorizontalAlignment.Left;
            tb.VerticalAlignment = VerticalAlignment.Top;
            tb.Text = this.Column.Header;
            tb.Foreground = new SolidColorBrush(Colors.White);

            if (style == 1)
            {
                colorGrid.Children.Add(tb);
            }
            else
            {
                colorBorder.Child = tb;
            }

            this._shiftPopup.AllowsTransparency = true;
            this._shiftPopup.Placement = PlacementMode.AbsolutePoint;
            if (style == 1)
            {
                this._shiftPopup.Child = colorGrid;
            }
            else
            {
                this._shiftPopup.Child = colorBorder;
            }
            this._shiftPopup.IsOpen = false;
        }

        /// <summary>
        /// Builds the insertion marker: a blue rectangle 1 pixel wide and as tall as the header
        /// presenter at build time, placed by absolute screen point; HeaderCell_MouseLeftButtonDown
        /// and HeaderCell_MouseMove set its offsets.
        /// </summary>
        private void BuildShiftPopupBar()
        {
            this._shiftPopupBar = new Popup();
            Grid colorGrid = new Grid();
            colorGrid.HorizontalAlignment = HorizontalAlignment.Left;
            colorGrid.VerticalAlignment = VerticalAlignment.Top;
            colorGrid.Width = 1;
            colorGrid.Height = this.Table.ColumnHeadersPresenter.ActualHeight;
            colorGrid.Background = new SolidColorBrush(Colors.Blue);

            var point = this.TransformToVisual(this.Table).Transform(new Point(0, 0));

            this._shiftPopupBar.AllowsTransparency = true;
            this._shiftPopupBar.Placement = PlacementMode.AbsolutePoint;
            this._shiftPopupBar.Child = colorGrid;
            this._shiftPopupBar.IsOpen = false;
        }


    }
}
