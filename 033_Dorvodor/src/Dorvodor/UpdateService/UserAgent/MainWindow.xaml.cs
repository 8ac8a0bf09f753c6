/*
 * Drives an update progress window from status events raised by App.InstallerClient. Window_Loaded
 * resets the controls, subscribes to StatusChanged and starts the client, and Window_Unloaded
 * undoes both. Each status event is passed to the UI thread, where a switch sets the progress bar,
 * status text, icon and OK button. An Installed status starts the first launch path that exists
 * and shuts the application down. If no path exists, it shows a success message and the OK button
 * instead.
 */
using Dorvodor.UpdateService.Common;
using DraveVia.UserAgent;
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Dorvodor.UpdateService.UserAgent
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Picks the largest unit the value reaches and shows two decimals below 100 of that unit,
        /// whole units above. For example, 1536 gives "1.50KB", 153600 gives "150KB" and 1023 gives
        /// "1023B".
        /// </summary>
        private static string FormatBytes(long bytes)
        {
            if (bytes >= 1024 * 1024 * 1024L)   // >= 1GB
            {
                if (bytes >= 100 * 1024 * 1024 * 1024L) // >= 100GB
                    return string.Format("{0}GB", bytes / (1024 * 1024 * 1024L));
                else
                    return string.Format("{0:##.00}GB", (decimal)bytes / (1024 * 1024 * 1024));
            }

            if (bytes >= 1024 * 1024L)  // >= 1MB
            {
                if (bytes >= 100 * 1024 * 1024L)    // >= 100MB
                    return string.Format("{0}MB", bytes / (1024 * 1024L));
                else
                    return string.Format("{0:##.00}MB", (decimal)bytes / (1024 * 1024));
            }

            if (bytes >= 1024L) // >= 1KB
            {
                if (bytes >= 100 * 1024L)   // >= 100KB
                    return string.Format("{0}KB", bytes / (1024L));
                else
                    return string.Format("{0:##.00}KB", (decimal)bytes / 1024);
            }

            // Negative sizes fall through to "?".
            if (bytes >= 0)
                return string.Format("{0}B", bytes);

            return "?";
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Initialize UI
            this.buttonOk.Visibility = Visibility.Collapsed;
            // The icon stays collapsed until a failure or success image is chosen.
            this.imageStatus.Visibility = Visibility.Collapsed;
            this.textBlockStatus.Text = null;
            // Hidden keeps the bar's layout space while it waits for the first download event.
            // Collapsed, used after failure or success, removes that space.
            this.UpdateProgressBar(Visibility.Hidden);

            // Start the client
            App.InstallerClient.StatusChanged += InstallerClient_StatusChanged;
            // The handler is attached before Start so that events raised once the client runs
            // reach the window.
            App.InstallerClient.Start();
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stop the client
            App.InstallerClient.StatusChanged -= InstallerClient_StatusChanged;
            // Detaching the handler keeps the client from holding the closed window and calling
            // into it.
            App.InstallerClient.Stop();
        }

        private void InstallerClient_StatusChanged(object sender, Installer e)
        {
            // WPF controls may only be changed on the dispatcher thread, so every update is queued
            // there rather than run on the thread that raised the event.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                switch (e.Status)
                {
                    case InstallerStatus.Downloading:
                        {
                            // The bar's maximum is the total download size, so the fill shows the
                            // fraction downloaded, with both sizes formatted on top.
                            this.UpdateProgressBar(Visibility.Visible, false, string.Format("{0} of {1}", MainWindow.FormatBytes(e.BytesDownloaded), MainWindow.FormatBytes(e.DownloadSize)), e.BytesDownloaded, e.DownloadSize);
                            this.textBlockStatus.Text = string.Format("Downloading {0}...", e.Name);
                            this.buttonOk.Visibility = Visibility.Collapsed;
                            this.imageStatus.Visibility = Visibility.Collapsed;
                            break;
                        }

                    // Only the text changes here, so the last download progress stays on screen
                    // until installing begins.
                    case InstallerStatus.Downloaded:
                        {
                            this.textBlockStatus.Text = string.Format("{0} was downloaded successfully", e.Name);
                            break;
                        }

                    case InstallerStatus.DownloadFailed:
                        {
                            this.UpdateProgressBar(Visibility.Collapsed);
                            this.textBlockStatus.Text = string.Format("Download of {0} failed", e.Name);
                            this.buttonOk.Visibility = Visibility.Visible;
                            this.imageStatus.Visibility = Visibility.Visible;
                            this.imageStatus.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Failure.png"));
                            break;
                        }

                    case InstallerStatus.Installing:
                        {
                            // The install reports no byte counts, so the bar runs in indeterminate
                            // mode with no overlay text.
                            this.UpdateProgressBar(Visibility.Visible, true);
                            this.textBlockStatus.Text = string.Format("Installing {0}...", e.Name);
                            this.buttonOk.Visibility = Visibility.Collapsed;
                            this.imageStatus.Visibility = Visibility.Collapsed;
                            break;
                        }

                    case InstallerStatus.Installed:
                        {
                            this.LaunchApplication(e);
                            break;
                        }

                    case InstallerStatus.InstallFailed:
                        {
                            this.UpdateProgressBar(Visibility.Collapsed);
                            this.textBlockStatus.Text = string.Format("Installation of {0} failed", e.Name);
                            this.buttonOk.Visibility = Visibility.Visible;
                            this.imageStatus.Visibility = Visibility.Visible;
                            this.imageStatus.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Failure.png"));
                            break;
                        }
                }
            }));
        }

        /// <summary>
        /// Tries the launch paths in order and starts only the first file that exists. If the list
        /// is null or no file exists, it shows the success state instead.
        /// </summary>
        private void LaunchApplication(Installer e)
        {
            bool launched = false;

            if (e.LaunchPaths != null)
            {
                foreach (var path in e.LaunchPaths)
                {
                    if (System.IO.File.Exists(path))
                    {
                        launched = true;
                        this.textBlockStatus.Text = string.Format("Launching {0}...", e.Name);

                        // Starting the process and waiting up to 10 seconds for input idle runs
                        // off the UI thread, so the window keeps redrawing meanwhile.
                        System.Threading.Tasks.Task.Run(() =>
                        {
                            var process = new System.Diagnostics.Process()
                            {
                                StartInfo =
                                {
                                    FileName = path
                                }
                            };

                            try
                            {
                                process.Start();
                            }
                            catch (Exception)
                            {
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    this.UpdateProgressBar(Visibility.Collapsed);
                                    this.textBlockStatus.Text = string.Format("Launch of {0} failed", e.Name);
                                    this.buttonOk.Visibility = Visibility.Visible;
                                    this.imageStatus.Visibility = Visibility.Visible;
                                    this.imageStatus.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Failure.png"));
                                }));
                                return;
                            }

                            try
                            {
                                process.WaitForInputIdle(10000);
                            }
                            catch (InvalidOperationException)
                            {
                                // No message loop or already exited; the program was still started.
                            }

                            // Shutdown must run on the dispatcher thread, so it is queued back
                            // there once the launched program is idle or the wait has run out.
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                System.Windows.Application.Current.Shutdown();
                            }));
                        });
                        // Stops after the first existing path, so no second program is started.
                        break;
                    }
                }
            }

            if (!launched)
            {
                this.buttonOk.Visibility = Visibility.Visible;
                this.textBlockStatus.Text = string.Format("{0} has been installed", e.Name);
                this.UpdateProgressBar(Visibility.Collapsed);
                this.imageStatus.Visibility = Visibility.Visible;
                this.imageStatus.Source = new BitmapImage(new Uri("pack://application:,,,/Images/Success.png"));
            }
        }

        /// <summary>
        /// With the defaults, both value and maximum are 0 and the overlay text is cleared. The
        /// text and the bar always share one visibility.
        /// </summary>
        private void UpdateProgressBar(Visibility visibility, bool isIndeterminate = false, string text = null, long value = 0L, long maximum = 0L)
        {
            this.progressBar.IsIndeterminate = isIndeterminate;
            this.progressBar.Maximum = maximum;
            this.progressBar.Value = value;
            this.progressBar.Visibility = visibility;
            this.textProgressBar.Text = text;
            this.textProgressBar.Visibility = visibility;
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.Shutdown();
        }
    }
}
