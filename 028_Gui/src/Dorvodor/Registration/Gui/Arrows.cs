using System.Drawing;
using System.Windows.Forms;

namespace Dorvodor.Registration.Gui
{
    /// <summary>Arrow that leads to the previous page of the wizard.</summary>
    internal class BackArrow : Arrow
    {
        public BackArrow()
        {
            EnabledImage = Draw(SystemColors.ControlText, false);
            DisabledImage = Draw(SystemColors.GrayText, false);
        }

        protected static Image Draw(Color color, bool pointsRight)
        {
            var image = new Bitmap(24, 24);
            using (Graphics g = Graphics.FromImage(image))
            using (var brush = new SolidBrush(color))
            {
                g.FillPolygon(brush, pointsRight
                    ? new[] { new Point(6, 2), new Point(20, 12), new Point(6, 22) }
                    : new[] { new Point(18, 2), new Point(4, 12), new Point(18, 22) });
            }
            return image;
        }
    }

    /// <summary>Arrow that leads to the next page of the wizard.</summary>
    internal class NextArrow : BackArrow
    {
        public NextArrow()
        {
            EnabledImage = Draw(SystemColors.ControlText, true);
            DisabledImage = Draw(SystemColors.GrayText, true);
        }
    }
}
