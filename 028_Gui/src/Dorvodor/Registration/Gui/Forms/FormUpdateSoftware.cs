/*
 * A software update dialog that implements ISoftwareUpdateView. It has Update, Continue, OK and
 * Cancel buttons, a progress bar and a message label, and it exposes StartUpdateEvent, CancelEvent
 * and DisconnectEventsEvent for whoever drives it.
 */
namespace Dorvodor.Registration.Gui.Forms
{
    using Dorvodor.Registration.Api;

    internal class FormUpdateSoftware : System.Windows.Forms.Form, ISoftwareUpdateView
    {
        private string _title;
        private string _messageText;

        private System.EventHandler _startUpdateEvent;

        private System.EventHandler _cancelEvent;

        private System.EventHandler _disconnectEventsEvent;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Button buttonUpdate;
        private System.Windows.Forms.Button buttonContinue;

        /// <summary>
        /// Each field-like event keeps its own list of handlers, separate from the private
        /// EventHandler fields above.
        /// </summary>
        public event System.EventHandler DisconnectEventsEvent;

        public event System.EventHandler CancelEvent;

        public event System.EventHandler StartUpdateEvent;
    }
}
