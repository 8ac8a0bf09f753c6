/*
 * Shows a list of parameters sent by the module and lets the user pick one to act on. Message 201
 * sets the title, whether rows can be picked, the confirmation question and the empty-list text.
 * Each 206 message may add one parameter row, and 110 removes rows by id. Picking a row asks for
 * confirmation through an MVVM Light dialog message and, on OK, sends command 109 with the row
 * index; quitting stores the accumulated result in vehicle history.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Caterpillar.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using CommonServiceLocator;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Caterpillar.ViewModel
{
	internal class ListViewModel : PluginViewModelBase
	{
		#region - Fields -
		private int selectedIndex;
		private bool focusable;
		private string areYouSure;
		private string emptyText;
		private IList<IXvdsDatapoint> receivedDatapoints;
		/// <summary>
		/// Stays true until the first 206 message, which clears any earlier rows before adding.
		/// </summary>
		private bool firstTime;
		private string title;
		private bool showParameters = false;
		private string testResultsDescription;
		private VehicleHistoryTestResult testResult;
		#endregion

		#region - Constructors -
		public ListViewModel()
		{
			firstTime = true;
			QuitText = Base.Properties.Resources.Cancel;
			StartText = Base.Properties.Resources.Update;

			StartTestVisible = false;

			receivedDatapoints = new List<IXvdsDatapoint>();

			Parameters = new ObservableCollection<UnprogrammableParameterModel>();

			if (IsInDesignModeStatic)
			{
				Parameters = new ObservableCollection<UnprogrammableParameterModel>
				{
					new UnprogrammableParameterModel("EntryOne", "100", "0", true),
					new UnprogrammableParameterModel("EntryTwo", "200", "0", true),
					new UnprogrammableParameterModel("CenteredLine", string.Empty, "0", false)
				};
			}
		}
		#endregion

		#region - Properties -
		public string EmptyText
		{
			get { return emptyText; }
			set { Set(ref emptyText, value); }
		}

		public bool ShowParameters
		{
			get { return showParameters; }
			set { Set(ref showParameters, value); }
		}

		public string Title
		{
			get { return title; }
			set { Set(ref title, value); }
		}

		public ObservableCollection<UnprogrammableParameterModel> Parameters { get; set; }

		public bool Focusable
		{
			get { return focusable; }
			set { Set(ref focusable, value); }
		}

		public int SelectedIndex
		{
			get { return selectedIndex; }
			set
			{
				// Set returns true only when the value changes. A value of -1 (no selection) is
				// skipped, and no question is asked without confirmation text or when rows are not
				// focusable.
				if (Set(ref selectedIndex, value) && value >= 0 && !string.IsNullOrEmpty(areYouSure) && Focusable)
				{
					var result = MessageBoxResult.None;
					// The callback writes result. If it has not run by the time Send returns,
					// result stays None and nothing is sent.
					Messenger.Default.Send(new DialogMessage(areYouSure, p => { result = p; })
					{
						Button = MessageBoxButton.OKCancel,
						Caption = string.Empty,
						Icon = MessageBoxImage.Question
					});

					if (result == MessageBoxResult.OK)
					{
						// Example: picking row 3 sends "109§3§".
						var reply = $"{(short) 109}§{value}§";
						Module.SendMessageResponse(0, reply);
					}
				}
			}
		}
		#endregion
		#region - Methods -
		public override void ParseMessage(string[] fields)
		{
			var fieldIndex = 0;
			if (fields.Length == 0 || string.IsNullOrEmpty(fields[0]))
				return;

			var command = int.Parse(fields[fieldIndex++]);
			switch (command)
			{
				case 201: // Start test
					HandleStartTestCommand(ref fieldIndex, fields);
					break;
				case 206: // Success
					HandleUpdateSuccessCommand(ref fieldIndex, fields);
					break;
				case 110: // Remove List Item
					// Three fields are skipped before the id of the parameter to remove.
					fieldIndex++;
					fieldIndex++;
					fieldIndex++;

					var param = fields[fieldIndex++];
					RemoveFromParameterList(param);
					break;
			}
		}

		private void HandleStartTestCommand(ref int index, string[] fields)
		{
			index++; // Count from decision point text is always 0.

			Datapoint = Module.CreateDatapoint(uint.Parse(fields[index++]));
			Datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
			Datapoint.UpdateDescriptions();

			Title = Datapoint.LongDescription;
			// A value of 1 enables row picking; any other number disables it.
			Focusable = int.Parse(fields[index++]) == 1;

			areYouSure = fields[index++];
			EmptyText = fields[index++];

			ShowParameters = false;

			// Created only on the first 201 message, named from the datapoint's long description.
			if (testResult == null)
				testResult = new VehicleHistoryTestResult(Datapoint.LongDescription, null);
		}

		private void HandleUpdateSuccessCommand(ref int index, string[] fields)
		{
			index++; // The update count is always 1.
			index++;

			if (firstTime)
			{
				Parameters.Clear();
				firstTime = false;
			}

			// Only a count of exactly 1 adds a row. Otherwise no row is added, but the completion
			// line is still appended.
			if (int.TryParse(fields[index++], out var count) && count == 1)
			{
				ShowParameters = true;

				var datapointCookie = Convert.ToUInt32(fields[index++]);
				var dp = Module.CreateDatapoint(datapointCookie);
				// An id of 0, or one at or above 0x0F000000, takes the other branch, where the
				// next field supplies the row text and the value is left empty. The id stored in
				// either branch is what a 110 message matches against.
				if (dp.Id != 0 && dp.Id < 0x0F000000)
				{
					dp.UpdateAttributes(DatapointAttributes.ValueWithUnits);
					dp.UpdateDescriptions();
					Parameters.Add(new UnprogrammableParameterModel(dp.LongDescription, dp.ValueWithUnit, dp.Id.ToString(), false));
				}
				else
				{
					Parameters.Add(new UnprogrammableParameterModel(fields[index++], string.Empty, datapointCookie.ToString(), true));
				}
			}

			testResultsDescription += Base.Properties.Resources.TestCompleted + " " + Environment.NewLine;
		}

		private void RemoveFromParameterList(string param)
		{
			// Walking backwards lets RemoveAt run without skipping the next row, so every row with
			// a matching id is removed.
			for (var i = Parameters.Count - 1; i >= 0; i--)
			{
				if (Parameters[i].Vdsid == param)
					Parameters.RemoveAt(i);
			}
		}
		#endregion  

		protected override void OnQuit()
		{
			// Nothing is stored unless a 201 message created the result.
			if(testResult != null)
            {
				testResult.ResultDescription = testResultsDescription;
				var storage = ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
				storage.AddTestResult(testResult);
			}

			base.OnQuit();
			
		}
	}
}
