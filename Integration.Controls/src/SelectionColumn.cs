/*
 * SelectionColumn is a CheckBoxColumn whose cells use SelectionColumnCheckBox; clicking that box
 * copies its checked state into the row's RowData (IsExplicitlySelected and IsSelected) and the
 * Row control, then runs the base click handling.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Threading;

namespace Integration.Controls
{
    public class SelectionColumn : CheckBoxColumn
    {
        protected override XCheckBox GetCheckBox()
        {
            return new SelectionColumnCheckBox();            
        }
    }

    class SelectionColumnCheckBox : XCheckBox
    {
        protected override void XCheckBox_Click(object sender, RoutedEventArgs e)
        {
            Cell par_cell = Util.GetParentOfType<Cell>(this);
            // A click on a box that lies outside a Cell or a Table is ignored, base handling
            // included.
            if (Util.GetParentOfType<Table>(this) == null || par_cell == null)
            {
                return;
            }

            par_cell.Row.RowData.IsExplicitlySelected = this.IsChecked.Value;
            par_cell.Row.RowData.IsSelected = this.IsChecked.Value;
            par_cell.Row.IsSelected = par_cell.Row.RowData.IsSelected;

            base.XCheckBox_Click(sender, e);
        }
    }
}
