/*
 * Holds the title, the address and a continue flag for a caution view. None of the setters raise
 * change notifications, so the values should be in place before the view reads them.
 */
using GalaSoft.MvvmLight;
using System;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class CautionViewModel : ViewModelBase
    {
        private Uri uri;
        private string title;
        private bool shouldContinue;

        public bool ShouldContinue
        {
            get { return this.shouldContinue; }
            set { this.shouldContinue = value; }
        }

        public Uri Uri
        {
            get { return this.uri; }
            set { this.uri = value; }
        }

        public string Title
        {
            get { return this.title; }
            set { this.title = value; }
        }
    }
}
