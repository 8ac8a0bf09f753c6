/*
 * Runs as a Windows service that takes requests from connected clients through Server objects,
 * downloads an installer, runs it and reports each change of state to every connected client. A
 * background listener thread keeps one waiting Server at a time. It creates a Server, hooks up its
 * handlers, and blocks on eventServerConnected until that Server connects before making the next
 * one. A Download request makes sure the user agent is running, then starts an asynchronous web
 * download. The web client handlers update the shared installer field and broadcast it. An Install
 * request waits for other client processes to end, checks the file's Authenticode signature and
 * starts the installer. It then saves the state to an XML file in the temp folder, so a later
 * connection can report how the installer ended.
 */
using Dorvodor.UpdateService.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceProcess;
using System.Threading;
using System.Xml.Serialization;

namespace Dorvodor.UpdateService
{
    public class InstallerService : ServiceBase
    {
        /// <summary>
        /// Used in milliseconds: 5000 ms for the web client timeout, for each wait on a client
        /// process exit and for the wait for the user agent to connect.
        /// </summary>
        private const Int32 DownloadTimeout = 5 * 1000;
        private const String UserAgentExecutableName = "DorvodorUpdateAgent.exe";
        /// <summary>
        /// Has no ".exe" because Process.ProcessName omits the extension; it is used both to find a
        /// running agent and to leave the agent alone when closing clients before an install.
        /// </summary>
        private const String UserAgentProcessName = "DorvodorUpdateAgent";

        /// <summary>
        /// Cleared by OnStop so the listener loop ends after its current wait.
        /// </summary>
        private Boolean running = false;
        /// <summary>
        /// Shared between the listener thread, event handlers and OnStop; every access to it takes
        /// a lock on the list itself.
        /// </summary>
        private List<Server> servers;
        /// <summary>
        /// Set by ServerConnected to release the listener thread, and by OnStop so a listener
        /// blocked on it can wake and see running is false.
        /// </summary>
        private ManualResetEvent eventServerConnected;
        /// <summary>
        /// Reset just before launching the agent and set by any Server connection; LaunchUserAgent
        /// waits on it to learn that the agent reached the pipe server.
        /// </summary>
        private readonly ManualResetEvent eventUserAgentConnected = new ManualResetEvent(false);
        private DorvodorWebClient webClient;

        /// <summary>
        /// The one download being tracked; the web client handlers receive no installer of their
        /// own, so they read and update this object.
        /// </summary>
        private Installer installer;

        private IContainer components = null;

        public InstallerService()
        {
            InitializeComponent();

            this.eventServerConnected = new ManualResetEvent(false);
            this.servers = new List<Server>();

            // Replaces the name set in InitializeComponent; "DraveVia" matches the ServiceName
            // that ProjectInstaller registers.
            this.ServiceName = "DraveVia";
            this.webClient = new DorvodorWebClient();
            // A single web client is reused for every download, so its timeout and handlers are
            // set up once here.
            this.webClient.Timeout = InstallerService.DownloadTimeout;
            this.webClient.DownloadFileCompleted += this.WebClient_DownloadFileCompleted;
            this.webClient.DownloadProgressChanged += this.WebClient_DownloadProgressChanged;
        }

        /// <summary>
        /// Written after an installer starts and read back on each client connection, so the
        /// outcome of a running install can still be reported later.
        /// </summary>
        private String InstallerSettingsPath => Path.Combine(Path.GetTempPath(), "InstallerSettings.xml");

        /// <summary>
        /// Because of Conditional("DEBUG"), calls to Start are removed from non-DEBUG builds; it
        /// lets a debug host run the service logic without the service control manager.
        /// </summary>
        [Conditional("DEBUG")]
        public void Start()
        {
            OnStart(null);
        }

        protected override void OnStart(String[] args)
        {
            // Guards against a second start creating a second listener thread.
            if (running == false)
            {
                running = true;

                Thread listenerThread = new Thread(ListenThread);
                // A background thread does not keep the process alive once the service stops.
                listenerThread.IsBackground = true;
                listenerThread.Name = "DORVODOR Update Service listener thread";
                listenerThread.Start();
            }

            base.OnStart(args);
        }

        protected override void OnStop()
        {
            Log.WriteLine("Stopping.");
            running = false;
            eventServerConnected.Set();

            lock (this.servers)
            {
                // Walks backwards so RemoveAt does not shift entries that have not been closed
                // yet.
                for (Int32 s = this.servers.Count - 1; s > -1; --s)
                {
                    this.servers[s].Close();
                    this.servers.RemoveAt(s);
                }
            }

            Log.WriteLine("Closed the servers down.");
            base.OnStop();
        }

