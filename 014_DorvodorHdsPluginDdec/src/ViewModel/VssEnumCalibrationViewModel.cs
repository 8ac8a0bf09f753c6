/*
 * Lets the user pick a new value for one enumerated calibration parameter and records the change
 * in vehicle history. A SetCategory packet supplies the parameter id, its current value and the
 * list of choices. OnStart sends the chosen choice's id back to the module and shows a busy
 * message. A TestComplete packet then records the old and new values and closes the view, while a
 * MessageBox packet hides the busy message and shows the module's dialog. SetCategory must arrive
 * before TestComplete, because it creates the change record that completion fills in.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.VehicleHistory.Data;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Dorvodor.Hds.Plugin.Ddec.ViewModel
{
    /// <summary>
    /// The VSS Enum Calibration VIEW model.
    /// </summary>
    public class VssEnumCalibrationViewModel : PluginViewModelBase
    {
        private EnumItem selectedItem;
        private string currentValue;
        /// <summary>
        /// Parameter id from SetCategory, sent back unchanged in the start reply.
        /// </summary>
        private uint vdsid;

        /// <summary>
        /// Holds the description and old value from SetCategory; TestComplete adds the new value
        /// and stores it.
        /// </summary>
        private VehicleHistoryChangeParameter changeParameter;

        /// <summary>
        /// Initializes a new instance of the <see cref="VssEnumCalibrationViewModel"/> class.
        /// </summary>
        public VssEnumCalibrationViewModel()
        {
            Selections = new ObservableCollection<EnumItem>();

            // Setup design time data
            if (IsInDesignModeStatic)
            {
                Selections.Add(new EnumItem("0", "Yes"));
                Selections.Add(new EnumItem("1", "No"));
            }
        }

        /// <summary>
        /// Gets or sets the value of the current value.
        /// </summary>
        public string CurrentValue
        {
            get { return currentValue; }
            set { Set("CurrentValue", ref currentValue, value); }
        }

        /// <summary>
        /// Gets or sets the value of the selected item.
        /// </summary>
        public EnumItem SelectedItem
        {
            get { return selectedItem; }
            set { Set("SelectedItem", ref selectedItem, value); }
        }

        /// <summary>
        /// Gets or sets the Selections.
        /// </summary>
        public ObservableCollection<EnumItem> Selections { get; set; }

        /// <summary>
        /// Parse the message
        /// </summary>
        /// <param name="fields"></param>
        public override void ParseMessage(string[] fields)
        {
            if (short.TryParse(fields[0], out short packetNumber))
            {
                switch ((Entities.TestCommand)packetNumber)
                {
                    case Entities.TestCommand.SetCategory:
                        vdsid = uint.Parse(fields[2]);
                        Datapoint = Module.CreateDatapoint(vdsid);
                        Datapoint.UpdateDescriptions();
                        CurrentValue = fields[3];
                        // Choice pairs start at field 5, label first and id second; with a count
                        // of 2, fields 5/6 and 7/8 are read.
                        var count = int.Parse(fields[4]);

                        Enumerable.Range(0, count).ToList().ForEach(index =>
                         {
                             // Choices are appended without clearing Selections first.
                             Selections.Add(new EnumItem(fields[6 + 2 * index], fields[5 + 2 * index]));
                         });

                        // Defaults to the first choice, or null when the count is 0.
                        SelectedItem = Selections.FirstOrDefault();

                        changeParameter = new VehicleHistoryChangeParameter()
                        {
                            Description = Datapoint.LongDescription,
                            EnglishOldValue = CurrentValue,
                        };

                        break;
                    case Entities.TestCommand.TestComplete:
                        // Runs on the UI thread, where SelectedItem is read and the view is
                        // closed.
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            // The new value recorded is the chosen item's Value text, not its id.
                            changeParameter.EnglishNewValue = SelectedItem.Value;
                            CommonServiceLocator.ServiceLocator.Current.GetInstance<IVehicleHistoryStorageService>().AddChangeParameter(changeParameter);

                            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessage("Hide Busy Message"));
                            OnQuit();
                        });
                        break;
                    case Entities.TestCommand.MessageBox:
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessage("Hide Busy Message"));
                            // Fields 2 and 3 are parsed as integers and cast straight to the WPF
                            // button and icon enums.
                            Messenger.Default.Send(new DialogMessage(fields[1], null)
                            {
                                Button = (MessageBoxButton)int.Parse(fields[2]),
                                Icon = (MessageBoxImage)int.Parse(fields[3])
                            });
                        });
                        break;
                }
            }
        }

        /// <summary>
        /// Gets the Module call back method when test start.
        /// </summary>
        protected override void OnStart()
        {
            // The 'd' format writes the Start command as a decimal number; with a vdsid of 42 and
            // a selected id of 3, the reply is that number followed by §42§3§.
            var value = string.Format("{0:d}§{1}§{2}§", (short)Entities.TestCommand.Start, vdsid.ToString(), SelectedItem.Id);

            // The busy message stays up until a TestComplete or MessageBox packet hides it.
            MessengerInstance.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessage<string>(Properties.Resources.UpdatingParameterValue, "Show Busy Message"));
            Module.SendMessageResponse((short)Entities.ResponseCommand.Success, value);

        }
    }
}
