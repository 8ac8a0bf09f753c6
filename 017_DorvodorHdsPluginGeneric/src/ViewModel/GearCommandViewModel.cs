/*
 * Lets the technician command transmission gears one step at a time toward a clicked target gear.
 * A STARTTEST message builds the gear buttons. A click sets the target and requests the adjacent
 * gear; each success update advances the current gear and requests the next step until the target
 * is reached. Failure and send-error messages show a dialog and fall back to the current gear.
 * Commanded and failed gears are collected as text and saved to vehicle history on quit, but only
 * if a gear was ever clicked.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Generic.Model;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    public class GearCommandViewModel : PluginViewModelBase
    {
        private int currentGear = 1; // assume the current gear is 1st
        /// <summary>
        /// Gear the user clicked; steps continue until currentGear equals it.
        /// </summary>
        private int targetGear = 1;
        /// <summary>
        /// Gear asked for in the last STARTSPECIALTEST reply, always one step away from currentGear
        /// while moving; it becomes currentGear when a success update arrives.
        /// </summary>
        private int requestedGear = 1;

        // need to keep track of what gears are successful commanded for test results
        private string successfulGearCommanded;
        /// <summary>
        /// Starts with the GearCommandedFailed label on the first failure, then collects "n, "
        /// entries the same way as the success text.
        /// </summary>
        private string failedGearCommanded;
        /// <summary>
        /// Created on the first click that changes gear; OnQuit stores a record only when it
        /// exists.
        /// </summary>
        private VehicleHistoryTestResult testResult;

        /// <summary>
        /// Default constructor for gear command
        /// </summary>
        public GearCommandViewModel()
        {
            if (ViewModelBase.IsInDesignModeStatic)
            {
                // Designer preview with six gears and gear 2 highlighted; at runtime Gears stays
                // null until STARTTEST arrives.
                currentGear = targetGear = requestedGear = 2;

                Gears = new ObservableCollection<GearModel>();

                for (int i = 1; i <= 6; i++)
                {
                    Gears.Add(new GearModel()
                    {
                        Index = i,
                        GetTestAcceptingInput = () => TestAcceptingInput,
                        IsGearSelected = i == currentGear
                    });
                }

                foreach (var gear in Gears)
                    RaisePropertyChanged(() => gear.BackColor);

                RaisePropertyChanged(() => Gears);
            }
        }


        #region Public Properties

        public ObservableCollection<GearModel> Gears { get; set; }

        #endregion Public Properties

        public override void ParseMessage(string[] fields)
        {
            int nextIndex = 0;
            // Handles exactly one command per message, and a non-numeric code makes int.Parse
            // throw.
            TestCommand command = (TestCommand)int.Parse(fields[nextIndex++], NumberStyles.Integer, CultureInfo.CurrentCulture);
            switch (command)
            {
                case TestCommand.STARTTEST:
                    HandleStartTestMessage(fields, ref nextIndex);
                    break;

                case TestCommand.TESTUPDATESUCCESS:
                    // A success always means the requested step was reached.
                    currentGear = requestedGear;

                    if (currentGear != targetGear)
                    {
                        // Requests the next adjacent gear toward the target. For example, from 2
                        // with target 5 it requests 3, then 4, then 5 on each success, and the log
                        // becomes "3, 4, 5, ".
                        requestedGear = currentGear < targetGear ? currentGear + 1 : currentGear - 1;
                        Module.SendMessageResponse(Base.Properties.ConstValue.OK_RESPONSE_CODE,
                            string.Format("{0:d}§{1:d}", TestCommand.STARTSPECIALTEST, requestedGear));
                    }

                    foreach (GearModel gear in Gears)
                        gear.IsGearSelected = IsGearSelected(gear.Index);

                    // Input comes back only when the final step lands on the target, so clicks are
                    // blocked between steps.
                    TestAcceptingInput = currentGear == targetGear;

                    if (string.IsNullOrEmpty(successfulGearCommanded))
                        successfulGearCommanded = Properties.Resources.GearCommandedSuccessfully + ": ";

                    successfulGearCommanded += $"{currentGear}, ";

                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        CommandManager.InvalidateRequerySuggested();
                    });

                    break;

                case TestCommand.TESTUPDATEFAILED:

                    MessengerInstance.Send(new DialogMessage(Base.Properties.Resources.CynonoGearCommandedTestError, null));

                    int failedGear = requestedGear;
                    // Both the target and the pending request fall back to the last confirmed
                    // gear, which ends the stepping; only the gear that failed is logged.
                    requestedGear = targetGear = currentGear;

                    foreach (GearModel gear in Gears)
                        RaisePropertyChanged(() => gear.BackColor);

                    TestAcceptingInput = true;

                    if (string.IsNullOrEmpty(failedGearCommanded))
                        failedGearCommanded = Properties.Resources.GearCommandedFailed + ": ";

                    failedGearCommanded += $"{failedGear}, ";

                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        CommandManager.InvalidateRequerySuggested();
                    });

                    break;

                case TestCommand.SENDMESSAGEFAILED:
                    HandleSendMessageError(fields);

                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        CommandManager.InvalidateRequerySuggested();
                    });
                    break;
            }
        }

        private bool IsGearSelected(int gear)
        {
            return gear == currentGear;
        }

        private void HandleSendMessageError(string[] subString)
        {
            int fieldIdx = 2;

            string titleString = subString[fieldIdx++]; // titleString
            string messageString = subString[fieldIdx++]; // messageString

            if (string.IsNullOrEmpty(messageString))
                messageString = Base.Properties.Resources.TestUnknownErrorMessage;


            // Field 4 holds a MessageBoxButton value and field 5 a MessageBoxImage value; an empty
            // field 5 falls back to the Error icon.
            MessageBoxButton button = (MessageBoxButton)int.Parse(subString[fieldIdx++]);
            MessageBoxImage icon = string.IsNullOrEmpty(subString[fieldIdx]) ? MessageBoxImage.Error :
                                   (MessageBoxImage)int.Parse(subString[fieldIdx]);

            string errMessage = $"{titleString} : {messageString}";

            MessengerInstance.Send(new DialogMessage(errMessage, null) { Button = button, Icon = icon });
            // Resets the target to the confirmed gear so no further steps follow.
            targetGear = currentGear;
            foreach (GearModel gear in Gears)
                RaisePropertyChanged(() => gear.BackColor);

            TestAcceptingInput = true;
        }
        private void HandleStartTestMessage(string[] fields, ref int index)
        {
            //STARTTEST§DatapointXmlId§VehicleValueId§AssociatedCatId§enum#§<Index Of Gear1>§<Index Of Gear2>§<Index Of Gear3>§<Index Of Gear4>§<Index Of Gear5>§<Index Of Gear6>§
            Datapoint = Module.CreateDatapoint(uint.Parse(fields[2]));
            Datapoint?.UpdateDescriptions();
            // Moves the index from 1 to 4: field 4 is the associated category id and field 5 the
            // gear count.
            index += 3;

            PopulateAssociatedParameters(int.Parse(fields[index++]));

            Gears = new ObservableCollection<GearModel>();

            // Gears are numbered 1 to the count in field 5, which is parsed again on each pass;
            // the lambda reads TestAcceptingInput live, so each button follows the current input
            // state.
            for (int i = 1; i <= int.Parse(fields[index]); i++)
            {
                // you would think that item sources could bind to an observable collection
                // but it doesn't work like that, so this is a way to refresh the listbox at runtime
                // when things change.
                Gears.Add(new GearModel()
                {
                    Index = i,
                    GetTestAcceptingInput = () => TestAcceptingInput
                });

                Gears[i - 1].Clicked += GearCommandViewModel_Clicked;
                // Since currentGear starts at 1, gear 1 is highlighted until the first success.
                Gears[i - 1].IsGearSelected = IsGearSelected(i);
            }

            RaisePropertyChanged(() => Gears);
            Module.SubscribeDatapoints(DatapointsSubscribed);
        }

        private void GearCommandViewModel_Clicked(object sender, int e)
        {
            // Clicking the gear already engaged sends nothing and keeps input enabled.
            if (e == currentGear) return; // ignore same gear

            TestAcceptingInput = false; // disable gear control while test is running

            targetGear = e;
            // Only the first adjacent step is requested here; the TESTUPDATESUCCESS handler
            // requests the rest.
            requestedGear = targetGear > currentGear ? currentGear + 1 : currentGear - 1;

            Module.SendMessageResponse(Base.Properties.ConstValue.OK_RESPONSE_CODE,
                string.Format("{0:d}§{1:d}", TestCommand.STARTSPECIALTEST, requestedGear));

            if (testResult == null)
            {
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }
        }

        protected override void OnQuit()
        {
            if (testResult != null)
            {
                // store the test results on the laptop if its enabled.
                successfulGearCommanded = successfulGearCommanded?.TrimEnd().Trim(',');
                // TrimEnd drops the trailing space and Trim(',') the last comma, so "label: 3, 4,
                // " becomes "label: 3, 4"; a text that is still null adds nothing to the
                // concatenation.
                failedGearCommanded = failedGearCommanded?.TrimEnd().Trim(',');
                testResult.ResultDescription = successfulGearCommanded + Environment.NewLine +
                                               failedGearCommanded + Environment.NewLine;
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
            }

            base.OnQuit();
        }
    }
}
