/*
 * Runs a single-value test screen with an optional tattletale reading. Message 201 puts the main
 * datapoint's value into the progress text, reads the tattletale datapoint only when a flag says
 * it exists, sets whether Start is enabled and may replace the Cancel text. Message 206 re-enables
 * input and sets the Start button as the message says. The result record is created on the first
 * start and stored, with its completion lines, on cleanup.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using System;

namespace Dorvodor.Hds.Plugin.Caterpillar.ViewModel
{
    internal class MFIOViewModel : PluginViewModelBase
    {
        #region - Fields -
        private string tattletaleText;
        private string tattletaleValue;
        private IXvdsDatapoint datapointTattleTale;
        private string testResultsDescription;
        private VehicleHistoryTestResult testResult;
        #endregion

        #region - Constructors -
        public MFIOViewModel()
        {
            QuitText = Base.Properties.Resources.Cancel;
            StartText = Base.Properties.Resources.Update;

            if (IsInDesignModeStatic)
            {
                TattleTaleText = "TattleTaleText:";
                TattleTaleValue = "101";
                ProgressText = "Just to show something.";
            }
        }
        #endregion

        #region - Properties -
        public string TattleTaleText
        {
            get { return tattletaleText; }
            set { Set(ref tattletaleText, value); }
        }

        public string TattleTaleValue
        {
            get { return tattletaleValue; }
            set { Set(ref tattletaleValue, value); }
        }
        #endregion

        #region - Methods -
        public override void ParseMessage(string[] fields)
        {
            if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
                return;

            int iIndex = 0;

            int command = int.Parse(fields[iIndex++]);

            switch (command)
            {
                case 201: // Start Test
                    HandleStartTestCommand(ref iIndex, fields);
                    break;
                case 206: // Test Complete
                    // After the command comes a response field, which is skipped, and then the
                    // Start-enabled flag.
                    iIndex++; //response = 0 always
                    TestAcceptingInput = true;
                    string enabled = fields[iIndex++];
                    // The flag may be "True"/"False" or a number. For example, "1" fails boolean
                    // parsing, parses as short 1 and gives true, while "0" gives false.
                    StartTestEnabled = bool.TryParse(enabled, out bool enabledFlag) ? enabledFlag : Convert.ToBoolean(short.Parse(enabled));
                    testResultsDescription += Base.Properties.Resources.TestCompleted + Environment.NewLine;
                    break;
            }
        }

        private void HandleStartTestCommand(ref int index, string[] fields)
        {
            // After the count come the main datapoint id, the tattletale flag, the tattletale id
            // (only when the flag is nonzero), the Start-enabled flag and an optional quit text.
            index++; // This is the count from the decision point text, which is always 2 for this one.

            Datapoint = Module.CreateDatapoint(uint.Parse(fields[index++]));
            Datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
            Datapoint.UpdateDescriptions();

            ProgressText = Datapoint.ValueWithUnit;

            //	Does the tattle tale datapoint exist, if so we read it.
            if (Convert.ToBoolean(short.Parse(fields[index++])))
            {
                datapointTattleTale = Module.CreateDatapoint(uint.Parse(fields[index++]));
                datapointTattleTale.UpdateAttributes(DatapointAttributes.ValueWithUnits);
                datapointTattleTale.UpdateDescriptions();
                TattleTaleText = datapointTattleTale.LongDescription;
                // The tattletale shows its raw value, while the progress text shows value with
                // unit.
                TattleTaleValue = datapointTattleTale.Value;
            }

            StartTestEnabled = Convert.ToBoolean(short.Parse(fields[index++]));

            // The quit text is read only while the index still points inside the array, so shorter
            // messages keep the Cancel text.
            if (fields.Length - 1 >= index)
                QuitText = fields[index++];
        }

        protected override void OnStart()
        {
            // Datapoint must already be set by a 201 message; later starts reuse the same result.
            if (testResult == null)
                testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);

            base.OnStart();
        }

        public override void Cleanup()
        {
            // Nothing is stored unless the test was started.
            if (testResult != null)
            {
                testResult.ResultDescription = testResultsDescription;
                var storage = ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
                storage.AddTestResult(testResult);
            }

            base.Cleanup();
        }
        #endregion
    }
}
