/*
 * Drives an injector solenoid test screen for six solenoids. ParseMessage handles message 201 in
 * one of two ways: it reads either a full panel layout (three datapoint ids and six display
 * strings) or a single status datapoint id. Either way it seeds the status and result bit fields
 * from current datapoint values and subscribes to live updates. Message 206 re-enables the
 * solenoid buttons. Module_DatapointReceived routes each later update by id, so the status bit
 * field refreshes each solenoid's status text and colour and the result bit field refreshes its
 * label; picking a solenoid sends back the status bit field with that solenoid's bit flipped.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Caterpillar.Model;
using Dorvodor.Hds.Plugin.Caterpillar.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using CommonServiceLocator;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Caterpillar.ViewModel
{
	public class InjectorListViewModel : PluginViewModelBase
	{
		#region - Fields -
		private RelayCommand<SolenoidModel> solenoidSelectedCommand;

		private bool isListEnabled;
		private Visibility headerSolenoidVisible;
		private Visibility headerStatusVisible;
		private bool solenoidPanelEnabled;
		/// <summary>
		/// Holds three datapoint ids by slot: slot 0 is the speed value, slot 1 the
		/// two-bits-per-solenoid result field and slot 2 the one-bit-per-solenoid status field. The
		/// panel layout reads one id per entry, so the list must keep exactly three entries.
		/// </summary>
		private List<uint> listDatapointCookies;
		private string testNotRunning;
		private string openText;
		private string shortText;
		private string okText;
		private string statusTextPowered;
		private string statusTextCutout;
		/// <summary>
		/// Packed results, two bits per solenoid starting at bit 0, turned into label text by
		/// SetSolenoidLabel.
		/// </summary>
		private int solenoidData;
		/// <summary>
		/// Packed status: bit i set means solenoid i+1 is shown as cut out.
		/// </summary>
		private int statusData;
		private double speed;
		private string testResultsDescription;
		private VehicleHistoryTestResult testResult;
		#endregion
	
		#region - Constructors -
		//
		// Design constructor.
		//
		public InjectorListViewModel()
		{
			HeaderSolenoidVisible = Visibility.Visible;
			HeaderStatusVisible = Visibility.Visible;
			StartTestEnabled = true;
			SolenoidPanelEnabled = true;
			// Three zero entries so that ids can be assigned by slot index.
			listDatapointCookies = new List<uint> { 0, 0, 0 };

			// Six entries with Index 0 to 5. The status, state and label loops address
			// Solenoids[0] to Solenoids[5] directly, so this count must stay six.
			Solenoids = new ObservableCollection<SolenoidModel>
			{
				new SolenoidModel
                {
					Index = 0,
					State = Resources.On,
					BackColor = Brushes.Green,
					StateEnabled = true,
					Solenoid = $"{Resources.Solenoid} {1}",
					SolenoidVisibility = Visibility.Visible,
					Label = Resources.Label,
					Status = Resources.Status
				},
				new SolenoidModel
                {
					Index = 1,
					State = Resources.On,
					BackColor = Brushes.Green,
					StateEnabled = true,
					Solenoid = $"{Resources.Solenoid} {2}",
					SolenoidVisibility = Visibility.Visible,
					Label = Resources.Label,
					Status = Resources.Status
				},
				new SolenoidModel
                {
					Index = 2,
					State = Resources.On,
					BackColor = Brushes.Green,
					StateEnabled = true,
					Solenoid = $"{Resources.Solenoid} {3}",
					SolenoidVisibility = Visibility.Visible,
					Label = Resources.Label,
					Status = Resources.Status
				},
				new SolenoidModel
                {
					Index = 3,
					State = Resources.On,
					BackColor = Brushes.Green,
					StateEnabled = true,
					Solenoid = $"{Resources.Solenoid} {4}",
					SolenoidVisibility = Visibility.Visible,
					Label = Resources.Label,
					Status = Resources.Status
				},
				new SolenoidModel
                {
					Index = 4,
					State = Resources.On,
					BackColor = Brushes.Green,
					StateEnabled = true,
					Solenoid = $"{Resources.Solenoid} {5}",
					SolenoidVisibility = Visibility.Visible,
					Label = Resources.Label,
					Status = Resources.Status
				},
				new SolenoidModel
                {
					Index = 5,
					State = Resources.On,
					BackColor = Brushes.Green,
					StateEnabled = true,
					Solenoid = $"{Resources.Solenoid} {6}",
					SolenoidVisibility = Visibility.Visible,
					Label = Resources.Label,
					Status = Resources.Status
				}
			};
		}
		#endregion

		#region - Properties -
		public ObservableCollection<SolenoidModel> Solenoids { get; private set; }
		public Visibility HeaderSolenoidVisible
		{
			get { return headerSolenoidVisible; }
			set { Set(ref headerSolenoidVisible, value); }
		}

		public Visibility HeaderStatusVisible
		{
			get { return headerStatusVisible; }
			set { Set(ref headerStatusVisible, value); }
		}

		public bool SolenoidPanelEnabled
		{
			get { return solenoidPanelEnabled; }
			set { Set(ref solenoidPanelEnabled, value); }
		}

		public RelayCommand<SolenoidModel> SolenoidSelectedCommand => solenoidSelectedCommand
			?? (solenoidSelectedCommand = new RelayCommand<SolenoidModel>(OnSolenoidSelected));
		#endregion

		#region - Methods -
		private void OnSolenoidSelected(SolenoidModel solenoid)
        {
			// Index is the bit position, so Index 2 gives 4. XOR flips only that bit: with
			// statusData 5 (solenoids 1 and 3 cut out), picking solenoid 3 sends 1, which has its
			// cut-out bit cleared.
			var driveOnValue = (int)Math.Pow(2, solenoid.Index);
			// The "d" format writes the enum's numeric value, not its name, at the head of the
			// §-separated reply.
			var reply = $"{Entities.CaterpillarCommandId.MessageDpUpdate:d}§{statusData ^ driveOnValue}§";
			Module.SendMessageResponse(0, reply);
		}

        public override void ParseMessage(string[] fields)
		{
			if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
				return;

			var fieldIndex = 0;
			var command = int.Parse(fields[fieldIndex++]);

			switch (command)
			{
				case 201: // Start Test
					// After the command the layout is a count (skipped), the unit datapoint id, a
					// list-enabled flag as a number (nonzero is true), and then the fields of the
					// chosen display mode.
					fieldIndex++; // Count from decision point text is always 3.
					var unitId = uint.Parse(fields[fieldIndex++]);

					Datapoint = Module.CreateDatapoint(unitId);
					Datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
					Datapoint.UpdateDescriptions();

					DatapointsSubscribed.Add(Datapoint);

					isListEnabled = Convert.ToBoolean(short.Parse(fields[fieldIndex++]));

					SetSolenoidHeaderVisibility(isListEnabled);
					SetSolenoidsVisibility(isListEnabled);

					if (isListEnabled)
					{
						HandleInjectorSolenoidPanelDisplay(ref fieldIndex, fields);
					}
					else
					{
						// The panel path advances fieldIndex by reference; this path returns the
						// new index instead.
						fieldIndex = HandleInjectorDisplay(fieldIndex, fields);
					}

					// Status text must be set before state, because SetSolenoidState picks red/off
					// by comparing each status with the cut-out text.
					SetSolenoidStatus();
					SetSolenoidState();

					// The panel stays disabled until OnStart enables it.
					SolenoidPanelEnabled = false;

					// Removing the handler before adding it keeps only one handler attached if 201
					// arrives more than once.
					Module.DatapointReceived -= Module_DatapointReceived;
					Module.DatapointReceived += Module_DatapointReceived;
					Module.SubscribeDatapoints(DatapointsSubscribed);
					break;
				case 206: // Test Complete
					TestAcceptingInput = true;
					SetSolenoidsEnabled(true);
					QuitTestEnabled = true;
					// Each completion appends one line to the description that Cleanup stores.
					testResultsDescription += Base.Properties.Resources.TestCompleted + Environment.NewLine;
                    break;
				default:
					break;
			}
		}

		private void SetSolenoidHeaderVisibility(bool state)
		{
			HeaderSolenoidVisible = state ? Visibility.Visible : Visibility.Hidden;
		}

		private void SetSolenoidsVisibility(bool state)
		{
			foreach (var solenoid in Solenoids)
			{
				if (state)
				{
					solenoid.SolenoidVisibility = Visibility.Visible;
				}
				else
				{
					solenoid.SolenoidVisibility = Visibility.Hidden;
				}
			}
		}

		private void HandleInjectorSolenoidPanelDisplay(ref int index, string[] fields)
		{
			// Reads one id per slot, three in all, in the order speed, result, status; each id
			// becomes a subscribed datapoint.
			for (var i = 0; i < listDatapointCookies.Count; i++)
			{
				var datapointCookie = (uint)Convert.ToInt32(fields[index++]);
				var dp = Module.CreateDatapoint(datapointCookie);
				dp.UpdateDescriptions();
				dp.UpdateAttributes(DatapointAttributes.Value);

				listDatapointCookies[i] = datapointCookie;

				DatapointsSubscribed.Add(dp);
			}

			// Six display strings follow the ids in a fixed order. The first four are indexed by
			// the two-bit result code and the last two are chosen by the status bit.
			testNotRunning = fields[index++];
			openText = fields[index++];
			shortText = fields[index++];
			okText = fields[index++];
			statusTextPowered = fields[index++];
			statusTextCutout = fields[index++];

			// Two more fields are skipped, so the index ends past this block.
			index++;
			index++;

			var solenoidResultDatapoint = Module.CreateDatapoint(listDatapointCookies[1]);
			solenoidResultDatapoint.UpdateAttributes(DatapointAttributes.Value);
			solenoidResultDatapoint.UpdateDescriptions();

			// If reading or parsing the value throws, solenoidData becomes 0, which labels every
			// solenoid as not running.
			try
			{
				solenoidData = int.Parse(solenoidResultDatapoint.Value);
			}
			catch (Exception)
			{
				solenoidData = 0;
			}

			var statusResultDatapoint = Module.CreateDatapoint(listDatapointCookies[2]);
			statusResultDatapoint.UpdateAttributes(DatapointAttributes.Value);
			statusResultDatapoint.UpdateDescriptions();

			// The same fallback applies here: a status of 0 shows every solenoid as powered.
			try
			{
				statusData = int.Parse(statusResultDatapoint.Value);
			}
			catch (Exception)
			{
				statusData = 0;
			}

			SetSolenoidStatus();
			SetSolenoidLabel();
		}

		private void SetSolenoidState()
        {
			// Depends on SetSolenoidStatus having run first. A solenoid whose status equals the
			// cut-out text turns red and Off; any other turns green and On.
			for (var i = 0; i < 6; i++)
            {
				var cut = string.Equals(Solenoids[i].Status, statusTextCutout);

				Solenoids[i].BackColor = cut ? Brushes.Red : Brushes.Green;
				Solenoids[i].State = cut ? Resources.Off : Resources.On;
            }
        }

		private void SetSolenoidsEnabled(bool state)
		{
			foreach (var solenoid in Solenoids)
				solenoid.StateEnabled = state;
		}

		private void SetSolenoidStatus()
		{
			for (var i = 0; i < 6; i++)
			{
				// Example: statusData 5 (binary 101) marks solenoids 1 and 3 as cut out and the
				// other four as powered.
				var mask = (statusData >> i) & 1;
				var status = mask == 1 ? statusTextCutout : statusTextPowered;
				Solenoids[i].Status = status;
			}
		}

		private void SetSolenoidLabel()
		{
			// Steps of 2 give each solenoid its own two-bit slot, from bits 0-1 for solenoid 1 up
			// to bits 10-11 for solenoid 6.
			var shifts = new int[] { 0, 2, 4, 6, 8, 10 };

			for (var i = 0; i < shifts.Length; i++)
			{
				// Masking with 3 keeps the result in 0..3, so it is always a valid index into the
				// four texts. Example: solenoidData 27 (binary 011011) gives ok for solenoid 1,
				// short for 2, open for 3 and not running for 4 to 6.
				var result = (solenoidData >> shifts[i]) & 3;

				var label = new[] { testNotRunning, openText, shortText, okText }[result];

				Solenoids[i].Label = label;
			}
		}

		private int HandleInjectorDisplay(int index, string[] fields)
		{
			// Only the status slot is filled on this path; slots 0 and 1 keep their earlier ids.
			listDatapointCookies[2] = uint.Parse(fields[index++]);

			var dp = Module.CreateDatapoint(listDatapointCookies[2]);
			dp.UpdateAttributes(DatapointAttributes.Value);
			dp.UpdateDescriptions();

			// The trimmed value is parsed directly, so a non-integer value throws out of
			// ParseMessage.
			statusData = int.Parse(dp.Value.Trim());

			return index;
		}

		protected override void OnStart()
		{
			// Datapoint must already be set by a 201 message, because the result is named from its
			// long description. The result is created once and reused on later starts.
			StartTestEnabled = false;
			SolenoidPanelEnabled = true;

			if (testResult == null)
				testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);

			base.OnStart();
		}

		public override void Cleanup()
		{
			// Nothing is stored unless the test was started at least once.
			if (testResult != null)
			{
				testResult.ResultDescription = testResultsDescription;
				var storage = ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
				storage.AddTestResult(testResult);
			}

			if (Module != null)
				Module.DatapointReceived -= Module_DatapointReceived;

			base.Cleanup();
		}

		private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
		{
			// Each update is read as its English value parsed to a double and routed by id to its
			// slot; the speed value is only kept.
			e.Datapoint.UpdateAttributes(DatapointAttributes.EnglishValue);
			var data = double.Parse(e.Datapoint.EnglishValue);

			if (e.Datapoint.Id == listDatapointCookies[1])
			{
				HandleSolenoidDatapointUpdate(data);
			}
			else if (e.Datapoint.Id == listDatapointCookies[2])
			{
				HandleStatusDatapointUpdate(data);
			}
			else if (e.Datapoint.Id == listDatapointCookies[0])
			{
				speed = data;
			}
		}

		private void HandleSolenoidDatapointUpdate(double data)
		{
			// The double is truncated to an int before its bits are read as two-bit result codes.
			solenoidData = (int)data;
			SetSolenoidLabel();
		}

		private void HandleStatusDatapointUpdate(double data)
		{
			// Status is rebuilt first, so the state colours compare against the new text.
			statusData = (int)data;
			SetSolenoidStatus();
			SetSolenoidState();
		}
		#endregion
	}
}
