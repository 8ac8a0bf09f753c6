using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Hds.Shell.Helper.RepairConnect;

namespace Dorvodor.Hds.Shell.View
{
  public partial class RepairConnectMarketingView
  {
  }
}