        private void ListenThread()
        {
            while (this.running == true)
            {
                // Handlers are attached before the Server is added, so no event of a listed Server
                // is missed.
                Server server = new Server();
                server.Connected += ServerConnected;
                server.Disconnected += ServerDisconnected;
                server.Download += ServerDownload;
                server.Install += ServerInstall;

                lock (this.servers)
                {
                    this.servers.Add(server);
                }

                server.WaitForConnection();
                Log.WriteLine("Waiting for a listener.");
                // Blocks until ServerConnected or OnStop sets the event, so a new Server is only
                // created after the current one has a client.
                this.eventServerConnected.WaitOne();
                Log.WriteLine("Found a listener.");

                // A ManualResetEvent stays signalled until reset; without this the next loop would
                // not wait and would keep creating Servers.
                this.eventServerConnected.Reset();
                Log.WriteLine("Reset for the next listener.");
            }
        }

        /// <summary>
        /// Picks the target path, records it on the installer and starts an asynchronous download;
        /// the outcome arrives through the web client's completion handler, not as a return value.
        /// </summary>
        private void DownloadApplication(Installer installer)
        {
            this.installer.Status = InstallerStatus.Downloading;
            this.SendStatus(this.installer);
            ProxyLoader.LoadProxyIfNeeded(new[] { installer.Url});
            Uri uri = new Uri(installer.Url);
            String downloadPath = null;

            if (String.IsNullOrWhiteSpace(installer.DownloadPath) == false)
            {
                // A requested path is first confined to the temp folder. If creating its directory
                // throws but the directory exists anyway, the finally block still accepts the
                // path.
                installer.DownloadPath = KeptInTemporaryFolder(installer.DownloadPath);

                try
                {
                    if (Directory.CreateDirectory(Path.GetDirectoryName(installer.DownloadPath)).Exists == true)
                    {
                        downloadPath = installer.DownloadPath;
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteError(ex);
                }
                finally
                {
                    if (String.IsNullOrWhiteSpace(downloadPath) == true && Directory.Exists(Path.GetDirectoryName(installer.DownloadPath)) == true)
                    {
                        downloadPath = installer.DownloadPath;
                    }
                }
            }

            // Fallback when no usable path was given: the last URL segment inside the temp folder,
            // so a URL ending in /files/setup.msi is saved as setup.msi in the temp folder.
            if (String.IsNullOrWhiteSpace(downloadPath) == true)
            {
                String temporaryPath = Path.GetTempPath();
                String fileName = uri.Segments.Last();
                downloadPath = Path.Combine(temporaryPath, fileName);
            }

            // Stored so that the completion handler can delete a failed partial file and the
            // install step can find the file.
            this.installer.DownloadPath = downloadPath;

            Log.WriteLine(String.Format("Downloading '{0}' to '{1}'", uri, downloadPath));

            if (this.webClient.Proxy != null)
            {
                Log.WriteLine(String.Format("Proxy: '{0}'", this.webClient.Proxy.GetProxy(uri)));
            }

            // Returns at once; progress and completion are raised later on the web client's
            // events.
            this.webClient.DownloadFileAsync(uri, downloadPath);
        }

        /// <summary>
        /// The path when it lies in the temporary folder, else the file of that name there: a client names no other place
        /// for the service to write a download to or run an installer from.
        /// </summary>
        private static String KeptInTemporaryFolder(String path)
        {
            String folder = Path.GetTempPath();
            // GetFullPath resolves relative segments before the prefix test. A path such as
            // "..\x.exe" under the temp folder fails the test and becomes x.exe directly in the
            // temp folder.
            String fullPath = Path.GetFullPath(path);
            // The comparison ignores case to match Windows file names.
            return fullPath.StartsWith(folder, StringComparison.OrdinalIgnoreCase) ? fullPath : Path.Combine(folder, Path.GetFileName(fullPath));
        }

        /// <summary>
        /// Returns true only if the status is Installed when it finishes; ServerInstall does not
        /// use the result.
        /// </summary>
        private Boolean InstallApplication(Installer installer)
        {
            installer.Status = InstallerStatus.Installing;
            this.SendStatus(installer);
            Log.WriteLine("Told Application we are about to install.");

            Server[] connected;
            lock (this.servers)
            {
                // Takes a snapshot so the waits below, up to 15 seconds per client, run without
                // holding the lock that SendStatus and ServerDisconnected need.
                connected = this.servers.ToArray();
            }

            foreach(var server in connected)
            {
                Log.WriteLine("Waiting for Server's client to close.");
                // Skips Servers with no client process, the user agent itself and clients that
                // have already exited.
                if (server.Client != null && server.Client.ProcessName.Equals(UserAgentProcessName) == false && server.Client.HasExited == false)
                {
                    Log.WriteLine($"Server has a client that is still open: {server.Client.ProcessName}: {server.Client.Id}");
                    try
                    {
                        // Escalates in three steps: wait, then ask the main window to close and
                        // wait, then kill and wait, each wait lasting up to 5 seconds.
                        if (server.Client.WaitForExit(DownloadTimeout) == false)
                        {
                            server.Client.CloseMainWindow();

                            if (server.Client.WaitForExit(DownloadTimeout) == false)
                            {
                                server.Client.Kill();

                                if (server.Client.WaitForExit(DownloadTimeout) == false)
                                {
                                    Log.WriteError("Waited for client " + server.Client.ProcessName + " to exit, and after 3 attempts it is still open.");
                                }
                            }
                        }
                    }
                    catch (InvalidOperationException)
                    {
                        Log.WriteLine("The client has ended.");
                    }
                }
            }

            Log.WriteLine("Waited some time to let the app clean up before install.");

            // A blank path is passed on as it is. Any other path is confined to the temp folder
            // again, so only a file there is verified and run.
            String downloadPath = String.IsNullOrWhiteSpace(installer.DownloadPath) ? installer.DownloadPath : KeptInTemporaryFolder(installer.DownloadPath);

            if (Authenticode.Authenticate(downloadPath) == false)
            {
                Thread.Sleep(2000);
                Log.WriteError("Installer failed to verify before install.");
                installer.Status = InstallerStatus.InstallFailed;
                this.SendStatus(installer);
                return false;
            }

            Process process = new Process();
            process.StartInfo = new ProcessStartInfo();

            // The extension test is case-sensitive, so only a lower-case ".msi" file is handed to
            // msiexec; any other file is run directly.
            if (Path.GetExtension(downloadPath) == ".msi")
            {
                process.StartInfo.FileName = "msiexec.exe";
                if (!string.IsNullOrEmpty(installer.Arguments))
                {
                    // For example, Arguments "/qn" gives msiexec.exe /qn "<path>"; the quotes keep
                    // a path with spaces as a single argument.
                    process.StartInfo.Arguments = installer.Arguments + " \"" + downloadPath + "\"";
                }
                else
                {
                    process.StartInfo.Arguments = "\"" + downloadPath + "\"";
                }
            }
            else
            {
                process.StartInfo.FileName = downloadPath;
                if (!string.IsNullOrEmpty(installer.Arguments))
                {
                process.StartInfo.Arguments = installer.Arguments;
                }
                if (!string.IsNullOrEmpty(installer.InstallShieldResponseFilePath))
                {
                    if (!string.IsNullOrEmpty(process.StartInfo.Arguments))
                    {
                        process.StartInfo.Arguments += " /f1\"" + installer.InstallShieldResponseFilePath + "\"";
                    }
                    else
                    {
                        process.StartInfo.Arguments = "/f1\"" + installer.InstallShieldResponseFilePath + "\"";
                    }
                }
            }

            Log.WriteLine($"Installing {installer.Name}, Cmd = {process.StartInfo.FileName} {process.StartInfo.Arguments}");

            try
            {
                if (process.Start() == true)
                {
                    Log.WriteLine("Installer started successfully");
                    // The process id is saved together with the Installing status, which is what
                    // CheckIfResumingInstallation needs before it attaches to this process later.
                    installer.ProcessId = process.Id;

                    SaveInstallerToFile(installer, InstallerSettingsPath);
                    SendStatus(installer);
                }
                else
                {
                    Log.WriteError("Failed to start installer");
                }
            }
            catch (Exception ex)
            {
                Log.WriteError("Error installing '" + process.StartInfo.FileName + "'", ex);
                installer.Status = InstallerStatus.InstallFailed;
                installer.Error = ex;
                this.SendStatus(installer);
            }

            return installer.Status == InstallerStatus.Installed;
        }

        /// <summary>
        /// Returns true if an agent is already running, or if one is started and a Server
        /// connection is signalled within 5 seconds.
        /// </summary>
        private Boolean LaunchUserAgent()
        {
            Log.WriteLine("Launching user agent...");
            var uaLaunchSuccess = false;

            // Don't need to launch an instance of the user agent if there is already one running
            if (Process.GetProcessesByName(UserAgentProcessName).Length == 0)
            {
                String uaPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, UserAgentExecutableName);

                if(File.Exists(uaPath))
                {
                    Log.WriteLine("Trying to start user agent: " + uaPath);
                    // Reset before the launch so an earlier connection cannot count as the agent
                    // connecting.
                    this.eventUserAgentConnected.Reset();
                    ApplicationLoader.PROCESS_INFORMATION procInfo;
                    if (ApplicationLoader.StartProcessAndBypassUAC(uaPath, out procInfo))
                    {
                        Log.WriteLine("Successfully started user agent");
                        uaLaunchSuccess = true;
                    }
                    else
                    {
                        // The fallback Process.Start runs the agent under the service's own
                        // account.
                        Log.WriteLine("Trying the user agent the backup way.");
                        Process ph = new Process();
                        ph.StartInfo = new ProcessStartInfo(uaPath);
                        if(ph.Start())
                        {
                            ph.PriorityClass = ProcessPriorityClass.High;
                            Log.WriteLine("Successfully started user agent with backup way.");
                            uaLaunchSuccess = true;
                        }
                        else
                        {
                            Log.WriteLine("Failed to start the user agent at '{0}'", uaPath);
                        }
                    }
                }
                else
                {
                    Log.WriteError("Failed to find the user agent at '{0}'", uaPath);
                }

                if (uaLaunchSuccess)
                {
                    Log.WriteLine("Waiting for user agent to connect to pipe server...");
                    // The result becomes the outcome of the wait, so a started agent that never
                    // connects counts as a failure.
                    uaLaunchSuccess = this.eventUserAgentConnected.WaitOne(DownloadTimeout);
                    if (uaLaunchSuccess)
                    {
                        Log.WriteLine("User agent connected to pipe server");
                    }
                    else
                    {
                        Log.WriteError("Timeout occurred waiting for user agent to connect to pipe server");
                    }
                }
            }
            else
            {
                Log.WriteLine("Launch user agent requested, but user agent is already running");
                uaLaunchSuccess = true;
            }

            return uaLaunchSuccess;
        }

