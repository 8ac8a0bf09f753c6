/*
 * Drives a clutch health-monitor reset screen from the text fields the module sends. A start
 * message creates the screen's datapoint and one clickable gear entry for each clutch the module
 * reports. Clicking an entry turns input off, remembers that clutch and sends a reset request back
 * to the module. Success or failure replies are shown as progress text and appended to a running
 * description. If any reset was requested, OnQuit saves that description to vehicle history as one
 * test result.
 */
using System;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Generic.Model;
using Dorvodor.VehicleHistory.Data;
using CommonServiceLocator;
using Dorvodor.Xvds;
using Dorvodor.Hds.Plugin.Cynono.Entities;
using Dorvodor.Hds.Plugin.Cynono.Properties;

namespace Dorvodor.Hds.Plugin.Cynono.ViewModel
{
    public class ResetTransHealthMonitorViewModel : PluginViewModelBase
    {
        private string testResultsDescription;
        private VehicleHistoryTestResult testResult;

        /// <summary>
        /// The clutch of the most recent request. Replies carry no clutch number, so they are
        /// labelled with this value.
        /// </summary>
        private int requestedClutch = 0;

        public ResetTransHealthMonitorViewModel()
        {
            Gears = new ObservableCollection<GearModel>();
            if (IsInDesignModeStatic)
            {
                for (int i = 1; i <= 6; i++)
                {
                    // Six unselected sample gears, so the designer shows a filled list.
                    Gears.Add(new GearModel() { Index = i, GetTestAcceptingInput = () => TestAcceptingInput, IsGearSelected = false });
                }
                RaisePropertyChanged(() => Gears);
            }
        }

        public ObservableCollection<GearModel> Gears { get; set; }

        public override void ParseMessage(string[] fields)
        {
            // Every incoming message turns input back on, even one that carries nothing.
            TestAcceptingInput = true;

            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
            {
                return;
            }

            int fieldIndex = 0;

            while (fieldIndex < fields.Length)
            {
                // A field that is not a number is skipped together with the field after it.
                if (!int.TryParse(fields[fieldIndex++], out int command))
                {
                    fieldIndex++;
                    continue;
                }

                switch (command)
                {
                    case (int)TestCommand.StartTest:
                        // The start handler reads from fixed positions and returns the index where
                        // this loop resumes.
                        fieldIndex = HandleStartTestMessage(fields);
                        break;
                    case (int)TestCommand.ResetHealthMonitorClutchesSucceeded:
                        ProgressText = Resources.ResetC + requestedClutch + Resources.CompletedSuccsessfullyLowerCase;
                        testResultsDescription += Resources.ResetC + requestedClutch + Resources.CompletedSuccsessfullyLowerCase + Environment.NewLine;
                        TestAcceptingInput = true;
                        break;
                    case (int)TestCommand.ResetHealthMonitorClutchesFailed:
                        ProgressText = Resources.ResetC + requestedClutch + Resources.FailedLowerCase;
                        testResultsDescription += Resources.ResetC + requestedClutch + Resources.FailedLowerCase + Environment.NewLine;
                        TestAcceptingInput = true;
                        break;
                    case (int)TestCommand.ProgressIndicator:
                        // The progress text is the field right after the command.
                        ProgressText = fields[fieldIndex++];
                        break;
                }
            }
        }

        private int HandleStartTestMessage(string[] fields)
        {
            // Layout: fields[2] is the datapoint id, fields[3] the column count, fields[4] the
            // passthru zero and fields[5] the gear count. A gear count of "6" creates gears 1 to 6
            // and returns 6.
            int fieldIndex = 2;

            Datapoint = Module.CreateDatapoint(uint.Parse(fields[fieldIndex++]));
            Datapoint.UpdateDescriptions();

            int columnCount = int.Parse(fields[fieldIndex++]);
            PopulateAssociatedParameters(columnCount);

            fieldIndex++; // Skip the zero which denotes that Passthru mode will be enabled

            int gearCount = int.Parse(fields[fieldIndex++]);

            foreach (GearModel gear in Gears)
            {
                gear.Clicked -= ResetTransHealthMonitorViewModel_Clicked;
            }
            Gears.Clear();

            for (int i = 0; i < gearCount; i++)
            {
                // The lambda reads TestAcceptingInput at call time, so every gear follows the view
                // model's current flag.
                Gears.Add(new GearModel() { Index = i + 1, GetTestAcceptingInput = () => TestAcceptingInput, IsGearSelected = false } );
                Gears[i].Clicked += ResetTransHealthMonitorViewModel_Clicked;
            }

            Module.SubscribeDatapoints(DatapointsSubscribed);

            return fieldIndex;
        }

        private void ResetTransHealthMonitorViewModel_Clicked(object sender, int e)
        {
            TestAcceptingInput = false;
            requestedClutch = e;
            // Sends the command number and the clutch joined by §. For clutch 3 the payload is the
            // command number, then §, then 3.
            Module.SendMessageResponse(0, $"{(int)TestCommand.StartTestButtonClicked}§{requestedClutch:d}");
            // The record is created on the first request only, so later resets append to the same
            // record.
            if (testResult == null)
            {
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }
        }

        protected override void OnQuit()
        {
            // Nothing is written if no reset was ever requested.
            if (testResult != null)
            {
                testResult.ResultDescription = testResultsDescription;
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
            }
            base.OnQuit();
        }
    }
}
