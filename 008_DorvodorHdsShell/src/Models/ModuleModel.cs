using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dorvodor.Xvds;
using Dorvodor.IQ.Snapshot;
using System.Linq;
using System.Web;
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Models;

namespace Dorvodor.Hds.Shell.Models
{
	/// <summary>
	/// This class wraps an XVDS module (vehicle module). There is another layer of abstraction because
	/// we don't want to be tied directly to XVDS concepts, in order to be able to provide the same functionality
	/// while using other data sources (for example, snapshots).
	/// </summary>
	public class ModuleModel : ObservableObject
	{
		#region Declarations

		/// <summary>
		/// Plain backing fields; none of the setters below raise PropertyChanged, so bindings do
		/// not see changes made from code.
		/// </summary>
		private bool initialized;
		private bool selected;
		private ObservableCollection<FaultModel> faults;
		private ObservableCollection<CategoryModel> categories;
		private ObservableCollection<string> vehicleInfo;

		/// <summary>
		/// This is the XVDS module this model object is wrapping.
		/// Will be null if this is a snapshot model.
		/// </summary>
		private IXvdsModule module;

		/// <summary>
		/// This is the snapshot module this model object is wrapping.
		/// Will be null if this is an XVDS model.
		/// </summary>
		private SnapshotModule snapshotModule;

		/// <summary>
		/// Gets or sets the OemGroup (oem module group) model.
		/// Is always null until called by managed code to be non-null.
		/// </summary>
		private OemGroupModel oemGroup;

		private bool requiresProgramming;
		private string description;

		/// <summary>
		/// Gets or sets the level of access this module has
		/// </summary>
		private AccessLevel accessLevel;

		/// <summary>
		/// the children of this module.
		/// </summary>
		private readonly ObservableCollection<ModuleModel> children = new ObservableCollection<ModuleModel>();

		#endregion

		/// <summary>
		/// Wraps a live module; selected tells whether it starts chosen (e.g. for a report).
		/// </summary>
		public ModuleModel(IXvdsModule module, bool selected)
		{
			this.module = module;
			this.selected = selected;
			this.initialized = module.Initialized;
			this.description = module.Name;
		}

		/// <summary>
		/// Wraps a recorded module of a snapshot.
		/// </summary>
		public ModuleModel(SnapshotModule snapshotModule)
		{
			this.snapshotModule = snapshotModule;
			this.description = snapshotModule.Name;
		}

		/// <summary>
		/// Gets the XVDS module that this ModuleModel is wrapping (will be null if this is a snapshot module).
		/// </summary>
		public IXvdsModule Module
		{
			get { return this.module; }
			private set { this.module = value; }
		}

		/// <summary>
		/// Gets the SnapshotModule that this ModuleModel is wrapping (will be null if this is an XVDS module).
		/// </summary>
		public SnapshotModule SnapshotModule
		{
			get { return this.snapshotModule; }
			private set { this.snapshotModule = value; }
		}


		/// <summary>
		/// Gets or sets the OEM group model.
		/// </summary>
		public OemGroupModel OemGroupModel
		{
			get { return this.oemGroup; }
			set { this.oemGroup = value; }
		}


		/// <summary>
		/// Gets or sets whether or not calibration reprogramming is required.
		/// </summary>
		public bool ProgrammingRequired
		{
			get { return this.requiresProgramming; }
			set { this.requiresProgramming = value; }
		}

		/// <summary>
		/// Gets or sets the active faults this module has.
		/// </summary>
		public ObservableCollection<FaultModel> FaultModels
		{
			get { return this.faults; }
			set { this.faults = value; }
		}


		/// <summary>
		/// Gets and sets the list of categories this module has.
		/// </summary>
		public ObservableCollection<CategoryModel> Categories
		{
			get { return this.categories; }
			set { this.categories = value; }
		}


		/// <summary>
		/// Gets the unique identification for this module--the descriptor's unique id.
		/// </summary>
		public string UniqueId
		{
			get
			{
				// Prefers the XVDS module's descriptor, falls back to the snapshot's, and returns
				// null when neither is set.
				return this.module != null
					? this.module.ModuleDescriptor.UniqueId
					: this.snapshotModule != null
					? new ModuleDescriptor(this.snapshotModule.EcuId, this.snapshotModule.ModuleId).UniqueId
					: null;
			}
		}

		/// <summary>
		/// Gets the description for this module.
		/// </summary>
		public string Description
		{
			get { return this.description; }
			set { this.description = value; }
		}


		/// <summary>
		/// Gets the name of the module.
		/// </summary>
		public string Name
		{
			get { return this.name ?? (this.module != null ? this.module.Name : this.snapshotModule?.Name); }
			set { this.name = value; }
		}


