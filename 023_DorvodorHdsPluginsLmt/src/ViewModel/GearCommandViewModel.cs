/*
 * Runs a gear change test that steps one gear at a time toward the gear the operator clicks. The
 * TestStart message builds one GearModel per gear and hooks its Clicked event. A click records the
 * target gear and sends an UpdateParameter request for the next gear toward it. Each UpdateSuccess
 * then confirms the requested gear and sends the next step until the target is reached. The fields
 * currentGear, targetGear and requestedGear are shared by the click handler and ParseMessage, and
 * TestAcceptingInput stays false while a change is in flight. In design mode six sample gears are
 * built with gear 2 highlighted.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Xvds;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Dorvodor.Hds.Common.Entities;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Plugins.Lmt.Properties;

namespace Dorvodor.Hds.Plugins.Lmt.ViewModel
{
    public class GearCommandViewModel : LmtPluginViewModel
    {
        /// <summary>
        /// Last gear the module confirmed; the only gear drawn as selected.
        /// </summary>
        private int currentGear = 1;
        /// <summary>
        /// Gear the operator clicked; stepping continues until currentGear equals it.
        /// </summary>
        private int targetGear = 1;
        /// <summary>
        /// Gear of the request currently sent to the module, always one step from currentGear when
        /// sent.
        /// </summary>
        private int requestedGear = 1;

        #region Constructor(s)

        /// <summary>
        /// Initializes a new instance of the <see cref="GearCommandViewModel"/> class.
        /// </summary>
        public GearCommandViewModel()
        {
            if (IsInDesignModeStatic)
            {
                currentGear = targetGear = requestedGear = 2;
                Gears = new ObservableCollection<GearModel>();
                for (int gear = 1; gear <= 6; gear++)
                {
                    Gears.Add(new GearModel
                    {
                        Index = gear,
                        GetTestAcceptingInput = () => TestAcceptingInput,
                        IsGearSelected = gear == currentGear
                    });
                }

                foreach (GearModel gear in Gears)
                {
                    RaisePropertyChanged(() => gear.BackColor);
                }

                RaisePropertyChanged(() => Gears);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Parse messages specific to this plugin
        /// </summary>
        /// <param name="fields">Array of parameters</param>
        public override void ParseMessage(string[] fields)
        {
            int i = 0;
            // The first field is the command code, and i moves past it so handlers read their own
            // fields from the next position.
            TestCommand command = (TestCommand)int.Parse(fields[i++]);

            switch (command)
            {
                case TestCommand.TestStart:
                {
                    HandleStartTestMessage(fields, ref i);
                    break;
                }

                case TestCommand.UpdateSuccess:
                {
                    // Worked example: current 1 and target 4. The click requests 2, and success
                    // confirms 2 and requests 3. Success then confirms 3 and requests 4, and the
                    // last success confirms 4 without sending anything more.
                    currentGear = requestedGear;
                    if (currentGear != targetGear)
                    {
                        requestedGear = currentGear < targetGear ? currentGear + 1 : currentGear - 1;
                        Module.SendMessageResponse(0, $"{(short) TestCommand.UpdateParameter}§{requestedGear}");
                    }

                    foreach (GearModel gear in Gears)
                    {
                        // The IsGearSelected setter only raises BackColor when the value changes,
                        // so only the old and new gear repaint.
                        gear.IsGearSelected = IsGearSelected(gear.Index);
                    }

                    // Input is re-enabled only once the target is reached, which keeps clicks out
                    // while intermediate steps are pending.
                    TestAcceptingInput = currentGear == targetGear;
                    // Asks WPF on the UI thread to re-query CanExecute, so the gear buttons pick
                    // up the new TestAcceptingInput value.
                    DispatcherHelper.CheckBeginInvokeOnUI(CommandManager.InvalidateRequerySuggested);
                    break;
                }

                case TestCommand.UpdateFailure:
                {
                    MessengerInstance.Send(new DialogMessage(Resources.CynonoGearCommandedTestError, null));
                    // A failed step rolls both the target and the pending request back to the last
                    // confirmed gear, so the next click starts from there.
                    requestedGear = targetGear = currentGear;
                    foreach (GearModel gear in Gears)
                    {
                        RaisePropertyChanged(() => gear.BackColor);
                    }

                    TestAcceptingInput = true;
                    DispatcherHelper.CheckBeginInvokeOnUI(CommandManager.InvalidateRequerySuggested);
                    break;
                }

                case TestCommand.HandleErrorMessage:
                {
                    HandleSendMessageError(fields);
                    DispatcherHelper.CheckBeginInvokeOnUI(CommandManager.InvalidateRequerySuggested);
                    break;
                }
            }
        }

        #endregion

        #region Private Methods

        private bool IsGearSelected(int gear)
        {
            return gear == currentGear;
        }

        #endregion

        #region Public Properties

        public ObservableCollection<GearModel> Gears { get; set; }

        /// <summary>
        /// One gear button. Clicked reports Index to the view model, and the command's CanExecute
        /// asks the view model through GetTestAcceptingInput.
        /// </summary>
        public class GearModel : ObservableObject
        {
            public Func<bool> GetTestAcceptingInput;
            private bool isGearSelected;

            public int Index { get; set; }

            public event EventHandler<int> Clicked;

            public bool IsGearSelected
            {
                get => isGearSelected;

                set
                {
                    if (Set(ref isGearSelected, value))
                    {
                        RaisePropertyChanged(() => BackColor);
                    }
                }
            }

            /// <summary>
            /// A new RelayCommand is built on each read. Its CanExecute calls
            /// GetTestAcceptingInput, so that delegate must be set before the view queries the
            /// command.
            /// </summary>
            public ICommand Command => new RelayCommand(() =>
            {
                Clicked?.Invoke(this, Index);
            }, () => GetTestAcceptingInput());

            public Brush BackColor => IsGearSelected ? Brushes.Green : Brushes.Black;
        }

        #endregion

        #region Private Methods

        private void HandleSendMessageError(string[] subString)
        {
            // Fields 0 and 1 are skipped. Field 2 is the error, field 3 the text (empty uses a
            // default), field 4 the button code, and field 5 the icon code (empty gives Error).
            int i = 2;

            string error = subString[i++];
            string message = subString[i++];
            if (string.IsNullOrEmpty(message))
            {
                message = Resources.TestUnknownErrorMessage;
            }

            MessageBoxButton buttons = (MessageBoxButton) int.Parse(subString[i++]);
            MessageBoxImage icon = string.IsNullOrEmpty(subString[i]) ? MessageBoxImage.Error : (MessageBoxImage)int.Parse(subString[i]);

            string strMessage = $"{error} : {message}";
            MessengerInstance.Send(new DialogMessage(strMessage, null)
            {
                Button = buttons,
                Icon = icon
            });

            // Sets the target to the confirmed gear and re-enables input, so the operator can pick
            // a gear again.
            targetGear = currentGear;
            foreach (GearModel gear in Gears)
            {
                RaisePropertyChanged(() => gear.BackColor);
            }

            TestAcceptingInput = true;
        }

        private void HandleStartTestMessage(string[] fields, ref int index)
        {
            // After the three skipped fields, the next one goes to PopulateAssociatedParameters
            // and the one after it holds the gear count.
            index += 3; // Skip test type, test form name and vehicle name
            PopulateAssociatedParameters(int.Parse(fields[index++]));
            Gears = new ObservableCollection<GearModel>();
            // A count of N creates gears 1 to N, and a count of zero or less leaves the list
            // empty. The count field is parsed again on every loop test.
            for (int i = 1; i <= int.Parse(fields[index]); ++i)
            {
                Gears.Add(new GearModel
                {
                    Index = i,
                    GetTestAcceptingInput = () => TestAcceptingInput
                });

                // Gear numbers start at 1 while the list starts at 0, hence i - 1.
                Gears[i - 1].Clicked += GearCommandViewModel_Clicked;
                Gears[i - 1].IsGearSelected = IsGearSelected(i);
            }

            RaisePropertyChanged(() => Gears);
            Module.SubscribeDatapoints(DatapointsSubscribed);
        }

        /// <summary>
        /// A click on the current gear does nothing. Otherwise the request goes one step toward the
        /// target; for example, current 3 and a click on 1 request gear 2.
        /// </summary>
        private void GearCommandViewModel_Clicked(object sender, int e)
        {
            if (e != currentGear)
            {
                TestAcceptingInput = false;
                targetGear = e;
                requestedGear = targetGear > currentGear ? currentGear + 1 : currentGear - 1;
                Module.SendMessageResponse(0, $"{(short) TestCommand.UpdateParameter}§{requestedGear}");
            }
        }

        #endregion
    }
}