        /// <summary>
        /// Sends the same installer state to every listed Server under the list lock.
        /// </summary>
        private void SendStatus(Installer install)
        {
            lock (this.servers)
            {
                foreach (Server server in this.servers)
                {
                    server.SendStatus(install);
                }
            }
        }


        /// <summary>
        /// Returns null when the file is missing or cannot be deserialized; the error is logged,
        /// not thrown.
        /// </summary>
        private Installer LoadInstallerFromFile(String path)
        {
            Log.WriteLine("Loading installer settings from {0}", path);

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(Installer));

            if (File.Exists(path))
            {
                try
                {
                    using (FileStream fs = File.OpenRead(path))
                    {
                        return (Installer)xmlSerializer.Deserialize(fs);
                    }
                    
                } catch (Exception e)
                {
                    // Probably a corrupted or poor file
                    Log.WriteError("Failed to deserialize Installer", e);
                }

            }

            return null;
        }

        private bool SaveInstallerToFile(Installer installer, String path)
        {
            Log.WriteLine("Saving installer settings to {0}", path);

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(Installer));

            try
            {
                // FileMode.Create truncates an existing file, so the file only ever holds the
                // latest installer.
                using (Stream stream = File.Open(path, FileMode.Create))
                {
                    xmlSerializer.Serialize(stream, installer);
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteError("Error serializing Installer", ex);
                return false;
            }
        }

