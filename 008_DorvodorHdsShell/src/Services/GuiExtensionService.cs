using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Xvds;
using Dorvodor.Hds.Common;
using GalaSoft.MvvmLight.Threading;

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

            public Plugin(int tabId, Type type, IXvdsModule module, EventHandler<DisplayPluginViewEventArgs> onDisplay)
            {
                TabId = tabId;
                _pluginObject = (IGuiExtensionPlugin)Activator.CreateInstance(type);
                _pluginObject.Module = module;
                _pluginObject.DisplayPluginView += onDisplay;
            }

            public Type Type => _pluginObject.GetType();

            public IXvdsModule Module
            {
                get { return _pluginObject.Module; }
                set { _pluginObject.Module = value; }
            }

            public void ParseMessage(string message)
            {
                _pluginObject.ParseMessage(message);
            }

            public void Dispose()
            {
                _pluginObject.Dispose();
            }
        }

        /// <summary>
        /// Static class that gets the installed plugins
        /// </summary>
        internal static class GuiExtensionPluginProvider
        {
            /// <summary>
            /// Path for the plugins
            /// </summary>
            private const string PluginPath = "Plugins";

            /// <summary>
            /// The plugin classes that show each form id, in load order, and the name the plugins' FormId first gives it.
            /// </summary>
            private static readonly Dictionary<int, List<Type>> FormPlugins = new Dictionary<int, List<Type>>();

            private static readonly Dictionary<int, string> FormNames = new Dictionary<int, string>();

            public static void Load()
            {
                Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PluginPath));
            }

            /// <summary>
            /// Loads each assembly of the plugin folder and maps the form ids of its plugin views to its IGuiExtensionPlugin class.
            /// </summary>
            public static void Load(string folder)
            {
                if (!Directory.Exists(folder))
                {
                    return;
                }

                foreach (var file in Directory.GetFiles(folder, "*.dll"))
                {
                    Type[] types;
                    try
                    {
                        types = Assembly.LoadFrom(file).GetTypes();
                    }
                    catch (Exception e) when (e is BadImageFormatException || e is ReflectionTypeLoadException || e is FileLoadException)
                    {
                        continue;
                    }

                    var pluginType = types.FirstOrDefault(t => typeof(IGuiExtensionPlugin).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract);
                    if (pluginType == null)
                    {
                        continue;
                    }

                    foreach (var type in types)
                    {
                        foreach (var attribute in type.GetCustomAttributes(false).Where(a => a.GetType().Name == "PluginViewAttribute"))
                        {
                            var form = attribute.GetType().GetProperty("FormId").GetValue(attribute);
                            int formId = Convert.ToInt32(form);
                            List<Type> plugins;
                            if (!FormPlugins.TryGetValue(formId, out plugins))
                            {
                                FormPlugins[formId] = plugins = new List<Type>();
                            }

                            if (!plugins.Contains(pluginType))
                            {
                                plugins.Add(pluginType);
                            }

                            FormNames[formId] = form.GetType().IsEnum ? form.GetType().GetFields(BindingFlags.Public | BindingFlags.Static).First(f => f.GetValue(null).Equals(form)).Name : null;
                        }
                    }
                }
            }

            /// <summary>
            /// Gets the plugin class that shows the given form id, or null. A form id several plugins declare goes to the
            /// plugin of the maker the module's application names, else to the plugin its form is named after.
            /// </summary>
            public static Type GetPluginType(int formId, IXvdsModule module = null)
            {
                List<Type> plugins;
                if (!FormPlugins.TryGetValue(formId, out plugins))
                {
                    return null;
                }

                string served = module == null ? null : module.ApplicationName + " " + module.Name;
                return plugins.FirstOrDefault(t => Names(served, t)) ?? plugins.FirstOrDefault(t => Names(FormNames[formId], t)) ?? plugins[0];
            }

            /// <summary>
            /// Whether the text names the maker of the plugin class (its name without "Plugin" or "PluginBase").
            /// </summary>
            private static bool Names(string text, Type plugin)
            {
                string maker = plugin.Name.Replace("PluginBase", string.Empty).Replace("Plugin", string.Empty);
                return text != null && maker.Length > 0 && text.IndexOf(maker, StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        /// <summary>
        /// Loads the plugins of the Plugins folder beside the program.
        /// </summary>
        public GuiExtensionService()
        {
            GuiExtensionPluginProvider.Load();
        }

        /// <summary>
        /// The view (a UserControl) the plugin last asked to show.
        /// </summary>
        private object _currentView;

        /// <summary>
        /// Makes the end of a test happen once when the plugin's end message and the module's return race.
        /// </summary>
        private readonly object _testLock = new object();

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

        public bool IsTestRunning => _testRunning;

        /// <summary>
        /// Starts the test datapoint on its module; while it runs, the module's messages go to the plugin that shows
        /// the test's form. The test ends with the plugin's end-test message, an abort, or when the module's command returns.
        /// </summary>
        public bool RunTest(IXvdsDatapoint datapoint)
        {
            if (_testRunning)
            {
                return datapoint == _readWriteDatapoint;
            }

            TestStarting?.Invoke(this, EventArgs.Empty);
            _readWriteDatapoint = datapoint;
            _currentView = null;
            _currentPlugin = null; // a new plugin for this test, also while an ended test's one is still being disposed (EndTest)
            _testRunning = true;
            datapoint.Module.GeneralMessageReceived -= OnGeneralMessageReceived; // that one's handler may still be on the module
            datapoint.Module.GeneralMessageReceived += OnGeneralMessageReceived;
            TestStarted?.Invoke(this, EventArgs.Empty);
            Task.Run(() =>
            {
                try
                {
                    datapoint.Module.RunVehicleAppCommand(VehicleAppCommand.RunProcedureByVdsid, new StringBuilder(datapoint.Id.ToString()));
                }
                finally
                {
                    EndTest();
                }
            });
            return true;
        }

        public void ExecuteTest(IXvdsDatapoint datapoint)
        {
            RunTest(datapoint);
        }

        /// <summary>
        /// Runs the test after the given delay in milliseconds.
        /// </summary>
        public async void ExecuteTest(IXvdsDatapoint datapoint, int delay)
        {
            await Task.Delay(delay);
            RunTest(datapoint);
        }

        public void AbortTest()
        {
            if (_testRunning)
            {
                _readWriteDatapoint.Module.SetAbortFlag(true);
            }
        }

        public UserControl GetCurrentViewControl()
        {
            return _currentView as UserControl;
        }

        /// <summary>
        /// Hands a module message from the engine's thread to the UI thread, where plugins create their views.
        /// </summary>
        private void OnGeneralMessageReceived(object sender, GeneralMessageReceivedEventArgs e)
        {
            DispatcherHelper.UIDispatcher.Invoke((Delegate)(Action)(() => ParseGeneralMessage(e))); // Mono 6.8 throws NotImplementedException for this form (as for the Action one)
        }

        /// <summary>
        /// Routes a module message: a start-test message creates the plugin of its form id, an end-test message ends the test,
        /// every message goes to the current plugin.
        /// </summary>
        private void ParseGeneralMessage(GeneralMessageReceivedEventArgs e)
        {
            var fields = XvdsClient.SplitXvdsMessage(e.Message);
            int command, formId;
            if (fields.Length > 1 && int.TryParse(fields[0], out command) && command == (int)TestCommand.StartTest && int.TryParse(fields[1], out formId))
            {
                var type = GuiExtensionPluginProvider.GetPluginType(formId, e.Module ?? _readWriteDatapoint?.Module);
                if (type != null && _currentPlugin?.Type != type)
                {
                    _currentPlugin?.Dispose();
                    _currentPlugin = new Plugin(formId, type, e.Module ?? _readWriteDatapoint?.Module, OnDisplayPluginView);
                }
            }

            if (_currentPlugin != null)
            {
                _currentPlugin.Module = e.Module ?? _currentPlugin.Module;
                _currentPlugin.ParseMessage(e.Message);
                e.Handled = true;
            }

            if (fields.Length > 0 && fields[0] == ((int)TestCommand.EndTest).ToString())
            {
                EndTest();
            }
        }

        private void OnDisplayPluginView(object sender, DisplayPluginViewEventArgs e)
        {
            _currentView = e.View;
            DisplayPlugin?.Invoke(this, e);
        }

        private void EndTest()
        {
            lock (_testLock)
            {
                if (!_testRunning)
                {
                    return;
                }

                _testRunning = false;
            }

            TestEnding?.Invoke(this, EventArgs.Empty);

            // The plugin contract: the host disposes the plugin when its test ends, which cleans up its view models and
            // preconditions; the next test starts a new one. A cleanup may wait for the module's reply (017's automatic
            // injector cutout), which comes as a module message through the UI thread: so the plugin is disposed on a
            // task of its own and gets the module's messages until it is done.
            var plugin = _currentPlugin;
            var module = _readWriteDatapoint?.Module;
            Task.Run(() =>
            {
                plugin?.Dispose();
                if (module != null && (!_testRunning || _readWriteDatapoint.Module != module))
                {
                    module.GeneralMessageReceived -= OnGeneralMessageReceived;
                }

                Interlocked.CompareExchange(ref _currentPlugin, null, plugin);
            });
            TestEnded?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            if (_readWriteDatapoint != null)
            {
                _readWriteDatapoint.Module.GeneralMessageReceived -= OnGeneralMessageReceived;
            }

            _currentPlugin?.Dispose();
            _currentPlugin = null;
            _dataloggerHandle?.Dispose();
        }
    }
}
