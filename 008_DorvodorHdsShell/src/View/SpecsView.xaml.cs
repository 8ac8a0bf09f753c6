namespace Dorvodor.Hds.Shell.View
{
  public partial class SpecsView
  {
  }
}
