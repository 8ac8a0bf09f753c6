using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Dorvodor.Registration.API;

namespace Dorvodor.Registration.Gui
{
    /// <summary>
    /// Launcher form for updating software to the newer version.
    /// If update fails for some reason:- user will be asked to save file locally.
    /// </summary>
    internal partial class FormUpdateSoftware : Form, ISoftwareUpdateView
    {
        #region Instance Fields

        /// <summary>
        /// URI where the software is updated
        /// </summary>
        private string _updatePackageAddress;
        /// <summary>
        /// local path to save file
        /// </summary>
        private string _savedFileName;
        /// <summary>
        /// bubbling event signaling to disconnect events in client code
        /// </summary>
        private EventHandler _disconnectEventsEvent;
        /// <summary>
        /// bubbling event signaling to that user wants to cancel update
        /// </summary>
        private EventHandler _cancelEvent;
        /// <summary>
        /// bubbling event signaling that download and installation started.
        /// </summary>
        private EventHandler _startUpdateEvent;

        #endregion

        #region Instance Properties
        /// <summary>
        /// the "proxy for remuxed event
        /// </summary>
        public event EventHandler DisconnectEventsEvent
        {
            add { _disconnectEventsEvent += value; }
            remove { _disconnectEventsEvent -= value; }
        }
        /// <summary>
        /// the "proxy for cancel event
        /// </summary>
        public event EventHandler CancelEvent
        {
            add { _cancelEvent += value; }
            remove { _cancelEvent -= value; }
        }
        /// <summary>
        /// the "proxy for InstallEvent event
        /// </summary>
        public event EventHandler StartUpdateEvent
        {
            add { _startUpdateEvent += value; }
            remove { _startUpdateEvent -= value; }
        }
        #endregion

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
      
    }
}
