/*
 * Drives the aftertreatment regeneration screen. The module sends text messages whose first field
 * is a command code, and ParseMessage routes each one to a handler that updates the progress text,
 * the button states and a running result log. A start-routine message creates the routine
 * datapoint, subscribes a fixed UDI list, builds one DatapointModel per datapoint the module
 * returns, picks the diagram, and points the shared recorder at the monitored datapoints. After
 * that, live values arrive through Module_DatapointReceived. OnStart begins recording; the
 * failure, error, stop and cleanup paths stop it, which saves the log to vehicle history, and
 * Cleanup restores the recorder's list and unhooks the event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media.Imaging;

using CommonServiceLocator;

using GalaSoft.MvvmLight.CommandWpf;

using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Lmt.Entities;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Lmt.ViewModel
{
    using Properties = Dorvodor.Hds.Plugin.Base.Properties;
    using MessageType = Dorvodor.Hds.Plugin.Lmt.Entities.MessageType;

    /// <summary>
    /// OnStart and the fallback image path read Datapoint.LongDescription, which this class sets
    /// only in HandleStartSpecialTestMessage, so that message is expected before Start is pressed.
    /// </summary>
    public class LmtVisualDpfRegenerationViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Resolved once in the constructor. This is the shared recorder; its Datapoints list is
        /// swapped out while this screen is open and put back in Cleanup.
        /// </summary>
        private readonly IRecordingService recordingService;
        /// <summary>
        /// The subscribed datapoint treated as the regeneration status. When it is non-null, its
        /// value feeds ProgressText, OnStart disables Start, and OnStop leaves the recording
        /// running.
        /// </summary>
        private IXvdsDatapoint statusDatapoint;

        /// <summary>
        /// Written directly by the image selection methods, which then raise DPFEngineConnected by
        /// hand.
        /// </summary>
        private LmtVisualDpfEngines dpfEngineConnected;
        private DatapointModel defLevel;
        private DatapointModel dpfDifferentialPressure;
        private DatapointModel dpfInletPressure;
        private DatapointModel sootAccumulation;
        private DatapointModel aftInjectorStatus;
        private DatapointModel egtSensor1;
        private DatapointModel egtSensor2;
        private DatapointModel egtSensor3;
        private DatapointModel egtSensor4;
        private DatapointModel egtSensor5;
        private DatapointModel intakeNox;
        private DatapointModel outletNox;
        private DatapointModel scrInletNox;
        private DatapointModel reductantQuality;
        private DatapointModel reductantHeater1Status;
        private DatapointModel reductantHeater1Current;
        private DatapointModel reductantHeater2Status;
        private DatapointModel reductantHeater2Current;
        private DatapointModel reductantHeater3Status;
        private DatapointModel reductantHeater3Current;
        private DatapointModel reductantInjectorStatus;
        private DatapointModel reductantPressure;
        private DatapointModel reductantPumpSpeed;
        private DatapointModel reductantPumpCommand;
        private DatapointModel reductantTankLevel;
        private DatapointModel reductantTemperature;
        private DatapointModel particulateMatterSensor;
        private DatapointModel particulateMatterSensorTemperature;
        private DatapointModel engineCoolantTemperature;
        private DatapointModel exhaustPressControlValvePosition;
        private DatapointModel reductantRevertingValvePosition;
        /// <summary>
        /// Pack URI read on every DpfImageSource get. It starts at the constructor default and is
        /// replaced by GetDpfImage when the application name matches.
        /// </summary>
        private string imagePath;
        /// <summary>
        /// Created on the first OnStart and reused for later runs. Being non-null also tells
        /// Cleanup and AddTestResultToVehicleHistory that a run was started.
        /// </summary>
        private VehicleHistoryTestResult testResult;
        /// <summary>
        /// Log text appended by every handler. It is copied into testResult and cleared when the
        /// result is saved.
        /// </summary>
        private string testResultsDescription;
        private int[] dpfUdiList;
        /// <summary>
        /// Set when a label message reports a wireless start. After that, Stop goes through OnAbort
        /// for the rest of this view model's life, because nothing here clears it.
        /// </summary>
        private bool handleAbortButton;
        /// <summary>
        /// Holds the recorder's list from before the swap so that Cleanup can restore it.
        /// </summary>
        private IList<IXvdsDatapoint> originalRecordingDatapoints;

        /// <summary>
        /// The UDI list is filled here so it is ready before any start-routine message needs it.
        /// </summary>
        public LmtVisualDpfRegenerationViewModel()
        {
            MonitorDatapoints = new ObservableCollection<DatapointModel>();
            ProgressText = Properties.Resources.PressStartToBegin;
            imagePath = "pack://application:,,,/Dorvodor.Hds.Plugin.Lmt;component/Images/DPF_Regen_GM_6.6L_L5P.png";
            SetupDpfUdis();
            StartTestEnabled = true;
            recordingService = ServiceLocator.Current.GetInstance<IRecordingService>();
        }

        public ObservableCollection<DatapointModel> MonitorDatapoints { get; private set; }
        /// <summary>
        /// Exposes the engine enum as an int for binding. The private setter casts the int back to
        /// the enum.
        /// </summary>
        public int DPFEngineConnected { get => (int)dpfEngineConnected; private set => Set(ref dpfEngineConnected, (LmtVisualDpfEngines)value); }

        /// <summary>
        /// Builds a new BitmapImage on every read. Raising DpfImageSource after imagePath changes
        /// makes the view fetch the new diagram. With only DecodePixelHeight set, the image decodes
        /// 420 pixels high and keeps its aspect ratio.
        /// </summary>
        public object DpfImageSource
        {
            get
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.UriSource = new Uri(imagePath);
                image.DecodePixelHeight = 420;
                image.CacheOption = BitmapCacheOption.Default;
                // DelayCreation defers decoding until the image is first used.
                image.CreateOptions = BitmapCreateOptions.DelayCreation;
                image.EndInit();
                return image;
            }
        }

        /// <summary>
        /// Each of these properties holds the model for one UDI and is assigned by
        /// SetupDatapointModels. It stays null when the module does not return that datapoint, so
        /// the bound control has nothing to show.
        /// </summary>
        public DatapointModel DefLevel { get => defLevel; private set => Set(ref defLevel, value); }
        public DatapointModel DpfDifferntialPressure { get => dpfDifferentialPressure; private set => Set(ref dpfDifferentialPressure, value); }
        public DatapointModel SootAccumulation { get => sootAccumulation; private set => Set(ref sootAccumulation, value); }
        public DatapointModel AftInjectorStatus { get => aftInjectorStatus; private set => Set(ref aftInjectorStatus, value); }
        public DatapointModel EgtSensor1 { get => egtSensor1; private set => Set(ref egtSensor1, value); }
        public DatapointModel EgtSensor2 { get => egtSensor2; private set => Set(ref egtSensor2, value); }
        public DatapointModel EgtSensor3 { get => egtSensor3; private set => Set(ref egtSensor3, value); }
        public DatapointModel EgtSensor4 { get => egtSensor4; private set => Set(ref egtSensor4, value); }
        public DatapointModel EgtSensor5 { get => egtSensor5; private set => Set(ref egtSensor5, value); }
        public DatapointModel IntakeNox { get => intakeNox; private set => Set(ref intakeNox, value); }
        public DatapointModel OutletNox { get => outletNox; private set => Set(ref outletNox, value); }
        public DatapointModel ScrInletNox { get => scrInletNox; set => Set(ref scrInletNox, value); }
        public DatapointModel ReductantQuality { get => reductantQuality; private set => Set(ref reductantQuality, value); }
        public DatapointModel ReductantHeater1Status { get => reductantHeater1Status; private set => Set(ref reductantHeater1Status, value); }
        public DatapointModel ReductantHeater1Current { get => reductantHeater1Current; private set => Set(ref reductantHeater1Current, value); }
        public DatapointModel ReductantHeater2Status { get => reductantHeater2Status; private set => Set(ref reductantHeater2Status, value); }
        public DatapointModel ReductantHeater2Current { get => reductantHeater2Current; private set => Set(ref reductantHeater2Current, value); }
        public DatapointModel ReductantHeater3Status { get => reductantHeater3Status; set => Set(ref reductantHeater3Status, value); }
        public DatapointModel ReductantHeater3Current { get => reductantHeater3Current; set => Set(ref reductantHeater3Current, value); }
        public DatapointModel ReductantInjectorStatus { get => reductantInjectorStatus; private set => Set(ref reductantInjectorStatus, value); }
        public DatapointModel ReductantPressure { get => reductantPressure; private set => Set(ref reductantPressure, value); }
        public DatapointModel ReductantPumpSpeed { get => reductantPumpSpeed; private set => Set(ref reductantPumpSpeed, value); }
        public DatapointModel ReductantPumpCommand { get => reductantPumpCommand; private set => Set(ref reductantPumpCommand, value); }
        public DatapointModel ReductantTankLevel { get => reductantTankLevel; private set => Set(ref reductantTankLevel, value); }
        public DatapointModel ReductantTemperature { get => reductantTemperature; private set => Set(ref reductantTemperature, value); }
        public DatapointModel ParticulateMatterSensor { get => particulateMatterSensor; private set => Set(ref particulateMatterSensor, value); }
        public DatapointModel ParticulateMatterSensorTemperature { get => particulateMatterSensorTemperature; private set => Set(ref particulateMatterSensorTemperature, value); }
        public DatapointModel EngineCoolantTemperature { get => engineCoolantTemperature; private set => Set(ref engineCoolantTemperature, value); }
        public DatapointModel ExhaustPressureControlValvePosition { get => exhaustPressControlValvePosition; set => Set(ref exhaustPressControlValvePosition, value); }
        public DatapointModel DpfInletPressure { get => dpfInletPressure; set => Set(ref dpfInletPressure, value); }
        public DatapointModel ReductantRevertingValvePosition { get => reductantRevertingValvePosition; set => Set(ref reductantRevertingValvePosition, value); }

        /// <summary>
        /// fields[0] must parse as a 16-bit integer, or Int16.Parse throws. Codes not listed are
        /// ignored and get no reply. Only the status case reads fields[1]; the handlers start
        /// reading at index 2.
        /// </summary>
        public override void ParseMessage(string[] fields)
        {
            var command = Int16.Parse(fields[0]);
            switch (command)
            {
                case (short)MessageType.StartSpecialTestCommand:
                    HandleStartSpecialTestMessage(fields);
                    break;

                case (short)MessageType.SetLabelCommand:
                    HandleSetLabelCommand(fields);
                    break;

                case (short)MessageType.StatusMessage:
                    ProgressText = fields[1];
                    // Each status text is acknowledged with an empty response.
                    Module.SendMessageResponse((short)MessageType.MessageResponse, string.Empty);
                    break;

                case (short)MessageType.UpdateSuccessMessage:
                    HandleUpdateSuccess(fields);
                    break;

                case (short)MessageType.UpdateFailureMessage:
                    HandleUpdateFailure(fields);
                    break;

                case (short)MessageType.SendMessageError:
                    HandleSendMessageError(fields);
                    break;
            }
        }

        /// <summary>
        /// Reads fields[2] as the label type and fields[3] as the text type. Only
        /// AbortButtonEnabled labels are acknowledged; other label types get no reply.
        /// </summary>
        private void HandleSetLabelCommand(string[] fields)
        {
            int index = 2;
            if (int.Parse(fields[index++]) == (int)LabelType.AbortButtonEnabled)
            {
                if (int.Parse(fields[index++]) == (int)VehicleComponentLabelTextTypes.WirelessStarted)
                {
                    // The guard keeps repeated wireless-start labels from applying the change
                    // twice. The first one shows Stop, turns it into an abort, and disables Quit.
                    if (!StopTestVisible)
                    {
                        StartTestEnabled = true;
                        StopTestVisible = true;
                        handleAbortButton = true;
                        QuitTestEnabled = false;
                    }
                }
                Module.SendMessageResponse((short)MessageType.MessageResponse, string.Empty);
            }
        }

        /// <summary>
        /// fields[2] is the reason code when present, otherwise the reason is 0. Four or more
        /// fields mean fields[3] is custom text and replaces the mapped message. For example,
        /// fields {"c","x","5","Pump fault"} show "Pump fault", while {"c","x","5"} show the text
        /// mapped for reason 5, or TestFailed if 5 is unmapped.
        /// </summary>
        private void HandleUpdateFailure(string[] subString)
        {
            int indx = 2;
            int reason = 0;
            if (subString.Length > indx)
            {
                reason = int.Parse(subString[indx]);
            }

            if (subString.Length > 3)
            {
                ++indx;
                ProgressText = subString[indx++];
            }
            else
            {
                ProgressText = reason switch
                {
                    (int)TestMessage.ROUTINE_MESSAGE_NULL => Properties.Resources.TestNotStarted,
                    (int)TestMessage.FAILED_Abort => Properties.Resources.TestAborted,
                    (int)TestMessage.FAILED_DUE_TO_INCORRECT_CONDITIONS => Properties.Resources.TestIncorrectConditions,
                    (int)TestMessage.NOTSUPPORTED => Properties.Resources.TestNotSupported,
                    (int)TestMessage.UNKNOWN_RESULT => Properties.Resources.TestUnKnownResult,
                    (int)TestMessage.NO_RESPONSE_FROM_ECU => Properties.Resources.TestNoResponseFromECU,
                    (int)TestMessage.CONNECTION_INTERRUPT => Properties.Resources.TestConnectionInterruption,
                    _ => Properties.Resources.TestFailed,
                };
            }

            TestAcceptingInput = true;
            // Only CONNECTION_INTERRUPT both hides and disables Start. Any other reason, including
            // 0 when no reason field arrived, re-enables it.
            StartTestEnabled = StartTestVisible = !(reason == (int)TestMessage.CONNECTION_INTERRUPT);
            QuitTestEnabled = true;
            testResultsDescription += ProgressText + Environment.NewLine;
            // Saves the log to vehicle history only if a recording is in progress.
            StopRecording();
        }

        /// <summary>
        /// fields[2] is the message ID; if it is missing or empty the ID stays 0. Four or more
        /// fields supply the text to display.
        /// </summary>
        private void HandleUpdateSuccess(string[] subString)
        {
            int indx = 2;
            int messageID = 0;
            string pushReceived = string.Empty;

            if (indx < subString.Length && !string.IsNullOrEmpty(subString[indx]))
            {
                messageID = int.Parse(subString[indx++]);
            }

            if (subString.Length >= 4)
            {
                pushReceived = subString[3];
            }

            // COMPLETED, FAILED and unlisted IDs fall back to TestCompleted text when no text
            // arrived. WAITING_FOR_INCREASED_RPM always replaces any text sent. Case 10 only shows
            // Start and keeps whatever text arrived, which may be empty.
            switch (messageID)
            {
                case (int)TestMessage.COMPLETED:
                    StartTestVisible = true;
                    if (string.IsNullOrEmpty(pushReceived))
                    {
                        pushReceived = Properties.Resources.TestCompleted;
                    }
                    break;

                case 10:
                    StartTestVisible = true;
                    break;

                case (int)TestMessage.IN_PROGRESS:
                    if (string.IsNullOrEmpty(pushReceived))
                    {
                        pushReceived = Properties.Resources.TestInProgress;
                    }
                    break;

                case (int)TestMessage.WAITING_FOR_INCREASED_RPM:
                    pushReceived = Properties.Resources.TestWaitForIncreasedEngineSpeed;
                    break;

                case (int)TestMessage.FAILED:
                    StartTestVisible = true;
                    if (string.IsNullOrEmpty(pushReceived))
                    {
                        pushReceived = Properties.Resources.TestCompleted;
                    }

                    break;

                default:
                    if (string.IsNullOrEmpty(pushReceived))
                    {
                        pushReceived = Properties.Resources.TestCompleted;
                    }

                    break;
            }

            ProgressText = pushReceived;
            // Quit is disabled only while the routine reports IN_PROGRESS.
            QuitTestEnabled = !(messageID == (int)TestMessage.IN_PROGRESS);

            // Only IDs 1 through 14 are acknowledged, with "0"; ID 0 and other IDs get no reply.
            if (messageID > 0 && messageID < 15)
            {
                // all not negative message above clears screen
                Module.SendMessageResponse((short)MessageType.MessageResponse, "0");
            }

            // If the shown text equals the PressStartToBegin prompt, ignoring case, the log
            // records TestCompleted instead of the prompt.
            testResultsDescription += pushReceived.ToLower() == Properties.Resources.PressStartToBegin.ToLower()
                ? Properties.Resources.TestCompleted + Environment.NewLine
                : ProgressText + Environment.NewLine;
        }

        /// <summary>
        /// Expects fields[2] title, fields[3] message, fields[4] a numeric error code and fields[5]
        /// an icon value. Fewer than six fields throw IndexOutOfRangeException, and a non-numeric
        /// code throws FormatException.
        /// </summary>
        private void HandleSendMessageError(string[] subString)
        {
            int indx = 2;
            string messageTitle = subString[indx++];
            string message = subString[indx++];
            if (string.IsNullOrEmpty(message))
            {
                message = Properties.Resources.TestUnknownErrorMessage;
            }

            int errorCode = int.Parse(subString[indx++]);
            // An empty sixth field falls back to the Error icon. Otherwise the number is cast
            // straight to MessageBoxImage.
            int buttons = string.IsNullOrEmpty(subString[indx]) ? (int)System.Windows.MessageBoxImage.Error : int.Parse(subString[indx]);

            var messageBox = new GalaSoft.MvvmLight.Messaging.DialogMessage(string.Format("{0} : {1}", messageTitle, message), null)
            {
                Icon = (System.Windows.MessageBoxImage)buttons
            };
            // Published on the default MVVM Light messenger; whichever recipient is registered for
            // DialogMessage shows it.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(messageBox);

            ProgressText = Properties.Resources.PressStartToBegin;
            StartTestEnabled = true;
            StartTestVisible = true;
            TestAcceptingInput = true;

            // An eight-field message whose fields[6] is the StartRoutine label sets Start from
            // fields[7]: nonzero enables it and zero disables it. Without that label, Start stays
            // enabled.
            if (subString.Length == 8 && int.TryParse(subString[6], out var labelType) && labelType == (int)LabelType.StartRoutine)
            {
                StartTestEnabled = int.Parse(subString[7]) != 0;
            }

            // The message is appended without a trailing newline, so the next log entry continues
            // on the same line.
            testResultsDescription += Dorvodor.Hds.Plugin.Lmt.Properties.Resources.TestCannotContinue + Environment.NewLine + message;
            StopRecording();
        }

        /// <summary>
        /// With a status datapoint, Start is disabled and the text waits for the module to report
        /// progress. Without one, the text shows progress at once.
        /// </summary>
        protected override void OnStart()
        {
            if (statusDatapoint != null)
            {
                StartTestEnabled = false;
                ProgressText = Properties.Resources.WaitingForTestToStart;
            }
            else
            {
                ProgressText = Properties.Resources.TestInProgress;
            }

            if (testResult == null)
            {
                // Created only once, so several Start/Stop cycles add to the same result until it
                // is saved.
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }

            testResultsDescription += Datapoint.LongDescription + " " + Properties.Resources.Started + Environment.NewLine;
            StartRecording();
            // READY is sent as its decimal value after recording has been requested.
            Module.SendMessageResponse((short)MessageType.MessageResponse, ((int)TestCommand.START_TEST).ToString("d"));
        }

        /// <summary>
        /// In abort mode the stop goes through the module abort flag and no STOP_TEST is sent.
        /// Otherwise STOP_TEST is sent, and recording stops here only when there is no status
        /// datapoint; with one, it keeps running until a failure, error or Cleanup.
        /// </summary>
        protected override void OnStop()
        {
            if (handleAbortButton)
            {
                ProgressText = Properties.Resources.RoutineStopping;
                OnAbort();
            }
            else
            {
                Module.SendMessageResponse((short)MessageType.MessageResponse, ((int)TestCommand.STOP_TEST).ToString("d"));
                testResultsDescription += Properties.Resources.TestStopped + Environment.NewLine;
                if (statusDatapoint == null)
                {
                    StopRecording();
                }
            }
        }

        /// <summary>
        /// Signals the module through its abort flag instead of a message and shows Start again.
        /// </summary>
        private void OnAbort()
        {
            Module.SetAbortFlag(true);
            StartTestVisible = true;
        }

        /// <summary>
        /// fields[2] is the routine UDI and fields[3] the module index. Subscriptions and models
        /// are built before the status lookup and GetDpfImage, and the recorder swap comes last so
        /// it captures the finished MonitorDatapoints.
        /// </summary>
        private void HandleStartSpecialTestMessage(string[] fields)
        {
            short subStringIndex = 2;
            var udi = uint.Parse(fields[subStringIndex++]);
            Datapoint = Module.CreateDatapoint(udi);
            Datapoint.UpdateDescriptions();

            int moduleIndex = int.Parse(fields[subStringIndex++]);
            DatapointsSubscribed = GetDatapointsByUdi();
            SetupDatapointModels();

            // Picks the first subscribed datapoint whose lowercased long description contains the
            // StatusLowerCase text or whose UDI is 3503. The order of dpfUdiList therefore decides
            // which one wins.
            statusDatapoint = DatapointsSubscribed.FirstOrDefault(d => d.LongDescription.ToLower().Contains(Properties.Resources.StatusLowerCase) || d.Udi == 3503);

            if (statusDatapoint != null)
            {
                statusDatapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
                // A value of "N/A" shows the start prompt instead of a status reading.
                ProgressText = statusDatapoint.Value == "N/A" ? Properties.Resources.PressStartToBegin : Properties.Resources.RegenerationStatus + statusDatapoint.Value;
            }

            // Subscribes first and then hooks the event. Cleanup unhooks the event but does not
            // unsubscribe.
            ServiceLocator.Current.GetInstance<IDatapointService>().SubscribeDatapoints(Module, DatapointsSubscribed);
            Module.DatapointReceived -= Module_DatapointReceived;
            Module.DatapointReceived += Module_DatapointReceived;
            GetDpfImage();

            if (originalRecordingDatapoints == null)
            {
                originalRecordingDatapoints = recordingService.Datapoints;
            }
            // The recorder now records every monitored model's datapoint, the status datapoint
            // included.
            recordingService.Datapoints = MonitorDatapoints.Select(o => o.Datapoint).ToList();
        }

        /// <summary>
        /// Keeps dpfUdiList order and drops UDIs the module returns null for. An empty result
        /// leaves no models, no status datapoint, and a recorder list of zero, so StartRecording
        /// does nothing.
        /// </summary>
        private List<IXvdsDatapoint> GetDatapointsByUdi()
        {
            return dpfUdiList
                .Select(udi => Module.GetDatapoint(udi))
                .Where(dp => dp != null)
                .ToList();
        }

        /// <summary>
        /// Matches ApplicationName by case-sensitive substring, in this order, so the first match
        /// wins. If no branch matches, the fallback may leave both imagePath and the engine value
        /// unchanged.
        /// </summary>
        private void GetDpfImage()
        {
            string applicationName = Module.AutoIdItem.ApplicationName;

            if (applicationName.Contains("L5P") || applicationName.Contains("LWN"))
            {
                imagePath = "pack://application:,,,/Dorvodor.Hds.Plugin.Lmt;component/Images/DPF_Regen_GM_6.6L_L5P.png";
                dpfEngineConnected = LmtVisualDpfEngines.GM66L5P_28LWN;
            }
            else if (applicationName.Contains("LM2"))
            {
                imagePath = "pack://application:,,,/Dorvodor.Hds.Plugin.Lmt;component/Images/DPF_Regen_GM_3.0L_LM2.png";
                dpfEngineConnected = LmtVisualDpfEngines.GM30LM2;
            }
            else if (applicationName.Contains("LGH") || applicationName.Contains("LML"))
            {
                imagePath = "pack://application:,,,/Dorvodor.Hds.Plugin.Lmt;Component/Images/DPF_Regen_GM_6.6L_LML_LGH.png";
                dpfEngineConnected = LmtVisualDpfEngines.GM66LGH;
            }
            else
            {
                SetImageForFordOrChrysler();
            }

            RaisePropertyChanged(() => DpfImageSource);
            RaisePropertyChanged(() => DPFEngineConnected);
        }

        /// <summary>
        /// Decides 6.7L from "6.7L" in the application name, or else from the VIN's eighth
        /// character (index 7) when the name contains the maker string. A VIN shorter than eight
        /// characters makes ElementAt throw. If neither test passes, nothing changes except a
        /// DPFEngineConnected notification.
        /// </summary>
        private void SetImageForFordOrChrysler()
        {
            bool engineIs6_7L = false;

            if (Module.AutoIdItem.ApplicationName.Contains("6.7L"))
            {
                engineIs6_7L = true;
            }
            else if (Module.AutoIdItem.ApplicationName.Contains("Ford") &&
                !string.IsNullOrEmpty(Module.AutoIdItem.Vin))
            {
                // display the Ford 6.7L image if the ApplicationName does't provide an engine size but
                // the Vehicle Identification Number (VIN) 8th character provides the engine size code.
                var engineSize = Module.AutoIdItem.Vin.ElementAt(7);

                // The VIN letters are compared case-sensitively, so lowercase codes do not match.
                engineIs6_7L = engineSize == 'C'
                    || engineSize == 'E'
                    || engineSize == 'M'
                    || engineSize == 'T'
                    || engineSize == 'X';
            }

            if (engineIs6_7L)
            {
                // Chooses the pickup or chassis-cab diagram by whether the routine's long
                // description contains the Pickup resource text.
                if (Datapoint.LongDescription.Contains(Dorvodor.Hds.Plugin.Lmt.Properties.Resources.Pickup))
                {
                    imagePath = "pack://application:,,,/Dorvodor.Hds.Plugin.Lmt;Component/Images/DPF_Regen_Ford_6.7L_Pickup_Truck.png";
                    dpfEngineConnected = LmtVisualDpfEngines.Ford67Pickup;
                }
                else
                {
                    dpfEngineConnected = LmtVisualDpfEngines.Ford67ChassisCab;
                    imagePath = "pack://application:,,,/Dorvodor.Hds.Plugin.Lmt;Component/Images/DPF_Regen_Ford_6.7L_Chassis_Cab.png";
                }
            }

            // DpfImageSource is not raised here; GetDpfImage raises it after this returns.
            RaisePropertyChanged(() => DPFEngineConnected);
        }

        /// <summary>
        /// This order sets the order of MonitorDatapoints and of the recorder's list, and which
        /// match the status lookup reaches first.
        /// </summary>
        private void SetupDpfUdis()
        {
            dpfUdiList = new int[]
            {
                3503,
                990,
                187,
                925,
                986,
                987,
                988,
                989,
                991,
                8000,
                1237,
                724,
                1549,
                982,
                1401,
                3146,
                3147,
                3148,
                3150,
                3151,
                1310,
                1312,
                2500,
                2508,
                2511,
                55,
                1487,
                3152,
                7026,
                7027,
                7029,
                7028,
                900,
                1514
            };
        }

        /// <summary>
        /// Runs once per start-routine message. MonitorDatapoints is only ever appended to, so a
        /// second start message adds another full set of models, and the named properties point at
        /// the newest ones.
        /// </summary>
        private void SetupDatapointModels()
        {
            foreach (var datapoint in DatapointsSubscribed)
            {
                // Attributes and descriptions are refreshed before the model is built, so the
                // model starts with current states and text.
                datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
                datapoint.UpdateDescriptions();

                var model = new DatapointModel(datapoint);
                int udi = datapoint.Udi;
                // The two switches are split at Udis.DpfInPress: larger UDIs use the first, and
                // DpfInPress itself and smaller ones use the second. UDIs matched by neither are
                // still added to MonitorDatapoints without a named property.
                if (udi > (int)Udis.DpfInPress)
                {
                    switch (udi)
                    {
                        case (int)Udis.SootAccum:
                            SootAccumulation = model;
                            break;

                        case (int)Udis.ScrTankLevel:
                            ReductantTankLevel = model;
                            break;

                        case (int)Udis.ScrQualityStatus:
                            ReductantQuality = model;
                            break;

                        case (int)Udis.ScrtHeater1Status:
                            ReductantHeater1Status = model;
                            break;

                        case (int)Udis.ScrtHeater2Status:
                            ReductantHeater2Status = model;
                            break;

                        case (int)Udis.ScrtHeater3Status:
                            ReductantHeater3Status = model;
                            break;

                        case (int)Udis.AftInjStatus:
                            AftInjectorStatus = model;
                            break;

                        case (int)Udis.ScrInjStatus:
                            ReductantInjectorStatus = model;
                            break;

                        case (int)Udis.DpfOutletNox:
                            OutletNox = model;
                            break;

                        case (int)Udis.DpfInletNox:
                            IntakeNox = model;
                            break;

                        case (int)Udis.ScrInletNox:
                            ScrInletNox = model;
                            break;

                        case (int)Udis.ScrtHeater1Current:
                            ReductantHeater1Current = model;
                            break;

                        case (int)Udis.ScrtHeater2Current:
                            ReductantHeater2Current = model;
                            break;

                        case (int)Udis.ScrtHeater3Current:
                            ReductantHeater3Current = model;
                            break;

                        case (int)Udis.PmSensor:
                            ParticulateMatterSensor = model;
                            break;

                        case (int)Udis.ScrPumpCommand:
                            ReductantPumpCommand = model;
                            break;

                        case (int)Udis.DpfExhaustPressCtrVlvPos:
                            ExhaustPressureControlValvePosition = model;
                            break;

                        case (int)Udis.ScrRvVlvPos:
                            ReductantRevertingValvePosition = model;
                            break;
                    }
                }
                else
                {
                    switch (udi)
                    {
                        case (int)Udis.CoolantTemperature:
                            EngineCoolantTemperature = model;
                            break;

                        case (int)Udis.AftEgt1:
                            EgtSensor1 = model;
                            break;

                        case (int)Udis.ExhaColTempBank:
                            EgtSensor2 = model;
                            break;

                        case (int)Udis.DpfAftEgt:
                            EgtSensor4 = model;
                            break;

                        case (int)Udis.ExhaustManifoldTemperatureCylinders5_8:
                            EgtSensor5 = model;
                            break;

                        case (int)Udis.ScrPumpSpeed:
                            ReductantPumpSpeed = model;
                            break;

                        case (int)Udis.ExhaColTempPort:
                            EgtSensor3 = model;
                            break;

                        case (int)Udis.DpfDiffPress:
                            DpfDifferntialPressure = model;
                            break;

                        case (int)Udis.ScrTemp:
                            ReductantTemperature = model;
                            break;

                        case (int)Udis.ScrPress:
                            ReductantPressure = model;
                            break;

                        case (int)Udis.PmSensorTemp:
                            ParticulateMatterSensorTemperature = model;
                            break;

                        case (int)Udis.DpfInPress:
                            DpfInletPressure = model;
                            break;
                    }
                }

                MonitorDatapoints.Add(model);

                // populate the model with the current subscribed datapoint
                model.UpdateDatapoint(datapoint);
            }
        }

        /// <summary>
        /// Updates are dropped while the module reports Disconnected.
        /// </summary>
        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            if (Module.ConnectionStatus == ConnectionStatus.VehicleDisconnected)
            {
                return;
            }

            // The status datapoint is matched by reference and goes only to ProgressText, not to
            // its model. Other datapoints are matched to models by Id, and updates with no
            // matching model are ignored.
            if (e.Datapoint == statusDatapoint)
            {
                // Refreshes the state attributes so Value shows the current state text.
                statusDatapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
                ProgressText = Properties.Resources.RegenerationStatus + e.Datapoint.Value;
            }
            else
            {
                var datapoint = MonitorDatapoints.FirstOrDefault(d => d.Datapoint.Id == e.Datapoint.Id);
                // this is done to update locals as new datapoints are recived
                datapoint?.UpdateDatapoint(e.Datapoint);
            }
        }

        /// <summary>
        /// Starts only when the recorder has datapoints and is not already recording, so a second
        /// Start during a recording does not restart it.
        /// </summary>
        private void StartRecording()
        {
            if (recordingService.Datapoints?.Count > 0 && !recordingService.IsRecording)
            {
                recordingService.StartRecording(StartRecordingReason.Test);
            }
        }

        /// <summary>
        /// Saving is tied to actually stopping, so each recording saves at most one result, and
        /// calls while idle save nothing.
        /// </summary>
        private void StopRecording()
        {
            if (recordingService.IsRecording)
            {
                recordingService.StopRecording();
                AddTestResultToVehicleHistory();
            }
        }

        /// <summary>
        /// Nothing is saved if OnStart never ran. The recording file and its length are attached
        /// only when the recorder had datapoints. The log is cleared afterwards, but the same
        /// testResult object is kept for later runs.
        /// </summary>
        private void AddTestResultToVehicleHistory()
        {
            if (testResult != null)
            {
                testResult.ResultDescription = testResultsDescription;

                if (recordingService.Datapoints?.Count > 0)
                {
                    var recordingFileName = recordingService.GetRecordingFileName();
                    var recordingLength = TimeSpan.FromMilliseconds(recordingService.ElapsedTime);
                    testResult.Recording = new VehicleHistoryRecording(recordingFileName, recordingLength);
                }

                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
                testResultsDescription = string.Empty;
            }
        }

        /// <summary>
        /// Stops and saves only if a run was started. The recorder's list is then restored and the
        /// event unhooked before the base cleanup.
        /// </summary>
        public override void Cleanup()
        {
            if (testResult != null)
            {
                StopRecording();
            }

            if (originalRecordingDatapoints != null)
            {
                recordingService.Datapoints = originalRecordingDatapoints;
            }

            Module.DatapointReceived -= Module_DatapointReceived;
            base.Cleanup();
        }
    }
}
