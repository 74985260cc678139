using System;
using System.Windows;
using System.Windows.Controls;

namespace Integration.Controls
{
    public class RowDetailsPresenter : Panel
    {
        public Table OwningTable;
        public Row OwningRow;

        /// <summary>
        /// Only the first child is measured and laid out; any other children are ignored.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            if (Children.Count == 0)
                return base.MeasureOverride(availableSize);

            FrameworkElement element = Children[0] as FrameworkElement;
            element.Measure(availableSize);

            return element.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (Children.Count == 0)
                return base.ArrangeOverride(finalSize);

            FrameworkElement element = Children[0] as FrameworkElement;

            // The details start at the width of the first column's cells, so they line up past the
            // hierarchy column, and take the rest of the width.
            double left = OwningTable.Columns[0].DesiredCellsWidth;
            Rect rect = new Rect(left, 0, Math.Max(0, finalSize.Width - left), finalSize.Height);

            element.Arrange(rect);

            return finalSize;
        }
    }
}
