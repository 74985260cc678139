using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Integration.Controls
{
    /// <summary>
    /// One realized row of a Table: it shows its CellsPresenter and colours itself when it is
    /// selected or under the mouse.
    /// </summary>
    public class Row : Control
    {
        private static readonly Brush SelectedBrush = new SolidColorBrush(Color.FromRgb(0xCC, 0xE4, 0xF7));
        private static readonly Brush MouseOverBrush = new SolidColorBrush(Color.FromRgb(0xE5, 0xF1, 0xFB));

        private Table _owningTable;
        private bool _isMouseOver;

        static Row()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Row), new FrameworkPropertyMetadata(typeof(Row)));
        }

        public Row()
        {
            CellsPresenter = new CellsPresenter();
            CellsPresenter.OwningRow = this;
            ApplyRowState();
        }

        public RowData RowData { get; set; }

        public CellsPresenter CellsPresenter { get; private set; }

        public Table OwningTable
        {
            get { return _owningTable; }
            set
            {
                _owningTable = value;
                CellsPresenter.OwningTable = value;
            }
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(Row), new PropertyMetadata(false, OnIsSelectedChanged));

        private static void OnIsSelectedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            Row row = sender as Row;
            if (row != null)
            {
                row.ApplyRowState();
            }
        }

        /// <summary>
        /// Whether the mouse is over the row, as the row keeps it; the rows presenter clears it when
        /// it puts the row aside for reuse.
        /// </summary>
        public new bool IsMouseOver
        {
            get { return _isMouseOver; }
            set
            {
                _isMouseOver = value;
                ApplyRowState();
            }
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            IsMouseOver = true;
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            IsMouseOver = false;
        }

        public void RemoveCells()
        {
            CellsPresenter.RemoveCells();
        }

        /// <summary>
        /// Shows the row's state: selected, else under the mouse, else plain.
        /// </summary>
        public void ApplyRowState()
        {
            if (IsSelected)
            {
                Background = SelectedBrush;
            }
            else if (_isMouseOver)
            {
                Background = MouseOverBrush;
            }
            else
            {
                Background = Brushes.Transparent;
            }
        }
    }
}
