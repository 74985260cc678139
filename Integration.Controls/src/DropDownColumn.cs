namespace Integration.Controls
{
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;

    /// <summary>
    /// A column that displays content using a drop-down list bound to a collection where the SelectedValue
    /// of the drop-down list is bound to a property on the data item.
    /// </summary>
    public class DropDownColumn : Column
    {
        private Binding _itemsSource;
        private bool _useTextBoxFilterControl;
        private bool _showTextBoxFilterOptions;

        #region Properties

        /// <summary>
        /// Gets or sets the binding used to populate the combo box items.
        /// </summary>
        /// <value>The combo items source binding.</value>
        public virtual Binding ItemsSource
        {
            get
            {
                return _itemsSource;
            }

            set
            {
                if (_itemsSource != value)
                {
                    _itemsSource = value;

                    if (_itemsSource != null)
                    {
                        // These flags are set only when a binding is assigned; setting the
                        // property to the binding it already holds does nothing.
                        _itemsSource.ValidatesOnExceptions = true;
                        _itemsSource.NotifyOnValidationError = true;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a boolean value indicating whether to use the textbox control for the filter portion of the DataDecorator.
        /// </summary>
        public bool UseTextBoxFilterControl
        {
            get 
            {
                return _useTextBoxFilterControl;
            }

            set
            {
                _useTextBoxFilterControl = value;
            }
        }

        /// <summary>
        /// Gets or sets a boolean value indicating whether to show the textbox filter options.
        /// </summary>
        public bool ShowTextBoxFilterOptions
        {
            get
            {
                return _showTextBoxFilterOptions;
            }

            set
            {
                _showTextBoxFilterOptions = value;
            }
        }

        #endregion

        #region Column Overrides

        /// <summary>
        /// Creates the cell element.
        /// </summary>
        /// <returns></returns>
        public Border CreateCellElement()
        {
            // A transparent background, rather than none, lets the whole cell area receive mouse
            // hits and not only the text.
            Border bd = new Border() { Background = new SolidColorBrush(Colors.Transparent) };

            TextBlock tb = new TextBlock();
            tb.FontFamily = new FontFamily("sans-serif");
            tb.FontSize = 12;
            tb.Foreground = new SolidColorBrush(Colors.Black);
            tb.TextWrapping = TextWrapping.NoWrap;
            tb.HorizontalAlignment = HorizontalAlignment.Left;
            tb.VerticalAlignment = VerticalAlignment.Center;
            tb.Margin = new Thickness(4, 2, 0, 0);
            if (Binding != null)
            {
                tb.SetBinding(TextBlock.TextProperty, Binding);
            }

            bd.Child = tb;
            // A minimum height of 23 keeps empty rows as tall as filled ones.
            bd.MinHeight = 23;

            return bd;
        }

        /// <summary>
        /// Generates the element displayed for cells within data rows.
        /// </summary>
        /// <param name="cell">The cell to generate the element for.</param>
        /// <param name="dataItem">The data item associated with the cell.</param>
        /// <returns>The generated element.</returns>
        public override FrameworkElement GenerateElement(Cell cell, object dataItem)
        {
            // Display cells show plain text; the drop-down exists only while a cell is being
            // edited.
            Border bd = CreateCellElement();
            bd.HorizontalAlignment = HorizontalAlignment.Stretch;
            bd.VerticalAlignment = VerticalAlignment.Stretch;
            return bd;
        }

        /// <summary>
        /// Generates the element used to edit the cell content.
        /// </summary>
        /// <param name="cell">The cell to generate the element for.</param>
        /// <param name="dataItem">The data item associated with the cell.</param>
        /// <returns>The generated element.</returns>
        public override FrameworkElement GenerateEditingElement(Cell cell, object dataItem)
        {
            // Builds a fresh editor on every call, so no drop-down state carries over from one
            // edit session or row to the next.
            ExtendedDDL ddl = new ExtendedDDL();
            ddl.FontFamily = new FontFamily("sans-serif");
            ddl.FontSize = 12;
            ddl.HorizontalAlignment = HorizontalAlignment.Stretch;
            ddl.VerticalAlignment = VerticalAlignment.Stretch;
            ddl.Margin = new Thickness(1);

            // With no value binding the editor is returned empty: it gets no items and its
            // selection is not tied to any property.
            if (Binding == null)
            {
                return ddl;
            }

            // Set up a binding between the drop-down list's ItemsSource and the collection
            if (this.ItemsSource != null)
            {
                // The items binding is cloned so each editor gets its own binding object and the
                // column's shared ItemsSource is not attached to a single control.
                Binding ddlBinding = Util.CloneBinding(this.ItemsSource);
                // Validation is turned off on both clones, so the editor itself raises no
                // validation errors even though the ItemsSource setter turns exception validation
                // on for the column's own binding.
                ddlBinding.ValidatesOnDataErrors = false;
                ddlBinding.ValidatesOnExceptions = false;
                ddl.SetBinding(ExtendedDDL.ItemsSourceProperty, ddlBinding);
            }

            // Set up a binding between the selected value in the drop-down list and a property on the object
            if (Binding != null)
            {
                // The check below is always true here, because the method has already returned
                // when Binding is null.
                Binding propertyBinding = Util.CloneBinding(Binding);
                propertyBinding.ValidatesOnDataErrors = false;
                propertyBinding.ValidatesOnExceptions = false;
                ddl.SetBinding(ExtendedDDL.SelectedValueProperty, propertyBinding);
            }

            return ddl;
        }

        /// <summary>
        /// Returns the control to use in the cell in the filter DataRow of the DataGrid.  This
        /// method will only be called one time for each column in the DataGrid.
        /// </summary>
        /// <returns></returns>
        public override FrameworkElement GetFilterControl()
        {
            // The filter control is created once and cached, so toggling UseTextBoxFilterControl
            // after the first call has no effect on the control returned.
            if (this.FilterControl == null)
            {
                if (this.UseTextBoxFilterControl)
                {
                    this.FilterControl = new XTextBox();
                }
                else
                {
                    this.FilterControl = new ExtendedDDL();
                }
            }

            return this.FilterControl;
        }

        /// <summary>
        /// Gets a value indicating the first available condition that can be used as defaults.
        /// </summary>
        /// <returns></returns>
        public override FilterConditionItem GetDefaultFilterCondition()
        {
            // Equals is always added first in both branches, so with the built-in lists it is the
            // default condition.
            ObservableCollection<FilterConditionItem> filterConditions = this.GetFilterConditionItems();
            if (filterConditions == null)
            {
                return null;
            }

            // An empty list yields no default instead of throwing on the index below.
            if (filterConditions.Count == 0)
            {
                return null;
            }

            return filterConditions[0];
        }

        /// <summary>
        /// Gets a list of conditions that can be applied when filtering for a column.
        /// </summary>
        /// <returns></returns>
        public override ObservableCollection<FilterConditionItem> GetFilterConditionItems()
        {
            if (this.FilterConditionsCollection == null)
            {
                ObservableCollection<FilterConditionItem> filterConditionsCollection = new ObservableCollection<FilterConditionItem>();

                FilterConditionItem item = null;

                // The list is built once and cached, so ShowTextBoxFilterOptions must be set
                // before the first call; changing it later does not rebuild the list.
                if (this.ShowTextBoxFilterOptions)
                {
                    item = new FilterConditionItem();
                    item.ImagePath = "/Integration.Controls;component/Images/Equals.png";
                    item.ImagePath2 = "/Integration.Controls;component/Images/ddEquals.png";
                    item.Condition = "Equals";
                    item.FilterConditionType = FilterConditionType.Equals;
                    filterConditionsCollection.Add(item);

                    item = new FilterConditionItem();
                    item.ImagePath = "/Integration.Controls;component/Images/DoesNotEqual.png";
                    item.ImagePath2 = "/Integration.Controls;component/Images/ddDoesNotEqual.png";
                    item.Condition = "Does Not Equal";
                    item.FilterConditionType = FilterConditionType.DoesNotEqual;
                    filterConditionsCollection.Add(item);

                    item = new FilterConditionItem();
                    item.ImagePath = "/Integration.Controls;component/Images/StartsWith.png";
                    item.ImagePath2 = "/Integration.Controls;component/Images/ddStartsWith.png";
                    item.Condition = "Starts With";
                    item.FilterConditionType = FilterConditionType.StartsWith;
                    filterConditionsCollection.Add(item);

                    item = new FilterConditionItem();
                    item.ImagePath = "/Integration.Controls;component/Images/DoesNotStartWith.png";
                    item.ImagePath2 = "/Integration.Controls;component/Images/ddDoesNotStartWith.png";
                    item.Condition = "Does Not Start With";
                    item.FilterConditionType = FilterConditionType.DoesNotStartWith;
                    filterConditionsCollection.Add(item);

                    item = new FilterConditionItem();
                    item.ImagePath = "/Integration.Controls;component/Images/EndsWith.png";
                    item.ImagePath2 = "/Integration.Controls;component/Images/ddEndsWith.png";
                    item.Condition = "Ends With";
                    item.FilterConditionType = FilterConditionType.EndsWith;
                    filterConditionsCollection.Add(item);

                    item = new FilterConditionItem();
                    item.ImagePath = "/Integration.Controls;component/Images/DoesNotEndWith.png";
                    item.ImagePath2 = "/Integration.Controls;component/Images/ddDoesNotEndWith.png";
                    item.Condition = "Does Not End With";
                    item.FilterConditionType = FilterConditionType.DoesNotEndWith;
                    filterConditionsCollection.Add(item);

                    item = new FilterConditionItem();
                    item.ImagePath = "/Integration.Controls;component/Images/Contains.png";
                    item.ImagePath2 = "/Integration.Controls;component/Images/ddContains.png";
                    item.Condition = "Contains";
                    item.FilterConditionType = FilterConditionType.Contains;
                    filterConditionsCollection.Add(item);

                    item = new FilterConditionItem();
                    item.ImagePath = "/Integration.Controls;component/Images/DoesNotContain.png";
                    item.ImagePath2 = "/Integration.Controls;component/Images/ddDoesNotContain.png";
                    item.Condition = "Does Not Contain";
                    item.FilterConditionType = FilterConditionType.DoesNotContain;
                    filterConditionsCollection.Add(item);
                }
                else
                {
                    // The drop-down filter offers only equality tests, because a picked value is
                    // compared whole and never matched as text.
                    item = new FilterConditionItem();
                    item.ImagePath = "/Integration.Controls;component/Images/Equals.png";
                    item.ImagePath2 = "/Integration.Controls;component/Images/ddEquals.png";
                    item.Condition = "Equals";
                    item.FilterConditionType = FilterConditionType.Equals;
                    filterConditionsCollection.Add(item);

                    item = new FilterConditionItem();
                    item.ImagePath = "/Integration.Controls;component/Images/DoesNotEqual.png";
                    item.ImagePath2 = "/Integration.Controls;component/Images/ddDoesNotEqual.png";
                    item.Condition = "Does Not Equal";
                    item.FilterConditionType = FilterConditionType.DoesNotEqual;
                    filterConditionsCollection.Add(item);
                }

                this.FilterConditionsCollection = filterConditionsCollection;
            }

            return this.FilterConditionsCollection;
        }

        /// <summary>
        /// Prepares the cell for editing by extracting the value from the content of the cell and placing it on
        /// the cell.  For example, the DropDownColumn will look at the drop-down list control and extract its 
        /// SelectedValue property.  This value is then placed on the cell to use in the cell editing process.
        /// </summary>
        /// <param name="editingElement">The element being used to edit a cell.</param>
        /// <param name="editingEventArgs"></param>
        /// <returns></returns>
        public override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            // Any editor that is not an ExtendedDDL yields null as the starting value.
            ExtendedDDL editor_ddl = editingElement as ExtendedDDL;
            if (editor_ddl == null)
            {
                return null;
            }

            return editor_ddl.SelectedValue;
        }

        /// <summary>
        /// Ensures that any binding associated with the editing element is committed to the underlying
        /// object.
        /// </summary>
        /// <param name="cell">The cell whose editing element needs to be comitted.</param>
        public override void CommitEditingElementBindings(Cell cell)
        {
            // Read-only cells are never written back, even when their content is a drop-down.
            if (cell.IsReadOnly)
            {
                return;
            }

            ExtendedDDL ddl = cell.Content as ExtendedDDL;

            // Force the binding on the drop-down list to update its source;
            if (ddl == null)
            {
                return;
            }

            // The drop-down commits its own pending input first, so that SelectedValue is current
            // before the binding pushes it to the source.
            ddl.Commit();

            // Only a two-way binding writes the selected value back, so OneWay or OneTime bindings
            // leave the data item and cell.NewValue untouched.
            BindingExpression bindingExpr = ddl.GetBindingExpression(ExtendedDDL.SelectedValueProperty);
            if (bindingExpr != null && bindingExpr.ParentBinding.Mode == BindingMode.TwoWay)
            {
                bindingExpr.UpdateSource();
                // NewValue is the SelectedValue written to the source, not the displayed text;
                // the two can differ when display and value members differ.
                cell.NewValue = ddl.SelectedValue;
            }
        }

        /// <summary>
        /// Focuses the editing element
        /// </summary>
        /// <param name="cell"></param>
        public override void FocusEditingElement(Cell cell)
        {
            if (cell.Content != null)
            {
                // The editor's text is selected before focus is given, so typing at once replaces
                // the current value.
                if (cell.Content is ExtendedDDL)
                {
                    ((ExtendedDDL)cell.Content).ddlTextBox.SelectAll();
                    ((ExtendedDDL)cell.Content).ddlTextBox.Focus();
                }
                else
                {
                    (cell.Content as FrameworkElement).Focus();
                }
            }
            else
            {
                // With no content the cell itself takes focus, so keyboard input still goes to the
                // grid.
                cell.Focus();
            }
        }
        #endregion
    }
}
