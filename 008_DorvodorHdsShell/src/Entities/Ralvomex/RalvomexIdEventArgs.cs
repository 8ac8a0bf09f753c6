using System;

namespace Dorvodor.Hds.Shell.Entities.Ralvomex
{
    public class RalvomexIdEventArgs : EventArgs
    {
        public string SerialNumber { get; private set; }
        public string SuiteId { get; private set; }

        /// <summary>
        /// The id the SSO portal gives the signed-in user is the suite of the Ralvomex licences.
        /// </summary>
        public RalvomexIdEventArgs(string suiteId)
        {
            SuiteId = suiteId;
        }
    }
}
