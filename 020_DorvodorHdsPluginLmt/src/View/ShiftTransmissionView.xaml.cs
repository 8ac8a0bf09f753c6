using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Lmt.View
{
    [PluginView(FormId.LmtHummerShiftTransmission)]
    public partial class ShiftTransmissionView : UserControl
    {
        public ShiftTransmissionView()
        {
            InitializeComponent();
        }
    }
}
