/*
 * Records the order in which wheels start turning. ParseMessage reads a datapoint table and fills
 * Datapoints with one model per wheel DID; assigning that collection also hooks the module's
 * DatapointReceived event and builds an Id lookup. OnStart sets Running and subscribes the wheel
 * DIDs. Each reading whose value passes its unit's threshold then stamps the next order number on
 * that wheel, once per wheel. OnQuit unsubscribes, and Cleanup unhooks the event and stores the
 * accumulated description in vehicle history if a test was started.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Generic.Model;
using Dorvodor.Hds.Plugin.Generic.Properties;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using CommonServiceLocator;


namespace Dorvodor.Hds.Plugin.Generic.ViewModel;

public class WheelSequenceViewModel : PluginViewModelBase
{
    private ObservableCollection<WheelSequenceDatapointModel> datapoints;

    /// <summary>
    /// Id lookup rebuilt from each assigned collection, so incoming readings find their wheel model
    /// without scanning the list.
    /// </summary>
    private Dictionary<uint, WheelSequenceDatapointModel> datapointsDictionary = new();

    private string testResultsDescription;

    private VehicleHistoryTestResult testResult;

    public ObservableCollection<WheelSequenceDatapointModel> Datapoints
    {
        get => datapoints;
        set
        {
            // The module handler is attached only on the first assignment, while the backing field
            // is still null; Cleanup detaches it under the same condition.
            if (datapoints == null)
            {
                Module.DatapointReceived += Module_DatapointReceived;
            }
            Set(ref datapoints, value);
            datapoints.CollectionChanged += WheelDatapoints_CollectionChanged;
            // ToDictionary throws ArgumentException if two wheel datapoints share an Id.
            datapointsDictionary = value.ToDictionary((val) => val.Id);
            RaisePropertyChanged(() => ListPopulated);
        }
    }

    public bool Running { get; set; }

    /// <summary>
    /// Next order to hand out; starts at 1 and is post-incremented per wheel.
    /// </summary>
    public int CurrentNumber { get; set; }

    /// <summary>
    /// Builds a new list of the wheels' underlying datapoints on each read; null until Datapoints
    /// is assigned.
    /// </summary>
    private IList<IXvdsDatapoint> XVDSDatapointList => Datapoints?.Select((o) => o.Datapoint).ToList();

    public bool ListPopulated => Datapoints?.Any() ?? false;

    public WheelSequenceViewModel()
    {
        ProgressText = Resources.StartRotatingWheels;
        StartTestEnabled = true;
        TestAcceptingInput = true;
        Running = false;
        CurrentNumber = 1;
    }

    public override void ParseMessage(string[] fields)
    {
        var offset = 0;

        // Expected layout after the command id: name, DID, datatype, count, count wheel DIDs,
        // timeout. Any other command skips exactly one field; a non-numeric command id ends
        // parsing.
        while (offset < fields.Length)
        {
            if (!int.TryParse(fields[offset++], out var cmd))
            {
                break;
            }

            if (cmd == (int)ExtendedTestCommand.DatapointTable)
            {
                offset++; // skip name
                var did = uint.Parse(fields[offset++]);
                Datapoint = Module.CreateDatapoint(did);
                Datapoint.UpdateDescriptions();
                offset++; // skip datatype
                var count = int.Parse(fields[offset++]);
                List<WheelSequenceDatapointModel> associations = new();
                for (var i = 0; i < count; i++)
                {
                    var assocDid = uint.Parse(fields[offset++]);
                    var associatedDatapoint = Module.CreateDatapoint(assocDid);
                    associatedDatapoint.UpdateDescriptions();
                    associatedDatapoint.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.Units);
                    associations.Add(new WheelSequenceDatapointModel(associatedDatapoint));
                }
                if (count > 0)
                {
                    // Assigning through the property, not the field, is what hooks the event and
                    // builds the lookup.
                    Datapoints = new(associations);
                }
                else
                {
                    // With no wheel sensors the screen quits at once and the rest of the message
                    // is not parsed.
                    Messenger.Default.Send(new DialogMessage(Resources.NoWheelSensorsDetected, null) { Icon = MessageBoxImage.Exclamation });
                    OnQuit();
                    return;
                }
                offset++; // skip timeout
            }
            else if (offset < fields.Length)
            {
                ++offset; //skipping every other parameter
            }
        }
    }

    private static bool WheelIsSpinning(DatapointReceivedEventArgs e)
    {
        var wheelIsSpinning = false;

        e.Datapoint.UpdateAttributes(DatapointAttributes.Units | DatapointAttributes.EnglishValue | DatapointAttributes.MetricValue);

        // Units other than RPM, KPH or MPH, or values that fail to parse, leave the wheel counted
        // as not spinning. For example, an RPM reading of 30 passes the 28 threshold, while 28
        // itself does not.
        switch (e.Datapoint.Units.ToUpper())
        {
            case "RPM":
                if (double.TryParse(e.Datapoint.EnglishValue, out var rpm) && rpm > 28)
                {
                    wheelIsSpinning = true;
                }
                break;
            case "KPH":
                if (double.TryParse(e.Datapoint.MetricValue, out var kph) && kph > 2)
                {
                    wheelIsSpinning = true;
                }
                break;
            case "MPH":
                if (double.TryParse(e.Datapoint.EnglishValue, out var mph) && mph > 1)
                {
                    wheelIsSpinning = true;
                }
                break;
        }

        return wheelIsSpinning;
    }

    protected override void OnStart()
    {
        // Set before subscribing so the first readings are not dropped by the handler's Running
        // check.
        Running = true;

        OnHidePreconditions();
        SubscribeWheelDatapoints();
        base.OnStart();
        StartTestEnabled = false;
        TestAcceptingInput = true;

        // A restarted test keeps the same result and only appends another started line to its
        // description.
        if (testResult == null)
        {
            testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
        }
        testResultsDescription += Base.Properties.Resources.TestStarted + Environment.NewLine;
    }

    protected override void OnQuit()
    {
        // Null only when no wheel list was ever assigned, so there is nothing to unsubscribe.
        if (XVDSDatapointList != null)
        {
            UnsubscribeWheelDatapoints();
        }

        base.OnQuit();
    }

    private void SubscribeWheelDatapoints()
    {
        Module.SubscribeDatapoints(XVDSDatapointList);
    }

    private void UnsubscribeWheelDatapoints()
    {
        Module.UnsubscribeDatapoints(XVDSDatapointList);
    }

    public override void Cleanup()
    {
        if (datapoints != null)
        {
            Module.DatapointReceived -= Module_DatapointReceived;
        }
        // A result exists only once OnStart has run, so quitting before starting stores nothing.
        if (testResult != null)
        {
            testResult.ResultDescription = testResultsDescription;
            var vehicleHistoryStorage = ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
            vehicleHistoryStorage.AddTestResult(testResult);
        }
        base.Cleanup();
    }

    private void WheelDatapoints_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        RaisePropertyChanged(() => ListPopulated);
    }

    private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
    {
        if (!Running || (Datapoints?.Count ?? 0) == 0)
        {
            return;
        }

        // HasOrder keeps the first order a wheel received. For example, if the left front spins
        // first it gets "1" and CurrentNumber becomes 2; its later readings change nothing.
        if (datapointsDictionary.TryGetValue(e.Datapoint.Id, out var item) && !item.HasOrder && WheelIsSpinning(e))
        {
            item.UpdateDatapoint(e.Datapoint);
            item.Speed = item.ValueWithUnit;
            item.Order = CurrentNumber++.ToString();
        }
    }
}
