using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dorvodor.Hds.Shell.Entities;
using TestCommand = Dorvodor.Hds.Common.Entities.TestCommand;
using Dorvodor.Hds.Shell.View;
using Dorvodor.Hds.Shell.ViewModel;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Rp1210Api;
using Dorvodor.Vehicle;
using Dorvodor.Xvds;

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

        /// <summary>
        /// The calibration view model shown, which receives the module's messages.
        /// </summary>
        private ICalibrationViewModel _viewModel;

        /// <summary>
        /// A start-test message names the calibration kind in fields[1]: its view is created and displayed.
        /// Every message then goes to the calibration view model.
        /// </summary>
        public void ParseMessage(string message)
        {
            string[] fields = XvdsClient.SplitXvdsMessage(message);
            if (fields.Length > 1 && int.TryParse(fields[0], out int command) && command == (int)TestCommand.StartTest && int.TryParse(fields[1], out int id))
            {
                System.Windows.Controls.UserControl view = null;
                switch ((CalibrationId)id)
                {
                    case CalibrationId.String:
                        _viewModel = new StringCalibrationViewModel();
                        view = new StringCalibrationView();
                        break;
                    case CalibrationId.Enumeration:
                        _viewModel = new EnumCalibrationViewModel();
                        view = new EnumCalibrationView();
                        break;
                    case CalibrationId.Numeric:
                        _viewModel = new NumericCalibrationViewModel();
                        view = new NumericCalibrationView();
                        break;
                }

                if (view != null)
                {
                    _viewModel.Module = _module;
                    view.DataContext = _viewModel;
                    DisplayPluginView?.Invoke(this, new DisplayPluginViewEventArgs(view));
                }
            }

            _viewModel?.ParseMessage(message);
        }

        /// <summary>
        /// The start message that opens the editor of the calibration a module's prompt asks a value for (named by
        /// the prompt's title), or null when it names none of them: its form is the calibration kind.
        /// </summary>
        internal static string GetStartMessage(IEnumerable<IXvdsDatapoint> calibrations, DataInputMessageReceivedEventArgs e)
        {
            IXvdsDatapoint datapoint = calibrations.FirstOrDefault(d => d.LongDescription == e.Title);
            if (datapoint == null)
            {
                return null;
            }

            datapoint.UpdateEnumerations();
            CalibrationId id = datapoint.Enumerations?.Count > 0 ? CalibrationId.Enumeration
                : double.TryParse(e.MaximumValue, NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? CalibrationId.Numeric : CalibrationId.String;
            return string.Join(XvdsClient.MessageSeparator.ToString(), (int)TestCommand.StartTest, (int)id, datapoint.Id);
        }

        public void Dispose()
        {
            _viewModel = null;
        }
    }
}
