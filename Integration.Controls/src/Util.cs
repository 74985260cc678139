/*
 * Static WPF helpers: a shallow copy of a Binding, and an upward walk through the element tree
 * that GetMainWindow uses to reach the enclosing Window.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Integration.Controls
{
    public class Util
    {
        /// <summary>
        /// A null source yields an empty Binding rather than null; otherwise the listed settings
        /// are copied by reference.
        /// </summary>
        public static Binding CloneBinding(Binding source)
        {
            Binding newBinding = new Binding();
            if (source == null)
            {
                return newBinding;
            }

            newBinding.Converter = source.Converter;
            newBinding.ConverterCulture = source.ConverterCulture;
            newBinding.ConverterParameter = source.ConverterParameter;
            newBinding.Mode = source.Mode;
            newBinding.NotifyOnValidationError = source.NotifyOnValidationError;
            newBinding.Path = source.Path;
            newBinding.UpdateSourceTrigger = source.UpdateSourceTrigger;
            newBinding.ValidatesOnExceptions = source.ValidatesOnExceptions;
            // A Binding may have only one of ElementName, RelativeSource and Source set, so the
            // first non-null one in this order is copied and the others are dropped.
            if (source.ElementName != null)
            {
                newBinding.ElementName = source.ElementName;
            }
            else if (source.RelativeSource != null)
            {
                newBinding.RelativeSource = source.RelativeSource;
            }
            else if (source.Source != null)
            {
                newBinding.Source = source.Source;
            }
            return newBinding;
        }

        public static T GetParentOfType<T>(FrameworkElement fe)
          where T : DependencyObject
        {
            FrameworkElement element = fe;
            while (element != null)
            {
                // The starting element is tested first, so passing a Window returns that same
                // Window.
                if (element is T)
                {
                    return element as T;
                }

                FrameworkElement parent = VisualTreeHelper.GetParent(element) as FrameworkElement;
                // With no visual parent that is a FrameworkElement, the walk falls back to the
                // logical Parent; it ends with null once neither link gives one.
                if (parent == null)
                {
                    element = element.Parent as FrameworkElement;
                }
                else
                {
                    element = parent;
                }
            }
            return null;
        }

        public static FrameworkElement GetMainWindow(FrameworkElement fe)
        {
            return GetParentOfType<Window>(fe);
        }
    }
}