        /// <summary>
        /// Runs on every Server connection. It acts only when the saved state says Installing with
        /// a positive process id.
        /// </summary>
        private void CheckIfResumingInstallation()
        {
            var storedInstaller = this.LoadInstallerFromFile(InstallerSettingsPath);

            if(storedInstaller != null && storedInstaller.Status == InstallerStatus.Installing && storedInstaller.ProcessId > 0)
            {
                try
                {
                    // GetProcessById throws when no process has that id; the catch below then
                    // records the install as Installed.
                    Process installerProcess = Process.GetProcessById(storedInstaller.ProcessId);

                    if (installerProcess != null)
                    {
                        installerProcess.Exited += (object s, EventArgs args) =>
                        {
                            // Exit code 0 becomes Installed and anything else becomes
                            // InstallFailed; the new status is broadcast and saved, so later
                            // checks no longer match.
                            if (installerProcess.ExitCode == 0)
                            {
                                storedInstaller.Status = InstallerStatus.Installed;
                            }
                            else
                            {
                                storedInstaller.Status = InstallerStatus.InstallFailed;
                            }
                            SendStatus(storedInstaller);
                            SaveInstallerToFile(storedInstaller, InstallerSettingsPath);
                        };
                        // Exited is only raised once EnableRaisingEvents is true.
                        installerProcess.EnableRaisingEvents = true;
                    }
                } catch (Exception e)
                {
                    Log.WriteError("Could not get installer process by ID", e);
                    storedInstaller.Status = InstallerStatus.Installed;
                    SendStatus(storedInstaller);
                    SaveInstallerToFile(storedInstaller, InstallerSettingsPath);
                }            
            }

        }


