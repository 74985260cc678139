/*
 * Shows an ascending or a descending sort marker, or neither, according to the SortOrder
 * dependency property. The static change callback reads the new value from the event arguments and
 * sets the Visibility of both marker grids together.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Integration.Controls
{
    public partial class SortingSymbol : UserControl
    {
        #region Properties 

        public SortOrder SortOrder
        {
            get { return (SortOrder)GetValue(SortOrderProperty); }
            set { SetValue(SortOrderProperty, value); }
        }
        /// <summary>
        /// The default is SortOrder.None, and since the callback runs only on a change, a new
        /// control shows the grids as the XAML declares them.
        /// </summary>
        public static readonly DependencyProperty SortOrderProperty =
            DependencyProperty.Register(
            "SortOrder",
            typeof(SortOrder),
            typeof(SortingSymbol),
            new PropertyMetadata(SortOrder.None, OnSortOrderChanged));

        #endregion

        #region Constructors 

        public SortingSymbol()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Methods 

        private static void OnSortOrderChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            SortingSymbol control = sender as SortingSymbol;
            if (control != null)
            {
                // This unboxes the new value straight from the event arguments instead of reading
                // the property back.
                var newValue = (SortOrder)e.NewValue;
                if (newValue == SortOrder.Ascending)
                {
                    control.gridAscendingOrder.Visibility = Visibility.Visible;
                    control.gridDescendingOrder.Visibility = Visibility.Hidden;
                }
                else if (newValue == SortOrder.Descending)
                {
                    control.gridAscendingOrder.Visibility = Visibility.Hidden;
                    control.gridDescendingOrder.Visibility = Visibility.Visible;
                }
                else
                {
                    // Any value other than Ascending or Descending, including None, hides both
                    // markers while keeping their layout space.
                    control.gridAscendingOrder.Visibility = Visibility.Hidden;
                    control.gridDescendingOrder.Visibility = Visibility.Hidden;
                }
            }
        }

        #endregion
    }
}
