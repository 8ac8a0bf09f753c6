/*
 * Exposes a display-plugin event and four test lifecycle events (starting, started, ending, ended)
 * through explicit add/remove accessors over private delegate fields, so code in the class can
 * invoke each delegate directly. It also holds the current datapoint, a test-running flag, two
 * reset events and a per-plugin context.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;

class GuiExtensionService : IGuiExtensionService, IDisposable {
    /// <summary>
    /// Static, so this map from integer keys to types is shared by every instance of the service.
    /// </summary>
    static Dictionary<int, Type> _applicationPlugin;

    PluginContext _container;
    System.Threading.ManualResetEvent _testEndingEvent, _testEndedEvent;
    EventHandler<DisplayPluginViewEventArgs> _displayPluginEvent;
    EventHandler _testEndedEventHandler, _testEndingEventHandler, _testStartedEventHandler, _testStartingEventHandler;

    public event EventHandler<DisplayPluginViewEventArgs> DisplayPlugin {
        add { _displayPluginEvent += value; }
        remove { _displayPluginEvent -= value; }
    }

    public event EventHandler TestEnded {
        add { _testEndedEventHandler += value; }
        remove { _testEndedEventHandler -= value; }
    }

    public event EventHandler TestEnding {
        add { _testEndingEventHandler += value; }
        remove { _testEndingEventHandler -= value; }
    }

    public event EventHandler TestStarted {
        add { _testStartedEventHandler += value; }
        remove { _testStartedEventHandler -= value; }
    }

    public event EventHandler TestStarting {
        add { _testStartingEventHandler += value; }
        remove { _testStartingEventHandler -= value; }
    }

    public IXvdsDatapoint Datapoint { get; private set; }
    public bool TestRunning { get; private set; }
    bool _serviceDisposed;

    IXvdsDatapoint _datapoint;

    /// <summary>
    /// Pairs a plugin with two integers; each property reads its backing field and has a private
    /// setter, so only code inside the nested class can change them.
    /// </summary>
    class PluginContext : IDisposable {
        IGuiExtensionPlugin _plugin;
        int _moduleAddress;
        int _datapointAddress;

        public IGuiExtensionPlugin DictionaryKeys {
            get { return _plugin; }
            private set { _plugin = value; }
        }

        public int DictionaryWriter {
            get { return _moduleAddress; }
            private set { _moduleAddress = value; }
        }

        public int Count {
            get { return _datapointAddress; }
            private set { _datapointAddress = value; }
        }
    }

    /// <summary>
    /// Values start at 1, so default(PluginLifecycleState), which is 0, matches no named member.
    /// </summary>
    enum PluginLifecycleState {
        Created = 1,
        ParagraphLineBreaker,
        Paused,
        Stopped,
    }

    static class PluginPaths {
        const string Plugins = "Plugins";
    }
}
