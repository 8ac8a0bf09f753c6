using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using Dorvodor.Xvds;
using Dorvodor.Hds.Shell.Models;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// Service used for getting OEM Apps
    /// </summary>
    internal class OemApplicationService : IOemApplicationService
    {
        /// <summary>
        /// Xvds client object
        /// </summary>
        private readonly IXvdsClient _xvdsClient;

        /// <summary>
        /// Image source for the OEM apps
        /// </summary>
        private ImageSource _imageSource;

        /// <summary>
        /// Dictionary to track the OEM group ID and Image source
        /// </summary>
        private Dictionary<ushort, ImageSource> _oemGroupImageIdDictionary;

        /// <summary>
        /// Dictionary of the OEM App groups
        /// </summary>
        private Dictionary<ushort, OemGroupModel> _oemGroupDictionary;

        /// <summary>
        /// Dictionary of the OEM Manufacturers
        /// </summary>
        private Dictionary<byte, OemManufacturerModel> _oemManufacturerDictionary;

        /// <summary>
        /// Value for the group Id for when the is no group available
        /// </summary>
        private ushort _noGroupId;

        /// <summary>
        /// Defines the OEM Group models
        /// </summary>
        public IEnumerable<OemGroupModel> OemGroups
        {
            get { return _oemGroupDictionary.Values; }
        }

        /// <summary>
        /// Defines the image source for the OEM apps
        /// </summary>
        public ImageSource OemImageSource
        {
            get { return _imageSource; }
        }

        public int DefaultApplicationId { get; set; }

        public OemApplicationService(IXvdsClient xvdsClient)
        {
            _xvdsClient = xvdsClient;
            _oemGroupImageIdDictionary = new Dictionary<ushort, ImageSource>();
            _oemGroupDictionary = new Dictionary<ushort, OemGroupModel>();
            _oemManufacturerDictionary = new Dictionary<byte, OemManufacturerModel>();
        }

        /// <summary>
        /// Reads the OEM launcher configuration XML: the manufacturers, the group icons, then the
        /// installed applications under their groups.
        /// </summary>
        public void LoadApplicationConfiguration(string path)
        {
            OEMLauncherConfiguration configuration;
            using (var stream = File.OpenRead(path))
            {
                configuration = (OEMLauncherConfiguration)new XmlSerializer(typeof(OEMLauncherConfiguration)).Deserialize(stream);
            }

            var folder = Path.GetDirectoryName(Path.GetFullPath(path));
            _oemManufacturerDictionary = (configuration.Manufacturers ?? new OEMLauncherConfigurationManufacturer[0]).ToDictionary(m => m.ManufacturerId, m => new OemManufacturerModel(m));
            var groups = (configuration.Groups ?? new OEMLauncherConfigurationGroup[0]).ToDictionary(g => g.GroupId);
            _oemGroupImageIdDictionary = groups.Values.Where(g => !string.IsNullOrEmpty(g.IconPath))
                .ToDictionary(g => g.GroupId, g => (ImageSource)new BitmapImage(new Uri(Path.Combine(folder, g.IconPath))));
            _oemGroupDictionary = (configuration.Applications ?? new OEMLauncherConfigurationApplication[0]).Where(a => a.IsInstalled)
                .GroupBy(a => groups.ContainsKey(a.GroupId) ? a.GroupId : _noGroupId)
                .ToDictionary(g => g.Key, g =>
                {
                    _oemGroupImageIdDictionary.TryGetValue(g.Key, out var icon);
                    var applications = g.Select(a => new OemApplicationModel(a, icon, (a.ManufacturerIds ?? new byte[0])
                        .Where(_oemManufacturerDictionary.ContainsKey).Select(id => _oemManufacturerDictionary[id]).ToList())).ToList();
                    return new OemGroupModel(g.Key, groups.TryGetValue(g.Key, out var group) ? group.Name : applications[0].Name, g.First().SubGroup, icon, applications);
                });
            _imageSource = OemGroups.SelectMany(g => g.OemApplicationList).FirstOrDefault(a => a.ApplicationId == DefaultApplicationId)?.Icon;
        }

        /// <summary>
        /// Marks the applications that serve a module of the connected vehicle.
        /// </summary>
        public void Refresh()
        {
            foreach (var application in OemGroups.SelectMany(g => g.OemApplicationList))
            {
                application.AppliesToConnectedVehicle = _xvdsClient.Modules.Any(m => DoesOemApplicationSupportModule(application, m));
            }
            RefreshFaultStatus();
        }

        /// <summary>
        /// Sets each manufacturer's fault flags from the faults of the modules it serves.
        /// </summary>
        public void RefreshFaultStatus()
        {
            foreach (var manufacturer in _oemManufacturerDictionary.Values)
            {
                var faults = _xvdsClient.Modules.Where(m => Supports(manufacturer, m)).SelectMany(m => m.FaultCodes ?? new IXvdsFaultCode[0]).ToList();
                manufacturer.HasActiveFaults = faults.Any(f => f.IsActive);
                manufacturer.HasInactiveFaults = faults.Any(f => !f.IsActive);
            }
        }

        public bool DoesOemApplicationSupportModule(OemApplicationModel application, IXvdsModule module)
        {
            return application.Manufacturers.Any(m => Supports(m, module));
        }

        public OemGroupModel FindOemGroup(IXvdsModule module)
        {
            return OemGroups.FirstOrDefault(g => g.OemApplicationList.Any(a => DoesOemApplicationSupportModule(a, module)));
        }

        /// <summary>
        /// A manufacturer serves a module of one of its makes, at one of its source addresses where it lists any.
        /// </summary>
        private static bool Supports(OemManufacturerModel manufacturer, IXvdsModule module)
        {
            var item = module.AutoIdItem;
            return item != null && (manufacturer.MakeStrings ?? new string[0]).Contains(item.AssociatedMake, StringComparer.OrdinalIgnoreCase)
                && (manufacturer.SourceAddresses == null || manufacturer.SourceAddresses.Length == 0 || manufacturer.SourceAddresses.Any(a => a.Value == item.ModuleAddress));
        }
    }
}
