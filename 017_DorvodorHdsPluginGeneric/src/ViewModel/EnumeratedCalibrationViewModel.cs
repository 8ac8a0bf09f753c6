/*
 * Lets the technician pick one value for a calibration datapoint from a list the module supplies,
 * optionally shown beside a second read-only tattletale value, and records the change in vehicle
 * history. A start message creates the datapoint, fills Enums, preselects the item matching the
 * current value and captures the old value in changeParameter. OnStart asks for confirmation when
 * required, shows a busy message and sends the chosen item's Id. The module's update-success reply
 * then stores the new value in history and quits, while a user-confirmation request shows a dialog
 * instead. Bound properties are changed through the dispatcher, so the handlers work whichever
 * thread a message arrives on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System.Globalization;
using System.Windows;
using System.Windows.Threading;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    public class EnumeratedCalibrationViewModel : PluginViewModelBase
    {
        /// <summary>
        /// A second datapoint shown read-only alongside the calibration; it is created only when
        /// the start message sets the tattletale flag.
        /// </summary>
        private IXvdsDatapoint tattletaleDatapoint;
        private bool requiresConfirmation;
        private bool showTattletale;
        private string confirmationMessage;
        private string calibrationName;
        private string tattletaleDescription;
        private string tattletaleValue;
        private EnumItem selectedEnum;
        /// <summary>
        /// Built at start with the description and old value, and completed with the new value once
        /// the module reports success.
        /// </summary>
        private VehicleHistoryChangeParameter changeParameter;

        public EnumeratedCalibrationViewModel()
        {
            this.Enums = new ObservableCollection<EnumItem>();
            // Design-time sample items and tattletale texts so the layout can be previewed.
            if (IsInDesignModeStatic)
            {
                this.Enums = new ObservableCollection<EnumItem> { new EnumItem("111", "First Test"), new EnumItem("200", "Second Test"), new EnumItem("300", "Third Test") };
                this.ShowTattletale = true;
                this.TattletaleDescription = "TT Description";
                this.TattletaleValue = "TT Value";
            }
        }

        public string CalibrationName
        {
            get => this.calibrationName;
            set => this.Set(ref this.calibrationName, value);
        }

        public EnumItem SelectedEnum
        {
            get => this.selectedEnum;
            set => this.Set(ref this.selectedEnum, value);
        }

        public ObservableCollection<EnumItem> Enums { get; set; }

        public bool ShowTattletale
        {
            get => this.showTattletale;
            set => this.Set(ref this.showTattletale, value);
        }

        public string TattletaleDescription
        {
            get => this.tattletaleDescription;
            set => this.Set(ref this.tattletaleDescription, value);
        }

        public string TattletaleValue
        {
            get => this.tattletaleValue;
            set => this.Set(ref this.tattletaleValue, value);
        }

        /// <summary>
        /// Reads the tattletale datapoint again on each call; when the flag is off or no datapoint
        /// exists, both tattletale texts are cleared so that stale values are not shown.
        /// </summary>
        private void UpdateView()
        {
            this.Datapoint?.UpdateDescriptions();
            if (this.showTattletale && this.tattletaleDatapoint != null)
            {
                this.tattletaleDatapoint.UpdateAttributes(DatapointAttributes.ReadAccessLevel);
                this.tattletaleDatapoint.UpdateDescriptions();
                this.TattletaleDescription = this.tattletaleDatapoint.LongDescription;
                this.TattletaleValue = this.tattletaleDatapoint.ValueWithUnit;
            }
            else
            {
                this.TattletaleDescription = null;
                this.TattletaleValue = null;
            }
        }

        public override void ParseMessage(string[] fields)
        {
            // The parse advances index past the command and each case consumes its own fields, so
            // after a case the loop's ++index skips one more field before trying the next command;
            // fields that do not parse as a command are passed over.
            for (var index = 0; index < fields.Length; ++index)
            {
                if (!short.TryParse(fields[index++], out var command))
                {
                    continue;
                }

                switch ((TestCommand)command)
                {
                    case TestCommand.StartSpecialTest:
                        // With index at 1 after the command, the pre-increment skips fields[1];
                        // fields[2] is the datapoint id, fields[3] is an optional number for
                        // PopulateAssociatedParameters, and fields[4] is the count of list items.
                        var ecuId = Convert.ToUInt32(fields[++index], CultureInfo.InvariantCulture);
                        this.Datapoint = this.Module.CreateDatapoint(ecuId);
                        this.Datapoint.UpdateAttributes(DatapointAttributes.ReadAccessLevel);
                        this.Datapoint.UpdateDescriptions();
                        this.CalibrationName = this.Datapoint.LongDescription;
                        if (!string.IsNullOrEmpty(fields[++index]) && int.TryParse(fields[index], out var dotIndex))
                        {
                            this.PopulateAssociatedParameters(dotIndex);
                        }

                        var itemCount = 0;
                        if (!string.IsNullOrEmpty(fields[++index]))
                        {
                            itemCount = Convert.ToInt32(fields[index], CultureInfo.InvariantCulture);
                        }

                        var items = new List<EnumItem>();
                        // Each item takes two fields, which EnumItem receives in reverse order;
                        // items whose first field is NA or N/A are dropped but still consume both
                        // fields. Example: with a count of 2, the pairs are fields 5–6 and 7–8.
                        for (var i = 0; i < itemCount; ++i)
                        {
                            var value = fields[++index];
                            var id = fields[++index];
                            if (value != "NA" && value != "N/A")
                            {
                                items.Add(new EnumItem(id, value));
                            }
                        }

                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            this.Enums.Clear();
                            foreach (var item in items)
                            {
                                this.Enums.Add(item);
                            }

                            try
                            {
                                // SingleOrDefault throws when more than one item has the
                                // datapoint's current value, so both that case and the no-match
                                // case fall back to the first item, which is null for an empty
                                // list.
                                this.SelectedEnum = this.Enums.SingleOrDefault(o => o.Value == this.Datapoint.Value) ?? this.Enums.FirstOrDefault();
                            }
                            catch (InvalidOperationException)
                            {
                                this.SelectedEnum = this.Enums.FirstOrDefault();
                            }
                        });

                        // Example: with two items the tattletale flag is field 9; any value other
                        // than "0" turns it on and makes field 10 the tattletale datapoint id,
                        // which shifts all later fields by one.
                        this.ShowTattletale = fields[++index] != "0";
                        if (this.showTattletale)
                        {
                            var tattletaleId = uint.Parse(fields[++index]);
                            this.tattletaleDatapoint = this.Module.CreateDatapoint(tattletaleId);
                        }

                        // The confirmation flag works the same way and pulls in the message text
                        // only when it is not "0".
                        this.requiresConfirmation = fields[++index] != "0";
                        if (this.requiresConfirmation)
                        {
                            this.confirmationMessage = fields[++index];
                        }

                        // When at least two fields follow, one is skipped here, so the next
                        // command is read from the second of them.
                        if (fields.Length > index + 2)
                        {
                            ++index;
                        }

                        // The old value is captured now, before any change is sent.
                        this.changeParameter = new VehicleHistoryChangeParameter
                        {
                            Description = this.Datapoint.LongDescription,
                            EnglishOldValue = this.Datapoint.Value
                        };
                        DispatcherHelper.CheckBeginInvokeOnUI(() => this.UpdateView());
                        break;
                    case TestCommand.UpdateSuccess:
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            this.UpdateView();
                            this.Datapoint.UpdateAttributes(DatapointAttributes.ReadAccessLevel);
                            // Relies on a start message having run first, since changeParameter
                            // and Datapoint are created there; the recorded new value is the
                            // selected item's Value, while OnStart sent its Id.
                            this.changeParameter.EnglishNewValue = this.SelectedEnum.Value;
                            ServiceLocator.Current.GetInstance<IVehicleHistoryStorageService>().AddChangeParameter(this.changeParameter);
                            Messenger.Default.Send(new NotificationMessage("Hide Busy Message"));
                            this.OnQuit();
                        });
                        break;
                    case TestCommand.RequestUserConfirmation:
                        // Here index already points just past the command: the text, the button
                        // set and the icon follow, and the two numbers are cast straight to
                        // MessageBoxButton and MessageBoxImage.
                        var text = fields[index++];
                        var buttons = Convert.ToInt32(fields[index++]);
                        var icon = Convert.ToInt32(fields[index++]);
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            // Input is re-enabled and the busy message hidden so the technician
                            // can act on the dialog; no callback is given, so no answer is sent
                            // from here.
                            this.TestAcceptingInput = true;
                            Messenger.Default.Send(new NotificationMessage("Hide Busy Message"));
                            Messenger.Default.Send(new DialogMessage(text, null)
                            {
                                Button = (MessageBoxButton)buttons,
                                Icon = (MessageBoxImage)icon
                            });
                        });
                        break;
                }
            }
        }

        private bool CheckConfirmation()
        {
            if (this.requiresConfirmation)
            {
                var messageBoxResult = MessageBoxResult.None;
                // The result is read straight after Send, so it is Yes only if a recipient showed
                // the dialog and ran the callback before Send returned; otherwise it stays None
                // and the change is refused.
                Messenger.Default.Send(new DialogMessage(this.confirmationMessage, messageBoxResult2 => messageBoxResult = messageBoxResult2)
                {
                    Button = MessageBoxButton.YesNo,
                    Caption = Dorvodor.Hds.Plugin.Base.Properties.Resources.ParameterDetails,
                    Icon = MessageBoxImage.Question
                });
                return messageBoxResult == MessageBoxResult.Yes;
            }

            return true;
        }

        protected override void OnStart()
        {
            if (!this.CheckConfirmation())
            {
                return;
            }

            // Input stays off and the busy message stays up until the module answers with an
            // update-success or a user-confirmation request.
            this.TestAcceptingInput = false;
            this.MessengerInstance.Send(new NotificationMessage<string>(Dorvodor.Hds.Plugin.Base.Properties.Resources.UpdatingParameterValue, "Show Busy Message"));
            // Reply layout: the Ackn number, the calibration datapoint's Id and the chosen item's
            // Id, each followed by §.
            this.Module.SendMessageResponse(0, $"{(int)TestCommand.StartTestButtonClicked:d}§{this.Datapoint.Id}§{this.SelectedEnum.Id}§");
        }
    }
}
