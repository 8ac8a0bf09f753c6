using System;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Rp1210Api;
using Dorvodor.Vehicle;
using Dorvodor.Xvds;
using ConversionTypeList = Dorvodor.Hds.Common.Models.Xvds.ConversionTypeList;

namespace Dorvodor.Hds.Shell.Models
{
    public partial class CalibrationPlugin : IGuiExtensionPlugin, IDisposable
    {
        private enum CalibrationId
        {
            String = 1,
            Enumeration = 2,
            Numeric = 3,
            Password = 4,
        }

        public event EventHandler<DisplayPluginViewEventArgs> DisplayPluginView;
        private IXvdsModule _module;

        public CalibrationPlugin()
        {
        }

        public IXvdsModule Module
        {
            get => this._module;
            set => this._module = value;
        }
    }
}
