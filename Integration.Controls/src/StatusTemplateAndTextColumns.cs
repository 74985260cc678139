/*
 * Defines three grid column kinds that build each cell's display visual and, where editing is
 * supported, its editor and commit step. GenerateElement builds the read-only visual,
 * GenerateEditingElement builds the editor, PrepareCellForEdit reads the editor's starting value,
 * and CommitEditingElementBindings writes the edited text back. The status column has no editor.
 * The template column edits only when it has a separate editing template, and the text column
 * edits through a multi-line text box. The template and text columns also supply a reusable
 * text-box filter control and a cached list of filter conditions whose contents depend on
 * FilterFieldType; a default condition is picked from that list by its position.
 */
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Integration.Controls
{
    /// <summary>
    /// Shows a row's record status as a centered RowStatusSymbol and offers no editing:
    /// HasEditingElement is false, and the editing hooks return null or do nothing.
    /// </summary>
    public class TableRowStatusColumn : Column
    {
        #region GenerateCellElement

        /// <summary>
        /// Builds a transparent Border that holds a RowStatusSymbol. When the column has a Binding,
        /// that binding drives the symbol's RecordStatusProperty; otherwise the symbol keeps its
        /// default status. Each call creates new elements, so no two cells share a visual.
        /// </summary>
        public Border CreateCellElement()
        {
            var cellElement = new Border();

            var statuscolumnBackColor = new System.Windows.Media.Color();
            statuscolumnBackColor.R = 160;
            statuscolumnBackColor.G = 200;
            statuscolumnBackColor.B = 200;
            statuscolumnBackColor.A = 255;
            // A transparent brush lets whatever lies behind the cell show through around the
            // symbol.
            cellElement.Background = new SolidColorBrush(Colors.Transparent);

            var statusSymbol = new RowStatusSymbol();
            statusSymbol.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            statusSymbol.VerticalAlignment = System.Windows.VerticalAlignment.Center;

            // The symbol is added as the child even without a Binding, so the cell keeps the same
            // structure either way.
            if (Binding != null)
            {
                statusSymbol.SetBinding(RowStatusSymbol.RecordStatusProperty, Binding);
            }
            cellElement.Child = statusSymbol;
            cellElement.Margin = new Thickness(0, 0, 0, 0);

            return cellElement;
        }

        /// <summary>
        /// Stretching the Border makes it fill the whole cell, while the symbol inside it stays
        /// centered.
        /// </summary>
        public override FrameworkElement GenerateElement(Cell cell, object dataItem)
        {
            var cellElement = CreateCellElement();
            cellElement.HorizontalAlignment = HorizontalAlignment.Stretch;
            cellElement.VerticalAlignment = VerticalAlignment.Stretch;

            return cellElement;
        }

        /// <summary>
        /// Returning false reports that this column has no editor; GenerateEditingElement and
        /// PrepareCellForEdit below return null to match.
        /// </summary>
        public override bool HasEditingElement
        {
            get
            {
                return false;
            }
        }

        public override FrameworkElement GenerateEditingElement(Cell cell, object dataItem)
        {
            return null;
        }

        public override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            return null;
        }

        public override void CommitEditingElementBindings(Cell cell)
        {
            //does nothing
        }

        #endregion

    }

    /// <summary>
    /// A column whose display and editing visuals come from DataTemplates. The editing template is
    /// used only when it is a different object from the display template.
    /// </summary>
    public class TemplateColumn : Column
    {
        /// <summary>
        /// Both templates start as null. With no CellTemplate set, GenerateElement returns null and
        /// the cell gets no visual from this column.
        /// </summary>
        private DataTemplate _cellTemplate = null;
        private DataTemplate _cellEditingTemplate = null;

        public DataTemplate CellTemplate
        {
            get { return _cellTemplate; }
            set
            {
                if (_cellTemplate != value)
                {
                    _cellTemplate = value;
                }
            }
        }

        public DataTemplate CellEditingTemplate
        {
            get { return _cellEditingTemplate; }
            set
            {
                if (_cellEditingTemplate != value)
                {
                    _cellEditingTemplate = value;
                }
            }
        }

        /// <summary>
        /// True only when an editing template is set and it is not the same reference as
        /// CellTemplate. For example, assigning one template to both properties gives false, so
        /// that column is treated as display-only.
        /// </summary>
        internal bool HasDistinctTemplates
        {
            get
            {
                if (_cellEditingTemplate == null)
                    return false;

                // This is a reference comparison, so two separate templates with identical content
                // still count as distinct.
                if (_cellTemplate != _cellEditingTemplate)
                {
                    return true;
                }

                return false;
            }
        }

        public override bool HasEditingElement
        {
            get
            {
                return this.HasDistinctTemplates;
            }
        }

        #region GenerateElement
        /// <summary>
        /// LoadContent creates a fresh visual tree from the template on every call. The cast gives
        /// null if the template's root is not a FrameworkElement. The dataItem argument is not
        /// applied here, so this method sets no DataContext on the loaded content.
        /// </summary>
        public override FrameworkElement GenerateElement(Cell cell, object dataItem)
        {
            if (this.CellTemplate != null)
            {
                return this.CellTemplate.LoadContent() as FrameworkElement;
            }
            return null;
        }

        /// <summary>
        /// Returns an editor only under the same condition that makes HasEditingElement true;
        /// otherwise it returns null.
        /// </summary>
        public override FrameworkElement GenerateEditingElement(Cell cell, object dataItem)
        {
            if (this.HasDistinctTemplates)
            {
                if (this.CellEditingTemplate != null)
                {
                    return this.CellEditingTemplate.LoadContent() as FrameworkElement;
                }
            }

            return null;
        }

        #endregion

        #region Filters
        /// <summary>
        /// Creates the filter text box on the first request and returns that same instance
        /// afterwards, so its text and state carry over between calls.
        /// </summary>
        public override FrameworkElement GetFilterControl()
        {
            if (FilterControl == null)
            {
                FilterControl = new XTextBox();
            }

            return FilterControl;
        }

        /// <summary>
        /// Picks the default by its position in the list from GetFilterConditionItems. For Text
        /// fields, index 6 of the eight entries is Contains. For other fields, index 0 of the six
        /// entries is Equals. Reordering the list changes the default.
        /// </summary>
        public override FilterConditionItem GetDefaultFilterCondition()
        {
            var items = this.GetFilterConditionItems();
            // The builder below always adds entries. An empty or null result can therefore only
            // come from a value already stored in FilterConditionsCollection, and these checks
            // cover that case.
            if (items == null)
            {
                return null;
            }

            if (items.Count == 0)
            {
                return null;
            }

            if (this.FilterFieldType == FilterFieldType.Text)
            {
                return items[6];//contains
            }

            return items[0];//equals
        }

        /// <summary>
        /// Builds the condition list once and stores it in FilterConditionsCollection; later calls
        /// return that same collection. FilterFieldType is consulted only while the collection is
        /// null, so changing it afterwards keeps the earlier list.
        /// </summary>
        public override ObservableCollection<FilterConditionItem> GetFilterConditionItems()
        {
            if (FilterConditionsCollection == null)
            {
                var conditionItemCollection = new ObservableCollection<FilterConditionItem>();

                FilterConditionItem conditionItem = null;

                // Text fields get eight string-matching conditions. Every other field type gets
                // six comparison conditions: Equals, Does Not Equal, Less Than, Less Than Or
                // Equals, Greater Than and Greater Than Or Equals.
                if (this.FilterFieldType == FilterFieldType.Text)
                {
                    conditionItem = new FilterConditionItem();
                    // The image paths use the WPF resource URI form, which points into this
                    // assembly's Images folder.
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/Equals.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddEquals.png";
                    conditionItem.Condition = "Equals";
                    conditionItem.FilterConditionType = FilterConditionType.Equals;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/DoesNotEqual.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddDoesNotEqual.png";
                    conditionItem.Condition = "Does Not Equal";
                    conditionItem.FilterConditionType = FilterConditionType.DoesNotEqual;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/StartsWith.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddStartsWith.png";
                    conditionItem.Condition = "Starts With";
                    conditionItem.FilterConditionType = FilterConditionType.StartsWith;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/DoesNotStartWith.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddDoesNotStartWith.png";
                    conditionItem.Condition = "Does Not Start With";
                    conditionItem.FilterConditionType = FilterConditionType.DoesNotStartWith;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/EndsWith.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddEndsWith.png";
                    conditionItem.Condition = "Ends With";
                    conditionItem.FilterConditionType = FilterConditionType.EndsWith;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/DoesNotEndWith.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddDoesNotEndWith.png";
                    conditionItem.Condition = "Does Not End With";
                    conditionItem.FilterConditionType = FilterConditionType.DoesNotEndWith;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/Contains.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddContains.png";
                    conditionItem.Condition = "Contains";
                    conditionItem.FilterConditionType = FilterConditionType.Contains;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/DoesNotContain.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddDoesNotContain.png";
                    conditionItem.Condition = "Does Not Contain";
                    conditionItem.FilterConditionType = FilterConditionType.DoesNotContain;
                    conditionItemCollection.Add(conditionItem);
                }
                else
                {
                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/Equals.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddEquals.png";
                    conditionItem.Condition = "Equals";
                    conditionItem.FilterConditionType = FilterConditionType.Equals;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/DoesNotEqual.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddDoesNotEqual.png";
                    conditionItem.Condition = "Does Not Equal";
                    conditionItem.FilterConditionType = FilterConditionType.DoesNotEqual;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/LessThan.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddLessThan.png";
                    conditionItem.Condition = "Less Than";
                    conditionItem.FilterConditionType = FilterConditionType.LessThan;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/LessThanOrEquals.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddLessThanOrEquals.png";
                    conditionItem.Condition = "Less Than Or Equals";
                    conditionItem.FilterConditionType = FilterConditionType.LessThanOrEquals;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/GreaterThan.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddGreaterThan.png";
                    conditionItem.Condition = "Greater Than";
                    conditionItem.FilterConditionType = FilterConditionType.GreaterThan;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/GreaterThanOrEquals.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddGreaterThanOrEquals.png";
                    conditionItem.Condition = "Greater Than Or Equals";
                    conditionItem.FilterConditionType = FilterConditionType.GreaterThanOrEquals;
                    conditionItemCollection.Add(conditionItem);
                }

                // Storing the collection on the column means every caller gets the same
                // FilterConditionItem objects, so a change made to one item is visible to all of
                // them.
                FilterConditionsCollection = conditionItemCollection;
            }

            return this.FilterConditionsCollection;
        }
        #endregion

    }

    /// <summary>
    /// A column that shows its value in a TextBlock and edits it in a multi-line XTextBox. The
    /// alignment, wrapping and maximum length set on the column are copied into each element it
    /// generates.
    /// </summary>
    public class TextColumn : Column
    {
        #region InstanceFields

        private TextAlignment _textAlignment = TextAlignment.Left;
        private TextWrapping _textWrapping = TextWrapping.Wrap;
        /// <summary>
        /// -1 means no limit: GenerateEditingElement applies MaxLength only when it is greater than
        /// zero.
        /// </summary>
        private int _maxLength = -1;

        /// <summary>
        /// An optional display-only binding. When set, it replaces Binding for the read-only
        /// TextBlock, while the editor keeps using Binding.
        /// </summary>
        private Binding _displayElementBinding = null;

        #endregion

        #region Text&Editing

        public TextAlignment TextAlignment
        {
            get { return _textAlignment; }
            set { _textAlignment = value; }
        }

        public TextWrapping TextWrapping
        {
            get { return _textWrapping; }
            set
            {
                _textWrapping = value;
            }
        }

        public int MaxLength
        {
            get { return _maxLength; }
            set { _maxLength = value; }
        }

        /// <summary>
        /// The setter turns on ValidatesOnExceptions and NotifyOnValidationError on the Binding
        /// object passed in, so the caller's own instance is changed. Assigning the same binding
        /// again skips this step. Assigning null makes the display fall back to Binding.
        /// </summary>
        public virtual Binding DisplayElementBinding
        {
            get { return _displayElementBinding; }
            set
            {
                if (_displayElementBinding != value)
                {
                    _displayElementBinding = value;

                    if (_displayElementBinding != null)
                    {
                        _displayElementBinding.ValidatesOnExceptions = true;
                        _displayElementBinding.NotifyOnValidationError = true;
                    }
                }
            }
        }

        #endregion

        #region GenerateCellElement

        /// <summary>
        /// Builds the read-only cell: a transparent Border around a TextBlock whose alignment,
        /// margin, maximum height and binding come from the column and its OwningTable. OwningTable
        /// must be set before this runs, because MaxRowHeight is read without a null check.
        /// </summary>
        public Border CreateCellElement()
        {
            var cellElement = new Border();
            cellElement.Background = new SolidColorBrush(Colors.Transparent);

            var textBlock = new System.Windows.Controls.TextBlock();
            textBlock.FontFamily = new System.Windows.Media.FontFamily("sans-serif");
            textBlock.FontSize = 12;
            textBlock.Foreground = new SolidColorBrush(Colors.Black);
            textBlock.TextWrapping = _textWrapping;
            // TextAlignment is mapped to the TextBlock's HorizontalAlignment, which positions the
            // whole block inside the cell. Justify, and any value other than Right or Center,
            // falls back to Left.
            if (_textAlignment == TextAlignment.Right)
            {
                textBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            }
            else if (_textAlignment == TextAlignment.Center)
            {
                textBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            }
            else
            {
                textBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            }
            textBlock.VerticalAlignment = System.Windows.VerticalAlignment.Center;

            // Right-aligned text also gets a right margin of 4 so it stays off the cell edge;
            // other alignments leave the right margin at 0.
            Thickness padding = new Thickness();
            if (_textAlignment == TextAlignment.Right)
            {
                padding = new Thickness(4, 4, 4, 0);
            }
            else
            {
                padding = new Thickness(4, 4, 0, 0);
            }
            textBlock.Margin = padding;
            // Caps the text height at the table's row limit minus the vertical margin. For
            // example, with MaxRowHeight 60 and margins of top 4 and bottom 0, MaxHeight becomes
            // 56. A MaxRowHeight of 0 or less leaves the height unbounded.
            if (OwningTable.MaxRowHeight > 0)
            {
                textBlock.MaxHeight = OwningTable.MaxRowHeight - (padding.Top + padding.Bottom);
            }

            // DisplayElementBinding takes priority over Binding; with neither set, the TextBlock
            // stays empty.
            if (DisplayElementBinding != null)
            {
                textBlock.SetBinding(System.Windows.Controls.TextBlock.TextProperty, DisplayElementBinding);
            }
            else if (Binding != null)
            {
                textBlock.SetBinding(System.Windows.Controls.TextBlock.TextProperty, Binding);
            }
            cellElement.Child = textBlock;
            // A minimum height of 23 stops empty or short cells from shrinking below that size.
            cellElement.MinHeight = 23;

            return cellElement;
        }

        public override FrameworkElement GenerateElement(Cell cell, object dataItem)
        {
            var cellElement = CreateCellElement();
            cellElement.HorizontalAlignment = HorizontalAlignment.Stretch;
            cellElement.VerticalAlignment = VerticalAlignment.Stretch ;

            return cellElement;
        }

        #endregion

        #region GenerateEditingElement

        /// <summary>
        /// Creates a new editor for each edit. It wraps text the same way as the display, takes
        /// Enter as a line break, scrolls vertically when the text overflows, and selects all its
        /// text on first focus.
        /// </summary>
        public override FrameworkElement GenerateEditingElement(Cell cell, object dataItem)
        {
            XTextBox txt = new XTextBox();
            txt.FontFamily = new System.Windows.Media.FontFamily("sans-serif");
            txt.FontSize = 12;
            txt.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            txt.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            txt.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            txt.TextWrapping = _textWrapping;
            txt.AcceptsReturn = true;
            txt.Margin = new Thickness(1);
            // A MaxLength of zero or less, including the default -1, leaves the text box's own
            // length limit unchanged.
            if (MaxLength > 0)
            {
                txt.MaxLength = MaxLength;
            }
            // The handler detaches itself after its first run; see txt_GotFocus.
            txt.GotFocus += txt_GotFocus;

            //bind data
            if (Binding != null)
            {
                //this was added because if we create a formerly readonly textbox and databind to element it generates an error
                //Databinding cannot update source value because it is readonly
                Binding dbinding = Util.CloneBinding(Binding);
                // Validation is switched off on the binding returned by Util.CloneBinding, so
                // exceptions raised while the source is being updated are not reported as
                // validation errors on this editor.
                dbinding.ValidatesOnDataErrors = false;
                dbinding.ValidatesOnExceptions = false;

                // Without a Binding, the editor starts empty and CommitEditingElementBindings
                // finds no binding expression, so nothing is written back.
                txt.SetBinding(System.Windows.Controls.TextBox.TextProperty, dbinding);
            }
 
            return txt;
        }
        #endregion
        #region Filters
        /// <summary>
        /// Lazily creates one XTextBox and hands back the same instance on every later call.
        /// </summary>
        public override FrameworkElement GetFilterControl()
        {
            if (this.FilterControl == null)
            {
                this.FilterControl = new XTextBox();
            }
            return FilterControl;
        }

        /// <summary>
        /// Uses the same positional choice as TemplateColumn: index 6 of the eight Text conditions
        /// is Contains, and index 0 of the comparison list is Equals.
        /// </summary>
        public override FilterConditionItem GetDefaultFilterCondition()
        {
            var items = GetFilterConditionItems();
            if (items == null)
            {
                return null;
            }
            if (items.Count == 0)
            {
                return null;
            }
            if (FilterFieldType == FilterFieldType.Text)
            {
                return items[6];//Contains
            }

            return items[0];//equals
        }

        /// <summary>
        /// Builds the same lists as TemplateColumn and caches them in FilterConditionsCollection in
        /// the same way. The index 6 used by GetDefaultFilterCondition depends on the order of the
        /// Text entries here.
        /// </summary>
        public override ObservableCollection<FilterConditionItem> GetFilterConditionItems()
        {
            if (FilterConditionsCollection == null)
            {
                var conditionItemCollection = new ObservableCollection<FilterConditionItem>();

                FilterConditionItem conditionItem = null;

                if (FilterFieldType == FilterFieldType.Text)
                {
                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/Equals.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddEquals.png";
                    conditionItem.Condition = "Equals";
                    conditionItem.FilterConditionType = FilterConditionType.Equals;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/DoesNotEqual.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddDoesNotEqual.png";
                    conditionItem.Condition = "Does Not Equal";
                    conditionItem.FilterConditionType = FilterConditionType.DoesNotEqual;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/StartsWith.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddStartsWith.png";
                    conditionItem.Condition = "Starts With";
                    conditionItem.FilterConditionType = FilterConditionType.StartsWith;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/DoesNotStartWith.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddDoesNotStartWith.png";
                    conditionItem.Condition = "Does Not Start With";
                    conditionItem.FilterConditionType = FilterConditionType.DoesNotStartWith;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/EndsWith.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddEndsWith.png";
                    conditionItem.Condition = "Ends With";
                    conditionItem.FilterConditionType = FilterConditionType.EndsWith;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/DoesNotEndWith.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddDoesNotEndWith.png";
                    conditionItem.Condition = "Does Not End With";
                    conditionItem.FilterConditionType = FilterConditionType.DoesNotEndWith;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/Contains.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddContains.png";
                    conditionItem.Condition = "Contains";
                    conditionItem.FilterConditionType = FilterConditionType.Contains;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/DoesNotContain.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddDoesNotContain.png";
                    conditionItem.Condition = "Does Not Contain";
                    conditionItem.FilterConditionType = FilterConditionType.DoesNotContain;
                    conditionItemCollection.Add(conditionItem);
                }
                else
                {
                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/Equals.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddEquals.png";
                    conditionItem.Condition = "Equals";
                    conditionItem.FilterConditionType = FilterConditionType.Equals;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/DoesNotEqual.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddDoesNotEqual.png";
                    conditionItem.Condition = "Does Not Equal";
                    conditionItem.FilterConditionType = FilterConditionType.DoesNotEqual;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/LessThan.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddLessThan.png";
                    conditionItem.Condition = "Less Than";
                    conditionItem.FilterConditionType = FilterConditionType.LessThan;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/LessThanOrEquals.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddLessThanOrEquals.png";
                    conditionItem.Condition = "Less Than Or Equals";
                    conditionItem.FilterConditionType = FilterConditionType.LessThanOrEquals;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/GreaterThan.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddGreaterThan.png";
                    conditionItem.Condition = "Greater Than";
                    conditionItem.FilterConditionType = FilterConditionType.GreaterThan;
                    conditionItemCollection.Add(conditionItem);

                    conditionItem = new FilterConditionItem();
                    conditionItem.ImagePath = "/Integration.Controls;component/Images/GreaterThanOrEquals.png";
                    conditionItem.ImagePath2 = "/Integration.Controls;component/Images/ddGreaterThanOrEquals.png";
                    conditionItem.Condition = "Greater Than Or Equals";
                    conditionItem.FilterConditionType = FilterConditionType.GreaterThanOrEquals;
                    conditionItemCollection.Add(conditionItem);
                }

                FilterConditionsCollection = conditionItemCollection;
            }

            return this.FilterConditionsCollection;
        }
        #endregion

        #region Update&Validate

        /// <summary>
        /// Selects all the text the first time the editor receives focus, then unhooks itself.
        /// Later focus changes, such as clicking back into the box, therefore keep the caret where
        /// the user places it.
        /// </summary>
        private void txt_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.TextBox).GotFocus -= txt_GotFocus;

            System.Windows.Controls.TextBox txt = sender as System.Windows.Controls.TextBox;
            if (txt != null)
            {
                txt.SelectAll();
            }
        }

        /// <summary>
        /// Returns the editor's text at the start of editing, or null when the element is not a
        /// TextBox.
        /// </summary>
        public override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            System.Windows.Controls.TextBox t = editingElement as System.Windows.Controls.TextBox;
            if (t == null)
            {
                return null;
            }

            return t.Text;
        }

        /// <summary>
        /// Writes the editor's text to the source only for a cell that is not read-only and whose
        /// text binding is TwoWay, then records that text in cell.NewValue. A OneWay binding, or no
        /// binding at all, leaves both the source and NewValue unchanged.
        /// </summary>
        public override void CommitEditingElementBindings(Cell cell)
        {
            //dont do this if readonly
            if (cell.IsReadOnly)
                return;

            // The binding expression read below is the one attached to TextProperty in
            // GenerateEditingElement.
            System.Windows.Controls.TextBox t = cell.Content as System.Windows.Controls.TextBox;

            //update the binding source property
            System.Windows.Data.BindingExpression be = t.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);

            if (be != null)
            {
                // UpdateSource pushes the value explicitly, so the source receives it at commit
                // time whatever the binding's UpdateSourceTrigger is.
                if (be.ParentBinding.Mode == BindingMode.TwoWay)
                {
                    be.UpdateSource();
                    cell.NewValue = t.Text;
                }
            }
        }

        /// <summary>
        /// Moves keyboard focus into the cell's content when it has any, and otherwise to the cell
        /// itself.
        /// </summary>
        public override void FocusEditingElement(Cell cell)
        {
            if (cell.Content != null)
            {
                if (cell.Content is System.Windows.Controls.TextBox)
                {
                    (cell.Content as System.Windows.Controls.TextBox).Focus();
                }
                else
                {
                    (cell.Content as FrameworkElement).Focus();
                }
            }
            else
            {
                cell.Focus();
            }
        }

        /// <summary>
        /// This column rejects no value at this level; every value is accepted.
        /// </summary>
        public override bool IsValidValue(Cell cell)
        {
            return true;
        }

        #endregion

    }
}
