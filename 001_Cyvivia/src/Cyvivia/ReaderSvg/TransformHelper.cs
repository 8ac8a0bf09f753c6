using System;
using System.Windows;
using System.Windows.Media;

namespace Cyvivia.ReaderSvg
{
    /// <summary>
    /// Splits a transform into the scale that text copies carry in their font size and the rest.
    /// </summary>
    static class TransformHelper
    {
        /// <summary>
        /// The length scale of the transform: the square root of its matrix's area scale.
        /// </summary>
        public static double GetScaleFactor(Transform transform)
        {
            var m = transform.Value;
            return Math.Sqrt(Math.Abs(m.M11 * m.M22 - m.M12 * m.M21));
        }

        /// <summary>
        /// The ScaleTransform the transform holds (itself, or the first one in a group), or null.
        /// </summary>
        public static ScaleTransform GetScaleTransform(Transform transform)
        {
            if (transform is ScaleTransform scaleTransform)
                return scaleTransform;

            if (transform is TransformGroup group)
            {
                foreach (var child in group.Children)
                {
                    var found = GetScaleTransform(child);
                    if (found != null)
                        return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Adds the transform's rotation and skew (its matrix without offset, divided by the scale
        /// factor) to the element's render transform.
        /// </summary>
        public static void ApplyBasicRenderTransform(Transform transform, UIElement element)
        {
            var scaleFactor = GetScaleFactor(transform);
            if (scaleFactor == 0)
                return;

            var m = transform.Value;
            var basic = new Matrix(m.M11 / scaleFactor, m.M12 / scaleFactor, m.M21 / scaleFactor, m.M22 / scaleFactor, 0, 0);
            if (basic.IsIdentity)
                return;

            var basicTransform = new MatrixTransform(basic);
            if (element.RenderTransform == null || element.RenderTransform.Value.IsIdentity)
                element.RenderTransform = basicTransform;
            else
                element.RenderTransform = new TransformGroup { Children = { element.RenderTransform, basicTransform } };
        }
    }
}
