using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Integration.Controls
{
    /// <summary>
    /// One cell of a Row: it holds the element that its Column generates (as logical child), and in
    /// the hierarchy column the LevelIndicator of the row. A click makes it the table's current cell.
    /// </summary>
    public class Cell : ContentControl
    {
        private const string PART_LevelIndicatorHost = "LevelIndicatorHost";

        private Column _column;

        static Cell()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Cell), new FrameworkPropertyMetadata(typeof(Cell)));
        }

        public Row Row { get; set; }

        /// <summary>
        /// A cell of a hierarchy column gets its LevelIndicator when the column is set.
        /// </summary>
        public Column Column
        {
            get { return _column; }
            set
            {
                _column = value;
                if (_column != null && _column.HierarchyColumn && LevelIndicator == null)
                {
                    LevelIndicator = new LevelIndicator();
                }
            }
        }

        public LevelIndicator LevelIndicator { get; private set; }

        /// <summary>
        /// The value that the last commit of an edit wrote back.
        /// </summary>
        public object NewValue { get; set; }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(Cell), new PropertyMetadata(false));

        public bool IsInvalid
        {
            get { return (bool)GetValue(IsInvalidProperty); }
            set { SetValue(IsInvalidProperty, value); }
        }

        public static readonly DependencyProperty IsInvalidProperty =
            DependencyProperty.Register("IsInvalid", typeof(bool), typeof(Cell), new PropertyMetadata(false));

        public bool IsDirty
        {
            get { return (bool)GetValue(IsDirtyProperty); }
            set { SetValue(IsDirtyProperty, value); }
        }

        public static readonly DependencyProperty IsDirtyProperty =
            DependencyProperty.Register("IsDirty", typeof(bool), typeof(Cell), new PropertyMetadata(false));

        public void SetIsReadOnlyBinding()
        {
            if (Column != null && Column.IsCellReadOnly != null)
            {
                SetBinding(IsReadOnlyProperty, Column.IsCellReadOnly);
            }
        }

        public void SetIsInvalidBinding()
        {
            if (Column != null && Column.IsCellInvalid != null)
            {
                SetBinding(IsInvalidProperty, Column.IsCellInvalid);
            }
        }

        public void SetIsDirtyBinding()
        {
            if (Column != null && Column.IsCellDirty != null)
            {
                SetBinding(IsDirtyProperty, Column.IsCellDirty);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Decorator host = GetTemplateChild(PART_LevelIndicatorHost) as Decorator;
            if (host != null && LevelIndicator != null)
            {
                Decorator oldHost = LevelIndicator.Parent as Decorator;
                if (oldHost != null)
                {
                    oldHost.Child = null;
                }
                host.Child = LevelIndicator;
            }
        }

        /// <summary>
        /// Preview, so the click selects the cell even when its element handles the press.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            if (Row != null && Row.OwningTable != null)
            {
                Row.OwningTable.SetCurrentCell(this);
            }
        }
    }
}
