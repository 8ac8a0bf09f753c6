/*
 * Turns incoming message fields into progress text for an EGR valve test. A 201 message stores the
 * test id, sets test-specific text, creates the test datapoint and a status datapoint, subscribes
 * to the status datapoint and appends each of its values to ProgressText. Other message types show
 * a fatal error (acknowledged with "0"), a text carried in the message, or a success text. Cleanup
 * detaches the update handler only when a status datapoint was created.
 */
using System;
using CommonServiceLocator;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Xvds;


namespace Dorvodor.Hds.Plugin.Ddec.ViewModel
{
    internal class EGRValveTestViewModel: PluginViewModelBase
    {
        private IXvdsDatapoint egrValveStatus;
        private IXvdsDatapoint testDp;
        private uint testId;
        #region Constructor and Destructor
        public EGRValveTestViewModel()
        {
            ProgressText = Base.Properties.Resources.PressStartToBegin;
        }
        #endregion

        #region Overridden Method(s)
        public override void ParseMessage(string[] fields)
        {
            // i steps through fields one at a time. For a 201 message the order is type, test id,
            // test datapoint id, status datapoint id.
            var i = 0;
            int messageType = short.Parse(fields[i++]);
            switch (messageType)
            {
                    case 201:
                        {
                            uint dpId = 0;
                            testId = uint.Parse(fields[i++]);
                            // Only ids 693 and 695 change the texts, and only 693 relabels the
                            // start button; any other id keeps the prompt set in the constructor.
                            if (testId == 693)
                            {
                                ProgressText = Properties.Resources.PlvOpenCounter;
                                StartText = Properties.Resources.ResetLearnedData;
                            }
                            else if (testId == 695)
                            {
                                ProgressText = Properties.Resources.ASL007Sra3StatusCode;
                            }
                            dpId = uint.Parse(fields[i++]);
                            testDp = Module.CreateDatapoint(dpId);
                            testDp.UpdateDescriptions();
                            egrValveStatus = Module.CreateDatapoint(uint.Parse(fields[i++]));
                            // When this is null, nothing is subscribed and no handler is attached,
                            // and Cleanup checks the same condition.
                            if (egrValveStatus != null)
                            {
                                egrValveStatus.UpdateAttributes(DatapointAttributes.ValueWithUnits);
                                egrValveStatus.UpdateDescriptions();
                                DatapointsSubscribed.Add(egrValveStatus);
                                ServiceLocator.Current.GetInstance<IDatapointService>().SubscribeDatapoints(Module, DatapointsSubscribed);
                                // The value is appended directly after the text set above, with no
                                // separator.
                                ProgressText += egrValveStatus.Value;
                                Module.DatapointReceived += Module_DatapointReceived;
                            }
                            break;
                        }

                    case 203:
                        ProgressText = Properties.Resources.FatalErrorMessage;
                        Module.SendMessageResponse(0, "0");
                        break;
                    case 103:
                    case 208:
                    case 217:
                        ProgressText = fields[i++];
                        break;
                    case 206:
                        // Only a status of zero sets the success text; any other value leaves
                        // ProgressText unchanged.
                        if (Convert.ToInt16(fields[i++]) == 0)
                        {
                            ProgressText = Properties.Resources.TestCompleteSucessfully;
                        }
                        break;
            }
        }

        void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            if (egrValveStatus != null && egrValveStatus.Id == e.Datapoint.Id)
            {
                // Each matching update appends again, so the text grows with every value received.
                ProgressText += e.Datapoint.Value;
            }
        }

        public override void Cleanup()
        {
            if (egrValveStatus != null)
            {
                Module.DatapointReceived -= Module_DatapointReceived;
            }
            base.Cleanup();
        }
        #endregion
    }
}
