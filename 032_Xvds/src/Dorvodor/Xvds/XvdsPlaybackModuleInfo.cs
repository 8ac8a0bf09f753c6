/*
 * Holds a module's ID and handle plus RecordedVDSIDCount and the RecordedVDSIDsPointer IntPtr.
 */
namespace Dorvodor.Xvds
{
    using System;

    public struct XvdsPlaybackModuleInfo
    {
        public int ModuleID;
        public int ModHandle;
        public short RecordedVDSIDCount;
        public IntPtr RecordedVDSIDsPointer;
    }
}
