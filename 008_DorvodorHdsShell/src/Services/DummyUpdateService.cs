/*
 * Implements the update interface with only its download and install events and no other members.
 */
using System;
using Microsoft.Win32;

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
