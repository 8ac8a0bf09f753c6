using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// Message dialog that shows information and instruction text plus one link, with a command to
    /// close it.
    /// </summary>
    public class HyperlinkMessageViewModel : ViewModelBase
    {
        private RelayCommand closeCommand;
        private bool? isCloseWindow;
        private System.Uri uri;
        private string informationText;
        private string instructionText;
        private string hyperlinkText;
        private string titleBarText;

        public string InformationText { get; set; }

        public string InstructionText { get; set; }

        public string HyperlinkText { get; set; }

        public string TitleBarText { get; set; }

        /// <summary>
        /// Held as a string, while the field is a System.Uri; text that cannot form a valid URI
        /// cannot open the link.
        /// </summary>
        public string Uri { get; set; }

        /// <summary>
        /// Starts null so the window does not react until a close is actually requested.
        /// </summary>
        public bool? IsCloseWindow { get; set; } = null;

        public RelayCommand CloseCommand { get; }
    }
}