        /// <summary>
        /// Download the application.
        /// </summary>
        private void ServerDownload(Object sender, Installer e)
        {
            // The new request replaces any installer tracked before, and the web client handlers
            // report on this object from now on.
            this.installer = e;

            if (LaunchUserAgent())
            {
                this.DownloadApplication(this.installer);
            }
            else
            {
                this.installer.Status = InstallerStatus.NoUserAgent;
                this.SendStatus(this.installer);
            }
        }

        /// <summary>
        /// Install the application.
        /// </summary>
        private void ServerInstall(Object sender, Installer e)
        {
            if (LaunchUserAgent())
            {
                // Uses the installer that came with the request, not the tracked download field.
                this.InstallApplication(e);
            }
            else
            {
                e.Status = InstallerStatus.NoUserAgent;
                this.SendStatus(e);
            }
        }

        private void WebClient_DownloadProgressChanged(Object sender, DownloadProgressChangedEventArgs e)
        {
            // Progress that arrives after the status has left Downloading is ignored.
            if (this.installer.Status != InstallerStatus.Downloading)
            {
                return;
            }

            this.installer.BytesDownloaded = e.BytesReceived;
            // WebClient reports -1 here when the server gives no content length.
            this.installer.DownloadSize = e.TotalBytesToReceive;
            this.SendStatus(this.installer);
        }

        private void WebClient_DownloadFileCompleted(Object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled == true)
            {
                Log.WriteLine($"Download of '{this.installer.Url}' was canceled");
                this.installer.Status = InstallerStatus.DownloadCancelled;
            }
            else if (e.Error != null)
            {
                Log.WriteError($"Download of '{this.installer.Url}' failed", e.Error);
                this.installer.Status = InstallerStatus.DownloadFailed;
                this.installer.Error = e.Error;

                // Only the failed case deletes the partial file; a cancelled download leaves it in
                // place.
                if (File.Exists(this.installer.DownloadPath) == true)
                {
                    File.Delete(this.installer.DownloadPath);
                }
            }
            else
            {
                Log.WriteLine($"Download of '{this.installer.Url}' completed");
                this.installer.Status = InstallerStatus.Downloaded;
            }

            this.SendStatus(this.installer);
        }

        private void ServerConnected(Object sender, EventArgs e)
        {
            string msg = string.Empty;
            if (sender != null && sender is Server)
            {
                Server incomingServer = sender as Server;
                if (incomingServer.Client == null)
                {
                    msg = "Connected Server: Don't have client information.";
                } else
                {
                    msg = $"Connected Server Info: {incomingServer.Client.ProcessName} {incomingServer.Client.Id}";
                }
            } else
            {
                msg = "Sender isn't a Server";
            }
            Log.WriteLine("Server Connected now. " + msg);
            // Releases the listener thread so it can create the next Server.
            this.eventServerConnected.Set();
            // Any connection counts as the user agent connecting for LaunchUserAgent's wait.
            this.eventUserAgentConnected.Set();
            this.CheckIfResumingInstallation();
        }

        private void ServerDisconnected(Object sender, EventArgs e)
        {
            Server server = (Server)sender;

            lock (this.servers)
            {
                // Removing the Server stops SendStatus from sending to a client that has gone.
                this.servers.Remove(server);
            }
        }

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ServiceName = "DorvodorInstallerService";
        }
    }
}
