/*
 * Makes a standalone copy of a WPF text box with a parent transform folded in. Generic instance
 * properties are copied first, then text and formatting are copied one by one. If the source has a
 * non-identity render transform with a scale part, the parent's scale is merged into a clone of
 * that transform and the font size is kept. Otherwise the font size is multiplied by the parent's
 * scale factor and the transform is applied to the element. Either way, the basic render transform
 * is applied last.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Cyvivia.ReaderSvg
{
    /// <summary>
    /// Each call builds a fresh copy of the wrapped text box, so one instance can serve several
    /// transforms.
    /// </summary>
    class TextBoxTransformCopier
    {
        private readonly TextBox _textBox;
        /// <summary>
        /// Replaced on every call, so after a call it holds only the most recent copy.
        /// </summary>
        private TextBox _newTextBox;

        public TextBoxTransformCopier(TextBox textBox)
        {
            _textBox = textBox;
        }

        public TextBox CreateTransformedCopy(Transform currentTransform)
        {
            // Worked out up front but used only on the fallback path, where the source's render
            // transform could not be merged.
            var scaleFactor = TransformHelper.GetScaleFactor(currentTransform);

            _newTextBox = new TextBox();
            // Runs before the explicit assignments below, so those values win over anything this
            // call sets.
            ElementCopyHelper.CopyInstanceProperties(_textBox, _newTextBox);

            _newTextBox.Text = _textBox.Text;

            // All properties are copied manually because some properties do not have setters (and it is not possible to use normal property copy).

            if (_newTextBox.Background != _textBox.Background) _newTextBox.Background = _textBox.Background;
            if (_newTextBox.Effect != _textBox.Effect) _newTextBox.Effect = _textBox.Effect;

            if (_newTextBox.FlowDirection != _textBox.FlowDirection) _newTextBox.FlowDirection = _textBox.FlowDirection;

            if (_newTextBox.FontFamily != _textBox.FontFamily) _newTextBox.FontFamily = _textBox.FontFamily;
            if (_newTextBox.FontStretch != _textBox.FontStretch) _newTextBox.FontStretch = _textBox.FontStretch;
            if (_newTextBox.FontStyle != _textBox.FontStyle) _newTextBox.FontStyle = _textBox.FontStyle;
            if (_newTextBox.FontWeight != _textBox.FontWeight) _newTextBox.FontWeight = _textBox.FontWeight;

            if (_newTextBox.Foreground != _textBox.Foreground) _newTextBox.Foreground = _textBox.Foreground;

            if (_newTextBox.Padding != _textBox.Padding) _newTextBox.Padding = _textBox.Padding;
            if (_newTextBox.TextAlignment != _textBox.TextAlignment) _newTextBox.TextAlignment = _textBox.TextAlignment;
            if (_newTextBox.TextWrapping != _textBox.TextWrapping) _newTextBox.TextWrapping = _textBox.TextWrapping;

            // A null or empty decoration collection is skipped, so the copy keeps its default
            // decorations.
            if (_textBox.TextDecorations != null && _textBox.TextDecorations.Count > 0) _newTextBox.TextDecorations = _textBox.TextDecorations;


            var appliedTransform = false;

            // If textBox.RenderTransform is set then we need to join currentTransform with textBox.RenderTransfrom 
            // and we can use that to set the font size.
            if (_textBox.RenderTransform != null)
            {
                // An identity render transform is treated like no transform, so the font size is
                // scaled instead.
                if (!_textBox.RenderTransform.Value.IsIdentity)
                {
                    ScaleTransform parentScaleTransform = null;
                    // The clone is edited below, so the source text box's own transform stays
                    // untouched.
                    Transform textBoxTransform = _textBox.RenderTransform.Clone();

                    parentScaleTransform = TransformHelper.GetScaleTransform(currentTransform); // get scale from current transform

                    ScaleTransform textBoxScaleTransform = TransformHelper.GetScaleTransform(textBoxTransform); // get textBox's scale transform

                    // Both scale parts are needed to merge; if either is null, the fallback path
                    // scales the font size instead.
                    if (parentScaleTransform != null && textBoxScaleTransform != null)
                    {
                        // Join the scale transformations
                        textBoxScaleTransform.ScaleX *= parentScaleTransform.ScaleX;
                        // Multiplied per axis, so a parent ScaleX of 2 and a text box ScaleX of
                        // 1.5 give 3.
                        textBoxScaleTransform.ScaleY *= parentScaleTransform.ScaleY;

                        // Only textBoxTransform must be changed relativelly 
                        if (!Double.IsNaN(textBoxScaleTransform.CenterX) &&
                            textBoxScaleTransform.CenterX != 0 &&
                            !Double.IsNaN(textBoxScaleTransform.CenterY) &&
                            textBoxScaleTransform.CenterY != 0)
                        {
                            // Reached only when both center coordinates are non-zero and not NaN;
                            // a center at the origin or on an axis stays as it is.
                            Point p = new Point(textBoxScaleTransform.CenterX, textBoxScaleTransform.CenterY);
                            Point newPoint = currentTransform.Transform(p);

                            textBoxScaleTransform.CenterX = newPoint.X;
                            textBoxScaleTransform.CenterY = newPoint.Y;
                        }

                        _newTextBox.RenderTransform = textBoxTransform;
                        appliedTransform = true;

                        // The scale now lives in the render transform, so scaling the font as well
                        // would apply it twice.
                        _newTextBox.FontSize = _textBox.FontSize;
                    }
                }
            }

            // Fallback path: a font size of 12 under a scale factor of 0.5 becomes 6, and a NaN
            // font size is not set.
            if (!appliedTransform)
            {
                if (!Double.IsNaN(_textBox.FontSize))
                    _newTextBox.FontSize = _textBox.FontSize * scaleFactor;

                ElementCopyHelper.ApplyTransform(currentTransform, _newTextBox);
            }

            // _newTextBox cannot have LayoutTransform set (otherwise we would get an exception when exporting to XAMl), so we need to manually set the basic render transform
            TransformHelper.ApplyBasicRenderTransform(currentTransform, _newTextBox);

            // The same instance is also kept in _newTextBox until the next call.
            return _newTextBox;
        }
    }
}
