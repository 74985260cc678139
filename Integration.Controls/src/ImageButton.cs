/*
 * Turns a path string into the button's content: each change of ImageSourcePath replaces the
 * content with a new 16 by 16 Image, or clears it for a null or empty path.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Integration.Controls
{
    /// <summary>
    /// A button that shows the image at ImageSourcePath, a path such as
    /// "/Integration.Controls;component/Images/ddEquals.png".
    /// </summary>
    public class ImageButton : Button
    {
        public string ImageSourcePath
        {
            get { return (string)GetValue(ImageSourcePathProperty); }
            set { SetValue(ImageSourcePathProperty, value); }
        }

        public static readonly DependencyProperty ImageSourcePathProperty =
            DependencyProperty.Register(
            "ImageSourcePath",
            typeof(string),
            typeof(ImageButton),
            new PropertyMetadata(null, OnImageSourcePathChanged));

        private static void OnImageSourcePathChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ImageButton button = sender as ImageButton;
            if (button == null)
            {
                return;
            }

            string path = e.NewValue as string;
            if (string.IsNullOrEmpty(path))
            {
                button.Content = null;
                return;
            }

            Image image = new Image();
            image.Width = 16;
            image.Height = 16;
            // The path is appended to the application pack authority, so it must begin with a
            // slash; a path of the form /Assembly;component/... names a resource compiled into
            // that assembly.
            image.Source = new BitmapImage(new Uri("pack://application:,,," + path, UriKind.Absolute));
            button.Content = image;
        }
    }
}
