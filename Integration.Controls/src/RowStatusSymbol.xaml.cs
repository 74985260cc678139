/*
 * Shows at most one of four status indicators for a record row, chosen by the RecordStatus
 * dependency property. Whenever the property changes, WPF calls the static change callback, which
 * forwards to an instance method that sets the Visibility of all four indicator elements at once.
 * New, Dirty, Approved and Rejected each make their own indicator visible and hide the other
 * three, while Default and Deleted hide all of them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Integration.Controls
{
    public partial class RowStatusSymbol : UserControl
    {
        #region Properties 

        /// <summary>
        /// Whether set directly or through a binding, the indicators are refreshed only when the
        /// value actually changes, so until the first change away from Default they keep the
        /// visibility declared in the XAML.
        /// </summary>
        public RecordStatus RecordStatus
        {
            get { return (RecordStatus)GetValue(RecordStatusProperty); }
            set { SetValue(RecordStatusProperty, value); }
        }
        /// <summary>
        /// The default is RecordStatus.Default, and the registered callback keeps the indicators in
        /// step with every later change.
        /// </summary>
        public static readonly DependencyProperty RecordStatusProperty =
            DependencyProperty.Register(
            "RecordStatus",
            typeof(RecordStatus),
            typeof(RowStatusSymbol),
            new PropertyMetadata(RecordStatus.Default, OnRecordStatusChanged));

        #endregion

        #region Constructor 

        public RowStatusSymbol()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Methods 

        /// <summary>
        /// WPF requires a static callback, so this casts the sender back to the control and hands
        /// off to the instance method; the null check skips any sender that is not a
        /// RowStatusSymbol.
        /// </summary>
        private static void OnRecordStatusChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            RowStatusSymbol control = sender as RowStatusSymbol;
            if (control != null)
            {
                control.OnRecordStatusChanged();
            }
        }

        private void OnRecordStatusChanged()
        {
            // This reads the property back instead of using e.NewValue; inside the callback both
            // hold the same new value.
            if (this.RecordStatus == RecordStatus.Default)
            {
                // Hidden, unlike Collapsed, keeps each indicator's layout space, so the control
                // keeps the same size whichever status is shown.
                this.IsNewIndicator.Visibility = Visibility.Hidden;
                this.IsDirtyIndicator.Visibility = Visibility.Hidden;
                this.IsApprovedIndicator.Visibility = Visibility.Hidden;
                this.IsRejectedIndicator.Visibility = Visibility.Hidden;
            }
            else if (this.RecordStatus == RecordStatus.New)
            {
                this.IsNewIndicator.Visibility = Visibility.Visible;
                this.IsDirtyIndicator.Visibility = Visibility.Hidden;
                this.IsApprovedIndicator.Visibility = Visibility.Hidden;
                this.IsRejectedIndicator.Visibility = Visibility.Hidden;
            }
            else if (this.RecordStatus == RecordStatus.Dirty)
            {
                this.IsNewIndicator.Visibility = Visibility.Hidden;
                this.IsDirtyIndicator.Visibility = Visibility.Visible;
                this.IsApprovedIndicator.Visibility = Visibility.Hidden;
                this.IsRejectedIndicator.Visibility = Visibility.Hidden;
            }
            else if (this.RecordStatus == RecordStatus.Approved)
            {
                this.IsNewIndicator.Visibility = Visibility.Hidden;
                this.IsDirtyIndicator.Visibility = Visibility.Hidden;
                this.IsApprovedIndicator.Visibility = Visibility.Visible;
                this.IsRejectedIndicator.Visibility = Visibility.Hidden;
            }
            else if (this.RecordStatus == RecordStatus.Rejected)
            {
                this.IsNewIndicator.Visibility = Visibility.Hidden;
                this.IsDirtyIndicator.Visibility = Visibility.Hidden;
                this.IsApprovedIndicator.Visibility = Visibility.Hidden;
                this.IsRejectedIndicator.Visibility = Visibility.Visible;
            }
            else if (this.RecordStatus == RecordStatus.Deleted)
            {
                // Deleted hides everything, just as Default does, and a status matching no branch
                // leaves the indicators as they were.
                this.IsNewIndicator.Visibility = Visibility.Hidden;
                this.IsDirtyIndicator.Visibility = Visibility.Hidden;
                this.IsApprovedIndicator.Visibility = Visibility.Hidden;
                this.IsRejectedIndicator.Visibility = Visibility.Hidden;
            }
        }

        #endregion
    }
}
