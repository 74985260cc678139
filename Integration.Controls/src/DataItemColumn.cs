/*
 * A column for rows that each describe one property: a row's DataContext is a PropertyDefinition,
 * and the cell shows or edits that property's value on the single DataItem held by the column.
 * GenerateElement wraps CreateCellElement in a stretching Border and prefers the definition's
 * CellTemplate over a one-way TextBlock bound to PropertyName. GenerateEditingElement prefers
 * CellEditingTemplate, returns null when only a CellTemplate exists, and otherwise returns a
 * multi-line TextBox bound two-way.
 */
#region using clause

using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;

#endregion

namespace Integration.Controls
{
    public class DataItemColumn : Column
    {
        public IDataItem DataItem;

        /// <summary>
        /// With neither a template nor a PropertyName, the Border stays empty; its transparent
        /// background still lets it receive mouse input.
        /// </summary>
        public Border CreateCellElement(Cell cell, PropertyDefinition pd)
        {
            Border b = new Border();
            b.Background = new SolidColorBrush(Colors.Transparent);
            if (pd.CellTemplate != null)
            {
                b.Child = (pd.CellTemplate.LoadContent() as FrameworkElement);
            }
            else if (!String.IsNullOrEmpty(pd.PropertyName))
            {
                TextBlock t = new TextBlock();

                t.FontFamily = new FontFamily("Arial");
                t.FontSize = 11;
                t.Foreground = new SolidColorBrush(Colors.Black);
                t.TextWrapping = TextWrapping.Wrap;
                t.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                t.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                t.Margin = new Thickness(4, 4, 0, 0);
                Binding textBinding = null;
                textBinding = new Binding(pd.PropertyName);
                textBinding.Mode = BindingMode.OneWay;
                t.SetBinding(TextBlock.TextProperty, textBinding);
                // Setting DataContext to DataItem makes the text follow the column's DataItem
                // rather than the row's data context.
                t.DataContext = DataItem;
                b.Child = t;
            }
            b.MinHeight = 23;
            return b;
        }

        public override FrameworkElement GenerateElement(Cell cell, object rowdatacontext)
        {
            PropertyDefinition pd = cell.Row.DataContext as PropertyDefinition;
            Border b = CreateCellElement(cell, pd);
            b.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            b.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            return b;
        }

        public override FrameworkElement GenerateEditingElement(Cell cell, object dataItem)
        {
            PropertyDefinition pd = cell.Row.DataContext as PropertyDefinition;

            if (pd.CellEditingTemplate != null)
            {
                return pd.CellEditingTemplate.LoadContent() as FrameworkElement;
            }
            else if (pd.CellTemplate != null)
            {
                return null;
            }
            else
            {
                TextBox tb = new TextBox();

                tb.HorizontalAlignment = HorizontalAlignment.Stretch;
                tb.VerticalAlignment = VerticalAlignment.Stretch;
                tb.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                tb.TextWrapping = TextWrapping.Wrap;
                tb.AcceptsReturn = true;

                tb.GotFocus += new RoutedEventHandler(txt_GotFocus);

                Binding b = Util.CloneBinding(Binding);
                b.ValidatesOnDataErrors = false;
                b.ValidatesOnExceptions = false;
                if (!String.IsNullOrEmpty(pd.PropertyName))
                {
                    Binding textBinding = null;
                    textBinding = new Binding(pd.PropertyName);
                    // Two-way, so typed text goes back to DataItem's property when the TextBox
                    // loses focus, the default trigger for TextBox.Text;
                    // CommitEditingElementBindings adds nothing to that.
                    textBinding.Mode = BindingMode.TwoWay;
                    tb.SetBinding(TextBox.TextProperty, textBinding);
                    tb.DataContext = DataItem;
                }
                // The text is selected here at creation and again on the first focus, through
                // txt_GotFocus.
                tb.SelectAll();
                return tb;
            }
        }

        /// <summary>
        /// The handler unsubscribes itself, so only the first focus selects all the text and later
        /// clicks place the caret normally.
        /// </summary>
        void txt_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).GotFocus -= txt_GotFocus;
            TextBox txtBox = sender as TextBox;
            if (txtBox != null)
            {
                txtBox.SelectAll();
            }

        }

        /// <summary>
        /// Returns the TextBox's current text, or null when the editor is a template element.
        /// </summary>
        public override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            TextBox tb = editingElement as TextBox;
            if (tb != null)
            {
                return tb.Text;
            }

            return null;
        }

        public override void CommitEditingElementBindings(Cell cell)
        {

        }

    }

}
