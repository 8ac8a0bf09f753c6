using System;

namespace Dorvodor.Hds.Shell.Entities.Ralvomex
{
    public class RalvomexIdEventArgs : EventArgs
    {
        public string SerialNumber { get; private set; }
        public string SuiteId { get; private set; }
    }
}
