using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Xml.Serialization;

namespace Integration.Controls
{
    /// <summary>
    /// CheckBoxColumn is a column for binary or three values states.
    /// Use can only set it to true or false; null represents an ambiguous state.
    /// </summary>
    public class CheckBoxColumn : Column
    {
        /// <summary>
        /// Override point for subclasses that need a derived check box type in their cells.
        /// </summary>
        protected virtual XCheckBox GetCheckBox()
        {
            return new XCheckBox();
        }

        /// <summary>
        /// Custom Drawing for CheckBoxColumn CellElement
        /// </summary>
        public Border CreateCellElement(Cell cell)
        {
            // The transparent background lets the whole cell area receive mouse input, not only
            // the check box itself.
            Border aBorder = new Border() { Background = new SolidColorBrush(Colors.Transparent) };

            XCheckBox aCheckBox = GetCheckBox();
            aCheckBox.FontFamily = new FontFamily("Arial");
            aCheckBox.FontSize = 11;
            aCheckBox.Foreground = new SolidColorBrush(Colors.Black);
            aCheckBox.Margin = new Thickness(0, 00, 0, 0);
            aCheckBox.Padding = new Thickness(0);

            

            // Centering is set only when a binding exists, so an unbound check box keeps its
            // default alignment.
            if (Binding != null)
            {
                aCheckBox.SetBinding(CheckBox.IsCheckedProperty, Binding);
                aCheckBox.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                aCheckBox.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            }

            if (IsCellReadOnly != null)
            {
                aCheckBox.SetBinding(XCheckBox.IsReadOnlyProperty, IsCellReadOnly);
                aCheckBox.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                aCheckBox.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            }

            aBorder.Child = aCheckBox;


            // MinHeight 23 keeps rows of check boxes from collapsing below the height of text
            // cells.
            aBorder.MinHeight = 23;

            return aBorder;

        }

        /// <summary>
        /// Indicates whether this column has a default editing element template.
        /// </summary>
        public override bool HasEditingElement
        {
            // With no editing element, CellsPresenter edits the current check box cell in place
            // through FocusElement.
            get { return false; }
        }

        /// <summary>
        /// Called to generate cell content.
        /// </summary>
        /// <returns>The generated element.</returns>
        /// <remarks>
        /// Must be overridden for each concrete column type implementation.
        /// </remarks>
        /// <param name="cell">Cell that will hold the content.</param>
        /// <param name="dataItem">Data item represented by the cell.</param>
        public override System.Windows.FrameworkElement GenerateElement(Cell cell, object dataItem)
        {
            Border aBorder = CreateCellElement(cell);

            aBorder.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            aBorder.VerticalAlignment = System.Windows.VerticalAlignment.Center;


            return aBorder;
        }

        /// <summary>
        /// Create the element to use for editing in a table cell when this column is the current column.
        /// </summary>
        /// <param name="cell">Table cell where the element is generated.</param>
        /// <param name="dataItem">Data item represented by the row that is being edited.</param>
        /// <returns>
        /// When overridden, returns The element that is generated for the cell that is being edited.
        /// </returns>
        public override System.Windows.FrameworkElement GenerateEditingElement(Cell cell, object dataItem)
        {
            // Returning null makes CellsPresenter fall back to GenerateElement for the current
            // cell.
            return null;
        }

        /// <summary>
        /// This column has no filter control.
        /// </summary>
        public override FrameworkElement GetFilterControl()
        {
            return null;
        }

        /// <summary>
        /// Returns the first item of the condition list, which is "Both" (Any) when the list was
        /// built by this class. Returns null when the list is null or empty.
        /// </summary>
        public override FilterConditionItem GetDefaultFilterCondition()
        {
            ObservableCollection<FilterConditionItem> aCollection = GetFilterConditionItems();
            if (aCollection == null)
                return null;
            if (aCollection.Count == 0)
                return null;
            return aCollection[0];
        }

        /// <summary>
        /// Default Conditions for filtering
        /// </summary>
        /// <returns></returns>
        public override ObservableCollection<FilterConditionItem> GetFilterConditionItems()
        {
            // The conditions are built once and cached in FilterConditionsCollection. Later calls
            // return the same collection, including any changes made to it.
            if (FilterConditionsCollection == null)
            {
                ObservableCollection<FilterConditionItem> aCollection = new ObservableCollection<FilterConditionItem>();
                FilterConditionItem aFilterConditionItem = null;

                //Both
                aFilterConditionItem = new FilterConditionItem();
                aFilterConditionItem.ImagePath = @"/Integration.Controls;component/Images/Both.png";
                aFilterConditionItem.ImagePath2 = @"/Integration.Controls;component/Images/ddBoth.png";
                aFilterConditionItem.Condition = "Both";
                aFilterConditionItem.FilterConditionType = FilterConditionType.Any;
                aCollection.Add(aFilterConditionItem);
                //Selected
                aFilterConditionItem = new FilterConditionItem();
                aFilterConditionItem.ImagePath = @"/Integration.Controls;component/Images/Selected.png";
                aFilterConditionItem.ImagePath2 = @"/Integration.Controls;component/Images/ddSelected.png";
                aFilterConditionItem.Condition = "Checked";
                aFilterConditionItem.FilterConditionType = FilterConditionType.Checked;
                aCollection.Add(aFilterConditionItem);
                //Not Selected
                aFilterConditionItem = new FilterConditionItem();
                aFilterConditionItem.ImagePath = @"/Integration.Controls;component/Images/NotSelected.png";
                aFilterConditionItem.ImagePath2 = @"/Integration.Controls;component/Images/ddNotSelected.png";
                aFilterConditionItem.Condition = "Not Checked";
                aFilterConditionItem.FilterConditionType = FilterConditionType.Unchecked;
                aCollection.Add(aFilterConditionItem);

                FilterConditionsCollection = aCollection;
            }
            return FilterConditionsCollection;
        }


        /// <summary>
        /// Called before Editing to get all the values we may be changing in the future on the cell
        /// </summary>
        public override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            // Returns the check box's IsChecked value as it is before editing, which may be null.
            // It returns null when the element is not a Border holding a CheckBox.
            CheckBox aCheckBox = null;
            Border aBorder = editingElement as Border;
            if (aBorder != null)
            {
                aCheckBox = aBorder.Child as CheckBox;
            }

            if (aCheckBox != null)
            {
                return aCheckBox.IsChecked;  // No this is not  the same as the DataContext
            }

            return null;
        }

        /// <summary>
        /// The check box binding updates its source directly, so there is nothing to commit.
        /// </summary>
        public override void CommitEditingElementBindings(Cell cell)
        {
        }


        

        /// <summary>
        /// Called to set focus to a cell's element or its child focusable element.
        /// </summary>
        /// <param name="cell">The table cell hosting the content.</param>
        public override void FocusElement(Cell cell)
        {
            // if this cell has an element associated with it
            if (cell.Content != null)
            {
                CheckBox aCheckBox = null;
                Border aBorder = cell.Content as Border;
                if (aBorder != null)
                {
                    aCheckBox = aBorder.Child as CheckBox;
                }

                if (aCheckBox != null)
                {
                    // Focuses the inner check box so the keyboard toggles it. Otherwise it focuses
                    // the content or the cell itself.
                    aCheckBox.Focus();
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
    }
}
