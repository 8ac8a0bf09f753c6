using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Cyvivia.ReaderSvg
{
    /// <summary>
    /// Copies an element's own property values and moves a copy under a parent transform.
    /// </summary>
    static class ElementCopyHelper
    {
        /// <summary>
        /// Copies every writable dependency property set on the source (attached ones such as
        /// Canvas.Left too) to the target, as the value it currently has.
        /// </summary>
        public static void CopyInstanceProperties(DependencyObject source, DependencyObject target)
        {
            var entries = source.GetLocalValueEnumerator();
            while (entries.MoveNext())
            {
                var property = entries.Current.Property;
                if (!property.ReadOnly)
                    target.SetValue(property, source.GetValue(property));
            }
        }

        /// <summary>
        /// Moves the element's canvas position through the transform and scales a set width and
        /// height by its scale factor.
        /// </summary>
        public static void ApplyTransform(Transform transform, FrameworkElement element)
        {
            var left = Canvas.GetLeft(element);
            var top = Canvas.GetTop(element);
            var position = transform.Transform(new Point(Double.IsNaN(left) ? 0 : left, Double.IsNaN(top) ? 0 : top));
            Canvas.SetLeft(element, position.X);
            Canvas.SetTop(element, position.Y);

            var scaleFactor = TransformHelper.GetScaleFactor(transform);
            if (!Double.IsNaN(element.Width)) element.Width *= scaleFactor;
            if (!Double.IsNaN(element.Height)) element.Height *= scaleFactor;
        }
    }
}
