using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Shell.Properties;
using Dorvodor.IQ.Platform;
using Dorvodor.IQ.Snapshot;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Models
{
	/// <summary>
	/// This class is the ViewModel that represents categories of datapoins i.e. groups of datapoints
	/// </summary>
	public partial class CategoryModel : ObservableObject
	{
		#region Static Variables

		private static readonly List<string> NON_CAL_CATEGORIES =
			new List<string> { "Fuel Pressure", "Timing)", "Turbo Control" };

		#endregion

		#region Declarations
		/// <summary>
		/// Handed to every DatapointModel this category creates, from either source.
		/// </summary>
		private readonly Action<DatapointModel, bool> datapointRecordSelectHandler;
		private bool datapointWritesEnabled;
		private RelayCommand<object> toggleGraphSelectionCommand;
		private bool containsRecordableDatapoints;
		private ObservableCollection<DatapointModel> datapoints;
		private List<TestModel> tests;
		private List<DatapointModel> datapointsCurrentlyLoading;
		private string categoryName;

		/// <summary>
		/// This is the wrapped XVDS category, and will be null if the ECMViewModel is wrapping a snapshot category.
		/// </summary>
		private readonly IXvdsCategory xvdsCategory;

		/// <summary>
		/// This is the wrapped snapshot category, and will be null if the ECMViewModel is wrapping an XVDS
		/// category.
		/// </summary>
		private readonly SnapshotCategory snapshotCategory;
		#endregion

		#region Constructors

		public CategoryModel(IXvdsCategory category) : this(category, null)
		{
		}

		/// <summary>
		/// A live category; its rows hand record-selection changes to the handler.
		/// </summary>
		public CategoryModel(IXvdsCategory category, Action<DatapointModel, bool> datapointRecordSelectHandler)
		{
			this.xvdsCategory = category;
			this.categoryName = category.Name;
			this.datapointRecordSelectHandler = datapointRecordSelectHandler;
		}

		/// <summary>
		/// A recorded category of a snapshot.
		/// </summary>
		public CategoryModel(SnapshotCategory category, Action<DatapointModel, bool> datapointRecordSelectHandler)
		{
			this.snapshotCategory = category;
			this.categoryName = category.Description;
			this.datapointRecordSelectHandler = datapointRecordSelectHandler;
		}

		/// <summary>
		/// A category of the user's own, whose rows the caller sets.
		/// </summary>
		public CategoryModel(string categoryName)
		{
			this.categoryName = categoryName;
			this.datapoints = new ObservableCollection<DatapointModel>();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Sets and returns the collection of datapoint models in the category.
		/// </summary>
		public ObservableCollection<DatapointModel> Datapoints
		{
			get
			{
				// Built once, on first read, from whichever category is wrapped; the snapshot
				// category is used when it is set. Later changes to the source are not picked up
				// unless the setter replaces the collection.
				if (this.datapoints == null)
				{
					this.datapoints = new ObservableCollection<DatapointModel>(
						this.snapshotCategory != null ?
						this.snapshotCategory.Datapoints.Select(d => new DatapointModel(d, this.datapointRecordSelectHandler)) :
						this.xvdsCategory.Datapoints.Select(d => new DatapointModel(d, this.datapointRecordSelectHandler)));
				}
				return this.datapoints;
			}
			set { this.datapoints = value; }
		}

		/// <summary>
		/// Sets and returns the collection of related test with calibrations model in the category.
		/// </summary>
		public List<TestModel> Calibrations
		{
			get
			{
				// Snapshot-backed categories have no XVDS calibrations, so callers get null here
				// rather than an empty list.
				if ((this.xvdsCategory == null) || (this.xvdsCategory.Calibrations == null))
				{
					return null;
				}

				// Rebuilt on every read, so each call yields new TestModel and CategoryModel
				// objects and overwrites whatever the setter stored.
				this.tests = this.xvdsCategory.Calibrations
					.Select(category =>
					{
						var testModel = new TestModel();
						testModel.Name = category.Name;
						testModel.TestCategory = new CategoryModel(category);
						return testModel;
					}).ToList();

				return this.tests;
			}
			set { this.tests = value; }
		}

		/// <summary>
		/// Gets the baseline data for the category. This is used when the category is tied to an XVDS snapshot.
		/// </summary>
		public List<DatapointModel> DatapointsLoading
		{
			get
			{
				// Reads snapshotCategory with no null check, so this only works for categories
				// that wrap a snapshot.
				if (this.datapointsCurrentlyLoading == null)
				{
					this.datapointsCurrentlyLoading = this.snapshotCategory.Datapoints
						.Select(datapoint =>
						{
							return new DatapointModel(datapoint, this.datapointRecordSelectHandler);
						})
						.ToList();
				}
				return this.datapointsCurrentlyLoading;
			}
			// Unlike the other setters here, this one raises a change notification.
			private set
			{
				this.datapointsCurrentlyLoading = value;
				RaisePropertyChanged("DatapointsLoading");
			}
		}


		/// <summary>
		/// Gets or sets the category name
		/// </summary>
		public string CategoryName
		{
			get { return this.categoryName; }
			set { this.categoryName = value; }
		}


		/// <summary>
		/// Gets the category this view model is wrapping.
		/// </summary>
		public IXvdsCategory Category => this.xvdsCategory;


		/// <summary>
		/// Gets the SnapshotCategory that this category view model is wrapping (will be null
		/// if this is an XVDS category).
		/// </summary>
		public SnapshotCategory SnapshotCategory => this.snapshotCategory;


		/// <summary>
		/// Gets and returns the command used for bound button clicks.
		/// </summary>
		public RelayCommand<object> ToggleGraphSelectionCommand
		{
			get
			{
				// The command is created on first use and the same instance is returned
				// afterwards.
				return this.toggleGraphSelectionCommand != null
					? this.toggleGraphSelectionCommand
					: this.toggleGraphSelectionCommand = new RelayCommand<object>(_ => ToggleGraphSelection());
			}
		}


		/// <summary>
		/// Gets or sets whether the category contains any recordable datapoints
		/// </summary>
		public bool ContainsRecordableDatapoints
		{
			get { return this.containsRecordableDatapoints; }
			set { this.containsRecordableDatapoints = value; }
		}


		/// <summary>
		/// Gets or sets whether the category is selected for graphing.
		/// </summary>
		public bool IsCategorySelectedForGraphing
		{
			// Backed by the field named datapointWritesEnabled; no other member here reads that
			// field.
			get { return this.datapointWritesEnabled; }
			set { this.datapointWritesEnabled = value; }
		}

		/// <summary>
		/// Gets or sets whether the category is offered (false when filtered out).
		/// </summary>
		public bool IsVisible { get; set; } = true;
		#endregion

		/// <summary>
		/// Gets the tests of a category of the user's own.
		/// </summary>
		public List<TestModel> Tests => this.tests ?? (this.tests = new List<TestModel>());

		/// <summary>
		/// Selects or clears every datapoint of the category for graphing.
		/// </summary>
		private void ToggleGraphSelection()
		{
			IsCategorySelectedForGraphing = !IsCategorySelectedForGraphing;
			foreach (var datapoint in Datapoints)
			{
				datapoint.IsSelectedForGraph = IsCategorySelectedForGraphing;
			}
			RaisePropertyChanged(nameof(IsCategorySelectedForGraphing));
		}

		/// <summary>
		/// Subscribes or unsubscribes this category's datapoints through the datapoint service, module by module.
		/// </summary>
		public void Subscribe(Dorvodor.Hds.Common.Services.IDatapointService datapointService, bool subscribe)
		{
			foreach (var group in Datapoints.Where(d => d.Datapoint != null).GroupBy(d => d.Datapoint.Module))
			{
				if (subscribe)
					datapointService.SubscribeDatapoints(group.Key, group.Select(d => d.Datapoint));
				else
					datapointService.UnsubscribeDatapoints(group.Key, group.Select(d => d.Datapoint));
			}
		}
	}
}
