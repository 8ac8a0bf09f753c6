/*
 * Holds the texts, the link and a close flag for a message window that shows a hyperlink; the view
 * binds to these properties and closes once CloseCommand sets IsCloseWindow to true.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class HyperlinkMessageViewModel : ViewModelBase
    {
        private RelayCommand closeCommand;
        private bool? isCloseWindow;
        private System.Uri uri;
        private string informationText;
        private string instructionText;
        private string hyperlinkText;
        private string titleBarText;

        public string InformationText { get => informationText; set => Set(ref informationText, value); }

        public string InstructionText { get => instructionText; set => Set(ref instructionText, value); }

        public string HyperlinkText { get => hyperlinkText; set => Set(ref hyperlinkText, value); }

        public string TitleBarText { get => titleBarText; set => Set(ref titleBarText, value); }

        public string Uri
        {
            get => uri?.OriginalString;
            set
            {
                System.Uri parsed;
                // TryCreate leaves parsed null for anything that is not an absolute URI, so
                // "help/page", an empty string or null clears the stored link and the getter then
                // returns null.
                System.Uri.TryCreate(value, UriKind.Absolute, out parsed);
                Set(ref uri, parsed);
            }
        }

        public bool? IsCloseWindow { get => isCloseWindow; set => Set(ref isCloseWindow, value); }

        public RelayCommand CloseCommand => closeCommand ?? (closeCommand = new RelayCommand(() => IsCloseWindow = true));
    }
}
