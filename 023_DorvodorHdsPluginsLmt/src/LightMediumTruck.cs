/*
 * Turns incoming module messages into test screens for the host to display. ParseMessage splits
 * each message. Command 201 reads the datapoint's reference-URL attributes to build precondition
 * checks and a default enumeration. It then picks a view, either from a routine-type setting or
 * from the attribute-indexed type cache filled by the constructor, and raises DisplayPluginView.
 * Range changes from the precondition view model swap the shown control between the precondition
 * screen and the test screen. Apart from the early returns, each message is then forwarded to the
 * current test view model on the UI thread.
 */
using GalaSoft.MvvmLight.Threading;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugins.Lmt.Entities;
using Dorvodor.Hds.Plugins.Lmt.Model;
using Dorvodor.Hds.Plugins.Lmt.Properties;
using Dorvodor.Hds.Plugins.Lmt.View;
using Dorvodor.Hds.Plugins.Lmt.ViewModel;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Dorvodor.Hds.Plugins.Lmt
{
	public class LightMediumTruck : IGuiExtensionPlugin, IDisposable
	{
		/// <summary>
		/// Carries the control the host should show; it is raised only when a handler is attached.
		/// </summary>
		public event EventHandler<DisplayPluginViewEventArgs> DisplayPluginView;

		/// <summary>
		/// Non-null only when at least one precondition resolved to a datapoint; while set, the
		/// test view is held back until its preconditions report in range.
		/// </summary>
		private PreconditionViewModel preconditionViewModel;
		/// <summary>
		/// The view model of whichever test view was built last; both view creators replace it, and
		/// ParseMessage forwards every non-returning message to it.
		/// </summary>
		private LmtPluginViewModel viewModel;
		/// <summary>
		/// testView and preconditionView are the two controls the status handler switches between.
		/// </summary>
		private UserControl testView;
		private UserControl preconditionView;

		public IXvdsModule Module { get; set; }

		/// <summary>
		/// Maps each form ID to the control type whose LmtPluginAttribute carries that ID.
		/// </summary>
		private Dictionary<LmtFormId, Type> testCache = new Dictionary<LmtFormId, Type>();
		/// <summary>
		/// Filled by AddPrecondition; the same list seeds the precondition view model and later
		/// supplies the datapoints to unsubscribe once the test starts.
		/// </summary>
		private List<ConditionalValueModel> preconditions = new List<ConditionalValueModel>();
		/// <summary>
		/// Set from the DefaultEnumId attribute and passed to enumerated or routine view models
		/// only when not empty.
		/// </summary>
		private string defaultEnumId = string.Empty; 

		public LightMediumTruck()
		{
			// Scans this assembly's types once; if two types share a form ID, the one enumerated
			// later overwrites the earlier entry.
			foreach (Type type in Assembly.GetExecutingAssembly().GetTypes())
			{
				LmtPluginAttribute attr = type.GetCustomAttribute<LmtPluginAttribute>();
				if (attr != null)
					testCache[attr.FormId] = type;
			}
		}

		public void ParseMessage(string message)
		{
			// Fields used here: [0] command ID, [1] form ID, [2] datapoint number (callback ID for
			// 213), [3] routine setting value.
			string[] fields = XvdsClient.SplitXvdsMessage(message);
			int commandID;

			// A non-numeric first field skips both branches, and the message goes straight to the
			// view model forwarding at the end.
			if (int.TryParse(fields[0], out commandID))
			{
				if (commandID == 201)
				{
					// Reads the attributes passed with the datapoint (preconditions, default enumeration).
					IXvdsDatapoint dp = Module.CreateDatapoint(uint.Parse(fields[2]));

					if (!ReadLmtAttributes(dp))
					{
						// The d format renders the enum member as its underlying integer rather
						// than its name.
						string errResp = string.Format("{0:d}", TestCommand.CrankingState);
						Module.SendMessageResponse((short)TestResponse.SUCCESS, errResp);
						return;
					}

					int formId;
					// Form IDs that are non-numeric or not defined in LmtFormId build no view and
					// raise no display event; the message still reaches the existing view model.
					if (int.TryParse(fields[1], out formId) && Enum.IsDefined(typeof(LmtFormId), formId))
					{
						LmtFormId lmtFormId = (LmtFormId)formId;

						if (lmtFormId == LmtFormId.LMT_RoutineTests)
						{
							// Routine tests take their view from the fourth field instead of from
							// the type cache.
							testView = CreateChryslerRoutineScreen(int.Parse(fields[3]));
						}
						else
						{
							testView = CreateTest(lmtFormId);
						}

						// pass enum ID to testView's viewmodel
						if (!string.IsNullOrEmpty(this.defaultEnumId))
						{
							// Exact type comparison, so a subclass of either view model would not
							// receive the default enumeration.
							if (viewModel.GetType() == typeof(EnumeratedTestViewModel))
							{
								(viewModel as EnumeratedTestViewModel).DefaultEnumeration = this.defaultEnumId;
							}
							else if (viewModel.GetType() == typeof(RoutineViewModel))
							{
								(viewModel as RoutineViewModel).DefaultEnumeration = this.defaultEnumId;
							}
						}

						if (testView is RelativeCompressionView)
						{
							viewModel.StartTestButtonClicked += ViewModel_StartTestButtonClicked;
						}

						// Show the test only when there are no preconditions or they are all in range.
						if (DisplayPluginView != null && (preconditionViewModel == null || preconditionViewModel.PreconditionsInRange))
							DisplayPluginView(this, new DisplayPluginViewEventArgs(testView));
					}
				}
				else if (commandID == 213)
				{
					// Command 213 is answered immediately and returns, so it is never forwarded to
					// the view model.
					HandleShowCautionDialogCommand(fields);
					Module.SendMessageResponse((short)TestResponse.SUCCESS, "0");
					return;
				}
			}

			// Copying to a local means the queued lambda uses the view model current now, even if
			// viewModel is replaced or cleared before the dispatcher runs it.
			LmtPluginViewModel currentViewModel = viewModel;
			if (currentViewModel != null)
				DispatcherHelper.CheckBeginInvokeOnUI(() => currentViewModel.ParseMessage(fields));
		}

		/**
		 * Shows an error with the current datapoint value when the caution dialog is cancelled.
		 */
		private void HandleShowCautionDialogCommand(string[] fields)
		{
			int callbackId = int.Parse(fields[2]);

			// Any other callback ID does nothing beyond the response sent by the caller.
			if (callbackId == 0) // Only cancel callback
			{
				// If the module has no datapoint for this name, no dialog is shown.
				IXvdsDatapoint dpDrls = Module.GetDatapoint((Udi)MessageHandler.XMIT_UDINAME);

				if (dpDrls != null)
				{
					// Refreshes value and description first so the dialog shows a current reading.
					dpDrls.UpdateAttributes(DatapointAttributes.Value | DatapointAttributes.ValueDescription);
					// The resource text's 1111 token is replaced by the datapoint value.
					MessageBoxEx.Show(Dorvodor.Hds.Plugins.Lmt.Properties.Resources.DpfRegenLoadingStateError.Replace("1111", dpDrls.Value),"Error", MessageBoxButton.OK);
				}
			}
		}

		private void ViewModel_StartTestButtonClicked(object sender, EventArgs e)
		{
			// Once the test starts, precondition monitoring ends; unhooking first stops later
			// status changes from swapping the precondition screen back in.
			if (preconditionViewModel != null)
			{
				preconditionViewModel.PreconditionsOutOfRangeChanged -= PreconditionViewModel_PreconditionStatusChanged;
				preconditionViewModel.Cleanup();
				preconditionViewModel = null;

				// Unsubscribes the datapoints of every accumulated precondition entry.
				Module.UnsubscribeDatapoints(preconditions.Select(pp => pp.Datapoint).ToList());
			}
		}

		public void Dispose()
		{
			if (viewModel != null)
			{
				viewModel.Cleanup();
				viewModel = null;
			}

			// Unhooking the status event keeps a late range change from raising DisplayPluginView
			// after disposal.
			if (preconditionViewModel != null)
			{
				preconditionViewModel.PreconditionsOutOfRangeChanged -= PreconditionViewModel_PreconditionStatusChanged;
				preconditionViewModel.Cleanup();
				preconditionViewModel = null;
			}
		}

		private UserControl CreateChryslerRoutineScreen(int datapointSettingValue)
		{
			RoutineViewModel routineViewModel = new RoutineViewModel();
			// Assigned before the view is built so ParseMessage can set the default enumeration
			// and forward messages to it.
			viewModel = routineViewModel;
			viewModel.Module = Module;

			// Only the low four bits select the test type, so settings 0x1A and 0x0A choose the
			// same view; values matching neither Enumeration nor Numeric fall to the procedural
			// view.
			switch ((RoutineTestType)(datapointSettingValue & 0x000F))
			{
				case RoutineTestType.Procedural:
				default:
					routineViewModel.FormId = LmtFormId.LMT_ProceduralTest;
					return new ProceduralTestView() { DataContext = viewModel };
				case RoutineTestType.Enumeration:
					routineViewModel.FormId = LmtFormId.LMT_EnumerationTest;
					return new EnumeratedTestView() { DataContext = viewModel };
				case RoutineTestType.Numeric:
					routineViewModel.FormId = LmtFormId.LMT_Numeric_Tests_Screen;
					return new NumericTestView() { DataContext = viewModel };
			}
		}

		/// <summary>
		/// Attempts to get the control and viewmodel based on the test attribute 
		/// of the lmtFormId. Returns null if the test is not found.
		/// </summary>
		/// <param name="lmtFormId">LMT Form ID/Test Attribute</param>
		/// <returns>Control for this test UI</returns>
		private UserControl CreateTest(LmtFormId lmtFormId)
		{
			Type controlType;
			if (testCache.TryGetValue(lmtFormId, out controlType))
			{
				// Needs a public parameterless constructor, and relies on the control setting its
				// own DataContext to an LmtPluginViewModel.
				UserControl control = (UserControl)Activator.CreateInstance(controlType);
				viewModel = control.DataContext as LmtPluginViewModel;
				viewModel.Module = Module;

				return control;
			}

			return null;
		}

		/// <summary>
		/// ReferenceUrl holds '§'-separated key=value entries;
		/// "Preconditions=KOEO;WOT§DefaultEnumId=7" yields preconditions "KOEO;WOT" and default
		/// enumeration "7". Entries without '=' are skipped and unknown keys ignored.
		/// </summary>
		private bool ReadLmtAttributes(IXvdsDatapoint dp)
		{
			dp.UpdateAttributes(DatapointAttributes.ReferenceUrl);
			string[] attributes = dp.ReferenceUrl.Split(new char[] { '§' });
			bool ret = true;

			foreach (string attr in attributes)
			{
				if (string.IsNullOrEmpty(attr) || attr.IndexOf('=') == -1)
					continue;

				string[] kvp = attr.Split(new char[] { '=' });
				string key = kvp[0];
				string val = kvp[1];

				switch (key)
				{
					case "Preconditions":
						SetPreconditions(val);

						// Unknown condition names and missing datapoints add nothing, so the
						// precondition view is created only if some entry actually resolved.
						if(preconditions.Any())
						{
							preconditionView = new PreconditionView();
							preconditionViewModel = (PreconditionViewModel)preconditionView.DataContext;
							preconditionViewModel.Module = Module;

							preconditionViewModel.PreconditionsOutOfRangeChanged += PreconditionViewModel_PreconditionStatusChanged;
							// The view model receives its own ObservableCollection built from the
							// current list contents.
							preconditionViewModel.Preconditions = new ObservableCollection<ConditionalValueModel>(preconditions);
						}
						break;

					case "DefaultEnumId":
						this.defaultEnumId = val;
						break;
						
					default:
						break;
				}
			}

			return ret;
		}

		/// <summary>
		/// Out of range shows the precondition control; back in range shows the test control.
		/// </summary>
		private void PreconditionViewModel_PreconditionStatusChanged(object sender, bool preconditionsInRange)
		{
			if (DisplayPluginView == null)
				return;

			if (!preconditionsInRange)
				DisplayPluginView(this, new DisplayPluginViewEventArgs(preconditionView));
			else
				DisplayPluginView(this, new DisplayPluginViewEventArgs(testView));
		}

		private void SetPreconditions(string preconditions)
		{
			// Names are separated by ';' and matched case-sensitively; unknown names are ignored.
			string[] conditions = preconditions.Split(';');

			foreach (string condition in conditions)
			{
				switch (condition)
				{
					// Pre-conditions displayed to the tech.
					case "KOEO":
						AddPrecondition(Udi.EngineSpeed, TriggerType.Equal, "0");
						break;
					case "KOER":
						AddPrecondition(Udi.EngineSpeed, TriggerType.Minimum, "100");
						break;
					case "CoolantTempHi":
						// The second value is the metric threshold: 160 applies with English
						// units, 71 otherwise.
						AddPrecondition(Udi.CoolantTemp, TriggerType.Minimum, "160", "71");
						break;
					case "WOT":
						AddPrecondition(Udi.DrvTreadlePos, TriggerType.Equal, "Full Pedal");
						break;
					case "VehicleSpdZero":
						AddPrecondition(Udi.VehSpeed, TriggerType.Equal, "0");
						break;
					case "BrakeApplied":
						AddPrecondition(Udi.CaburBrk, TriggerType.Equal, "Applied");
						break;
					case "BrakeReleased":
						AddPrecondition(Udi.CaburBrk, TriggerType.Equal, "Released");
						break;
					case "SystemVoltageHi":
						AddPrecondition(Udi.VsysVolt, TriggerType.Minimum, "9");
						break;
					case "DPFInhibitNone":
						AddPrecondition(Udi.DpfInhibitSwitchStatus, TriggerType.Equal, "None");
						break;
					case "WheelSpdZero":
						// One entry per wheel, so all four must read zero.
						AddPrecondition(Udi.VehSpeedFrontLeft, TriggerType.Equal, "0");
						AddPrecondition(Udi.VehSpeedFrontRight, TriggerType.Equal, "0");
						AddPrecondition(Udi.VehSpeedRearLeft, TriggerType.Equal, "0");
						AddPrecondition(Udi.VehSpeedRearRight, TriggerType.Equal, "0");
						break;
					case "WheelSpdLessThan4":
						AddPrecondition(Udi.VehSpeedFrontLeft, TriggerType.Maximum, "4", "6");
						AddPrecondition(Udi.VehSpeedFrontRight, TriggerType.Maximum, "4", "6");
						AddPrecondition(Udi.VehSpeedRearLeft, TriggerType.Maximum, "4", "6");
						AddPrecondition(Udi.VehSpeedRearRight, TriggerType.Maximum, "4", "6");
						break;
					case "PrkingBrkSwitchOn":
						AddPrecondition(Udi.ParkBrk, TriggerType.Equal, "On");
						break;
					case "PrkingBrkSwitchOff":
						AddPrecondition(Udi.ParkBrk, TriggerType.Equal, "Off");
						break;
					case "ParkNeutral":
						AddPrecondition(Udi.CurrGearPos, TriggerType.Equal, "Park / Neutral");
						break;
					case "Neutral":
						AddPrecondition(Udi.CurrGearPos, TriggerType.Equal, "Neutral");
						break;
					case "NeutralGear":
						AddPrecondition(Udi.EngManTransStatusGearPosition, TriggerType.Equal, "Neutral");
						break;
					case "RpmAbove1500":
						AddPrecondition(Udi.EngineSpeed, TriggerType.Minimum, "1500");
						break;
					case "RpmBelow1400":
						// A minimum and a maximum on one datapoint together form a range, here 100
						// to 1400.
						AddPrecondition(Udi.EngineSpeed, TriggerType.Minimum, "100");
						AddPrecondition(Udi.EngineSpeed, TriggerType.Maximum, "1400");
						break;
					case "DownstreamDpfTemp":
						AddPrecondition(Udi.DpfDownstreamTemp, TriggerType.Minimum, "260", "127");
						break;
					case "EGTLow":
						AddPrecondition(Udi.ExhaustGasTemp, TriggerType.Maximum, "194", "90");
						break;
					case "CrankReqSigNo":
						AddPrecondition(Udi.AecdStartReqSignalStatusStartReqSignalStatus, TriggerType.Equal, "No");
						break;
					case "BrakeSwitchOn":
						AddPrecondition(Udi.CaburBrk, TriggerType.Equal, "On");
						break;
					case "RPMbelow400":
						AddPrecondition(Udi.EngineSpeed, TriggerType.Maximum, "400");
						break;
					case "RpmAbove1300":
						AddPrecondition(Udi.EngineSpeed, TriggerType.Minimum, "1300");
						break;
					case "TransFluidTempBelow135DegC":
						AddPrecondition(Udi.TransOilTemp, TriggerType.Minimum, "63", "17");
						AddPrecondition(Udi.TransOilTemp, TriggerType.Maximum, "275", "135");
						break;
					case "KOERAtIdle":
						AddPrecondition(Udi.EngineSpeed, TriggerType.Minimum, "550");
						AddPrecondition(Udi.EngineSpeed, TriggerType.Maximum, "1000");
						break;
					case "VehicleSpdLessThan3":
						AddPrecondition(Udi.VehSpeed, TriggerType.Maximum, "3", "5");
						break;
					case "BrakeSwitchOff":
						AddPrecondition(Udi.CaburBrk, TriggerType.Equal, "Off");
						break;
					case "Park":
						AddPrecondition(Udi.CurrGearPos, TriggerType.Equal, "Park");
						break;
					case "FuelLevelAbove25Percent":
						// Raw datapoint numbers go through the int overloads; the last list entry
						// is then flagged to accept an invalid value.
						AddPrecondition(1490, TriggerType.Minimum, "25");
						this.preconditions.Last().IsInvalidValueAcceptable = true;
						break;
					case "GearPark":
						AddPrecondition(2800, TriggerType.Equal, "GEAR P");
						break;
					case "ParkingBrakeEngaged":
						AddPrecondition(Udi.ParkBrk, TriggerType.Equal, "True");
						break;
					case "CoolantTempAbove180":
						AddPrecondition(Udi.CoolantTemp, TriggerType.Minimum, "180", "82");
						break;
					case "ParkingBrakeEngaged2":
						AddPrecondition(Udi.ParkBrk, TriggerType.Equal, "Yes");
						break;
					case "DefTankTempAbove20":
						AddPrecondition(982, TriggerType.Minimum, "20", "-6");
						break;
					case "IdleShutdownEnabled":
						AddPrecondition(Udi.IdleShutdownControl, TriggerType.Equal, "Enable");
						break;
				}
			}
		}

		/// <summary>
		/// Single-value overloads use one threshold for both unit systems.
		/// </summary>
		private void AddPrecondition(Udi udi, TriggerType trigger, string val)
		{
			AddPrecondition(udi, trigger, val, val);
		}

		private void AddPrecondition(Udi udi, TriggerType trigger, string englishValue, string metricValue)
		{
			AddPrecondition((int)udi, trigger, englishValue, metricValue);
		}

		private void AddPrecondition(int udi, TriggerType trigger, string val)
		{
			AddPrecondition(udi, trigger, val, val);
		}

		private void AddPrecondition(int udi, TriggerType trigger, string englishValue, string metricValue)
		{
			// Datapoints the module doesn't know are skipped silently; otherwise descriptions and
			// value are refreshed, and the English threshold is stored when the module uses
			// English units, the metric one for any other unit type.
			IXvdsDatapoint dp = Module.GetDatapoint(udi);

			if (dp != null)
			{
				dp.UpdateDescriptions();
				dp.UpdateAttributes(DatapointAttributes.Value);

				preconditions.Add(new ConditionalValueModel(dp, trigger, Module.UnitType == UnitType.English ? englishValue : metricValue));
			}
		}
	}
}
