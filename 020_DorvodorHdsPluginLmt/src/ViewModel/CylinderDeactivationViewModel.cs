/*
 * Drives an interactive cylinder deactivation test from server messages and user clicks. A start
 * message builds one CylinderDeactivationModel per cylinder datapoint and subscribes to their
 * Clicked events. A cylinder click or the activate-system command first snapshots the page state,
 * then updates the UI, records the datapoint under test and sends an ExecuteTest message. A
 * success reply appends a status line to the accumulated result text, while a failure reply
 * restores the snapshot and logs the failure. On quit the accumulated text is written to the
 * vehicle history.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Lmt.Entities;
using Dorvodor.Hds.Plugin.Lmt.Model;
using Dorvodor.Hds.Plugin.Lmt.Properties;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;
using System;

namespace Dorvodor.Hds.Plugin.Lmt.ViewModel
{
    /// <summary>
    /// The click handlers let only one cylinder be selected at a time. While a cylinder is selected
    /// the activate-system button is disabled, and while the system caption reads Off the cylinder
    /// controls are disabled instead.
    /// </summary>
    class CylinderDeactivationViewModel : PluginViewModelBase
    {        
        private bool activateSystemEnabled = false;
        /// <summary>
        /// Button caption that also serves as the system state. When it equals the On resource,
        /// pressing sends state 1 and switches it to Off; when it is Off, pressing sends state 0
        /// and switches it back. Its setter copies the caption to every cylinder's Text.
        /// </summary>
        private string activateSystemText;
        private ICommand activateSystemCommand;

        /// <summary>
        /// Test results specific to this layout
        /// </summary>
        private string testResultsDescription;

        /// <summary>
        /// Stored test result to write to the vehicle hisotory
        /// </summary>
        private VehicleHistoryTestResult testResult;

        /// <summary>
        /// Save datapoint of last selected cylinder action
        /// </summary>
        private IXvdsDatapoint testedDatapoint;

        /// <summary>
        /// Text description of current state
        /// </summary>
        private string snapshot;

        /// <summary>
        /// Default constructor
        /// </summary>
        public CylinderDeactivationViewModel()
        {
            // Design-time sample data only, so the designer shows four cylinder buttons without a
            // server connection.
            if (IsInDesignModeStatic)
            {
                Cylinders = new ObservableCollection<CylinderDeactivationModel>
                {
                    new CylinderDeactivationModel()
                    {
                        Datapoint = null,
                        Index = 0,
                        Name = "1",
                        Button = new Button(),
                        Enabled = true,
                        Selected = false,
                        Text = Plugin.Base.Properties.Resources.On
                    },
                    new CylinderDeactivationModel()
                    {
                        Datapoint = null,
                        Index = 1,
                        Name = "4",
                        Button = new Button(),
                        Enabled = true,
                        Selected = false,
                        Text = Plugin.Base.Properties.Resources.On
                    },
                    new CylinderDeactivationModel()
                    {
                        Datapoint = null,
                        Index = 2,
                        Name = "6",
                        Button = new Button(),
                        Enabled = true,
                        Selected = false,
                        Text = Plugin.Base.Properties.Resources.On
                    },
                    new CylinderDeactivationModel()
                    {
                        Datapoint = null,
                        Index = 3,
                        Name = "7",
                        Button = new Button(),
                        Enabled = true,
                        Selected = false,
                        Text = Plugin.Base.Properties.Resources.On
                    }
                };
                RaisePropertyChanged(() => Cylinders);
            }

            // Cylinders collection could still be null from a previous test
            if (Cylinders == null)
            {
                // Must exist before ActivateSystemText is set below, since that setter enumerates
                // Cylinders.
                Cylinders = new ObservableCollection<CylinderDeactivationModel>();
            }

            ProgressText = Resources.CylDeactivAllOffStatus;

            ActivateSystemEnabled = true;
            // activateSystemText starts as null, so Set reports a change here and the setter also
            // runs its cylinder and ProgressText updates.
            ActivateSystemText = Plugin.Base.Properties.Resources.On;

            StopTestVisible = true;
            StartTestVisible = false;
        }

        /// <summary>
        /// Gets a list of simple cylinder controls
        /// </summary>
        public ObservableCollection<CylinderDeactivationModel> Cylinders { get; set; }        

        /// <summary>
        /// Sets and gets the activate system text
        /// </summary>
        public string ActivateSystemText
        {
            get { return activateSystemText; }

            set
            {
                // Set returns false when the value is unchanged, so the cylinder captions and
                // ProgressText are rewritten only on an actual change.
                if (Set(ref activateSystemText, value))
                {
                    // Every cylinder caption follows the system caption, so RestoreSnapshot and
                    // OnStop must set any per-cylinder captions after this property.
                    foreach (var cylinder in Cylinders)
                    {
                        cylinder.Text = value;
                    }

                    // The On caption maps to the all-off status text; any other caption, including
                    // Off, maps to the system-on status.
                    ProgressText = (value == Plugin.Base.Properties.Resources.On) ?
                        Resources.CylDeactivAllOffStatus :
                        Resources.CylDeactivSystemOnStatus;
                }
            }
        }

        /// <summary>
        /// Sets and gets if the activate system button should be enabled
        /// </summary>
        public bool ActivateSystemEnabled
        {
            get { return activateSystemEnabled; }
            set { Set(ref activateSystemEnabled, value); }
        }

        /// <summary>
        /// Gets activate system command
        /// </summary>
        public ICommand ActivateSystemCommand
        {
            get
            {
                // Created on first access and reused for later bindings.
                return activateSystemCommand ?? (activateSystemCommand = new RelayCommand(OnActivateSystem));
            }
        }

        #region OnClick Methods

        /// <summary>
        /// Save state of the current page for error restore
        /// </summary>
        private void CreateSnapshot()
        {
            // Builds a '§'-delimited record: the caption, enabled flag and cylinder count, then
            // each cylinder's caption, enabled and selected flags, with '§' after every field. For
            // example, two cylinders give "On§True§2§On§True§False§Off§True§True§", which splits
            // into nine values plus a trailing empty string. Only one snapshot is kept, and each
            // click overwrites it.
            snapshot = string.Empty;

            // bool is written as True or False, which bool.Parse accepts on restore.
            snapshot += string.Format("{0}§{1}§{2}§", ActivateSystemText, activateSystemEnabled, Cylinders.Count);

            foreach (CylinderDeactivationModel cylinder in Cylinders)
            {
                snapshot += string.Format("{0}§{1}§{2}§", cylinder.Text, cylinder.Enabled, cylinder.Selected);
            }
        }

        /// <summary>
        /// Restore the state of the current page after a failed command
        /// </summary>
        private void RestoreSnapshot()
        {
            int fieldPos = 0;

            // There is nothing to restore until a click or an activate-system press has taken a
            // snapshot.
            if (string.IsNullOrEmpty(snapshot))
            {
                return;
            }

            string[] fields = snapshot.Split('§');

            // Restored before the cylinders because this setter overwrites every cylinder caption,
            // so the per-cylinder captions read afterwards take precedence.
            ActivateSystemText = fields[fieldPos++];
            ActivateSystemEnabled = bool.Parse(fields[fieldPos++]);

            // Cylinders are restored by position, so the collection must still hold at least this
            // many entries, in the same order as when the snapshot was taken.
            int numOfCylinders = int.Parse(fields[fieldPos++]);

            int cylinder = 0;
            for (int i = 0; i < numOfCylinders; i++)
            {
                Cylinders[cylinder].Text = fields[fieldPos++];
                Cylinders[cylinder].Enabled = bool.Parse(fields[fieldPos++]);
                Cylinders[cylinder].Selected = bool.Parse(fields[fieldPos++]);

                cylinder++;
            }
        }

        #endregion

        #region ParseMessage Methods

        /// <summary>
        /// Parses messages from Server
        /// </summary>
        /// <param name="subString">Message fields/data</param>
        public override void ParseMessage(string[] subString)
        {
            // Field 0 is the command code; codes other than start, update success and update
            // failure are ignored.
            switch (short.Parse(subString[0]))
            {
                case CommandMsgConstants.cmd_StartSpecialTest:
                    HandleStartTest(subString);
                    break;
                case CommandMsgConstants.cmd_UpdateSuccess:
                    HandleUpdateSuccess(subString);
                    break;
                case CommandMsgConstants.cmd_UpdateFail:
                    HandleUpdateFailure(subString);
                    break;
            }
        }

        /// <summary>
        /// Start up the test by setting the cylinder layout 
        /// </summary>
        /// <param name="message">Start test against datapoint MID:PID:VID:NID</param>
        private void HandleStartTest(string[] subString)
        {
            // Layout: field 2 is the system datapoint id, field 3 goes to
            // PopulateAssociatedParameters, field 4 is the cylinder count N, and N cylinder
            // datapoint ids follow. For example, fields [.., .., "100", "3", "2", "201", "202"]
            // give system datapoint 100 and cylinder datapoints 201 and 202.
            const int fieldPos = 2;

            // Create the datapoint by MID:PID:VID:NID passed in the START_TEST message
            Datapoint = Module.CreateDatapoint(uint.Parse(subString[fieldPos]));
            Datapoint.UpdateDescriptions();

            PopulateAssociatedParameters(int.Parse(subString[fieldPos + 1]));

            int numOfCylinders = int.Parse(subString[fieldPos + 2]);
            // Handlers are detached from the old models before the collection is cleared, so a
            // discarded control can no longer reach OnCylinderClicked.
            foreach (CylinderDeactivationModel oldCylinder in Cylinders)
            {
                oldCylinder.Clicked -= OnCylinderClicked;
            }
            Cylinders.Clear();
            for (int i = 0; i < numOfCylinders; i++)
            {
                // Index i is the position in the message, not in Cylinders. That value is what
                // gets sent back to the server, even when an earlier entry was skipped.
                IXvdsDatapoint cylinderAction = Module.CreateDatapoint(uint.Parse(subString[fieldPos + 3 + i]));
                cylinderAction.UpdateDescriptions();

                // Extract Cylinder Number from Datapoint description
                MatchCollection number = Regex.Matches(cylinderAction.LongDescription, @"\d+");

                // Create cylinder control
                if (number.Count > 0)
                {
                    // The first run of digits in the description becomes the Name, so a
                    // description such as "Cylinder 4" yields "4". An entry whose description has
                    // no digits gets no control at all.
                    CylinderDeactivationModel cylinderControl = new CylinderDeactivationModel()
                    {
                        Datapoint = cylinderAction,
                        Index = i,
                        Name = number[0].ToString(),
                        Button = new Button(),
                        Enabled = true,
                        Selected = false,
                        Text = Plugin.Base.Properties.Resources.On
                    };

                    // Subscribe for selection changed events
                    cylinderControl.Clicked += OnCylinderClicked;

                    Cylinders.Add(cylinderControl);
                }
            }

            RaisePropertyChanged(() => Cylinders);

            Module.SubscribeDatapoints(DatapointsSubscribed);

            // If we are starting a fresh test create a new vehicle history entry
            // otherwise keep making changes to the existing test
            if (testResult == null)
            {
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }
        }

        /// <summary>
        /// Handle a successful update message
        /// </summary>
        /// <param name="subString">Subscription message</param>
        private void HandleUpdateSuccess(string[] subString)
        {
            // Logs the status line for the pending datapoint and clears it. If nothing matches,
            // UpdateStatus returns null and only a line break is appended.
            testResultsDescription += UpdateStatus(testedDatapoint, Plugin.Base.Properties.Resources.Completed) + Environment.NewLine;
            testedDatapoint = null;
        }

        /// <summary>
        /// Handle a failed update message
        /// </summary>
        /// <param name="subString">Subscription message</param>
        private void HandleUpdateFailure(string[] subString)
        {
            // Built before the restore because UpdateStatus reads the caption and the Selected
            // flags, which still describe the requested change. After the restore they would
            // describe the earlier state.
            string status = UpdateStatus(testedDatapoint, Plugin.Base.Properties.Resources.Failed);
            RestoreSnapshot();
            // Set after the restore, since restoring ActivateSystemText can overwrite
            // ProgressText.
            ProgressText = status;
            testResultsDescription += ProgressText + Environment.NewLine;
            testedDatapoint = null;
        }

        #endregion

        #region Event Helper Methods

        /// <summary>
        /// Helper method to create and send the test message
        /// </summary>
        /// <param name="command">Command</param>
        /// <param name="index">Index</param>
        /// <param name="state">State</param>
        private void SendTestMessage(TestCommand command, int index, int state)
        {
            // The d format writes the enum's numeric value, so index 2 with state 1 gives the
            // command number followed by "§2§1".
            string testMessage = string.Format("{0:d}§{1:d}§{2:d}", command, index, state);
            Module.SendMessageResponse(CommandMsgConstants.cmd_none, testMessage);
        }

        /// <summary>
        /// Helper method to update status based on datapoit and condition string
        /// </summary>
        /// <param name="dp">Datapoint</param>
        /// <param name="condition">Completed/Failed</param>
        /// <returns>Status text</returns>
        private string UpdateStatus(IXvdsDatapoint dp, string condition)
        {
            // Uses reference comparison to tell the system datapoint object apart from the
            // per-cylinder objects.
            if (ReferenceEquals(dp, Datapoint))
            {
                // Reports the opposite of the caption. OnActivateSystem has already flipped it, so
                // after pressing On the caption reads Off and the status says the system was set
                // to On.
                return string.Format("{0} {1} to {2} {3}", 
                    Plugin.Base.Properties.Resources.Setting,
                    Plugin.Base.Properties.Resources.CylinderDeactivationSystem,
                    (ActivateSystemText == Plugin.Base.Properties.Resources.On) ? Plugin.Base.Properties.Resources.Off : Plugin.Base.Properties.Resources.On,
                    condition);                
            }
            else
            {
                foreach (var cylControl in Cylinders)
                {
                    if (ReferenceEquals(cylControl.Datapoint, dp))
                    {
                        // Selected is reported as Off and deselected as On, matching the captions
                        // set in OnCylinderClicked.
                        return string.Format("{0} {1} {2} {3} to {4} {5}",
                            Plugin.Base.Properties.Resources.Setting,
                            Plugin.Base.Properties.Resources.Cylinder,
                            cylControl.Name,
                            Plugin.Base.Properties.Resources.Deactivation,
                            cylControl.Selected ? Plugin.Base.Properties.Resources.Off : Plugin.Base.Properties.Resources.On,
                            condition);
                    }
                }
            }

            // Reached when dp matches neither the system datapoint nor any cylinder.
            return null;
        }

        #endregion

        #region Event Handler Methods

        /// <summary>
        /// Handler to process any cylinder control clicked event
        /// </summary>
        /// <param name="sender">Sender control</param>
        /// <param name="id">Id of the cylinder control</param>
        private void OnCylinderClicked(object sender, int id)
        {
            // Snapshot is taken before any change, so a failure reply can return the page to its
            // pre-click state.
            CreateSnapshot();

            // Re-enabled here and disabled again below only if a cylinder ends up selected.
            ActivateSystemEnabled = true;

            foreach (CylinderDeactivationModel cyl in Cylinders)
            {
                if (cyl.Index != id)
                {
                    cyl.Selected = false;
                    cyl.Text = Plugin.Base.Properties.Resources.On;
                }
            }

            CylinderDeactivationModel cylControl = sender as CylinderDeactivationModel;
            if (cylControl != null)
            {
                // Toggles the clicked cylinder: a second click on the selected one deselects it
                // and leaves none selected.
                cylControl.Selected = !cylControl.Selected;
                cylControl.Text = cylControl.Selected ? Plugin.Base.Properties.Resources.Off : Plugin.Base.Properties.Resources.On;
                testedDatapoint = cylControl.Datapoint;
            }

            RaisePropertyChanged(() => Cylinders);

            ProgressText = Resources.CylDeactivAllOffStatus;

            // Example: clicking index 2 while nothing is selected selects it, disables the
            // activate button, shows its name and sends index 2 with state 1. Clicking it again
            // re-enables the button, restores the all-off text and sends state 0.
            foreach (var cyl in Cylinders)
            {
                if (cyl.Selected)
                {
                    ActivateSystemEnabled = false;
                    ProgressText = string.Format(Resources.CylDeactivCylNSelect, cyl.Name);
                    break;
                }
            }

            SendTestMessage(TestCommand.ExecuteTest, cylControl.Index, cylControl.Selected ? 1 : 0);
        }

        /// <summary>
        /// Handler to proces activate system clicked event
        /// </summary>
        private void OnActivateSystem()
        {
            // Snapshot is taken first, as in OnCylinderClicked, so a failure reply can undo the
            // caption and enabled flags.
            CreateSnapshot();

            if (ActivateSystemText == Plugin.Base.Properties.Resources.On)               // Pressing "Activate"; gray out cylinders
            {
                // The caption setter also sets every cylinder caption to Off and switches
                // ProgressText to the system-on status.
                ActivateSystemText = Plugin.Base.Properties.Resources.Off;

                foreach (CylinderDeactivationModel cylinder in Cylinders)
                {
                    cylinder.Enabled = false;
                }

                RaisePropertyChanged(() => Cylinders);

                // Index 99 is sent in place of a cylinder index for the system-wide request.
                SendTestMessage(TestCommand.ExecuteTest, 99, 1);
            }
            else if (ActivateSystemText == Plugin.Base.Properties.Resources.Off)          // Pressing "Deactivate"; undo gray out
            {
                ActivateSystemText = Plugin.Base.Properties.Resources.On;

                foreach (CylinderDeactivationModel cylinder in Cylinders)
                {
                    cylinder.Enabled = true;
                }

                RaisePropertyChanged(() => Cylinders);

                SendTestMessage(TestCommand.ExecuteTest, 99, 0);
            }

            // Marks the system datapoint as pending, so UpdateStatus reports the next reply as a
            // system change.
            testedDatapoint = Datapoint;
        }

        #endregion

        #region Test Control Methods

        protected override void OnStop()
        {
            // Returns the page to its constructor state: system caption On, and all cylinders
            // deselected and enabled.
            ActivateSystemEnabled = true;
            ActivateSystemText = Plugin.Base.Properties.Resources.On;

            ProgressText = Resources.CylDeactivAllOffStatus;

            foreach (CylinderDeactivationModel cylinder in Cylinders)
            {
                cylinder.Selected = false;
                cylinder.Text = Plugin.Base.Properties.Resources.On;
                cylinder.Enabled = true;
            }

            RaisePropertyChanged(() => Cylinders);

            // Only the numeric stop command is sent, without index or state fields.
            Module.SendMessageResponse(CommandMsgConstants.cmd_none, string.Format("{0:d}", TestCommand.STOP_TEST));
        }

        /// <summary>
        /// Override 
        /// </summary>
        protected override void OnQuit()
        {
            // Nothing is written when no start message created a result or no reply has produced a
            // status line.
            if (testResult != null)
            {
                if (!string.IsNullOrEmpty(testResultsDescription))
                {                    
                    testResult.ResultDescription = testResultsDescription;

                    // Add the test results to the vehicle history
                    ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
                }
            }

            base.OnQuit();
        }

        #endregion
    }
}
