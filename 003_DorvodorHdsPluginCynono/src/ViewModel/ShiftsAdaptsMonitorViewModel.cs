/*
 * Shows the transmission's upshift and downshift adaptation values and sends a reset of the chosen
 * kind. From the start message's two semicolon-separated id lists it builds five upshift rows of
 * three values and five downshift rows of five. It subscribes to all of these values and routes
 * each received value to its matching model. A reset of the first kind asks for confirmation in a
 * warning dialog before anything is sent. The request carries the selected entry's index, and each
 * reply shows a dialog and adds to a description that OnQuit saves to vehicle history.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Plugin.Cynono.Model;
using Dorvodor.Hds.Plugin.Cynono.Properties;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.VehicleHistory.Data;
using CommonServiceLocator;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Cynono.ViewModel
{
    public class ShiftsAdaptsMonitorViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Set while a reset request is outstanding. A success reply is reported only while it is
        /// set.
        /// </summary>
        private bool resetting;
        private string selectedReset;
        private string testResultsDescription;
        private VehicleHistoryTestResult testResult;

        public ShiftsAdaptsMonitorViewModel()
        {
            UpshiftValues = new ObservableCollection<ShiftAdaptRecordModel>();
            DownshiftValues = new ObservableCollection<ShiftAdaptRecordModel>();
            // Order matters because the reset request sends an entry's index: index 0 is
            // ShiftAdaptsFast and needs confirmation, index 1 is FastAdapts.
            AvailableResets = new ObservableCollection<string>()
            {
                Resources.ShiftAdaptsFast,
                Resources.FastAdapts
            };
            // Defaults to the first entry, which is the one that shows the warning.
            SelectedReset = AvailableResets[0];

            if (IsInDesignModeStatic)
            {
                // Sample rows for the designer: one upshift row with three cells and one downshift
                // row with five.
                UpshiftValues.Add(new ShiftAdaptRecordModel()
                {
                    Description = "1-2 Status",
                    DatapointModels = new ObservableCollection<DatapointModel>()
                    {
                        new DatapointModel() { ValueWithUnit = "Slow" },
                        new DatapointModel() { ValueWithUnit = "Slow" },
                        new DatapointModel() { ValueWithUnit = "Slow" }
                    }
                });
                DownshiftValues.Add(new ShiftAdaptRecordModel()
                {
                    Description = "6-5 Status",
                    DatapointModels = new ObservableCollection<DatapointModel>()
                    {
                        new DatapointModel() { ValueWithUnit = "Slow" },
                        new DatapointModel() { ValueWithUnit = "Slow" },
                        new DatapointModel() { ValueWithUnit = "Slow" },
                        new DatapointModel() { ValueWithUnit = "Slow" },
                        new DatapointModel() { ValueWithUnit = "Slow" }
                    }
                });
            }
        }

        public ObservableCollection<string> AvailableResets { get; set; }

        public string SelectedReset
        {
            get { return selectedReset; }
            set { Set(ref selectedReset, value); }
        }

        public ObservableCollection<ShiftAdaptRecordModel> UpshiftValues { get; set; }

        public ObservableCollection<ShiftAdaptRecordModel> DownshiftValues { get; set; }

        protected override void OnStart()
        {
            // Only the first entry asks for confirmation. Any other selection starts at once.
            if (AvailableResets.IndexOf(SelectedReset) == 0)
            {
                bool result = false;
                StringBuilder errorMessageStringBuilder = new StringBuilder();
                errorMessageStringBuilder.Append(Resources.OnStartWarning);
                errorMessageStringBuilder.Append(Environment.NewLine);
                errorMessageStringBuilder.Append(Resources.SelectOkToInitiate);
                errorMessageStringBuilder.Append(Environment.NewLine);
                errorMessageStringBuilder.Append(Resources.SelectCancelToReturn);

                // The callback sets result only if a dialog handler answers during Send. With no
                // handler, result stays false and the start is abandoned.
                DialogMessage dialogMessage = new DialogMessage(errorMessageStringBuilder.ToString(), r =>
                {
                    result = r == MessageBoxResult.OK;
                })
                { Button = MessageBoxButton.OKCancel, Icon = MessageBoxImage.Warning };

                Messenger.Default.Send(dialogMessage);

                if (!result)
                    return;
            }

            // Marks the request outstanding before sending, so a success reply that arrives
            // afterwards is counted.
            resetting = true;
            // The payload is the command, §, the selected index and a closing §. Selecting
            // FastAdapts sends index 1.
            Module.SendMessageResponse(0, $"{(int)TestCommand.StartTestButtonClicked}§{AvailableResets.IndexOf(SelectedReset):d}§");
            // Created on the first reset only, so all resets in this session share one record.
            if (testResult == null)
            {
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }
        }

        protected override void OnQuit()
        {
            // No record is stored unless a reset was started.
            if (testResult != null)
            {
                testResult.ResultDescription = testResultsDescription;
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
            }
            base.OnQuit();
        }

        public override void ParseMessage(string[] fields)
        {
            int fieldIndex = 0;

            while (fieldIndex < fields.Length)
            {
                // Non-numeric fields are skipped one at a time. Numeric codes this screen does not
                // handle are passed over.
                if (int.TryParse(fields[fieldIndex++], out int command))
                {
                    switch ((TestCommand)command)
                    {
                        case TestCommand.StartTest:
                            fieldIndex = HandleStartSpecialTestMessage(fields);
                            break;
                        case TestCommand.ResetShiftAndAdaptsMonitorSucceeded:
                            // Once resetting is cleared, repeated or unexpected success replies
                            // are ignored.
                            if (resetting == true)
                            {
                                resetting = false;
                                DialogMessage successMessage = new DialogMessage(Resources.ParamResetSuccessful, null);
                                Messenger.Default.Send(successMessage);
                                testResultsDescription += SelectedReset + ": " + Resources.ParamResetSuccessful + Environment.NewLine;
                            }
                            break;
                        case TestCommand.ResetShiftAndAdaptsMonitorFailed:
                            // A failure is shown and recorded whether or not a request is
                            // outstanding.
                            resetting = false;
                            DialogMessage failureMessage = new DialogMessage(Resources.ParamResetFailed, null);
                            Messenger.Default.Send(failureMessage);
                            // Entries are labelled with the currently selected reset, in the form
                            // "selection: message".
                            testResultsDescription += SelectedReset + ": " + Resources.ParamResetFailed + Environment.NewLine;
                            break;
                    }
                }
            }
        }

        private int HandleStartSpecialTestMessage(string[] fields)
        {
            // fields[2] holds the screen datapoint id. fields[3] and fields[4] are not read.
            Datapoint = Module.CreateDatapoint(uint.Parse(fields[2]));
            Datapoint.UpdateDescriptions();

            // fields[5] lists the upshift ids separated by ';', three per row, so it needs at
            // least 15 entries. With fewer, indexing throws.
            int fieldIndex = 5;
            string[] data = fields[fieldIndex++].Split(';');
            int dataIndex = 0;

            for (int row = 0; row < 5; row++)
            {
                ShiftAdaptRecordModel recordModel = new ShiftAdaptRecordModel()
                {
                    Description = GetUpshiftRowDescription(row),
                    DatapointModels = new ObservableCollection<DatapointModel>()
                };

                for (int column = 0; column < 3; column++)
                {
                    // Ids are parsed with the invariant culture, so they read the same under any
                    // machine locale.
                    uint datapointId = Convert.ToUInt32(data[dataIndex++], System.Globalization.CultureInfo.InvariantCulture);
                    var datapoint = Module.CreateDatapoint(datapointId);
                    // Each value is requested in its string form.
                    datapoint.UpdateAttributes(DatapointAttributes.Value);
                    datapoint.UpdateDescriptions();
                    // Added to the shared list, which is subscribed once after both tables are
                    // built.
                    DatapointsSubscribed.Add(datapoint);
                    recordModel.DatapointModels.Add(new DatapointModel(datapoint));
                }

                UpshiftValues.Add(recordModel);
            }

            // fields[6] is skipped. fields[7] holds the downshift ids, five per row, 25 in all.
            fieldIndex++;

            data = fields[fieldIndex++].Split(';');
            dataIndex = 0;

            for (int row = 0; row < 5; row++)
            {
                ShiftAdaptRecordModel recordModel = new ShiftAdaptRecordModel()
                {
                    Description = GetDownshiftRowDescription(row),
                    DatapointModels = new ObservableCollection<DatapointModel>()
                };
    
                for (int column = 0; column < 5; column++)
                {
                    uint datapointId = Convert.ToUInt32(data[dataIndex++], System.Globalization.CultureInfo.InvariantCulture);
                    var datapoint = Module.CreateDatapoint(datapointId);
                    datapoint.UpdateAttributes(DatapointAttributes.Value);
                    datapoint.UpdateDescriptions();
                    DatapointsSubscribed.Add(datapoint);
                    recordModel.DatapointModels.Add(new DatapointModel(datapoint));
                }

                DownshiftValues.Add(recordModel);
            }

            // The handler is attached before subscribing. Cleanup detaches it.
            Module.DatapointReceived += Module_DatapointReceived;
            Module.SubscribeDatapoints(DatapointsSubscribed);

            // Returns 8, the index after the downshift list, which is where the parse loop
            // resumes.
            return fieldIndex++;
        }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Searches upshift rows first, then downshift rows, cell by cell. Only the first model
            // with a matching Id is updated.
            foreach (DatapointModel datapointModel in UpshiftValues.Union(DownshiftValues).SelectMany(val => val.DatapointModels))
            {
                if (datapointModel.Id == e.Datapoint.Id)
                {
                    datapointModel.UpdateDatapoint(e.Datapoint);
                    break;
                }
            }
        }

        /// <summary>
        /// Labels rows in the order they are built: row 0 is 1-2 and row 4 is 5-6. Any other row
        /// gives an empty label.
        /// </summary>
        private string GetUpshiftRowDescription(int row)
        {
            switch (row)
            {
                case 0:
                    return Resources._12Status;
                case 1:
                    return Resources._23Status;
                case 2:
                    return Resources._34Status;
                case 3:
                    return Resources._45Status;
                case 4:
                    return Resources._56Status;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Downshift rows run from 6-5 at row 0 down to 2-1 at row 4.
        /// </summary>
        private string GetDownshiftRowDescription(int row)
        {
            switch (row)
            {
                case 0:
                    return Resources._65Status;
                case 1:
                    return Resources._54Status;
                case 2:
                    return Resources._43Status;
                case 3:
                    return Resources._32Status;
                case 4:
                    return Resources._21Status;
                default:
                    return string.Empty;
            }
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // Detaches the value handler so the module stops calling into this view model after
            // cleanup.
            Module.DatapointReceived -= Module_DatapointReceived;
        }
    }
}
