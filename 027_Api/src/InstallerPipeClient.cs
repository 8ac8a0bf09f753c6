/*
 * Partial, disposable client that sends an Installer over a pipe. Its members forward to
 * MethodHandlerCache.InvokeCached and pass this instance as the target.
 */
using Dorvodor.Core.Pipes;
using Dorvodor.Registration.Api.Model;
using System;
using System.Reflection;

internal sealed partial class InstallerPipeClient : IDisposable
{
    public void SendInstaller(Installer installer)
    {
        object[] array = new object[] { installer };
        MethodHandlerCache.InvokeCached(1959627, null, this, array);
    }

    /// <summary>
    /// Has the (sender, PipeEventArgs) handler signature and packs both arguments in that order,
    /// adding its own MethodBase resolved through the runtime type's handle.
    /// </summary>
    private void ClientPipe_PipeMessageReceived(object sender, PipeEventArgs e)
    {
        object[] array = new object[] { sender, e };
        MethodHandlerCache.InvokeCached(1959194, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle,
            this.GetType().TypeHandle), this, array);
    }

    private ClientPipe clientPipe;

    private EventHandler<Installer> installerReceived;
}
