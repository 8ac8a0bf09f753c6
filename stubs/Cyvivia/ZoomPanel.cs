// Stands in for the Cyvivia.Controls.ZoomPanel control (assembly Cyvivia.Controls.ZoomPanel) that the
// shell's diagram windows (SvgView, LocatorView) show their diagrams in: the members they use, and ZoomFactor
// for their zoom buttons.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Cyvivia.Common
{
    /// <summary>Keys held for mouse-wheel zoom; values as System.Windows.Input.ModifierKeys.</summary>
    [Flags]
    public enum ModifierKeys
    {
        None = 0,
    }
}

namespace Cyvivia.Controls
{
    /// <summary>
    /// Shows its content scaled by ZoomFactor, which the mouse wheel also changes (with MouseWheelKeys
    /// held) within MinimumZoomFactor and MaximumZoomFactor, about the relative point ImageSpot.
    /// </summary>
    public class ZoomPanel : ContentControl
    {
        private readonly ScaleTransform _zoom = new ScaleTransform();

        public ZoomPanel()
        {
            ClipToBounds = true;
        }

        public double MinimumZoomFactor { get; set; } = 0.1;

        public double MaximumZoomFactor { get; set; } = 10;

        /// <summary>The content's scale, kept within MinimumZoomFactor and MaximumZoomFactor.</summary>
        public double ZoomFactor
        {
            get => _zoom.ScaleX;
            set => _zoom.ScaleX = _zoom.ScaleY = Math.Max(MinimumZoomFactor, Math.Min(MaximumZoomFactor, value));
        }

        public Cyvivia.Common.ModifierKeys MouseWheelKeys { get; set; }

        /// <summary>The image's size as the shell works it out from the diagram (kept, not applied).</summary>
        public Size ImageSize { get; set; }

        /// <summary>The point of the image, relative to its size, kept in place while zooming.</summary>
        public Point ImageSpot { get; set; }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            if (newContent is FrameworkElement element)
            {
                element.RenderTransformOrigin = ImageSpot;
                element.RenderTransform = _zoom;
            }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            if (Keyboard.Modifiers != (System.Windows.Input.ModifierKeys)MouseWheelKeys)
                return;

            ZoomFactor *= e.Delta > 0 ? 1.25 : 0.8;
            e.Handled = true;
        }
    }
}
