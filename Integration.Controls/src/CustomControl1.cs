/*
 * A custom control whose static constructor sets its default style key to its own type, so a theme
 * style defines its look.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Integration.Controls
{
    public class CustomControl1 : System.Windows.Controls.Control
    {
        static CustomControl1()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomControl1), new FrameworkPropertyMetadata(typeof(CustomControl1)));
        }
    }
}
