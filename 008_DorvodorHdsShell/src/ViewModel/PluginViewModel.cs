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
    }
}
