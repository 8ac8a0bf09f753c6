namespace Dorvodor.Xvds
{
    /// <summary>
    /// A module's fault code with its status byte: the code's own Status value where it is a number, else 0 for an
    /// active code and 128 for an inactive one.
    /// </summary>
    public class XvdsDiagnosticTroubleCode
    {
        public XvdsDiagnosticTroubleCode(IXvdsFaultCode faultCode)
        {
            FaultCode = faultCode;
            Status = int.TryParse(faultCode.Status.Value, out int status) ? status : faultCode.IsActive ? 0 : 128;
        }

        public IXvdsFaultCode FaultCode { get; }

        public int Status { get; }
    }
}
