/*
 * Drives an injector balance test over eight selectable injector tiles. Selecting a tile clears
 * the others and enables Start, and Start sends UpdateParameter with the selected tile's Index.
 * Each UpdateSuccess carries a status that moves the test on. Status 0 marks the selected injector
 * tested and returns to Start, 1 sends the fuel cutout response, and 2 or 3 wait before showing
 * the next instruction. Any status but 0 shows Continue. Failures and error messages go out as
 * dialogs on the default messenger. The StartButtonVisible and ContinueButtonVisible setters keep
 * those two buttons from both showing.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugins.Lmt.Properties;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Dorvodor.Hds.Plugins.Lmt.ViewModel
{
    public class InjectorBalanceViewModel : LmtPluginViewModel
    {
        private bool continueButtonVisible;
        /// <summary>
        /// Initializes a new instance of the <see cref="InjectorBalanceViewModel"/> class.
        /// </summary>
        public InjectorBalanceViewModel()
        {
            ProgressText = "Select the Injector/Cylinder to be tested.\n Press Start to begin the test.";
            Injectors = new ObservableCollection<InjectorBalanceModel>();
            // Index is 0-based so it matches the tile's list position, which the selection handler
            // relies on. The text shown is 1-based.
            for (int i = 0; i < 8; ++i)
            {
                InjectorBalanceModel model = new InjectorBalanceModel
                {
                    Description = "Injector " + (i + 1) + " (Cylinder " + (i + 1) + ")",
                    Index = i,
                    GetTestAcceptingInput = () => TestAcceptingInput
                };

                model.InjectorSelected += InjectorBalanceModel_InjectorSelected;
                Injectors.Add(model);
            }
        }

        /// <summary>
        /// e is the clicked tile's Index, which equals its position in Injectors, so exactly one
        /// tile ends up selected.
        /// </summary>
        private void InjectorBalanceModel_InjectorSelected(object sender, int e)
        {
            foreach (InjectorBalanceModel model in Injectors)
            {
                model.Selected = false;
            }

            Injectors[e].Selected = true;
            StartButtonEnabled = true;
        }

        public ObservableCollection<InjectorBalanceModel> Injectors { get; set; }

        /// <summary>
        /// Showing Continue hides Start. The loop with the Start setter ends because Set returns
        /// false when nothing changes and hiding Start does not touch Continue.
        /// </summary>
        public bool ContinueButtonVisible
        {
            get => continueButtonVisible;

            set
            {
                if (Set(ref continueButtonVisible, value))
                {
                    if (value)
                    {
                        StartButtonVisible = false;
                    }
                }
            }
        }

        #region Command and Parsing

        /// <summary>
        /// StartButtonEnabled is what ties Start to having an injector picked, apart from the input
        /// gate.
        /// </summary>
        public override ICommand StartTestCommand =>
            new RelayCommand(OnStart, () => TestAcceptingInput && StartButtonEnabled);

        /// <summary>
        /// This command is active only when we are waiting for the operator input (start/continue).
        /// </summary>
        public override ICommand QuitTestCommand =>
            new RelayCommand(OnQuit, () => TestAcceptingInput && !ContinueButtonVisible);

        /// <summary>
        /// Showing Start hides Continue; hiding Start leaves Continue as it is.
        /// </summary>
        public override bool StartButtonVisible
        {
            get => base.StartButtonVisible;
            set
            {
                base.StartButtonVisible = value;
                if (value)
                {
                    ContinueButtonVisible = false;
                }
            }
        }

        private void InjectorSelected(int injector)
        {
            StartButtonEnabled = true;
            ProgressText = string.Empty;
            StartButtonVisible = true;
        }

        #endregion

        #region Message Handling

        private void HandleUpdateSuccess(string[] subString)
        {
            int i = 2; // skip message type and warning type.
            // Field 2 is the step status, 0 to 3; any other value leaves the message empty.
            int responseStatus = int.Parse(subString[i++]);
            string strMessage = string.Empty;

            switch (responseStatus)
            {
                case 0:
                {
                    strMessage = Resources.TestCompleted;
                    foreach (InjectorBalanceModel injector in Injectors)
                    {
                        if (injector.Selected)
                        {
                            injector.InjectorTested = true;
                        }

                        // Every selection is cleared after a completed test, so the operator must
                        // pick an injector again.
                        injector.Selected = false;
                    }

                    break;
                }

                case 1:
                {
                    strMessage = Resources.InjBalString1;
                    // injector fuel cutout command
                    Module.SendMessageResponse(0, "0");
                    break;
                }

                case 2:
                {
                    strMessage = Resources.InjBalString2;
                    // Waits two seconds before the instruction is shown and input is re-enabled.
                    Thread.Sleep(2000);
                    break;
                }

                case 3:
                {
                    strMessage = Resources.InjBalString3;
                    Thread.Sleep(3000);
                    break;
                }
            }

            TestAcceptingInput = true;
            ProgressText = strMessage;
            // Example: status 0 or 1 disables Start, while 2 or 3 enables it. Status 0 shows
            // Start; every other status shows Continue and hides Start.
            StartButtonEnabled = responseStatus > 1;
            if (responseStatus == 0)
            {
                StartButtonVisible = true;
                return;
            }

            ContinueButtonVisible = true;
        }

        protected override void OnStart()
        {
            TestAcceptingInput = false;

            // test start command
            string strInjector = $"{(short) TestCommand.UpdateParameter}§{Injectors.First(inj => inj.Selected).Index}";
            Module.SendMessageResponse(0, strInjector);
        }

        private void HandleUpdateFailure()
        {
            DialogMessage dm = new DialogMessage(Resources.TestFailed, null)
            {
                Button = MessageBoxButton.OK,
                Icon = MessageBoxImage.Hand
            };

            Messenger.Default.Send(dm);

            foreach (InjectorBalanceModel injector in Injectors)
            {
                injector.Selected = false;
            }
            
            StartButtonEnabled = false;
            ProgressText = "Select the Injector/Cylinder to be tested.\nPress Start to begin the test.";
            TestAcceptingInput = true;
            StartButtonVisible = true;
        }
        
        public override void ParseMessage(string[] subString)
        {
            // The code is parsed as a short and compared with the TestCommand values cast to
            // short.
            short i = short.Parse(subString[0]);
            switch (i)
            {
                case ((short) TestCommand.TestStart):
                    // At test start, Start stays disabled until an injector is selected.
                    StartButtonEnabled = false;
                    break;

                case ((short) TestCommand.UpdateSuccess):
                    HandleUpdateSuccess(subString);
                    break;

                case ((short) TestCommand.UpdateFailure):
                    HandleUpdateFailure();
                    break;

                case ((short) TestCommand.HandleErrorMessage):
                    // Fields 0 and 1 are skipped. Then come the description, the text (empty uses
                    // a default), the button code, and the icon code, which gives Error when
                    // empty.
                    int index = 2;
                    string descr = subString[index++];
                    string text = subString[index++];
                    if (string.IsNullOrEmpty(text))
                    {
                        text = Resources.TestUnknownErrorMessage;
                    }

                    int button = int.Parse(subString[index++]);
                    MessageBoxImage icon = String.IsNullOrEmpty(subString[index]) ? MessageBoxImage.Error : (MessageBoxImage) int.Parse(subString[index]);
                    string strMsg = $"{descr} : {text}";
                    DialogMessage dm = new DialogMessage(strMsg, null)
                    {
                        Button = (MessageBoxButton) button,
                        Icon = icon
                    };

                    Messenger.Default.Send(dm);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// One injector tile. Its command raises InjectorSelected with Index and is disabled while
        /// input is off or once the injector has been tested.
        /// </summary>
        public class InjectorBalanceModel : ObservableObject
        {
            private string description;
            private int index;
            private bool injectorSelected;
            private bool injectorTested;
            public Func<bool> GetTestAcceptingInput;

            public event EventHandler<int> InjectorSelected;
            public string Description
            {
                get => description;
                set => Set(ref description, value);
            }

            public int Index
            {
                get => index;
                set => Set(ref index, value);
            }

            /// <summary>
            /// A selected tile is red with black text; otherwise it is black with white text.
            /// </summary>
            public Brush BackColor => injectorSelected ? Brushes.Red : Brushes.Black;
            public Brush TextColor => injectorSelected ? Brushes.Black : Brushes.White;

            public bool Selected
            {
                get => injectorSelected;
                set
                {
                    // Colour notifications are raised only on a real change, so reassigning the
                    // same value repaints nothing.
                    if (Set(ref injectorSelected, value))
                    {
                        RaisePropertyChanged(() => BackColor);
                        RaisePropertyChanged(() => TextColor);
                    }
                }
            }

            public bool InjectorTested
            {
                get => injectorTested;
                set => Set(ref injectorTested, value);
            }

            public ICommand InjectorCommand => new RelayCommand(() =>
            {
                InjectorSelected?.Invoke(this, Index);
            }, () => GetTestAcceptingInput() && !InjectorTested);
        }
    }
}
