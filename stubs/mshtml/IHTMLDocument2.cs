// Stands in for the MSHTML interop assembly (Microsoft.mshtml): only IHTMLDocument2, which the
// shell's fault pages name. It keeps the COM identity of the real interface, so a WebBrowser's
// Document still casts to it on Windows.
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport]
    [Guid("332C4425-26CB-11D0-B483-00C04FD90119")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLDocument2
    {
    }
}
