using System.Windows;
using System.Windows.Controls;

namespace Integration.Controls
{
    /// <summary>
    /// Interaction logic for UserControl1.xaml
    /// </summary>
    public partial class UserControl1 : UserControl
    {
        public UserControl1()
        {
            // Loads the XAML markup; image1 stays null until this runs.
            InitializeComponent();
        }
    }
}
