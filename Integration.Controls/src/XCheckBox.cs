using System.Windows;
using System.Windows.Controls;

namespace Integration.Controls
{
    /// <summary>
    /// Check box of the table cells. While IsReadOnly is set a click does not change it.
    /// </summary>
    public class XCheckBox : CheckBox
    {
        public XCheckBox()
        {
            this.Click += new RoutedEventHandler(XCheckBox_Click);
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(
            "IsReadOnly",
            typeof(bool),
            typeof(XCheckBox),
            new PropertyMetadata(false));

        protected override void OnToggle()
        {
            if (IsReadOnly)
            {
                return;
            }
            base.OnToggle();
        }

        /// <summary>
        /// Runs after every click, once the check state has changed. Derived check boxes override
        /// it to pass the new state on, and call it in turn.
        /// </summary>
        protected virtual void XCheckBox_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
