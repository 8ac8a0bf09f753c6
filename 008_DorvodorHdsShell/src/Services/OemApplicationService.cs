using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using Dorvodor.Xvds;
using System.Drawing;
using System.Windows;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Properties;
using Rectangle = System.Windows.Shapes.Rectangle;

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
    }
}
