/*
 * Makes a standalone copy of a WPF text block with a parent transform applied. Generic instance
 * properties are copied first, then text and formatting are copied one by one. Line height and
 * font size are multiplied by the transform's scale factor, and the font size has a lower limit.
 * Unlike the text box copier, the source's render transform is never merged. The transform is
 * applied to the element, then the basic render transform.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Cyvivia.ReaderSvg
{
    /// <summary>
    /// Each call creates a new copy of the wrapped text block; the source is only read.
    /// </summary>
    class TextBlockTransformCopier
    {
        private readonly TextBlock _textBlock;
        private TextBlock _newTextBlock;

        public TextBlockTransformCopier(TextBlock textBlock)
        {
            _textBlock = textBlock;
        }

        public TextBlock CreateTransformedCopy(Transform currentTransform)
        {
            // Used for both the line height and the font size, so the two keep their ratio.
            var scaleFactor = TransformHelper.GetScaleFactor(currentTransform);


            _newTextBlock = new TextBlock();
            // Runs before the explicit assignments below, so those values override anything copied
            // here.
            ElementCopyHelper.CopyInstanceProperties(_textBlock, _newTextBlock);

            _newTextBlock.Text = _textBlock.Text;

            // All properties are copied manually because some properties do not have setters (and it is not possible to use normal property copy).

            if (_newTextBlock.Background != _textBlock.Background) _newTextBlock.Background = _textBlock.Background;
            if (_newTextBlock.Effect != _textBlock.Effect) _newTextBlock.Effect = _textBlock.Effect;

            if (_newTextBlock.FlowDirection != _textBlock.FlowDirection) _newTextBlock.FlowDirection = _textBlock.FlowDirection;

            if (_newTextBlock.FontFamily != _textBlock.FontFamily) _newTextBlock.FontFamily = _textBlock.FontFamily;
            if (_newTextBlock.FontStretch != _textBlock.FontStretch) _newTextBlock.FontStretch = _textBlock.FontStretch;
            if (_newTextBlock.FontStyle != _textBlock.FontStyle) _newTextBlock.FontStyle = _textBlock.FontStyle;
            if (_newTextBlock.FontWeight != _textBlock.FontWeight) _newTextBlock.FontWeight = _textBlock.FontWeight;

            if (_newTextBlock.Foreground != _textBlock.Foreground) _newTextBlock.Foreground = _textBlock.Foreground;

            if (_newTextBlock.Padding != _textBlock.Padding) _newTextBlock.Padding = _textBlock.Padding;
            if (_newTextBlock.TextAlignment != _textBlock.TextAlignment) _newTextBlock.TextAlignment = _textBlock.TextAlignment;

            if (_newTextBlock.TextTrimming != _textBlock.TextTrimming) _newTextBlock.TextTrimming = _textBlock.TextTrimming;
            if (_newTextBlock.TextWrapping != _textBlock.TextWrapping) _newTextBlock.TextWrapping = _textBlock.TextWrapping;

            // Null or empty collections are skipped, so the copy keeps its defaults.
            if (_textBlock.TextEffects != null && _textBlock.TextEffects.Count > 0) _newTextBlock.TextEffects = _textBlock.TextEffects;
            if (_textBlock.TextDecorations != null && _textBlock.TextDecorations.Count > 0) _newTextBlock.TextDecorations = _textBlock.TextDecorations;

            // A NaN line height is skipped, so an automatic line height stays automatic; otherwise
            // 20 at a scale factor of 0.5 becomes 10.
            if (!Double.IsNaN(_textBlock.LineHeight)) _newTextBlock.LineHeight = Math.Max(_textBlock.LineHeight * scaleFactor, 0.004);


            // _newTextBlock.FontSize must be scaled so it fits the same relative size of the text after transformation

            if (!Double.IsNaN(_textBlock.FontSize))
            {
                // For example, 16 at a scale factor of 0.0001 gives 0.0016, which the check below
                // raises to 0.004.
                var newFontSize = _textBlock.FontSize * scaleFactor;

                // Any result under 0.004 is raised, including a negative one from a negative scale
                // factor.
                if (newFontSize < 0.004)
                    newFontSize = 0.004; // Transformed font size was too small. This can cause an error becase we could get Epsilon floating number.
                                        // This wold cause an error when trying to render textBlock.

                _newTextBlock.FontSize = newFontSize;
            }

            // Scaling is carried only by the font size and line height here; the transform itself
            // is applied afterwards.
            ElementCopyHelper.ApplyTransform(currentTransform, _newTextBlock);

            TransformHelper.ApplyBasicRenderTransform(currentTransform, _newTextBlock);

            // The same instance also stays in _newTextBlock until the next call.
            return _newTextBlock;
        }
    }
}
