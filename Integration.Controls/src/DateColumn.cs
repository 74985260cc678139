/*
 * A column for date values: cells show the value as text through the column's Binding, and editing
 * uses an ExtendedDP date picker bound to a copy of that binding with validation turned off.
 * ShowForever is passed to both the editing picker and the filter picker. Filtering offers six
 * date conditions with On as the default. CommitEditingElementBindings pushes the picker's date to
 * the source itself and records it in the cell's NewValue.
 */
#region using clause
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
#endregion

namespace Integration.Controls
{
    public class DateColumn : Column
    {
        private bool _showForever;
        /// <summary>
        /// Copied into each ExtendedDP when it is created, so a later change does not reach a
        /// filter control that has already been built.
        /// </summary>
        public bool ShowForever
        {
            get
            {
                return _showForever;
            }
            set
            {
                _showForever = value;
            }
        }

        public Border CreateCellElement()
        {
            Border b = new Border();
            b.Background = new SolidColorBrush(Colors.Transparent);
            TextBlock t = new TextBlock();

            t.FontFamily = new FontFamily("sans-serif");
            t.FontSize = 12;
            t.Foreground = new SolidColorBrush(Colors.Black);
            t.TextWrapping = TextWrapping.Wrap;
            t.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            t.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            t.Margin = new Thickness(4, 2, 0, 0);
            // The column's own Binding instance is applied here, unlike the editor, which gets a
            // clone; with no Binding the text stays empty.
            if (Binding != null)
            {
                t.SetBinding(TextBlock.TextProperty, Binding);
            }
            b.Child = t;
            b.MinHeight = 23;
            return b;
        }

        public override FrameworkElement GenerateElement(Cell cell, object dataItem)
        {
            Border b = CreateCellElement();
            b.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            b.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            return b;
        }

        public override FrameworkElement GenerateEditingElement(Cell cell, object dataItem)
        {
            ExtendedDP dp = new ExtendedDP();
            dp.FontFamily = new FontFamily("sans-serif");
            dp.FontSize = 12;
            dp.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            dp.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            dp.ShowForever = ShowForever;
            dp.Margin = new Thickness(1);
            if (Binding != null)
            {
                // Cloned so that turning validation off for the editor leaves the column's
                // Binding, which the display cells use, unchanged.
                Binding b = Util.CloneBinding(Binding);
                b.ValidatesOnDataErrors = false;
                b.ValidatesOnExceptions = false;
                dp.SetBinding(ExtendedDP.SelectedDateProperty, b);
            }
            return dp;
        }

        public override FrameworkElement GetFilterControl()
        {
            // Created on the first request and reused afterwards.
            if (FilterControl == null)
            {
                FilterControl = new ExtendedDP { ShowForever = this.ShowForever };
            }
            return FilterControl;
        }

        /// <summary>
        /// Same rule as the base: the first entry, here On, or null for a null or empty list.
        /// </summary>
        public override FilterConditionItem GetDefaultFilterCondition()
        {
            ObservableCollection<FilterConditionItem> coll = GetFilterConditionItems();
            if (coll == null)
            {
                return null;
            }

            if (coll.Count == 0)
            {
                return null;
            }

            return coll[0];
        }

        public override ObservableCollection<FilterConditionItem> GetFilterConditionItems()
        {
            // Cached in the shared field like the base list, with six conditions in this order:
            // On, Before, After, Today, On Or Before, On Or After. Before and After map to
            // LessThan and GreaterThan.
            if (FilterConditionsCollection == null)
            {
                ObservableCollection<FilterConditionItem> coll = new ObservableCollection<FilterConditionItem>();

                FilterConditionItem item = null;

                item = new FilterConditionItem();
                item.ImagePath = "/Integration.Controls;component/Images/Equals.png";
                item.ImagePath2 = "/Integration.Controls;component/Images/ddEquals.png";
                item.Condition = "On";
                item.FilterConditionType = FilterConditionType.Equals;
                coll.Add(item);

                item = new FilterConditionItem();
                item.ImagePath = "/Integration.Controls;component/Images/LessThan.png";
                item.ImagePath2 = "/Integration.Controls;component/Images/ddLessThan.png";
                item.Condition = "Before";
                item.FilterConditionType = FilterConditionType.LessThan;
                coll.Add(item);

                item = new FilterConditionItem();
                item.ImagePath = "/Integration.Controls;component/Images/GreaterThan.png";
                item.ImagePath2 = "/Integration.Controls;component/Images/ddGreaterThan.png";
                item.Condition = "After";
                item.FilterConditionType = FilterConditionType.GreaterThan;
                coll.Add(item);

                item = new FilterConditionItem();
                item.ImagePath = "/Integration.Controls;component/Images/Today.png";
                item.ImagePath2 = "/Integration.Controls;component/Images/ddToday.png";
                item.Condition = "Today";
                item.FilterConditionType = FilterConditionType.Today;
                coll.Add(item);

                item = new FilterConditionItem();
                item.ImagePath = "/Integration.Controls;component/Images/LessThanOrEquals.png";
                item.ImagePath2 = "/Integration.Controls;component/Images/ddLessThanOrEquals.png";
                item.Condition = "On Or Before";
                item.FilterConditionType = FilterConditionType.LessThanOrEquals;
                coll.Add(item);

                item = new FilterConditionItem();
                item.ImagePath = "/Integration.Controls;component/Images/GreaterThanOrEquals.png";
                item.ImagePath2 = "/Integration.Controls;component/Images/ddGreaterThanOrEquals.png";
                item.Condition = "On Or After";
                item.FilterConditionType = FilterConditionType.GreaterThanOrEquals;
                coll.Add(item);

                FilterConditionsCollection = coll;
            }
            return FilterConditionsCollection;
        }


        /// <summary>
        /// Returns the picker's SelectedDate, which may be null, or an empty string when the editor
        /// is not an ExtendedDP.
        /// </summary>
        public override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            ExtendedDP dp = editingElement as ExtendedDP;

            if (dp != null)
            {
                return dp.SelectedDate;
            }

            return String.Empty;
        }

        public override void CommitEditingElementBindings(Cell cell)
        {
            // Read-only cells never write back.
            if (cell.IsReadOnly)
            {
                return;
            }
            ExtendedDP dp = cell.Content as ExtendedDP;

            if (dp != null)
            {
                // Commit runs before UpdateSource and before SelectedDate is copied into NewValue,
                // so both use the picker's state after Commit.
                dp.Commit();
            }

            BindingExpression be = dp != null ? dp.GetBindingExpression(ExtendedDP.SelectedDateProperty) : null;
            if (be != null)
            {
                // Only a binding whose Mode is set to TwoWay is pushed. A binding left at
                // BindingMode.Default is not updated here, even if the property would bind two-way
                // by default, and NewValue then stays unchanged.
                if (be.ParentBinding.Mode == BindingMode.TwoWay)
                {
                    be.UpdateSource();
                    cell.NewValue = dp.SelectedDate;
                }
            }
        }

        public override void FocusEditingElement(Cell cell)
        {
            // For a date picker, all of its text box text is selected and the text box is focused,
            // so typing replaces the date. Other content is focused directly, and with no content
            // the cell itself gets focus.
            if (cell.Content != null)
            {
                if (cell.Content is ExtendedDP)
                {
                    (cell.Content as ExtendedDP).dpTextBox.SelectAll();
                    (cell.Content as ExtendedDP).dpTextBox.Focus();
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
