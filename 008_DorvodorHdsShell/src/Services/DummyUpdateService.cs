using System;
using Microsoft.Win32;
using Dorvodor.Hds.Shell.Utilities;
using Dorvodor.IQ.Platform.UpdateEngine.Models;
using Dorvodor.IQ.Platform.UpdateEngine.Onlineupdates;
using Dorvodor.IQ.Platform.UpdateEngine.OnlineUpdates;
using Dorvodor.IQ.Platform.UpdateEngine.Requirements;
using Dorvodor.IQ.Platform.UpdateEngine.Updates;
using Dorvodor.Registration.API;
using Dorvodor.Registration.Controllers;

namespace Dorvodor.Hds.Shell.Services
{
    internal class DummyUpdateService : IDraveVia
    {
        public event EventHandler DownloadSucceeded;
        public event EventHandler DownloadFailed;
        public event EventHandler InstallStarted;
        public event EventHandler InstallFailed;
    }
}
