/*
 * Talks to a local update agent over a named pipe to list the installed OEM applications and
 * follow their update status. Start connects once and then calls CheckForUpdates, which runs a
 * sequence of requests on a background task: the application count, the info of each application
 * by index, and finally the update command. Answers arrive asynchronously in
 * OnPipeMessageReceived. It stores each result in a shared field and signals the AutoResetEvent
 * that Ask waits on for up to five seconds. Status answers update the matching application,
 * recount the updates and raise events. AvailableApps is swapped and read under a lock on this
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Dorvodor.Hds.Shell.Entities.Ralvomex;
using Dorvodor.Hds.Shell.Models.Ralvomex;
using Dorvodor.Core.Pipes;


namespace Dorvodor.Hds.Shell.Services.Ralvomex
{
    public partial class RalvomexOemAppUpdateService : IRalvomexOemAppUpdateService, IDisposable
    {
        /// <summary>
        /// Command words. Each answer from the agent starts with the same word, so Answer can
        /// switch on it.
        /// </summary>
        const string APPLICATION_COUNT_COMMAND = "APP_COUNT";
        const string APPLICATION_INFO_COMMAND = "APP_INFO";
        const string APPLICATION_STATUS_COMMAND = "APP_STATUS";
        const string UPDATE_COMMAND = "CHECK_UPDATES";

        private readonly IRalvomexConfigurationService ralvomexConfigurationService;
        private readonly IOemApplicationService oemApplicationService;
        private readonly ILogService logService;
        
        /// <summary>
        /// Set only after a successful connect and cleared by Stop; null means there is no open
        /// pipe.
        /// </summary>
        ClientPipe oemUpdateCommunication;
        /// <summary>
        /// appsInstalled comes from the count answer. appsReceived counts the info answers of the
        /// current check, and the update command is sent only when the two match.
        /// </summary>
        Int32 appsInstalled = 0;
        Int32 appsReceived = 0;

        /// <summary>
        /// Holds the last info answer until the waiting loop adds it to the new list.
        /// </summary>
        RalvomexApplicationModel _tempApp;
        /// <summary>
        /// One event per kind of answer: Answer sets it, and Ask resets it and waits on it.
        /// </summary>
        AutoResetEvent _countDone = new AutoResetEvent(false);
        AutoResetEvent _appInfoDone = new AutoResetEvent(false);
        AutoResetEvent _appStatusDone = new AutoResetEvent(false);
        /// <summary>
        /// Keeps a second check from starting while one is running.
        /// </summary>
        bool checKForUpdatesInProgress = false;

        public event EventHandler CheckForUpdatesCompleted;
        public event EventHandler NumberOfUpdatesChanged;
        public event EventHandler<RalvomexApplicationModel> AppStatusUpdated;
        public List<RalvomexApplicationModel> AvailableApps { get; private set; }

        public int NumberOfUpdates { get; private set; }

        /// <summary>
        /// Comes from the configuration, not from the pipe state.
        /// </summary>
        public bool Connected
        {
            get
            {
                return this.ralvomexConfigurationService.IsRalvomexConfig();
            }
        }

        /// <summary>
        /// The named pipe of the Ralvomex OEM application update agent.
        /// </summary>
        public const string PipeName = "RalvomexOemAppUpdate";

        /// <summary>
        /// Milliseconds, used both for connecting and for waiting on each answer.
        /// </summary>
        private const int Timeout = 5000;

        private readonly string pipeName;

        public RalvomexOemAppUpdateService(IRalvomexConfigurationService ralvomexConfigurationService, IOemApplicationService oemApplicationService, ILogService logService)
            : this(ralvomexConfigurationService, oemApplicationService, logService, PipeName)
        {
        }

        /// <summary>
        /// Takes the pipe name to connect to; the public constructor passes PipeName.
        /// </summary>
        internal RalvomexOemAppUpdateService(IRalvomexConfigurationService ralvomexConfigurationService, IOemApplicationService oemApplicationService, ILogService logService, string pipeName)
        {
            this.ralvomexConfigurationService = ralvomexConfigurationService;
            this.oemApplicationService = oemApplicationService;
            this.logService = logService;
            this.pipeName = pipeName;
            AvailableApps = new List<RalvomexApplicationModel>();
        }

        /// <summary>
        /// On a Ralvomex system, connects to the update agent and checks for updates.
        /// </summary>
        public void Start()
        {
            // The configuration is reloaded before Connected is read. A Start while a pipe is
            // already held does nothing.
            this.ralvomexConfigurationService.Load();
            if (!Connected || oemUpdateCommunication != null)
            {
                return;
            }
            var pipe = new ClientPipe(pipeName);
            pipe.PipeMessageReceived += OnPipeMessageReceived;
            // When the agent closes the pipe, Stop clears the field so a later Start can connect
            // again.
            pipe.PipeClosed += (s, e) => Stop();
            if (!pipe.Connect(Timeout))
            {
                logService.WriteLine("Ralvomex OEM application update agent not reached on pipe {0}", pipeName);
                // A pipe that failed to connect is disposed and not kept, so
                // oemUpdateCommunication stays null.
                pipe.Dispose();
                return;
            }
            oemUpdateCommunication = pipe;
            CheckForUpdates();
        }

        public void Stop()
        {
            // The pipe is taken out of the field before it is disposed, so other code sees null
            // rather than a disposed pipe. A second call finds null and does nothing.
            var pipe = oemUpdateCommunication;
            oemUpdateCommunication = null;
            pipe?.Dispose();
        }

        /// <summary>
        /// Asks the agent for its applications one by one, then to look for updates; each answer is awaited in turn.
        /// </summary>
        public void CheckForUpdates()
        {
            // A call made while a check is running is ignored, and no completed event is raised
            // for it.
            if (checKForUpdatesInProgress)
            {
                return;
            }
            // With no pipe the check completes at once, so listeners still get
            // CheckForUpdatesCompleted.
            if (oemUpdateCommunication == null)
            {
                CheckForUpdatesCompleted?.Invoke(this, EventArgs.Empty);
                return;
            }
            checKForUpdatesInProgress = true;
            Task.Run(() =>
            {
                try
                {
                    var apps = new List<RalvomexApplicationModel>();
                    appsReceived = 0;
                    if (Ask(APPLICATION_COUNT_COMMAND, _countDone))
                    {
                        // The loop stops at the first info request that times out, so apps keeps
                        // only the answers received up to then. For example, a count of 3 and a
                        // timeout at index 1 leave one app.
                        for (int i = 0; i < appsInstalled && Ask(APPLICATION_INFO_COMMAND + "|" + i, _appInfoDone); i++)
                        {
                            apps.Add(_tempApp);
                        }
                    }
                    // The new list replaces the old one under the same lock that Answer uses for
                    // status lookups.
                    lock (this)
                    {
                        AvailableApps = apps;
                    }
                    // Only a complete list leads to the update command; status answers for each
                    // application are expected after it.
                    if (appsReceived == appsInstalled)
                    {
                        oemUpdateCommunication?.Send(UPDATE_COMMAND);
                    }
                    UpdateNumberOfUpdates();
                }
                catch (Exception ex)
                {
                    logService.WriteError("Ralvomex OEM application update check failed", ex);
                }
                finally
                {
                    // Cleared in finally so a failure does not block later checks. The completed
                    // event is raised after every check that started.
                    checKForUpdatesInProgress = false;
                    CheckForUpdatesCompleted?.Invoke(this, EventArgs.Empty);
                }
            });
        }

        private bool Ask(string command, AutoResetEvent done)
        {
            var pipe = oemUpdateCommunication;
            if (pipe == null)
            {
                return false;
            }
            // Reset before sending, so a signal left over from an earlier late answer does not end
            // this wait at once.
            done.Reset();
            pipe.Send(command);
            // False when no answer arrives within Timeout.
            return done.WaitOne(Timeout);
        }

        /// <summary>
        /// Answers of the agent: "APP_COUNT|n", "APP_INFO|json of one application", "APP_STATUS|id|status|bytes received|bytes total".
        /// </summary>
        private void OnPipeMessageReceived(object sender, PipeEventArgs e)
        {
            try
            {
                Answer(e.Message);
            }
            catch (Exception ex)
            {
                logService.WriteError("Ralvomex OEM application update agent message not understood: " + e.Message, ex);
            }
        }

        private void Answer(string message)
        {
            // Splits at the first bar only, so the JSON of an info answer reaches the deserializer
            // whole.
            var parts = message.Split(new[] { '|' }, 2);
            switch (parts[0])
            {
                case APPLICATION_COUNT_COMMAND:
                    // A missing or non-numeric count throws here; OnPipeMessageReceived logs the
                    // exception and the message.
                    appsInstalled = int.Parse(parts[1]);
                    _countDone.Set();
                    break;
                case APPLICATION_INFO_COMMAND:
                    _tempApp = JsonConvert.DeserializeObject<RalvomexApplicationModel>(parts[1]);
                    appsReceived++;
                    _appInfoDone.Set();
                    break;
                case APPLICATION_STATUS_COMMAND:
                    // status[0] is the application id and status[1] the status name, followed by
                    // optional received and total bytes. For example, four parts set both byte
                    // counts, while two parts set both to 0.
                    var status = parts[1].Split('|');
                    RalvomexApplicationModel app;
                    lock (this)
                    {
                        app = AvailableApps.FirstOrDefault(a => a.Id == status[0]);
                    }
                    if (app != null)
                    {
                        app.Status = (RalvomexApplicationStatus)Enum.Parse(typeof(RalvomexApplicationStatus), status[1]);
                        app.BytesReceived = status.Length > 2 ? int.Parse(status[2]) : 0;
                        app.BytesTotal = status.Length > 3 ? int.Parse(status[3]) : 0;
                        if (app.Status == RalvomexApplicationStatus.Current)
                        {
                            // When an application reaches the Current status, the OEM application
                            // service is asked to refresh.
                            oemApplicationService.Refresh();
                        }
                        UpdateNumberOfUpdates();
                        AppStatusUpdated?.Invoke(this, app);
                    }
                    // Signalled even when no application matched the id.
                    _appStatusDone.Set();
                    break;
            }
        }

        /// <summary>
        /// Counts the apps flagged IsUpdate under the lock, and raises NumberOfUpdatesChanged only
        /// when the count differs from the stored one.
        /// </summary>
        private void UpdateNumberOfUpdates()
        {
            int count;
            lock (this)
            {
                count = AvailableApps.Count(a => a.IsUpdate);
            }
            if (count != NumberOfUpdates)
            {
                NumberOfUpdates = count;
                NumberOfUpdatesChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Dispose()
        {
            // Closes the pipe before the wait handles are disposed.
            Stop();
            _countDone.Dispose();
            _appInfoDone.Dispose();
            _appStatusDone.Dispose();
        }
    }
}
