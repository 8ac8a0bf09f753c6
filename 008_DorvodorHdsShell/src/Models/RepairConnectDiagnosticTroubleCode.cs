namespace Dorvodor.Hds.Shell.Models
{
    /// <summary>
    /// A trouble code as repair information knows it, with the vehicle system it belongs to.
    /// </summary>
    public class RepairConnectDiagnosticTroubleCode
    {
        public string Code { get; set; }

        public Renrizo.Sdk.DataServices.SystemTypes System { get; set; }

        public string Description { get; set; }
    }
}
