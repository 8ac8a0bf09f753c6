/*
 * Runs a cylinder test screen whose steps are driven by numbered messages. A start message names
 * the test type, the cylinder and engine-speed datapoints and the firing order. A success reply
 * then starts a background thread, and a failure reply reports or quits. The relative compression
 * test counts down while the engine is cranked and then draws one chart of each cylinder's
 * percentage of the mean. The contribution test redraws raw per-cylinder values every 125 ms and
 * lets the user cut one injector at a time or enable all. The threads, the message handlers and
 * the UI share the fields below, and both threads stop through stopSignal.
 */
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugins.Lmt.Entities;
using Dorvodor.Hds.Plugins.Lmt.Model;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Dorvodor.Hds.Plugins.Lmt.ViewModel
{
   public class RelativeCompressionViewModel : LmtPluginViewModel
   {
      /// <summary>
      /// Turns an X axis value into the firing-order label shown under it: the value is truncated
      /// and shifted to a zero-based index, so 1.0 gives InjectorLabels[0] and 2.7 gives
      /// InjectorLabels[1], while 0.5 gives index -1 and an empty label; values that are not
      /// doubles also give an empty label.
      /// </summary>
      private class RelativeCompressionNumericLabelProvider : NumericLabelProvider
      {
         public string[] InjectorLabels { get; set; }

         public override string FormatLabel(IComparable dataValue)
         {
            if (dataValue.GetType() == typeof(double))
            {
               int index = (int)(double)dataValue - 1;
               if (index < 0 || index >= InjectorLabels.Length)
               {
                  return string.Empty;
               }

               return InjectorLabels[index];
            }
            return string.Empty;
         }
      }

      private bool contributionTestStarted = false;
      private bool engineCranking = false;
      private CompressionTestType testType = CompressionTestType.RelativeCompression;
      /// <summary>
      /// Cylinder index of the pending cut request, or -1 when the pending request is enable-all or
      /// nothing is pending; the reply handlers read it and then reset it to -1.
      /// </summary>
      private int cylinderToCut = -1;
      private List<IXvdsDatapoint> cylinderDatapoints = new();
      private IXvdsDatapoint engineRpmDatapoint;
      private Thread compressionTestThread;
      /// <summary>
      /// Set only by Cleanup; the countdown loop and the chart loop both wait on it between passes,
      /// so setting it ends whichever thread is running.
      /// </summary>
      private ManualResetEvent stopSignal = new ManualResetEvent(initialState: false);
      private bool countdownTimerVisible;
      private bool graphVisible;
      private bool testStarted = false;
      private string countdownTimerText;
      /// <summary>
      /// Cylinder numbers parsed from the firing order, indexed by chart position, used to turn a
      /// position into the cylinder or injector number sent or shown.
      /// </summary>
      private int[] cylindersInFiringOrder;

      public ObservableCollection<IRenderableSeries> DataSeries { get; private set; }

      /// <summary>
      /// Hides the base property so that a change also asks WPF to requery command states, which
      /// disables the Start command once the test starts.
      /// </summary>
      public new bool TestStarted
      {
         get => testStarted;
         protected set
         {
            if (Set<bool>(ref testStarted, value, false, nameof(TestStarted)))
            {
               DispatcherHelper.CheckBeginInvokeOnUI(() => CommandManager.InvalidateRequerySuggested());
            }
         }
      }

      private ObservableCollection<FastLineRenderableSeries> dataSeries = new();

      public string EngineSpeedLabel { get; private set; }

      private string engineSpeedValue = string.Empty;
      public string EngineSpeedValue
      { 
         get => engineSpeedValue; 
         set => Set<string>(ref engineSpeedValue, value);
      }


      /// <summary>
      /// Start is allowed only while the test accepts input and has not started yet; a new command
      /// object is built on each read.
      /// </summary>
      public ICommand StartCompressionTestCommand => new RelayCommand(OnStart, () => TestAcceptingInput && !TestStarted);
      public ILabelProvider FiringOrderXAxisLabelProvider => labelProvider;
      private RelativeCompressionNumericLabelProvider labelProvider = new();

      public bool GraphVisible
      {
         get { return graphVisible; }
         set
         {
            if (Set<bool>(ref graphVisible, value, false, nameof(GraphVisible)))
            {
               RaisePropertyChanged(()=>CylinderButtonsVisible);
            }
         }
      }

      public bool CountdownTimerVisible
      {
         get => countdownTimerVisible;
         set => Set<bool>(ref countdownTimerVisible, value);
      }

      public string CountdownTimerText
      {
         get => countdownTimerText;
         set => Set<string>(ref countdownTimerText, value);
      }

      public IAxis XAxis { get; private set; }
      public IAxis YAxis { get; private set; }

      /// <summary>
      /// The injector buttons appear only in the contribution test and only once the chart is
      /// shown, which is why GraphVisible also raises this property.
      /// </summary>
      public bool CylinderButtonsVisible => testType == CompressionTestType.CylinderContribution && GraphVisible;

      public List<InjectorModel> Injectors { get; private set; }

      public RelativeCompressionViewModel()
      {
         ProgressText = "Press Start to begin.";

         // Six line series form a trail: AppendDataSeries shifts each reading one slot down, so
         // the blue last series holds the newest values and the grey ones hold up to five older
         // ones.
         DataSeries = new ObservableCollection<IRenderableSeries>();
         for (int i = 0; i < 6; i++)
         {
            DataSeries.Add(new FastLineRenderableSeries()
            {
               AntiAliasing = true,
               ResamplingMode = ResamplingMode.None,
               SeriesColor = (i == 5) ? Colors.Blue : Colors.DarkGray,
               StrokeThickness = 2
            });
         }

         XAxis = new NumericAxis { DrawMinorGridLines = false };
         YAxis = new NumericAxis { DrawMinorGridLines = false };

         // Sample axes, eight firing-order labels, a zigzag series and eight injectors are filled
         // in only for the designer.
         if (IsInDesignModeStatic)
         {
            XAxis.VisibleRange = new DoubleRange(0.5, 8.5);
            XAxis.LabelProvider = labelProvider;
            YAxis.AxisTitle = "Deviation (RPM)";
            labelProvider.InjectorLabels = new string[] { "1", "3", "7", "2", "6", "5", "4", "8" };

            IXyDataSeries<double, double> newDataSeries = new XyDataSeries<double, double>();
            newDataSeries.InsertRange(0, new[] { 1.0, 2, 3, 4, 5, 6, 7, 8 }, new[] { -20.0, 20, -20, 20, -20, 20, -20, 20 });
            DataSeries[0].DataSeries = newDataSeries;
            Injectors = new()
            {
                new InjectorModel(() => true, 0, null),
                new InjectorModel(() => true, 1, null),
                new InjectorModel(() => true, 2, null),
                new InjectorModel(() => true, 3, null),
                new InjectorModel(() => true, 4, null),
                new InjectorModel(() => true, 5, null),
                new InjectorModel(() => true, 6, null),
                new InjectorModel(() => true, 7, null)
            };
         }
      }

      public override void ParseMessage(string[] fields)
      {
         // The first field is the message code; 201 goes to the start handler, 206 to the success
         // handler and 217 to the failure handler, and any other code is ignored.
         switch (int.Parse(fields[0]))
         {
            case 201:
               HandleStartSpecialTestMessage(fields);
               break;
            case 206:
               HandleUpdateSuccess(fields);
               break;
            case 217:
               HandleUpdateFailure(fields);
               break;
         }
      }

      public override void Cleanup()
      {
         base.Cleanup();
         // Signalling first lets the running loop end, so the Join can return; the Join is done
         // only while the countdown is visible or the contribution thread has been started.
         stopSignal.Set();
         if (CountdownTimerVisible || contributionTestStarted)
         {
            compressionTestThread.Join();
         }
      }


      protected override void OnStart()
      {
         TestStarted = true;
         base.OnStart();
      }

      private void Thread_UpdateChart()
      {
         // Runs on the contribution thread: it shows the chart, lets the injector buttons take
         // input and then redraws every 125 ms until stopSignal is set.
         GraphVisible = true;
         TestAcceptingInput = true;
         DispatcherHelper.CheckBeginInvokeOnUI(() => CommandManager.InvalidateRequerySuggested());
         ProgressText = "Press Quit when done.";

         do
         {
            UpdateChartValues();
         } while (!stopSignal.WaitOne(TimeSpan.FromSeconds(.125), false));
      }

      /// <summary>
      /// Expresses a value as a percentage of the mean, capped at 100: with mean 200, a value of
      /// 180 gives -0.1, then 90, while 220 gives 110 and is capped to 100. With mean 0 the plain
      /// difference is used, so a value of 0 gives 100.
      /// </summary>
      private double CalculateStdDev(double val, double mean)
      {
         double value = val - mean;
         if (mean != 0)
         {
            value /= mean;
         }

         value = (value * 100) + 100.0;

         if (value > 100)
         {
            value = 100;
         }

         return value;
      }

      private void HandleStartSpecialTestMessage(string[] args)
      {
         // Fields are read in a fixed order from index 2: the test datapoint's VDSID, the test
         // type, a semicolon-separated list of cylinder VDSIDs and a dash-separated firing order
         // such as 1-3-7-2.
         int argsIndex = 2;

         var vdsid = uint.Parse(args[argsIndex++]);
         Datapoint = Module.CreateDatapoint(vdsid);
         Datapoint.UpdateDescriptions();

         testType = (CompressionTestType)(int)uint.Parse(args[argsIndex++]);

         foreach(var vdsidString in args[argsIndex++].Split(';'))
         {
            uint cylinderVdsid = 0;
            // A bad cylinder VDSID throws, which stops the setup before the engine speed datapoint
            // or the chart are set up.
            if (!uint.TryParse(vdsidString, out cylinderVdsid))
            {
               throw new ArgumentException("Failed to parse VDSID. Offending text: " + vdsidString);
            }

            var dp = Module.CreateDatapoint(cylinderVdsid);
            dp.UpdateDescriptions();
            cylinderDatapoints.Add(dp);
         }

         engineRpmDatapoint = Module.GetDatapoint(DeviceMapLmt.ENGINE_RPM);
         if (!engineRpmDatapoint.Subscribed)
         {
            engineRpmDatapoint.Subscribe();
         }
         // Added to DatapointsSubscribed whether or not it was already subscribed here.
         DatapointsSubscribed.Add(engineRpmDatapoint);

         UpdateEngineCrankingStatus();

         var currentFiringOrder = args[argsIndex++];

         UpdateGraphAttributes(testType, cylinderDatapoints.Count, currentFiringOrder);

         // The firing order is split twice: as text for the axis labels and as numbers for the cut
         // requests and status text.
         cylindersInFiringOrder = currentFiringOrder.Split('-').Select(str => int.Parse(str)).ToArray();

         RaisePropertyChanged(() => CylinderButtonsVisible);
      }

      private void UpdateGraphAttributes(CompressionTestType compressionTestType, int numCylinders, string firingOrder)
      {
         // The switch reads the testType field, which the caller sets just before, so the test
         // type argument is not consulted.
         switch (testType)
         {
            case CompressionTestType.RelativeCompression:
               YAxis.AxisTitle = "Power Output (%)";
               YAxis.VisibleRange = new DoubleRange(60, 101);
               EngineSpeedLabel = "Average Cranking Engine Speed: ";
               break;
            case CompressionTestType.CylinderContribution:
               // One injector model per cylinder datapoint, each indexed by chart position and
               // enabled only while the test accepts input; their cut requests all come back to
               // InjectorModel_InjectorCutRequested.
               Injectors = new List<InjectorModel>();
               for(int i = 0; i < numCylinders; i++)
               {
                  var injector = new InjectorModel(() => TestAcceptingInput, i, null);
                  injector.InjectorCutRequested += InjectorModel_InjectorCutRequested;
                  Injectors.Add(injector);
               }
               RaisePropertyChanged(nameof(Injectors));
               YAxis.AxisTitle = "Deviation (RPM)";
               YAxis.VisibleRange = new DoubleRange(-40, 20);
               EngineSpeedLabel = "Engine Speed: ";
               break;
         }

         labelProvider.InjectorLabels = firingOrder.Split('-');
         XAxis.LabelProvider = labelProvider;

         RaisePropertyChanged(nameof(XAxis));
         RaisePropertyChanged(nameof(YAxis));
         RaisePropertyChanged(nameof(EngineSpeedLabel));
      }

      private void RequestEnableAll()
      {
         cylinderToCut = -1;

         // With no cylinder argument the request means enable all injectors; the {0:d} format
         // sends the command's integer value.
         Module.SendMessageResponse(0, string.Format("{0:d}", TestCommand.START_SPECIAL_TEST2));
      }

      private void RequestCutInjector(int injectorNum)
      { 
         cylinderToCut = injectorNum;

         // Sends the one-based cylinder at that chart position minus one: with firing order
         // 1-3-7-2 and index 2 the cylinder is 7, so 6 follows the command and its separator
         // character.
         Module.SendMessageResponse(0, string.Format("{0:d}§{1:d}", TestCommand.START_SPECIAL_TEST2, cylindersInFiringOrder[injectorNum]-1));
      }

      private void InjectorModel_InjectorCutRequested(object sender, int index)
      {
         // Input stays off until a success or failure reply arrives, so only one request is
         // outstanding at a time. Pressing a cut injector enables all, and pressing any other
         // injector cuts it.
         TestAcceptingInput = false;
         if (Injectors[index].InjectorCut)
         {
            RequestEnableAll();
         }
         else
         {
            RequestCutInjector(index);
         }
      }

      private void UpdateChartValues()
      {
         // Refreshes every cylinder value and draws nothing for this pass if any value is invalid
         // or not a number, so the chart keeps its last reading.
         cylinderDatapoints.ForEach(dp => dp.UpdateAttributes(DatapointAttributes.ATTR_VALUE_TEXT));

         if (!cylinderDatapoints.All(dp => dp.IsValidValue))
         {
            return;
         }

         List<double> cylinderData = new();
         foreach (var dp in cylinderDatapoints)
         {
            double val = 0;
            if (!double.TryParse(dp.Value, out val))
            {
               return;
            }
            cylinderData.Add(val);
         }

         // Contribution values are plotted as received; relative compression values become
         // percentages of their own mean.
         var scaledData = new List<double>(cylinderData);
         if (testType == CompressionTestType.RelativeCompression)
         {
            double meanValue = cylinderData.Average();
            scaledData = cylinderData.Select(val => CalculateStdDev(val, meanValue)).ToList();
         }

         if (engineRpmDatapoint != null)
         {
            engineRpmDatapoint.UpdateAttributes(DatapointAttributes.ATTR_VALUE_TEXT | DatapointAttributes.ATTR_UNITS);
         }

         IXyDataSeries<double, double> newData = new XyDataSeries<double, double>();
         // End points at x = 0.5 and count + 0.5 take the average of the first and last cylinder
         // values, so the line spans the labelled range. For example, 90, 100, 95, 100 gives (0.5,
         // 95), (1, 90) to (4, 100) and then (4.5, 95).
         double meanScaledData = new List<double>() { scaledData.First(), scaledData.Last() }.Average();
         newData.Append(0.5, meanScaledData);
         for (int i = 0; i < scaledData.Count; i++)
         {
            newData.Append(i + 1, scaledData[i]);
         }
         newData.Append(scaledData.Count + 0.5, meanScaledData);
         AppendDataSeries(newData);

         if (engineRpmDatapoint != null)
         {
            EngineSpeedValue = engineRpmDatapoint.ValueWithUnit;
         }
      }

      private void AppendDataSeries(IXyDataSeries<double, double> newData)
      {
         // The shift and the assignment of the new series run on the UI thread.
         DispatcherHelper.CheckBeginInvokeOnUI(() =>
         {
            for (int i = 0; i < 5; i++)
            {
               DataSeries[i].DataSeries = DataSeries[i + 1].DataSeries;
            }
            DataSeries[5].DataSeries = newData;
            RaisePropertyChanged(nameof(DataSeries));
         });
      }

      private void HandleUpdateFailure(string[] args)
      {
         // Once the contribution chart is running, a failed cut or enable-all only re-enables
         // input and names what failed; any other failure shows a dialog and quits the test.
         if(testType == CompressionTestType.CylinderContribution && contributionTestStarted) // cylinder contribution test
         {
            TestAcceptingInput = true;
            ProgressText = cylinderToCut != -1 ? $"Failed to disable injector {cylindersInFiringOrder[cylinderToCut]}." : "Failed to enable all injectors.";
            cylinderToCut = -1;
            return;
         }

         if (testType == CompressionTestType.RelativeCompression)
         {
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.DialogMessage("Failed to disable fueling to injectors. Turn the key off for 60 seconds and retry test.", null));
         }
         else
         {
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.DialogMessage("Failed to query crankshaft data. Turn ignition off for 60 seconds and retry test.", null));
         }

         OnQuit();
      }

      /// <summary>
      /// Marks only the given chart position as cut and clears every other one; the default of -1
      /// clears them all.
      /// </summary>
      private void SetCutCylinder(int cylinder = -1)
      {
         for(int i = 0; i < Injectors.Count; i++)
         {
            Injectors[i].InjectorCut = i == cylinder;
         }
      }

      private void HandleUpdateSuccess(string[] args)
      {
         TestAcceptingInput = true;
         // The first success of a relative compression test starts the countdown. In a
         // contribution test the first success starts the chart thread, and later successes
         // confirm the pending cut or enable-all and update the buttons to match.
         switch (testType)
         {
            case CompressionTestType.RelativeCompression:
               compressionTestThread = new Thread(new ThreadStart(Thread_PerformCountdown));
               
               compressionTestThread.Start();
               break;
            case CompressionTestType.CylinderContribution:
               if (!contributionTestStarted)
               {
                  compressionTestThread = new Thread(new ThreadStart(Thread_UpdateChart));
                  compressionTestThread.Start();
                  contributionTestStarted = true;
               }
               else
               {
                  ProgressText = cylinderToCut != -1 ? $"Disabled Injector {cylindersInFiringOrder[cylinderToCut]} / Cylinder {cylinderToCut + 1}." : "Enabled all injectors.";
                  SetCutCylinder(cylinderToCut);
                  cylinderToCut = -1;
               }
               break;
         }
      }

      private void UpdateEngineCrankingStatus()
      {
         if (engineRpmDatapoint != null)
         {
            engineRpmDatapoint.UpdateAttributes(DatapointAttributes.ATTR_VALUE_TEXT | DatapointAttributes.ATTR_UNITS);
            // The engine counts as cranking when the speed value is valid and its text is not
            // exactly "0".
            engineCranking = engineRpmDatapoint.IsValidValue && engineRpmDatapoint.Value != "0";
         }
      }

      private void Thread_PerformCountdown()
      {
         // The stopwatch runs only while the engine is cranking and resets to zero whenever
         // cranking stops. The ten-second countdown therefore restarts from the beginning after
         // each break, and it sits at 10 seconds until cranking first begins.
         List<int> engineSpeedReadings = new();
         double engineSpeed = 0.0;

         ProgressText = "Crank the engine until timer reaches zero (0).";
         CountdownTimerVisible = true;
         GraphVisible = false;
         int totalTimeInMillis = 10000;

         long msRemaining = totalTimeInMillis;
         Stopwatch stopwatchAverage = new Stopwatch();

         do
         {
            msRemaining = totalTimeInMillis - stopwatchAverage.ElapsedMilliseconds;

            CountdownTimerText = string.Format("{0:N} sec", msRemaining / 1000.0);
            UpdateEngineCrankingStatus();

            // Speeds are sampled every 10 ms while cranking, truncated to whole RPM, and averaged
            // for the label when the countdown ends.
            if (engineRpmDatapoint.IsValidValue && engineCranking && double.TryParse(engineRpmDatapoint.Value, out engineSpeed))
            {
               engineSpeedReadings.Add((int)engineSpeed);
            }

            if (engineCranking)
            {
               if (!stopwatchAverage.IsRunning)
               {
                  stopwatchAverage.Start();
               }
            }
            else
            {
               if (stopwatchAverage.IsRunning)
               {
                  stopwatchAverage.Reset();
               }
            }
         } while (msRemaining > 0 && !stopSignal.WaitOne(TimeSpan.FromMilliseconds(10), false));

         // When the loop ends through stopSignal and not by reaching zero, there is no chart and
         // no engine speed result.
         if (msRemaining <= 0)
         {
            ProgressText = "Test completed.";
            CountdownTimerVisible = false;
            GraphVisible = true;
            // Draws the cylinder values once, read at the moment the countdown ended.
            UpdateChartValues();
            if (engineSpeedReadings.Any())
            {
               EngineSpeedValue = $"{(int)engineSpeedReadings.Average()} {engineRpmDatapoint.Units}";
            }
        }
      }
   }
}
