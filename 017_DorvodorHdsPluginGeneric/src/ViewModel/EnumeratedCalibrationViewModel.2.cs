using CommonServiceLocator;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.Properties;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.VehicleHistory.Data;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    /// <summary>
    /// Screen that writes one calibration value picked from a list, optionally shows a second
    /// related value, and records the old and new value in the vehicle's service history.
    /// </summary>
    public class EnumeratedCalibrationViewModel : PluginViewModelBase
    {
        private IXvdsDatapoint tattletaleDatapoint;

        private bool requiresConfirmation;

        private bool showTattletale;

        private string confirmationMessage;

        private string calibrationName;

        private string tattletaleDescription;

        private string tattletaleValue;

        private EnumItem selectedEnum;

        private VehicleHistoryChangeParameter changeParameter;

        public string CalibrationName
        {
            get
            {
                return calibrationName;
            }
            set
            {
                Set(ref calibrationName, value, false, "CalibrationName");
            }
        }

        public EnumItem SelectedEnum
        {
            get
            {
                return selectedEnum;
            }
            set
            {
                Set(ref selectedEnum, value, false, "SelectedEnum");
            }
        }

        public ObservableCollection<EnumItem> Enums { get; set; }

        public bool ShowTattletale
        {
            get
            {
                return showTattletale;
            }
            set
            {
                Set(ref showTattletale, value, false, "ShowTattletale");
            }
        }

        public string TattletaleDescription
        {
            get
            {
                return tattletaleDescription;
            }
            set
            {
                Set(ref tattletaleDescription, value, false, "TattletaleDescription");
            }
        }

        public string TattletaleValue
        {
            get
            {
                return tattletaleValue;
            }
            set
            {
                Set(ref tattletaleValue, value, false, "TattletaleValue");
            }
        }

        public EnumeratedCalibrationViewModel()
        {
            Enums = new ObservableCollection<EnumItem>();
            if (IsInDesignModeStatic)
            {
                Enums = new ObservableCollection<EnumItem>
                {
                    new EnumItem("111", "First Test"),
                    new EnumItem("200", "Second Test"),
                    new EnumItem("300", "Third Test")
                };
                ShowTattletale = true;
                TattletaleDescription = "TT Description";
                TattletaleValue = "TT Value";
            }
        }

        private void UpdateView()
        {
            Datapoint?.UpdateDescriptions();
            if (showTattletale && tattletaleDatapoint != null)
            {
                tattletaleDatapoint.UpdateAttributes(DatapointAttributes.Uds);
                tattletaleDatapoint.UpdateDescriptions();
                TattletaleDescription = tattletaleDatapoint.LongDescription;
                TattletaleValue = tattletaleDatapoint.ValueWithUnit;
            }
            else
            {
                TattletaleDescription = null;
                TattletaleValue = null;
            }
        }

        public override void ParseMessage(string[] fields)
        {
            for (int i = 0; i < fields.Length; i++)
            {
                // The code field is consumed here, so each case reads its data with ++i starting
                // from the field after the one following the code.
                if (!short.TryParse(fields[i++], out var result))
                {
                    continue;
                }
                switch (result)
                {
                    case 201:
                        {
                            // Each ++i consumes one field in a fixed order; a field missing from
                            // the message throws.
                            uint datapointId = Convert.ToUInt32(fields[++i], CultureInfo.InvariantCulture);
                            Datapoint = Module.CreateDatapoint(datapointId);
                            Datapoint.UpdateAttributes(DatapointAttributes.Uds);
                            Datapoint.UpdateDescriptions();
                            CalibrationName = Datapoint.LongDescription;
                            if (!string.IsNullOrEmpty(fields[++i]) && int.TryParse(fields[i], out var outValue))
                            {
                                PopulateAssociatedParameters(outValue);
                            }
                            // The option count may be empty, giving no options.
                            int num = 0;
                            if (!string.IsNullOrEmpty(fields[++i]))
                            {
                                num = Convert.ToInt32(fields[i], CultureInfo.InvariantCulture);
                            }
                            Enums.Clear();
                            for (int j = 0; j < num; j++)
                            {
                                string text = fields[++i];
                                string text2 = fields[++i];
                                // Options labelled "NA" or "N/A" are dropped, but both of their
                                // fields are still consumed to keep later positions aligned.
                                if (text != "NA" && text != "N/A")
                                {
                                    Enums.Add(new EnumItem(text2, text));
                                }
                            }
                            DispatcherHelper.CheckBeginInvokeOnUI(delegate
                            {
                                // Selects the option matching the current controller value, else
                                // the first; more than one matching option throws.
                                SelectedEnum = Enums.SingleOrDefault((EnumItem o) => o.Value == Datapoint.Value) ?? Enums.FirstOrDefault();
                            });
                            // The tattletale id and confirmation text are present only when their
                            // flag is not "0", which shifts the following fields.
                            ShowTattletale = fields[++i] != "0";
                            if (showTattletale)
                            {
                                uint datapointId2 = uint.Parse(fields[++i]);
                                tattletaleDatapoint = Module.CreateDatapoint(datapointId2);
                            }
                            requiresConfirmation = fields[++i] != "0";
                            if (requiresConfirmation)
                            {
                                confirmationMessage = fields[++i];
                            }
                            // Steps over one trailing field when at least two remain, so the
                            // loop's own increment lands on the next code.
                            if (fields.Length > i + 2)
                            {
                                i++;
                            }
                            // The old value is captured before any write so the history entry
                            // holds the value before the change.
                            changeParameter = new VehicleHistoryChangeParameter
                            {
                                Description = Datapoint.LongDescription,
                                EnglishOldValue = Datapoint.Value
                            };
                            DispatcherHelper.CheckBeginInvokeOnUI(delegate
                            {
                                UpdateView();
                            });
                            break;
                        }
                    case 206:
                        DispatcherHelper.CheckBeginInvokeOnUI(delegate
            {
                UpdateView();
                Datapoint.UpdateAttributes(DatapointAttributes.Uds);
                // The new value is taken from the current selection when the success message
                // arrives.
                changeParameter.EnglishNewValue = SelectedEnum.Value;
                ServiceLocator.Current.GetInstance<IVehicleHistoryStorageService>().AddChangeParameter(changeParameter);
                Messenger.Default.Send(new NotificationMessage("Hide Busy Message"));
                OnQuit();
            });
                        break;
                    case 217:
                        {
                            string text = fields[++i];
                            int buttons = Convert.ToInt32(fields[++i]);
                            int icon = Convert.ToInt32(fields[++i]);
                            DispatcherHelper.CheckBeginInvokeOnUI(delegate
                            {
                                TestAcceptingInput = true;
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
        }

        private bool CheckConfirmation()
        {
            if (requiresConfirmation)
            {
                MessageBoxResult confirmationResponse = MessageBoxResult.None;
                Messenger.Default.Send(new DialogMessage(confirmationMessage, delegate (MessageBoxResult messageBoxResult)
                {
                    confirmationResponse = messageBoxResult;
                })
                {
                    Button = MessageBoxButton.YesNo,
                    Caption = Resources.ParameterDetails,
                    Icon = MessageBoxImage.Question
                });
                // The result is read right after Send, so this relies on the dialog handler
                // answering synchronously; otherwise the answer is None and nothing is sent.
                return confirmationResponse == MessageBoxResult.Yes;
            }
            return true;
        }

        protected override void OnStart()
        {
            if (CheckConfirmation())
            {
                TestAcceptingInput = false;
                MessengerInstance.Send(new NotificationMessage<string>(Resources.UpdatingParameterValue, "Show Busy Message"));
                // Sends the datapoint id and the selected option's id; input stays disabled until
                // a 217 message re-enables it or 206 closes the screen.
                Module.SendMessageResponse(0, $"{207:d}§{Datapoint.Id}§{SelectedEnum.Id}§");
            }
        }
    }
}
