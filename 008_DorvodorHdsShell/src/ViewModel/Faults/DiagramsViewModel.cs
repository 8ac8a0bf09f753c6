/*
 * Fills a fault's diagrams page with four lists: locators, connectors and subcircuit diagrams for
 * the component, and wiring diagrams for the fault's system. GetDescription starts one
 * BackgroundWorker per list through Load, which fetches the content on a worker thread, turns it
 * into image entries and refills the list, raising that list's loading and none-available flags.
 * Static fields record the last system load so a repeat call can keep the system list. ShowImage
 * fetches a diagram's picture on demand, and GetDiagramPages builds a diagram window's pages from
 * the list that holds the chosen diagram.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Renrizo.Sdk.DataServices.RepairConnect.Helpers;
using GalaSoft.MvvmLight.CommandWpf;
using Renrizo.Sdk.DataServices;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;

namespace Dorvodor.Hds.Shell.ViewModel.Faults
{
    public partial class DiagramsViewModel : FaultBaseViewModel
    {
        /// <summary>
        /// Its ConnectionType is compared with the one recorded at the last system load.
        /// </summary>
        private readonly IConnectionService connectionService;
        private FaultModel fault;
        private BackgroundWorker locatorWorker;
        private BackgroundWorker connectorWorker;
        private BackgroundWorker subcircuitWorker;
        private BackgroundWorker systemWorker;
        /// <summary>
        /// Built from the fault's DTC term and the component name, and compared with lastFaultKey.
        /// </summary>
        private string faultKey;
        private bool loadingLocators;
        private bool loadingConnectors;
        private bool loadingSubcircuitDiagrams;
        private bool loadingSystemDiagrams;
        /// <summary>
        /// Static, so shared by every instance. The skip test also needs this instance's system
        /// list to be non-empty, so a newly created instance always loads.
        /// </summary>
        private static string lastFaultKey;
        private static ConnectionType lastConnectionType;
        private static SystemTypes? lastSystemType;
        /// <summary>
        /// Cleared when a system load starts and set by its completion, so a skip only happens
        /// after a load has finished.
        /// </summary>
        private static bool lastDiagramsLoaded;
        private ObservableCollection<DiagramModel> locatorModels;
        private ObservableCollection<DiagramModel> connectorModels;
        private ObservableCollection<DiagramModel> subcircuitDiagramModels;
        private ObservableCollection<DiagramModel> systemDiagramModels;
        private bool noLocatorsAvailable;
        private bool noConnectorsAvailable;
        private bool noSubcircuitDiagramsAvailable;
        private bool noSystemDiagramsAvailable;

        public DiagramsViewModel()
        {
            connectionService = ServiceLocator.GetService<IConnectionService>();
            // Created once. Load clears and refills them in place, so bindings stay attached to
            // the same collections.
            LocatorModels = new ObservableCollection<DiagramModel>();
            ConnectorModels = new ObservableCollection<DiagramModel>();
            SubcircuitDiagramModels = new ObservableCollection<DiagramModel>();
            SystemDiagramModels = new ObservableCollection<DiagramModel>();
            // Lets the view request a diagram's picture; the parameter is passed straight to
            // ShowImage.
            ShowImageCommand = new RelayCommand<object>(ShowImage);
        }

        /// <summary>
        /// Starts loading the component's locator, connector and subcircuit diagrams and the fault system's wiring
        /// diagrams, each list on its own worker; the page itself has no text of its own.
        /// </summary>
        public override string GetDescription(Renrizo.RepairConnect.Sdk.ServiceProxy.Models.Component component)
        {
            fault = FaultService.SelectedFaultModel;
            // Null parts join as empty text: fault term "X1" with component "Pump" gives
            // "X1|Pump", and no fault with no component gives "|".
            faultKey = RepairConnectService.RepairConnectFault?.DtcTerm + "|" + component?.Name;
            var system = FaultService.SelectedFaultRepairConnectSystem;
            // With no component, the three component lists and their flags keep whatever the
            // previous call left in them.
            if (component != null)
            {
                locatorWorker = Load(DiagramType.Locator, component.Name, () => RepairConnectService.GetLocator(component.Name), LocatorModels, v => LoadingLocators = v, v => NoLocatorsAvailable = v);
                connectorWorker = Load(DiagramType.Connector, component.Name, () => RepairConnectService.GetConnector(component.Name), ConnectorModels, v => LoadingConnectors = v, v => NoConnectorsAvailable = v);
                subcircuitWorker = Load(DiagramType.Subcircuit, component.Name, () => RepairConnectService.GetSubcircuitWiringDiagrams(component.Name), SubcircuitDiagramModels, v => LoadingSubcircuitDiagrams = v, v => NoSubcircuitDiagramsAvailable = v);
            }
            // The system diagrams follow the vehicle and the fault's system only, so they are kept while those stay the same.
            if (system.HasValue && !(lastDiagramsLoaded && system == lastSystemType && faultKey == lastFaultKey && connectionService.ConnectionType == lastConnectionType && SystemDiagramModels.Count > 0))
            {
                // Reached when a system exists and the last load is not reusable. For example, the
                // same system, key and connection type, a finished last load and three diagrams in
                // the list skip the reload. A change to any of these, an unfinished load or an
                // empty list reloads. Because the flag is cleared first, a second call made before
                // this load completes starts another load.
                lastDiagramsLoaded = false;
                systemWorker = Load(DiagramType.System, system.Value.ToString(), () => RepairConnectService.GetSystemWiringDiagrams(system.Value), SystemDiagramModels, v => LoadingSystemDiagrams = v, v =>
                {
                    NoSystemDiagramsAvailable = v;
                    lastDiagramsLoaded = true;
                });
                // The key values are recorded when the load starts, not when it completes.
                lastSystemType = system;
                lastFaultKey = faultKey;
                lastConnectionType = connectionService.ConnectionType;
            }
            else if (!system.HasValue)
                NoSystemDiagramsAvailable = true;
            // The page has no text of its own. When there is no system, only the none-available
            // flag is raised and the old system list is left as it was.
            return null;
        }

        /// <summary>
        /// Empty rather than null, unlike GetDescription.
        /// </summary>
        public override string GetCustomDescription() => string.Empty;

        /// <summary>
        /// Runs one list's fetch in the background and returns the worker. The loading callback is
        /// true from start to completion, and noneAvailable reports whether the list ended empty.
        /// </summary>
        private BackgroundWorker Load(DiagramType type, string name, Func<string> content, ObservableCollection<DiagramModel> models, Action<bool> loading, Action<bool> noneAvailable)
        {
            var worker = new BackgroundWorker();
            // Runs on a worker thread. A null fetch result is parsed as empty text, which yields
            // no entries.
            worker.DoWork += (s, e) => e.Result = HtmlImageHelper.GetImageEntriesWithCaptions(content() ?? string.Empty);
            // Raised back on the thread that started the worker, so the bound collection is
            // changed there.
            worker.RunWorkerCompleted += (s, e) =>
            {
                // Cleared before refilling. If two loads of one list overlap, the one that
                // completes last decides its content.
                models.Clear();
                // On a failed fetch or parse the list stays empty, and noneAvailable receives
                // true.
                if (e.Error == null)
                    foreach (var entry in (List<ImageEntry>)e.Result)
                        models.Add(new DiagramModel { DiagramName = entry.Caption ?? name, FaultDescription = FaultService.FaultDescription, DiagramType = type, ImageEntry = entry });
                noneAvailable(models.Count == 0);
                loading(false);
            };
            // Raised before the worker starts, so the completion handler always clears a flag that
            // is already set.
            loading(true);
            worker.RunWorkerAsync();
            return worker;
        }

        /// <summary>
        /// Fetches the diagram's image once: SVG diagrams keep their bytes in SvgBytes, the others in DiagramImage.
        /// </summary>
        public void ShowImage(object item)
        {
            var diagram = item as DiagramModel;
            // Non-diagram items and already loaded diagrams are ignored, so each picture is
            // fetched at most once after a success.
            if (diagram == null || diagram.IsImageLoaded)
                return;
            // A synchronous fetch on the calling thread; the out parameter tells which kind of
            // image came back.
            var bytes = RepairConnectService.GetImage(diagram.ImageEntry, out ImageType type);
            if (type == ImageType.Svg)
                diagram.SvgBytes = bytes;
            else
                diagram.DiagramImage = bytes;
            // Only a non-null result counts as loaded, so a failed fetch is tried again on the
            // next call.
            diagram.IsImageLoaded = bytes != null;
        }

        /// <summary>
        /// Set by Load: true while the locator fetch runs. The three other loading flags follow the
        /// same pattern for their own lists.
        /// </summary>
        public bool LoadingLocators
        {
            get { return this.loadingLocators; }
            set
            {
                if (this.loadingLocators != value)
                {
                    this.loadingLocators = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public bool LoadingConnectors
        {
            get { return this.loadingConnectors; }
            set
            {
                if (this.loadingConnectors != value)
                {
                    this.loadingConnectors = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public bool LoadingSubcircuitDiagrams
        {
            get { return this.loadingSubcircuitDiagrams; }
            set
            {
                if (this.loadingSubcircuitDiagrams != value)
                {
                    this.loadingSubcircuitDiagrams = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public bool LoadingSystemDiagrams
        {
            get { return this.loadingSystemDiagrams; }
            set
            {
                if (this.loadingSystemDiagrams != value)
                {
                    this.loadingSystemDiagrams = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public ObservableCollection<DiagramModel> LocatorModels
        {
            get { return this.locatorModels; }
            set
            {
                if (this.locatorModels != value)
                {
                    this.locatorModels = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public ObservableCollection<DiagramModel> ConnectorModels
        {
            get { return this.connectorModels; }
            set
            {
                if (this.connectorModels != value)
                {
                    this.connectorModels = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public ObservableCollection<DiagramModel> SubcircuitDiagramModels
        {
            get { return this.subcircuitDiagramModels; }
            set
            {
                if (this.subcircuitDiagramModels != value)
                {
                    this.subcircuitDiagramModels = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public ObservableCollection<DiagramModel> SystemDiagramModels
        {
            get { return this.systemDiagramModels; }
            set
            {
                if (this.systemDiagramModels != value)
                {
                    this.systemDiagramModels = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// True once a locator load ends with an empty list, including after a failed fetch. The
        /// other none-available flags work the same way.
        /// </summary>
        public bool NoLocatorsAvailable
        {
            get { return this.noLocatorsAvailable; }
            set
            {
                if (this.noLocatorsAvailable != value)
                {
                    this.noLocatorsAvailable = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public bool NoConnectorsAvailable
        {
            get { return this.noConnectorsAvailable; }
            set
            {
                if (this.noConnectorsAvailable != value)
                {
                    this.noConnectorsAvailable = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public bool NoSubcircuitDiagramsAvailable
        {
            get { return this.noSubcircuitDiagramsAvailable; }
            set
            {
                if (this.noSubcircuitDiagramsAvailable != value)
                {
                    this.noSubcircuitDiagramsAvailable = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public bool NoSystemDiagramsAvailable
        {
            get { return this.noSystemDiagramsAvailable; }
            set
            {
                if (this.noSystemDiagramsAvailable != value)
                {
                    this.noSystemDiagramsAvailable = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public RelayCommand<object> ShowImageCommand { get; }

        /// <summary>
        /// The pages of the diagram window: the diagrams of the chosen one's list, beginning with the chosen one, each with its
        /// picture fetched and the names of all pages as its linked pages.
        /// </summary>
        public List<DiagramModel> GetDiagramPages(DiagramModel diagram)
        {
            // Takes a copy of the first of the four lists that contains the diagram. A diagram
            // found in none of them becomes a one-page set.
            var list = new[] { LocatorModels, ConnectorModels, SubcircuitDiagramModels, SystemDiagramModels }.FirstOrDefault(l => l.Contains(diagram))?.ToList() ?? new List<DiagramModel> { diagram };
            int index = list.IndexOf(diagram);
            // Rotates the list so the chosen diagram comes first: in [A,B,C,D] with C chosen,
            // index 2 gives [C,D] followed by [A,B], that is [C,D,A,B].
            var pages = list.Skip(index).Concat(list.Take(index)).ToList();
            // A single names list is created and assigned to every page, so all pages share the
            // same list object.
            var names = pages.Select(p => p.DiagramName).ToList();
            foreach (var page in pages)
            {
                // Fetches each page's picture synchronously before the window opens; pages already
                // loaded are skipped inside ShowImage.
                ShowImage(page);
                page.LinkNames = names;
            }
            return pages;
        }
    }
}
