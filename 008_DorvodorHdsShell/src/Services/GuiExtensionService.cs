using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Dorvodor.Hds.Shell.Views;
using Dorvodor.Hds.Common.PluginSupport;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Logger;
using Dorvodor.Hds.Shell.Utilities;
using Dorvodor.Xvds;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Shell.Properties;
using Dorvodor.Hds.DataLog;
using Dorvodor.Hds.Shell.Models;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// Service that handles the IGuiExtensionService calls
    /// </summary>
    internal class GuiExtensionService : IGuiExtensionService, IDisposable
    {
        /// <summary>
        /// Map to hold the Tab Id
        /// </summary>
        private static Dictionary<int, Type> IdTypeMap = new Dictionary<int, Type>();

        /// <summary>
        /// Enum that defines the pre-defined tab ids.
        /// These id's are tracked in the documentControl.
        /// </summary>
        private enum GenericViewId
        {
            Menu = 1,
            VehicleSummaryReport = 2,
            DataDisplay = 3,
            FaultList = 4
        }

        /// <summary>
        /// This class handles the extension plugins.
        /// </summary>
        private class Plugin : IDisposable
        {
            /// <summary>
            /// The id of the tab the plugin is loaded into.
            /// </summary>
            public int TabId { get; private set; }

            /// <summary>
            /// Reference to the plugin object
            /// </summary>
            private IGuiExtensionPlugin _pluginObject = null;

            /// <summary>
            /// Variable to track the individual plugin ids
            /// </summary>
            private int _pluginIndex = 0;

            /// <summary>
            /// Variable to track the plugin Ids
            /// </summary>
            private int _viewIndex = 0;
        }

        /// <summary>
        /// Static class that gets the installed plugins
        /// </summary>
        private static class GuiExtensionPluginProvider
        {
            /// <summary>
            /// Path for the plugins
            /// </summary>
            private const string PluginPath = "Plugins";
        }

        /// <summary>
        /// The plugin that is currently loaded
        /// </summary>
        private Plugin _currentPlugin;

        /// <summary>
        /// The Datapoint/Multihost that the last call to Set Response is associated with.
        /// We use this to determine if the user closes the Test Running view without calling EndTest.
        /// If the user has a test running that is using this Datapoint/Multihost, then it is the only
        /// one that we allow to run.
        /// </summary>
        private IXvdsDatapoint _readWriteDatapoint;

        /// <summary>
        /// Value to track test starts
        /// </summary>
        private bool _testRunning = false;

        /// <summary>
        /// tracks the last DataLogger handle
        /// </summary>
        private ManualResetEvent _dataloggerHandle = null;

        /// <summary>
        /// Event to handle the DisplayPlugin event
        /// </summary>
        private EventHandler<DisplayPluginViewEventArgs> _onDisplayPlugin;

        /// <summary>
        /// Event to handle the TestEnded event
        /// </summary>
        private EventHandler _onTestEnded;

        /// <summary>
        /// Event to handle the TestEnding event
        /// </summary>
        private EventHandler _onTestEnding;

        /// <summary>
        /// Event to handle the TestStarted
        /// </summary>
        private EventHandler _onTestStarted;

        /// <summary>
        /// Event to handle the TestStarting event
        /// </summary>
        private EventHandler _onTestStarting;

        /// <summary>
        /// IGuiExtensionService event handler for when a plugin is to be displayed
        /// </summary>
        public event EventHandler<DisplayPluginViewEventArgs> DisplayPlugin;

        /// <summary>
        /// IGuiExtensionService event handler for when the test ends
        /// </summary>
        public event EventHandler TestEnded;

        /// <summary>
        /// IGuiExtensionService event handler for when the test is about to end
        /// </summary>
        public event EventHandler TestEnding;

        /// <summary>
        /// IGuiExtensionService event handler for when the test starts
        /// </summary>
        public event EventHandler TestStarted;

        /// <summary>
        /// IGuiExtensionService event handler for when the test is about to start
        /// </summary>
        public event EventHandler TestStarting;

        /// <summary>
        /// Defines the IGuiExtensionService Datapoint
        /// </summary>
        public IXvdsDatapoint Datapoint
        {
            get { return _readWriteDatapoint; }
        }

        /// <summary>
        /// Gets the value that determines if a test is running
        /// </summary>
        public bool TestRunning
        {
            get { return _testRunning; }
        }
    }
}
