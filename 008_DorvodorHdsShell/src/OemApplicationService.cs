/*
 * Keeps OEM groups, manufacturers and images in dictionaries and exposes the groups, a default
 * application ID and the current icon.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Xvds;

class OemApplicationService : IOemApplicationService {
    readonly IXvdsClient _xvdsClient;
    readonly Dictionary<ushort, ImageSource> _images;
    readonly Dictionary<ushort, OemGroupModel> _oemGroups;
    readonly Dictionary<byte, OemManufacturerModel> _oemManufacturers;

    ushort _oemManufacturerId;
    int _defaultAooplicationId;

    ImageSource _truck;

    public IEnumerable<OemGroupModel> OemGroups { get { return _oemGroups.Values; } }

    public int DefaultApplicationId { get; set; }

    /// <summary>
    /// Never returns null: while no icon is set, each read returns a new empty BitmapImage.
    /// </summary>
    public ImageSource CurrentIcon { get { return _truck ?? new BitmapImage(); } private set { _truck = value; } }
}
