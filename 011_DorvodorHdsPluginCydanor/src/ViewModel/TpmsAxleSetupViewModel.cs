/*
 * Lets the user view and edit a TPMS axle layout and exchanges it with the module as '§'-delimited
 * custom commands. ReadCommand sends a read request, and ParseMessage sends each incoming message,
 * by its code, to a handler that rebuilds Axles from the payload fields. Each axle's
 * PropertyChanged event recomputes StartTestEnabled and keeps one disabled axle at the end of the
 * list. OnStart validates the axles, serializes the enabled ones and sends a write. The ECMUpdate
 * or OperationFailed reply records a vehicle-history result and gives control back to the user.
 * The Axles collection, the reused testResult and the configWritten flag are shared across these
 * steps.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Cydanor.Entities;
using Dorvodor.Hds.Plugin.Cydanor.Model;
using Dorvodor.Hds.Plugin.Cydanor.Properties;
using Dorvodor.Xvds;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using Dorvodor.VehicleHistory.Data;
using CommonServiceLocator;

namespace Dorvodor.Hds.Plugin.Cydanor.ViewModel
{
    public class TpmsAxleSetupViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Backs ReadButtonEnabled, which is the CanExecute condition of ReadCommand.
        /// </summary>
        private bool readButtonEnabled = true;
        /// <summary>
        /// Set as soon as a write command is sent, before any reply arrives; OnQuit reads it to
        /// decide whether to show the reconnect prompt.
        /// </summary>
        private bool configWritten = false;
        /// <summary>
        /// Created by the first AddTestResult call and reused afterwards; each later record
        /// overwrites its descriptions and passes the same object to storage again.
        /// </summary>
        private VehicleHistoryTestResult testResult;

        /// <summary>
        /// Recomputed on every get and raises no change notification, so handlers copy it into
        /// StartTestEnabled after each edit or reply.
        /// </summary>
        public bool ReadyForWriting
        {
            get
            {
                return CheckIfAxlesAreReadyForWriting();
            }
        }
        public bool ReadButtonEnabled { get { return readButtonEnabled; } set { Set(ref readButtonEnabled, value); } }

        public TpmsAxleSetupViewModel()
        {
            Axles = new ObservableCollection<TpmsAxleModel>();
            // Sample rows for the designer only: a double-wheel normal axle, a single-wheel spare
            // with one sensor overwritten, and a trailing disabled axle.
            if (IsInDesignModeStatic)
            {
                Axles.Add(new TpmsAxleModel(AxleConfig.Normal, 1, true, 100, new int[] { 1, 2, 3, 4 }, null, new bool[] { false, false, false, false }));
                Axles.Add(new TpmsAxleModel(AxleConfig.Spare, 2, false, 100.2f, new int[] { 1, 123456 }, null, new bool[] { true, false }));
                Axles[1].LeftInnerSensorId = 51;
                Axles[1].AxlePressure = 99.6f;
                Axles.Add(new TpmsAxleModel(AxleConfig.Disabled, 3, false, 100.2f, new int[] { 50, 51 }, null, new bool[] { true, true }));
            }
        }

        public ObservableCollection<TpmsAxleModel> Axles { get; }
        /// <summary>
        /// A new RelayCommand is built on each property access; its CanExecute reads
        /// ReadButtonEnabled at query time.
        /// </summary>
        public RelayCommand ReadCommand => new RelayCommand(ReadCurrentConfiguration, () => ReadButtonEnabled);

        /// <summary>
        /// Warns but does not block; used after a read, when the list ends with one appended
        /// disabled axle. Example: 3 parsed axles plus the trailing one give Count 4 and a limit of
        /// 3, so a spare on axle 3 passes and a spare on axle 2 warns.
        /// </summary>
        private void ValidateConfiguration()
        {
            int numSpares = 0;
            int lastSpareIndex = -1;
            foreach (TpmsAxleModel axle in Axles)
            {
                if (axle.AxleConfig == AxleConfig.Spare)
                {
                    lastSpareIndex = axle.AxleNumber;
                    numSpares++;
                }
            }

            // With more than one spare, only this warning is shown and the position check is
            // skipped.
            if (numSpares > 1)
            {
                Messenger.Default.Send(new DialogMessage(Resources.InvalidConfigOneSpare, null) { Icon = MessageBoxImage.Asterisk });
                return;
            }

            if (numSpares > 0 && lastSpareIndex < Axles.Count - 1)
            {
                Messenger.Default.Send(new DialogMessage(Resources.InvalidConfigSpareLastAxle, null) { Icon = MessageBoxImage.Asterisk }); ;
            }
            return;
        }

        /// <summary>
        /// Blocking check run before a write; a false result makes OnStart return without sending
        /// anything.
        /// </summary>
        private bool OnStartValidateConfiguration()
        {
            int numSpares = 0;
            foreach (TpmsAxleModel axle in Axles)
            {
                if(axle.AxleConfig == AxleConfig.Spare)
                {
                        numSpares++;
                }
            }

            if (numSpares > 1)
            {
                Messenger.Default.Send(new DialogMessage(Resources.InvalidConfigOneSpare, null) { Icon = MessageBoxImage.Asterisk });
                return false;
            }

            // Keeps the highest AxleNumber among the spares, or -1 when there is no spare.
            int lastSpareIndex = -1;
            foreach (TpmsAxleModel axle in Axles)
            {
                if (axle.AxleConfig == AxleConfig.Spare && lastSpareIndex < axle.AxleNumber)
                {
                    lastSpareIndex = axle.AxleNumber;
                }
            }

            // The spare must be numbered at or past the count of enabled axles. Example: axles 1
            // and 2 normal, 3 spare, 4 disabled give a count of 3, so spare 3 passes and a spare
            // on axle 2 fails.
            int numEnabledAxles = Axles.Count(axle => axle.AxleConfig != AxleConfig.Disabled);
            if (lastSpareIndex != -1 && lastSpareIndex < numEnabledAxles)
            {
                Messenger.Default.Send(new DialogMessage(Resources.InvalidConfigSpareLastAxle, null) { Icon = MessageBoxImage.Asterisk }); ;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Any Invalid status blocks the write; outer sensor statuses count only on double-wheel
        /// axles. An empty list returns false because Any finds nothing modified.
        /// </summary>
        private bool CheckIfAxlesAreReadyForWriting()
        {
            foreach (TpmsAxleModel axle in Axles)
            {
                if (axle.AxlePressureStatus == PropertyChangedStatus.Invalid) { return false; }
                if (axle.RightInnerSensorIdStatus == PropertyChangedStatus.Invalid || axle.LeftInnerSensorIdStatus == PropertyChangedStatus.Invalid) { return false; }
                if (axle.DoubleWheels)
                {
                    if (axle.RightOuterSensorIdStatus == PropertyChangedStatus.Invalid || axle.LeftOuterSensorIdStatus == PropertyChangedStatus.Invalid) { return false; }
                }
            }

            // Check to see if any properties have been modified.  If not, a test should not be allowed to begin.
            return Axles.Any(axle =>
                axle.LeftInnerSensorIdModified ||
                axle.LeftOuterSensorIdModified ||
                axle.RightInnerSensorIdModified ||
                axle.RightOuterSensorIdModified ||
                axle.AxleConfigModified ||
                axle.DoubleWheelsModified ||
                axle.AxlePressureModified);
        }

        /// <summary>
        /// Reads one axle block starting at fieldIndex and advances the caller's index by ref so
        /// parsing can continue after the block. The block holds the axle count, then for each
        /// axle: a 0-based number, pressure, spare flag and tire count, then for each tire a pid, a
        /// slot id and a sensor value.
        /// </summary>
        private void PopulateAndDisplayAxles(string[] fields, ref int fieldIndex)
        {
            try
            {
                // Cleared before parsing, so after a parse failure the list holds only the axles
                // added before the failure.
                Axles.Clear();

                int numAxles = int.Parse(fields[fieldIndex++]);

                for (int axle = 0; axle < numAxles; axle++)
                {
                    int axleNum = int.Parse(fields[fieldIndex++]);
                    // Pressure arrives as an integer and is widened to float so the unit
                    // conversion keeps its fraction.
                    float pressure = int.Parse(fields[fieldIndex++]);
                    if (Module.UnitType == UnitType.English)
                    {
                        // kPa to psi; for example 689 becomes about 99.93.
                        pressure *= 0.1450377f;
                    }

                    int spareFlag = int.Parse(fields[fieldIndex++]);
                    int tireCnt = int.Parse(fields[fieldIndex++]);

                    // Any nonzero flag marks a spare; only a tire count of 4 means double wheels.
                    AxleConfig axleConfig = spareFlag != 0 ? AxleConfig.Spare : AxleConfig.Normal;
                    bool double_ = tireCnt == 4;
                    int[] sensors = new int[tireCnt];
                    int[] sensorPids = new int[tireCnt];
                    bool[] sensorDummies = new bool[tireCnt];
                    for (int tire = 0; tire < tireCnt; tire++)
                    {
                        int sensorPid = int.Parse(fields[fieldIndex++]);
                        int sensorId = int.Parse(fields[fieldIndex++]);
                        int sensor = int.Parse(fields[fieldIndex++]);
                        // The low nibble of the id selects the slot, so 0x12 selects slot 2; a
                        // slot at or past tireCnt throws, and the catch below swallows it. Bit 28
                        // of the sensor value is the dummy flag, so 0x10000033 gives dummy = true
                        // and id 51.
                        sensorDummies[sensorId & 0x0F] = (sensor & 0x10000000) != 0;
                        sensor &= 0x0FFFFFFF;
                        sensorPids[sensorId & 0x0F] = sensorPid;
                        sensors[sensorId & 0x0F] = sensor;
                    }

                    // Axle numbers are shown 1-based; OnStart subtracts 1 again when writing.
                    Axles.Add(new TpmsAxleModel(axleConfig, axleNum + 1, double_, pressure, sensors, sensorPids, sensorDummies));
                }

                // The trailing disabled axle is the row the user enables to add another axle.
                Axles.Add(new TpmsAxleModel(AxleConfig.Disabled, Axles.Count + 1, true, 0, null, null, null));
            }
            catch (Exception) { }

            // Handlers are attached only after the list is built, so building it fires no edit
            // logic.
            foreach (TpmsAxleModel axle in Axles)
            {
                axle.PropertyChanged += Axle_PropertyChanged;
            }

            ValidateConfiguration();
        }

        /// <summary>
        /// Every property change recomputes StartTestEnabled before any structural update below.
        /// </summary>
        private void Axle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            StartTestEnabled = ReadyForWriting;

            TpmsAxleModel axle = (TpmsAxleModel)sender;
            if (e.PropertyName == "AxleConfig")
            {
                if (axle.AxleConfig == AxleConfig.Normal || axle.AxleConfig == AxleConfig.Spare)
                {
                    // Fills all four slots, outer ones included, even on a single-wheel axle.
                    FillBlankSensorIds(axle);

                    // If this is the last axle in the list, add a new axle in the disabled state to the bottom of the list
                    if (axle == Axles.Last())
                    {
                        // Subscribing the new row lets enabling it repeat this step, so one
                        // disabled row always remains at the end.
                        Axles.Add(new TpmsAxleModel(AxleConfig.Disabled, Axles.Count + 1, true, 0, null, null, null));
                        Axles[Axles.Count - 1].PropertyChanged += Axle_PropertyChanged;
                    }
                }
                else if (axle.AxleConfig == AxleConfig.Disabled)
                {
                    //Clear out all axles after this one.
                    int findIndex = Axles.IndexOf(axle);
                    if (findIndex != -1)
                    {
                        findIndex++;
                        while (findIndex < Axles.Count)
                        {
                            // Removing repeatedly at the same index deletes every following axle;
                            // the axle just disabled becomes the new trailing row.
                            Axles.RemoveAt(findIndex);
                        }
                    }
                }
            }
            else if (e.PropertyName == "DoubleWheels")
            {
                if (axle.DoubleWheels)
                {
                    FillBlankSensorIds(axle);
                }
                else
                {
                    // Single wheels drop the outer sensor ids.
                    axle.LeftOuterSensorId = null;
                    axle.RightOuterSensorId = null;
                }
            }
        }
        /// <summary>
        /// Each null id gets a placeholder marked as dummy. Because every call sees the previous
        /// assignment, the ids differ: with 1 and 2 already used, the slots get 3, 4, 5 and 6 in
        /// this order.
        /// </summary>
        private void FillBlankSensorIds(TpmsAxleModel axle)
        {
            if (axle.RightOuterSensorId == null) { axle.RightOuterSensorId = GetFirstUnusedSensorId(); axle.RightOuterSensorDummy = true; }
            if (axle.RightInnerSensorId == null) { axle.RightInnerSensorId = GetFirstUnusedSensorId(); axle.RightInnerSensorDummy = true; }
            if (axle.LeftInnerSensorId == null) { axle.LeftInnerSensorId = GetFirstUnusedSensorId(); axle.LeftInnerSensorDummy = true; }
            if (axle.LeftOuterSensorId == null) { axle.LeftOuterSensorId = GetFirstUnusedSensorId(); axle.LeftOuterSensorDummy = true; }
        }

        /// <summary>
        /// Linear scan for the lowest free id; when all of 1 to 999 are taken it falls back to 1,
        /// which duplicates an existing id.
        /// </summary>
        private int GetFirstUnusedSensorId()
        {
            // Use numbers between 1 and 999.
            for(int sensor = 1; sensor < 1000; sensor++)
            {
                if (!SensorExists(sensor))
                {
                    return sensor;
                }
            }

            return 1;
        }

        /// <summary>
        /// Null ids never equal an int, and disabled axles are checked too.
        /// </summary>
        private bool SensorExists(int sensor)
        {
            return Axles.Any(a => a.RightOuterSensorId == sensor || a.RightInnerSensorId == sensor || a.LeftInnerSensorId == sensor || a.LeftOuterSensorId == sensor);
        }

        private void HandleStartTestMessage(string[] fields, ref int fieldIndex)
        {
            // The datapoint id is the second field of the message header; the whole header is 4
            // fields long and is skipped before the axle block.
            Datapoint = Module.CreateDatapoint(uint.Parse(fields[fieldIndex + 1]));
            Datapoint.UpdateDescriptions();
            fieldIndex += 4;

            PopulateAndDisplayAxles(fields, ref fieldIndex);
            // A fresh start has nothing modified, so writing stays off until the user edits.
            StartTestEnabled = false;
        }

        private void HandleReadCurrentConfiguration(string[] fields, ref int fieldIndex)
        {
            PopulateAndDisplayAxles(fields, ref fieldIndex);

            StartTestEnabled = ReadyForWriting;
            TestAcceptingInput = true;
            // Completes the read started by ReadCurrentConfiguration, which disabled input and
            // showed the busy message.
            HideBusyMessage();
        }
        private void AddTestResult(string resultTitle)
        {
            if (testResult == null)
            {
                testResult = new VehicleHistoryTestResult(resultTitle, null);
            }
            else
            {
                testResult.TestDescription = resultTitle;
            }
            string resultDescription = string.Empty;

            // Only enabled axles are listed, each on its own line.
            foreach(var axle in Axles)
            {
                if (axle.AxleEnabled)
                {
                    resultDescription += Environment.NewLine + axle.ToString();
                }
            }
            testResult.ResultDescription = resultDescription;

            ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
        }

        /// <summary>
        /// Input stays disabled until the ReadCurrentConfiguration reply reaches
        /// HandleReadCurrentConfiguration.
        /// </summary>
        private void ReadCurrentConfiguration()
        {
            ShowBusyMessage(Resources.OperationInProgress);
            TestAcceptingInput = false;

            // The enum is formatted as its integer value and followed by the '§' field terminator.
            string responseStr = string.Format(CultureInfo.CurrentCulture, "{0:d}§", TpmsCustomCommands.ReadCurrentConfiguration);
            Module.SendMessageResponse((int)MessageResponseType.CustomCommand, responseStr);
        }

        protected override void OnStart()
        {
            if (!OnStartValidateConfiguration())
            {
                return;
            }

            ShowBusyMessage(string.Format(Resources.WritingECU));

            string responseStr = string.Format(CultureInfo.CurrentCulture, "{0:d}§", TpmsCustomCommands.SendDataToECM);
            // The count excludes the single trailing disabled axle.
            responseStr += string.Format(CultureInfo.CurrentCulture, "{0}§", Axles.Count - 1);
            foreach (TpmsAxleModel axle in Axles.Where((a) => a.AxleEnabled))
            {
                // A null pressure is sent as 0; English units convert psi back to kPa, so 100
                // becomes 689.47573 and is written as "689" by F0.
                float pressure = axle.AxlePressure ?? 0;
                if (Module.UnitType == UnitType.English)
                {
                    pressure *= 6.8947573f;
                }

                // Per axle: its 0-based number, pressure, spare flag (1 or 0) and tire count (4 or
                // 2), then the sensors.
                responseStr += string.Format(CultureInfo.CurrentCulture, "{0}§", axle.AxleNumber - 1);
                responseStr += string.Format(CultureInfo.CurrentCulture, "{0:F0}§", pressure);
                responseStr += string.Format(CultureInfo.CurrentCulture, "{0}§", axle.AxleConfig == AxleConfig.Spare ? 1 : 0);
                responseStr += string.Format(CultureInfo.CurrentCulture, "{0}§", axle.DoubleWheels ? 4 : 2);

                int[] sensors;
                if (axle.DoubleWheels)
                {
                    // Sensor order is left outer, left inner, right inner, right outer; single
                    // wheels send only left inner and right inner.
                    sensors = new int[] { 
                        GetActualSensorId(axle.LeftOuterSensorId, axle.LeftOuterSensorDummy), 
                        GetActualSensorId(axle.LeftInnerSensorId, axle.LeftInnerSensorDummy), 
                        GetActualSensorId(axle.RightInnerSensorId, axle.RightInnerSensorDummy), 
                        GetActualSensorId(axle.RightOuterSensorId, axle.RightOuterSensorDummy) };
                }
                else
                {
                    sensors = new int[] { 
                        GetActualSensorId(axle.LeftInnerSensorId, axle.LeftInnerSensorDummy), 
                        GetActualSensorId(axle.RightInnerSensorId, axle.RightInnerSensorDummy) };
                }

                for (int i = 0; i < sensors.Length; i++)
                {
                    int sensor = sensors[i];
                    // Pids are matched by position; an axle with no pid at that position sends 0.
                    if (axle.SensorPids != null && axle.SensorPids.Length > i)
                    {
                        responseStr += string.Format(CultureInfo.CurrentCulture, "{0}§", axle.SensorPids[i]);
                    }
                    else
                    {
                        responseStr += string.Format(CultureInfo.CurrentCulture, "{0}§", 0);
                    }
                    // The slot id packs the 0-based axle number in the high nibble and the tire
                    // index in the low nibble, as the parser reads it. Example: axle 2, tire 3
                    // gives 0x13 = 19.
                    responseStr += string.Format(CultureInfo.CurrentCulture, "{0}§{1}§", ((axle.AxleNumber - 1) << 4) | i, sensor);
                }
            }

            // update state variables
            configWritten = true;

            // Here we're writing stuff out.  The write response will indicate when busy window should go away and control should return to user.
            TestAcceptingInput = false;
            Module.SendMessageResponse((int)MessageResponseType.CustomCommand, responseStr);
        }

        /// <summary>
        /// Reverses the parser's split: a null id becomes 0, and a dummy sensor sets bit 28, so
        /// dummy 51 becomes 0x10000033.
        /// </summary>
        private int GetActualSensorId(int? sensor, bool isDummy)
        {
            int id = sensor ?? 0;
            if (isDummy)
            {
                return id | 0x10000000;
            }
            else
            {
                return id;
            }
        }

        protected override void OnQuit()
        {
            if (configWritten)
            {
                Messenger.Default.Send(new DialogMessage(Resources.ReconnectToUpdateDatalist, null) { Icon = MessageBoxImage.Asterisk });
            }
            base.OnQuit();
        }

        /// <summary>
        /// The fields hold a series of messages. The code field is read with a post-increment, so i
        /// points at the payload; handlers advance i by ref, and the loop's own increment then
        /// steps over one more field after each message. A non-integer code stops parsing.
        /// </summary>
        public override void ParseMessage(string[] fields)
        {
            for (int i = 0; i < fields.Length; i++)
            {
                if (!int.TryParse(fields[i++], out int messageCode))
                {
                    break;
                }

                switch (messageCode)
                {
                    case (int)HdsMessageResponseCode.StartTests:
                        HandleStartTestMessage(fields, ref i);
                        break;
                    case (int)HdsMessageResponseCode.ECMUpdate:
                        // After a successful write, the axles are reset and StartTestEnabled is
                        // recomputed from their new state.
                        AddTestResult(Datapoint.LongDescription + ":  " + Resources.WriteNewConfiguration + Environment.NewLine);
                        TestAcceptingInput = true;
                        HideBusyMessage();
                        ResetFields();
                        StartTestEnabled = ReadyForWriting;
                        // Together with the loop increment, this keeps the next code aligned past
                        // the timestamp.
                        i++;                            //decodeHdsResponse for ECMUpdate expects a timestamp, but we will just increment past it.
                        break;
                    case (int)HdsMessageResponseCode.OperationFailed:
                        // A failed write keeps the user's edits, so the same configuration can be
                        // retried.
                        AddTestResult(Datapoint.LongDescription + ":  " + Resources.WriteNewConfiguration + " " + Resources.OperationFailed + Environment.NewLine);
                        TestAcceptingInput = true;
                        StartTestEnabled = ReadyForWriting;
                        HideBusyMessage();
                        MessengerInstance.Send(new DialogMessage(Resources.OperationFailed, null));
                        break;
                    case (int)HdsMessageResponseCode.ReadCurrentConfiguration:
                        HandleReadCurrentConfiguration(fields, ref i);
                        // The result title uses the Datapoint set by an earlier StartTests
                        // message.
                        AddTestResult(Datapoint.LongDescription + ":  " + Resources.ReadConfiguration + Environment.NewLine);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Runs ResetAxle on every axle, the disabled one included.
        /// </summary>
        void ResetFields()
        {
            foreach (var axle in Axles)
            {
                axle.ResetAxle();
            }
        }
    }
}
