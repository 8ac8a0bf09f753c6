using System.Windows.Media;

namespace Dorvodor.Hds.Plugin.Generic.Model
{
    /// <summary>
    /// One service-regeneration choice: its name, the index sent back when it is picked, and the
    /// brush that marks the active one.
    /// </summary>
    public class ExhaustAFTTestItemModel
    {
        public int Index { get; set; }

        public string Name { get; set; }

        public Brush Status { get; set; }
    }
}
