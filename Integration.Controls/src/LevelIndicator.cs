using System.Windows.Controls;
using System.Windows.Input;

namespace Integration.Controls
{
    /// <summary>
    /// The tree lines and the expander of a row in the hierarchy column: one SubElement per digit
    /// of the row's sub-element flag (see RowData.BuildSubElementFlags). A click on the expander
    /// ("5" collapsed, "6" expanded) toggles the row's IsExpanded.
    /// </summary>
    public class LevelIndicator : StackPanel
    {
        private string _subElementsFlag;

        public LevelIndicator()
        {
            this.Orientation = Orientation.Horizontal;
        }

        public string SubElementsFlag
        {
            get { return _subElementsFlag; }
            set
            {
                if (_subElementsFlag == value)
                    return;
                _subElementsFlag = value;

                Children.Clear();
                if (string.IsNullOrEmpty(_subElementsFlag))
                    return;
                foreach (char digit in _subElementsFlag)
                {
                    SubElement subElement = new SubElement();
                    subElement.UiFlag = digit - '0';
                    if (subElement.UiFlag == 5 || subElement.UiFlag == 6)
                    {
                        subElement.MouseLeftButtonUp += new MouseButtonEventHandler(Expander_MouseLeftButtonUp);
                    }
                    Children.Add(subElement);
                }
            }
        }

        private void Expander_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Cell cell = Util.GetParentOfType<Cell>(this);
            if (cell == null || cell.Row == null || cell.Row.RowData == null)
                return;

            RowData rowData = cell.Row.RowData;
            rowData.IsExpanded = !rowData.IsExpanded;
            // The rows presenter's measure builds the flags of each shown row again.
            if (rowData.TableData != null)
            {
                rowData.TableData.InvalidateOwningTable();
            }
            e.Handled = true;
        }
    }
}
