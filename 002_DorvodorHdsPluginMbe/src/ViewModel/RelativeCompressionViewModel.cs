/*
 * Runs a relative compression test driven by module messages and datapoints. A StartSpecialTest
 * message builds a status datapoint and six injector records, and OnStart sends the execute
 * command. An UpdateSuccess reply carrying 700 subscribes the injector datapoints and starts a
 * one-second watchdog timer. Incoming values fill each injector's compression, and a status value
 * of 1 completes the test, while 30 ticks without it end the test as abnormal. OnQuit saves the
 * accumulated result text to vehicle history and releases the subscriptions and the timer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;

using GalaSoft.MvvmLight;

using CommonServiceLocator;

using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Mbe.Model;
using Dorvodor.Hds.Plugin.Mbe.Properties;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Mbe.ViewModel
{
    public class RelativeCompressionViewModel : PluginViewModelBase
    {
        #region Fields

        /// <summary>
        /// Created with an infinite due time, so it does not fire until HandleUpdateSuccess calls
        /// Change. Its callback runs on a thread-pool thread.
        /// </summary>
        private readonly Timer timer;
        /// <summary>
        /// Progress texts taken from fields 13, 14 and 15 of the StartSpecialTest message; they
        /// stay null until that message arrives.
        /// </summary>
        private string initializing;
        private string cranking;
        private string complete;
        /// <summary>
        /// Ticks since the last StopTimer, compared with timerTotalRunTime / timerInterval = 30000
        /// / 1000 = 30.
        /// </summary>
        private int timerCounter;
        private bool running;
        /// <summary>
        /// Accumulates result lines for the whole session; OnQuit stores them only when the text is
        /// non-empty.
        /// </summary>
        private string testResultsDescription;

        /// <summary>
        /// Receives the same six datapoints as Injectors, in the same order; this is the list
        /// subscribed and unsubscribed as a batch.
        /// </summary>
        private readonly IList<Common.Models.DatapointModel> injectorDatapoints = new List< Common.Models.DatapointModel>();
        private VehicleHistoryTestResult testResult;

        private readonly int timerTotalRunTime = 30000;
        private readonly int timerInterval = 1000;
        #endregion Fields

        #region Constructors

        public RelativeCompressionViewModel()
        {
            StartTestEnabled = true;
            TestAcceptingInput = true;
            Injectors = new ObservableCollection< RelativeCompressionRecordModel >();
            ProgressText = Base.Properties.Resources.PressStartToBegin;
            timer = new Timer( Timer_OnTick, null, Timeout.Infinite, timerInterval );
        }

        #endregion Constructors

        #region Properties

        public ObservableCollection< RelativeCompressionRecordModel > Injectors { get; set; }

        #endregion Properties

        #region Methods

        public override void ParseMessage( string[] fields )
        {
            if ( fields == null || fields.Length == 0 )
            {
                return;
            }

            if ( short.TryParse( fields[ 0 ], out var command ) )
            {
                switch ( command )
                {
                    case (short)TestCommand.StartSpecialTest:
                        HandleStartSpecialTestMessage( fields );
                        break;

                    case (short)TestCommand.UpdateSuccess:
                        HandleUpdateSuccess( fields );
                        break;
                }
            }
        }

        private void HandleUpdateSuccess( string[] fields )
        {
            // fields[1] must be present and numeric, or int.Parse throws. Any value other than 700
            // changes nothing. A due time of 0 makes the first tick fire at once.
            if ( int.Parse( fields[ 1 ] ) == 700 )
            {
                ProgressText = cranking;
                Module.SubscribeDatapoints( injectorDatapoints.Select( o => o.Datapoint ).ToList() );
                timer.Change( 0, timerInterval );
            }
        }

        private void HandleStartSpecialTestMessage( string[] fields )
        {
            // Expects at least 16 fields: fields[2] is the status datapoint id and fields[6] to
            // fields[11] are the six injector ids. Records are numbered 0 to 5 in field order.
            Datapoint = Module.CreateDatapoint( uint.Parse( fields[ 2 ] ) );
            Datapoint.UpdateAttributes( DatapointAttributes.Value );
            Datapoint.UpdateDescriptions();

            for ( var i = 0; i < 6; i++ )
            {
                var datapoint = Module.CreateDatapoint( uint.Parse( fields[ 6 + i ] ) );
                injectorDatapoints.Add( new Common.Models.DatapointModel( datapoint ) );
                Injectors.Add( new RelativeCompressionRecordModel( i, datapoint ) );
            }

            initializing = fields[ 13 ];
            cranking = fields[ 14 ];
            complete = fields[ 15 ];
            Datapoint.Subscribe();
            // The handler receives every datapoint from the module, so Module_DatapointReceived
            // filters by id.
            Module.DatapointReceived += Module_DatapointReceived;

            // Created only once and titled with the status datapoint's long description; a later
            // StartSpecialTest keeps it.
            if ( testResult == null )
            {
                testResult = new VehicleHistoryTestResult( Datapoint.LongDescription, null );
            }
        }

        protected override void OnQuit()
        {
            // Adds the abort line only for a started test with nothing recorded yet, so a
            // completed or timed-out test is not also marked aborted.
            if ( running && string.IsNullOrEmpty( testResultsDescription ) )
            {
                testResultsDescription = $"{testResultsDescription}{Base.Properties.Resources.TestAborted}{Environment.NewLine}";
            }

            if ( testResult != null && !string.IsNullOrEmpty( testResultsDescription ) )
            {
                testResult.ResultDescription = testResultsDescription;
                var historyStorage = ServiceLocator.Current.GetInstance< IVehicleHistoryStorage >();
                historyStorage.AddTestResult( testResult );
            }

            StopTimer();
            Datapoint.Unsubscribe();
            Module.UnsubscribeDatapoints( injectorDatapoints.Select( o => o.Datapoint ).ToList() );
            Module.DatapointReceived -= Module_DatapointReceived;
            base.OnQuit();
        }

        protected override void OnStart()
        {
            // Clears the timer and the injector subscriptions before a restart; the injectors are
            // subscribed again only by the UpdateSuccess reply.
            StopTimer();

            Module.UnsubscribeDatapoints( injectorDatapoints.Select( o => o.Datapoint).ToList() );
            ProgressText = initializing;
            StartTestEnabled = false;
            PrintEnabled = false;
            running = true;
            OnHidePreconditions();

            // Builds the command code written as a decimal number, then the '§' separator, then 0.
            var message = $"{(short) TestCommand.ExecuteSpecialTest:d}§{0:d}";
            Module.SendMessageResponse( 0, message );
        }

        private void StopTimer()
        {
            timer.Change( Timeout.Infinite, Timeout.Infinite );
            timerCounter = 0;
        }
        
        private void Module_DatapointReceived( object sender, DatapointReceivedEventArgs e )
        {
            if ( running )
            {
                if ( e.Datapoint.Id == Datapoint.Id )
                {
                    // Only a value that parses as the integer 1 completes the test; other values
                    // leave it running.
                    if ( int.TryParse( e.Datapoint.EnglishValue, out var value ) && value == 1 )
                    {
                        ProgressText = complete;
                        PrintEnabled = true;
                        TestAcceptingInput = true;
                        StopTimer();
                        testResultsDescription = $"{testResultsDescription}{complete}{Environment.NewLine}";
                        AddInjectorDataToResultString();
                    }
                }

                // Checked for every datapoint, including the status one. A record keeps only the
                // first value received while it still shows the NoValue text.
                var injector = Injectors.FirstOrDefault( o => o.Datapoint.Id == e.Datapoint.Id );

                if ( !(injector is null) && injector.Compression.Equals(Resources.NoValue))
                {
                    injector.Compression = e.Datapoint.ValueWithUnit;
                }
            }
        }

        private void AddInjectorDataToResultString()
        {
            // One line per injector, for example "Injector 1 : " followed by record 0's
            // compression; all six records must exist.
            for ( var i = 0; i < 6; i++ )
            {
                testResultsDescription += $"Injector {i + 1} : {Injectors[ i ].Compression}{Environment.NewLine}";
            }
        }

        private void Timer_OnTick( object state )
        {
            // The first tick arrives at once with the counter at 0. Ticks 1 to 30 raise it to 30,
            // and tick 31, about 30 seconds after the start, ends the test as abnormal.
            if ( timerCounter >= timerTotalRunTime / timerInterval)
            {
                StopTimer();
                Module.UnsubscribeDatapoints( injectorDatapoints.Select( o => o.Datapoint ).ToList() );
                ProgressText = Resources.AbnormalTermination;
                TestAcceptingInput = true;
                testResultsDescription = $"{testResultsDescription}{Resources.AbnormalTermination}{Environment.NewLine}";
            }
            else
            {
                timerCounter++;
            }
        }
        #endregion Methods
    }
}