		/// <summary>
		/// Gets or sets whether the module has been initialized (i.e. it is tied to a physical
		/// module in the physical vehicle).
		/// </summary>
		public bool Initialized
		{
			get { return this.initialized; }
			set { this.initialized = value; }
		}


		/// <summary>
		/// Gets or sets whether this module is selected.
		/// </summary>
		public bool Selected
		{
			get { return this.selected; }
			set { this.selected = value; }
		}

		/// <summary>
		/// Gets or sets the accessLevel
		/// </summary>
		public AccessLevel AccessLevel
		{
			get { return this.accessLevel; }
			set { this.accessLevel = value; }
		}

		/// <summary>
		/// Gets the number of active faults this module has.
		/// </summary>
		public int ActiveFaultCount
		{
			get
			{
				// Snapshot-only modules always report zero. When IncludeChildFaultsInCounts is on,
				// child counts are summed recursively, e.g. 2 own faults plus children with 1 and
				// 3 gives 6; the recursion assumes the child tree has no cycles.
				return this.module != null
					? this.module.Faults.Count + (IncludeChildFaultsInCounts
						? ChildrenModules.Sum(m => m.ActiveFaultCount)
						: 0)
					: 0;
			}
		}


		/// <summary>
		/// Gets the number of inactive faults this module has.
		/// </summary>
		public int InactiveFaultCount
		{
			get
			{
				// Same rules as ActiveFaultCount, applied to inactive faults.
				return this.module != null
					? this.module.InactiveFaults.Count + (IncludeChildFaultsInCounts
						? ChildrenModules.Sum(m => m.InactiveFaultCount)
						: 0)
					: 0;
			}
		}


		/// <summary>
		/// Gets or sets whether to include child module's faults in the active and inactive counts
		/// (default is false because they are normally not including.). This property is used, for example, when
		/// the module is the completely integrated 'virtual' Engine or Transmission module and those
		/// counts (i.e. the UI tab header) need to reflect said counts of the children.
		/// </summary>
		public bool IncludeChildFaultsInCounts { get; set; }


		/// <summary>
		/// Gets the vehicle info for this module if this is the VehicleInfo module.
		/// </summary>
		public ObservableCollection<string> VehicleInfo
		{
			// Only this class can replace the vehicle info collection.
			get { return this.vehicleInfo; }
			private set { this.vehicleInfo = value; }
		}

		/// <summary>
		/// Gets the list of children for this module.
		/// WARNING: this method should only be called once all children have finished loading. Because children
		/// modules are loaded on a background thread, we must ensure that the UI is sync'd.
		/// </summary>
		public ObservableCollection<ModuleModel> ChildrenModules => this.children;

		/// <summary>
		/// A placeholder row of a list (e.g. a playback module the recording does not hold).
		/// </summary>
		public ModuleModel()
		{
		}

		/// <summary>
		/// Fault counts of a playback module at the playback time.
		/// </summary>
		public int NumberOfCurrentFaults { get; set; }

		public int NumberOfInactiveFaults { get; set; }

		public int NumberOfLoggedFaults { get; set; }

		/// <summary>
		/// Key of the module's translated title.
		/// </summary>
		public string TranslationString { get; set; }

		/// <summary>
		/// Source address of the module on the vehicle network.
		/// </summary>
		public int Address { get; set; }

		/// <summary>
		/// Whether the module's data is still being read.
		/// </summary>
		public bool IsLoading { get; set; }

		/// <summary>
		/// The module's recorded datapoints, grouped for graphing in playback.
		/// </summary>
		public List<DatapointsAvailableModel> DatapointsAvailableModels { get; } = new List<DatapointsAvailableModel>();

		public string ShortName
		{
			get { return this.shortName ?? this.module?.ShortName ?? this.snapshotModule?.ShortName; }
			set { this.shortName = value; }
		}

		private string name;
		private string shortName;
		private bool isExpanded;

		/// <summary>
		/// A module of the faults screen, by name, with the vehicle's other fault codes.
		/// </summary>
		public ModuleModel(string name, string shortName, IEnumerable<IXvdsFaultCode> faults)
		{
			this.name = name;
			this.shortName = shortName;
			this.description = name;
			Faults = faults.ToList();
		}

		/// <summary>
		/// The fault codes the module model was created with.
		/// </summary>
		public IList<IXvdsFaultCode> Faults { get; }

		/// <summary>
		/// The module's faults, one group per fault code table (or per description for base faults).
		/// </summary>
		public ObservableCollection<OemGroupModel> Groups { get; set; } = new ObservableCollection<OemGroupModel>();

		public bool IsExpanded
		{
			get { return this.isExpanded; }
			set { Set(ref this.isExpanded, value); }
		}

		/// <summary>
		/// The module's calibration tests.
		/// </summary>
		public ObservableCollection<TestModel> Tests { get; } = new ObservableCollection<TestModel>();
	}
}
