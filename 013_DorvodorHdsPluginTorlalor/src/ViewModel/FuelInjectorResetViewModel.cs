/*
 * Runs the fuel injector reset test. A start-special-test message supplies the datapoint and the
 * injector count, and the injector list is built from them. The user picks injectors by checkbox
 * or through the tri-state AllSelected. OnStart sends one reset request naming the selected
 * injectors by index and locks input until a success or failure response arrives. Each response
 * marks the selected injectors, clears the selection and leaves a summary line, which goes into a
 * single vehicle history result that OnQuit saves.
 */
namespace Dorvodor.Hds.Plugin.Torlalor.ViewModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Model;
    using Dorvodor.Hds.Common.Entities;
    using Dorvodor.Hds.Plugin.Base.ViewModel;
    using Dorvodor.VehicleHistory.Data;
    using Properties;

    /// <summary>
    /// Fuel Injector Reset View.
    /// </summary>
    public class FuelInjectorResetViewModel : PluginViewModelBase
    {
        /// <summary>
        /// Created on the first read of InjectorCheckedStateChangedCommand, so later reads return
        /// the same command instance.
        /// </summary>
        private System.Windows.Input.ICommand injectorCheckedCommand;
        /// <summary>
        /// True when all injectors are checked, false when none are, and null when the selection is
        /// mixed.
        /// </summary>
        private bool? allSelected = false;

        /// <summary>
        /// Summary of the latest success or failure response. Each response replaces it rather than
        /// adding to it, so it is folded into testResult before the next start or at quit.
        /// </summary>
        private string successResult;
        private string failedResult;

        private VehicleHistoryTestResult testResult;

        /// <summary>
        /// Initializes a new instance of the <see cref="FuelInjectorResetViewModel"/> class.
        /// </summary>
        public FuelInjectorResetViewModel()
        {
            Injectors = new ObservableCollection<FuelInjectorResetModel>();

            // For design time only.
            if (GalaSoft.MvvmLight.ViewModelBase.IsInDesignModeStatic)
            {
                Injectors.Add(new FuelInjectorResetModel() { Header = "Injector 1", Selected = true, ProgressText = "Not Ready." });
                Injectors.Add(new FuelInjectorResetModel() { Header = "Injector 2", Selected = false, ProgressText = "Not Ready." });
                Injectors.Add(new FuelInjectorResetModel() { Header = "Injector 3", Selected = true, ProgressText = "Not Ready." });
                Injectors.Add(new FuelInjectorResetModel() { Header = "Injector 4", Selected = false, ProgressText = "Not Ready." });
                Injectors.Add(new FuelInjectorResetModel() { Header = "Injector 5", Selected = false, ProgressText = "Not Ready." });
                Injectors.Add(new FuelInjectorResetModel() { Header = "Injector 6", Selected = false, ProgressText = "Not Ready." });
            }
        }

        /// <summary>
        /// Gets or sets the fuel injectors.
        /// </summary>
        public ObservableCollection<FuelInjectorResetModel> Injectors { get; set; }

        /// <summary>
        /// Gets a command to handle when an injector checkbox is changed.
        /// </summary>
        public System.Windows.Input.ICommand InjectorCheckedStateChangedCommand => injectorCheckedCommand ?? (injectorCheckedCommand = new GalaSoft.MvvmLight.Command.RelayCommand(OnInjectorCheckedStateChanged));

        /// <summary>
        /// Gets or sets a value indicating whether all are selected.
        /// </summary>
        public bool? AllSelected
        {
            get => allSelected;
            set
            {
                // A null value only records the mixed state. True or false is pushed to every
                // injector and the start button follows it, so false also disables start.
                if (value.HasValue)
                {
                    foreach (var inj in Injectors)
                    {
                        inj.Selected = value.Value;
                    }

                    StartTestEnabled = Injectors.Any(inj => inj.Selected);
                }

                Set(ref allSelected, value);
            }
        }

        /// <summary>
        /// On start.
        /// </summary>
        protected override void OnStart()
        {
            StartTestEnabled = false;
            // When nothing is checked, the method returns without sending, and start stays
            // disabled.
            var resets = Injectors.Where(inj => inj.Selected).ToList();
            if (resets.Count == 0)
            {
                return;
            }

            TestAcceptingInput = false;
            // The request is the reset command value followed by one §-separated index per
            // selected injector, so indices 0 and 2 append "§0§2".
            var statusMessage = $"{(short)TestCommand.ResetInjectorCode}";
            foreach (var reset in resets)
            {
                reset.ProgressText = Resources.ResetInProgress;
                statusMessage += string.Format("§{0}", reset.Index);
            }

            // Summaries from earlier responses are appended before they are cleared, because the
            // response handlers overwrite successResult and failedResult.
            if (testResult == null)
            {
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
            }
            else
            {
                // capture the result if response was too long in the event the user does not quit test at the end
                testResult.ResultDescription += successResult + failedResult;
                successResult = string.Empty;
                failedResult = string.Empty;
            }

            ProgressText = Resources.OperationInProgress;
            Module.SendMessageResponse(0, statusMessage);
        }

        protected override void OnQuit()
        {
            if (testResult != null)
            {
                // Adds whatever the last response left pending. Nothing is saved if no reset was
                // started, because testResult is still null.
                if (!string.IsNullOrEmpty(successResult) || !string.IsNullOrEmpty(failedResult))
                {
                    testResult.ResultDescription += successResult + failedResult;
                }

                CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>().AddTestResult(testResult);
            }

            base.OnQuit();
        }

        /// <summary>
        /// Parses the response message.
        /// </summary>
        /// <param name="fields">The response fields.</param>
        public override void ParseMessage(string[] fields)
        {
            int index = 0;
            // Fields that do not parse as a short are skipped one at a time, and a handler may
            // move index further ahead.
            while (index < fields.Length)
            {
                if (!short.TryParse(fields[index++], out var commandValue))
                {
                    continue;
                }

                switch ((TestCommand)commandValue)
                {
                    case TestCommand.StartSpecialTest:
                        HandleStartSpecialTestMessage(fields, ref index);
                        break;
                    case TestCommand.ResetInjectorCodeResponse:
                        // Builds "<success text>: Injector 1, Injector 3, ", and TrimEnd followed
                        // by Trim(',') removes the trailing space and comma before the newline is
                        // added.
                        successResult = Resources.ResetSuccessful + ": ";
                        foreach (var inj in Injectors.Where(inj => inj.Selected).ToList())
                        {
                            inj.ProgressText = Resources.ResetWasSuccessful;
                            inj.Selected = false;
                            successResult += inj.Header + ", ";
                        }

                        successResult = successResult.TrimEnd().Trim(',');
                        successResult += Environment.NewLine;
                        // Setting AllSelected to false also unchecks every injector and disables
                        // start until a new selection is made.
                        AllSelected = false;
                        ProgressText = Resources.OperationCompleted;
                        TestAcceptingInput = true;
                        break;
                    case TestCommand.FailedResetInjectorCodeResponse:
                        failedResult = Resources.ResetFailed + ": ";
                        foreach (var inj in Injectors.Where(inj => inj.Selected).ToList())
                        {
                            inj.ProgressText = Resources.ResetFailed;
                            inj.Selected = false;
                            failedResult += inj.Header + ", ";
                        }

                        failedResult = failedResult.TrimEnd().Trim(',');
                        failedResult += Environment.NewLine;
                        AllSelected = false;
                        ProgressText = Resources.OperationCompleted;
                        TestAcceptingInput = true;
                        break;
                }
            }
        }

        private void HandleStartSpecialTestMessage(string[] subString, ref int index)
        {
            // Reads the datapoint id from field 2 and the injector count from field 4 by absolute
            // position, wherever the command itself was found. Parsing then resumes after the
            // count.
            Datapoint = Module.CreateDatapoint(uint.Parse(subString[2]));
            Datapoint.UpdateDescriptions();
            index = 4;

            int injectorCount = int.Parse(subString[index++]);
            for (int injectorIndex = 0; injectorIndex < injectorCount; injectorIndex++)
            {
                // Headers count from 1 and Index counts from 0, and OnStart sends Index, so the
                // injector headed 3 is sent as 2.
                Injectors.Add(new FuelInjectorResetModel() { Header = $"{Dorvodor.Hds.Plugin.Base.Properties.Resources.Injector} {injectorIndex + 1}", Index = injectorIndex });
            }

            StartTestEnabled = false;
            ProgressText = Resources.SelectInjectorsToResetAndClickStart;
        }

        private void OnInjectorCheckedStateChanged()
        {
            StartTestEnabled = Injectors.Any(inj => inj.Selected);

            // On an empty list, All is true here, so AllSelected becomes true while start stays
            // disabled.
            if (Injectors.All(inj => inj.Selected))
            {
                AllSelected = true;
            }
            else if (Injectors.All(inj => !inj.Selected))
            {
                AllSelected = false;
            }
            else
            {
                // Null leaves every checkbox as the user set it. In the true and false branches
                // above, the injectors already match the value, so the setter's loop changes
                // nothing.
                AllSelected = null;
            }
        }
    }
}
