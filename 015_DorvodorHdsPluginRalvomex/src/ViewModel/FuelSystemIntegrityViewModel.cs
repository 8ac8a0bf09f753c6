/*
 * Drives the fuel system integrity test screen. This part holds the bindable temperature and
 * elapsed-time values, the Start, Stop and Quit command overrides and the dispatch of module
 * messages by type; the message handlers and the timing live in the other partial files. Start and
 * Stop visibility are kept mutually exclusive, so only one of the two buttons shows at a time.
 * Cleanup detaches the datapoint handler that the start message attaches.
 */
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.Properties;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Xvds;
using System;
using System.Windows.Input;

namespace Dorvodor.Hds.Plugin.Ralvomex.ViewModel
{
    public partial class FuelSystemIntegrityViewModel : PluginViewModelBase
    {
        private string minFuelTemperature;
        private string maxFuelTemperature;
        private string elapsedLeakTime;
        private bool showMinFuelTemp;
        private bool showMaxFuelTemp;
        private bool showElapsedTime;

        public FuelSystemIntegrityViewModel()
            :base()
        {
            ProgressText = Resources.PressStartToBegin;
        }

        /// <summary>
        /// Filled with a unit suffix when pressure watching begins, but shown only after the low
        /// end is reached and ShowMinFuelTemp and ShowMaxFuelTemp are set.
        /// </summary>
        public string MinimumFuelTemperature {
            get
            {
                return minFuelTemperature;
            }

            set
            {
                Set(ref minFuelTemperature, value);
            }
        }
        public string MaximumFuelTemperature {
            get
            {
                return maxFuelTemperature;
            }

            set
            {
                Set(ref maxFuelTemperature, value);
            }
        }

        public string ElapsedLeakTime {
            get
            {
                return elapsedLeakTime;
            }

            set
            {
                Set(ref elapsedLeakTime, value);
            }
        }

        public bool ShowMinFuelTemp {
            get
            {
                return showMinFuelTemp;
            }

            set
            {
                Set(ref showMinFuelTemp, value);
            }
        }

        public bool ShowMaxFuelTemp {
            get
            {
                return showMaxFuelTemp;
            }

            set
            {
                Set(ref showMaxFuelTemp, value);
            }
        }

        public bool ShowElapsedLeakTime {
            get
            {
                return showElapsedTime;
            }

            set
            {
                Set(ref showElapsedTime, value);
            }
        }

        /// <summary>
        /// A new command is built on every read; quitting is allowed only while input is accepted
        /// and Stop is hidden, so not during a measurement.
        /// </summary>
        public override ICommand QuitTestCommand
        {
            get
            {
                return new RelayCommand(OnQuit,
                    () => TestAcceptingInput && !StopTestVisible);
            }
        }

        public override ICommand StopTestCommand
        {
            get
            {
                return new RelayCommand(OnStop);
            }
        }


        /// <summary>
        /// Showing Stop hides Start, and the nested set to false does not recurse back; hiding Stop
        /// leaves Start untouched.
        /// </summary>
        public override bool StopTestVisible {
            get { return base.StopTestVisible; }
            set
            {
                base.StopTestVisible = value;
                if (value)
                {
                    StartTestVisible = false;
                }
            }
        }

        public override bool StartTestVisible {
            get { return base.StartTestVisible; }
            set
            {
                base.StartTestVisible = value;
                if (value)
                {
                    StopTestVisible = false;
                }
            }
        }

        public override void ParseMessage(String[] fields)
        {
            // fields[0] is the message type; other types are ignored.
            switch (Int16.Parse(fields[0]))
            {
                case (short)MessageType.mtSpecialTest: HandleStartSpecialTestMessage(fields); break;
                case (short)MessageType.mtSpecialTestSuccess: HandleUpdateSuccess(fields); break;
                case (short)MessageType.mtSpecialTestFail: ProgressText = fields.Length>1 ? fields[1] : Resources.TestFailed; break;
                case (short)MessageType.mtSpecialTestCommand: HandleSetLabelCommand(fields); break;
                // Progress updates are acknowledged with an empty response after the text is
                // shown.
                case (short)MessageType.mtSpecialTestProgress: ProgressText = fields[1]; Module.SendMessageResponse(0, String.Empty); break;
            }
        }

        protected override void OnStart()
        {
            ProgressText = Resources.TestInProgress;
            // Sends the start command with a zero argument, so the message is the command number
            // followed by §0.
            Module.SendMessageResponse(0, string.Format("{0:d}§{1:d}", TestCommand.sendTestString, 0));
        }

        protected override void OnStop()
        {
            // The abort flag is set before the abort command is sent, and showing Start afterwards
            // also hides Stop.
            Module.SetAbortFlag(true);
            TestAcceptingInput = false;
            Module.SendMessageResponse(0, String.Format("{0:d}", TestCommand.sendAbortSpecialTest));
            StartTestVisible = true;
        }

        public override void Cleanup()
        {
            // Detaches the handler added by the start message so readings stop reaching this view
            // model.
            Module.DatapointReceived -= Module_DatapointReceived;
            base.Cleanup();
        }
    }
}
