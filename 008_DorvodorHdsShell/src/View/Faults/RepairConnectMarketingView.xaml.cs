using Dorvodor.Hds.Shell.ViewModel.Faults;
using System.Windows;

namespace Dorvodor.Hds.Shell.View.Faults
{
    public partial class RepairConnectMarketingView : BaseView
    {
    }
}
