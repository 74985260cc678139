/*
 * Builds in code a date entry for table cells: a text box, a toggle button whose IsChecked is
 * bound two-way to a popup's IsOpen, and, in that popup, a calendar above a FOREVER button that
 * ShowForever reveals. Pressing Enter, leaving the text box, picking a day and clicking FOREVER
 * all end in Commit, which normalizes the text and stores it in SelectedDate. A SelectedDate set
 * from outside is copied into the text box, so the text and the property stay in step.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Integration.Controls
{
    /// <summary>
    /// Date box of the table: a text box holding the date as MM/dd/yyyy text, with a button that
    /// opens a calendar and, when ShowForever is set, a "FOREVER" choice. SelectedDate is that
    /// text; Commit takes over what was typed.
    /// </summary>
    public class ExtendedDP : UserControl
    {
        /// <summary>
        /// Two-digit month and day with a four-digit year, in the invariant culture: every accepted
        /// date is written back in this form.
        /// </summary>
        public const string DateFormat = "MM/dd/yyyy";
        public const string Forever = "FOREVER";

        public TextBox dpTextBox;

        private Popup _popup;
        private System.Windows.Controls.Calendar _calendar;
        private Button _foreverButton;

        public ExtendedDP()
        {
            DockPanel panel = new DockPanel();

            ToggleButton openButton = new ToggleButton();
            openButton.Content = "...";
            openButton.Width = 20;
            // Not focusable, so clicking it leaves keyboard focus in the text box and does not
            // fire the text box's LostFocus commit.
            openButton.Focusable = false;
            DockPanel.SetDock(openButton, Dock.Right);
            panel.Children.Add(openButton);

            dpTextBox = new TextBox();
            dpTextBox.VerticalContentAlignment = VerticalAlignment.Center;
            dpTextBox.KeyDown += new KeyEventHandler(dpTextBox_KeyDown);
            dpTextBox.LostFocus += new RoutedEventHandler(dpTextBox_LostFocus);
            panel.Children.Add(dpTextBox);

            _calendar = new System.Windows.Controls.Calendar();
            _calendar.SelectedDatesChanged += new EventHandler<SelectionChangedEventArgs>(Calendar_SelectedDatesChanged);

            _foreverButton = new Button();
            _foreverButton.Content = Forever;
            _foreverButton.Visibility = Visibility.Collapsed;
            _foreverButton.Click += new RoutedEventHandler(ForeverButton_Click);

            StackPanel popupPanel = new StackPanel();
            popupPanel.Children.Add(_calendar);
            popupPanel.Children.Add(_foreverButton);

            Border popupBorder = new Border();
            popupBorder.Background = System.Windows.Media.Brushes.White;
            popupBorder.BorderBrush = System.Windows.Media.Brushes.Gray;
            popupBorder.BorderThickness = new Thickness(1);
            popupBorder.Child = popupPanel;

            _popup = new Popup();
            // A click outside closes the popup, and the two-way binding then unchecks the button.
            _popup.StaysOpen = false;
            _popup.PlacementTarget = dpTextBox;
            _popup.Placement = PlacementMode.Bottom;
            _popup.Child = popupBorder;
            // Inserted at the front so the text box stays the last child, which is the one a
            // DockPanel stretches over the space left beside the button.
            panel.Children.Insert(0, _popup);

            openButton.SetBinding(ToggleButton.IsCheckedProperty, new System.Windows.Data.Binding("IsOpen") { Source = _popup, Mode = System.Windows.Data.BindingMode.TwoWay });

            this.Content = panel;
        }

        public bool ShowForever
        {
            get { return _foreverButton.Visibility == Visibility.Visible; }
            set { _foreverButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public string SelectedDate
        {
            get { return (string)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        public static readonly DependencyProperty SelectedDateProperty =
            DependencyProperty.Register(
            "SelectedDate",
            typeof(string),
            typeof(ExtendedDP),
            new PropertyMetadata(null, OnSelectedDateChanged));

        private static void OnSelectedDateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ExtendedDP control = sender as ExtendedDP;
            // Copied only when it differs, so the SelectedDate write that ends Commit, which has
            // already set the same text, changes nothing here.
            if (control != null && control.dpTextBox.Text != (e.NewValue as string))
            {
                control.dpTextBox.Text = e.NewValue as string;
            }
        }

        /// <summary>
        /// Takes the typed text as SelectedDate: "FOREVER" (with ShowForever) as it is, a date in
        /// any form the current culture reads as MM/dd/yyyy, and any other text unchanged.
        /// </summary>
        public void Commit()
        {
            string text = dpTextBox.Text != null ? dpTextBox.Text.Trim() : string.Empty;
            DateTime date;
            // The FOREVER word counts only while ShowForever is set, matches in any case, and is
            // stored in capitals.
            if (ShowForever && string.Compare(text, Forever, true) == 0)
            {
                text = Forever;
            }
            else if (DateTime.TryParseExact(text, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                || DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
            {
                // The exact MM/dd/yyyy form is tried first, then the current culture's reading, so
                // a month typed without its leading zero, or any other form the culture accepts,
                // is stored in the fixed form. Text that neither parse reads, empty text included,
                // is kept as typed.
                text = date.ToString(DateFormat, CultureInfo.InvariantCulture);
            }
            dpTextBox.Text = text;
            // The text is set before SelectedDate, so the change callback finds the two equal.
            SelectedDate = text;
        }

        private void dpTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Commit();
            }
        }

        private void dpTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            Commit();
        }

        private void Calendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_calendar.SelectedDate.HasValue)
            {
                // Written in the fixed form, so Commit's exact parse reads it back unchanged.
                dpTextBox.Text = _calendar.SelectedDate.Value.ToString(DateFormat, CultureInfo.InvariantCulture);
                Commit();
            }
            // The popup closes even when the selection was cleared and no date was taken.
            _popup.IsOpen = false;
        }

        private void ForeverButton_Click(object sender, RoutedEventArgs e)
        {
            dpTextBox.Text = Forever;
            Commit();
            _popup.IsOpen = false;
        }
    }
}
