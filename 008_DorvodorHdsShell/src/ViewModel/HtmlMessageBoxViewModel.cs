/*
 * Holds the HTML, title and link option for a message box. It gives the view a copy of the HTML in
 * which every body tag is rewritten to turn off the context menu.
 */
using GalaSoft.MvvmLight;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class HtmlMessageBoxViewModel : ViewModelBase
    {
        private string html;
        private string title;
        private bool openLinksExternally;

        const string oncontextmenu = "<body oncontextmenu='return false;'";

        #region Public Properties
        public string Html
        {
            get { return this.html; }
            set { this.html = value; }
        }

        public string Title
        {
            get { return this.title; }
            set { this.title = value; }
        }

        public bool OpenLinksExternally
        {
            get { return this.openLinksExternally; }
            set { this.openLinksExternally = value; }
        }

        /// <summary>
        /// The HTML as shown: its body refuses the browser's context menu.
        /// </summary>
        public string DisplayHtml
        {
            // Replace acts on every case-sensitive occurrence and keeps any attributes that
            // follow. Example: "<body class='x'>" becomes "<body oncontextmenu='return false;'
            // class='x'>". A null Html yields null.
            get { return this.html?.Replace("<body", oncontextmenu); }
        }
        #endregion
    }
}
