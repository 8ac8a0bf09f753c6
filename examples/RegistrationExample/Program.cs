// Starts the registration wizard, then the check for updates against the software-update service at the address given
// (default: the stand-in of stubs/Registration on 127.0.0.1:8087).
using System;
using System.Windows.Forms;
using Dorvodor.Registration.Api;
using Dorvodor.Registration.Gui;

internal static class Program
{
    [STAThread]
    private static void Main(string[] args)
    {
        RegistrationWizard.Initialize(1, new Version(1, 0));
        ulong clientCode = 0;
        Console.WriteLine("Registered: " + RegistrationWizard.Run(ref clientCode));

        SoftwareUpdateAccess.Instance.Initialize(1, new Version(1, 0), args.Length > 0 ? args[0] : "http://127.0.0.1:8087/Software.asmx");
        var form = new FormUpdateSoftware();
        new SoftwareUpdatePresenter(form).CheckForUpdates(false);
        Application.Run(form);
    }
}
