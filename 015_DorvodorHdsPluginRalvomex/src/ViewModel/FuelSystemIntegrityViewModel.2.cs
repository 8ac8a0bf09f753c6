namespace Dorvodor.Hds.Plugin.Ralvomex.ViewModel
{
    public partial class FuelSystemIntegrityViewModel
    {
    }
}
