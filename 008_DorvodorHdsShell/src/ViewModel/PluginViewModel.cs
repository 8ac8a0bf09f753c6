using GalaSoft.MvvmLight;
using Cyvivia.Controls;
using System.Windows;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// A PluginViewModel is returned by the GuiExtentionService.
    /// It provides a Title and UserDataTemplate for the plugin.
    /// </summary>
    public class PluginViewModel : ViewModelBase
    {
        public string Title { get; set; }
        private string _userTemplate;

        /// <summary>
        /// A calibration's messages: start-test loads the datapoint named in fields[2]; update success and failure report the module's answer.
        /// </summary>
        protected static void ParseCalibrationMessage(string message, Dorvodor.Xvds.IXvdsModule module, System.Action<Dorvodor.Xvds.IXvdsDatapoint> load, System.Action updated, System.Action<string> failed)
        {
            string[] fields = Dorvodor.Xvds.XvdsClient.SplitXvdsMessage(message);
            if (fields.Length == 0 || !int.TryParse(fields[0], out int command))
            {
                return;
            }

            switch ((Dorvodor.Hds.Common.Entities.TestCommand)command)
            {
                case Dorvodor.Hds.Common.Entities.TestCommand.StartTest:
                    if (fields.Length > 2 && uint.TryParse(fields[2], out uint id))
                    {
                        load(module.CreateDatapoint(id));
                    }

                    break;
                case Dorvodor.Hds.Common.Entities.TestCommand.UpdateSuccess:
                    updated();
                    break;
                case Dorvodor.Hds.Common.Entities.TestCommand.UpdateFailure:
                    failed(fields.Length > 1 && fields[1] != string.Empty ? fields[1] : "The module did not accept the value.");
                    break;
            }
        }
    }
}
