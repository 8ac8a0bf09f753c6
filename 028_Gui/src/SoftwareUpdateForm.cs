/*
 * Declares a Windows Forms window that implements ISoftwareUpdateView, with start, cancel, close
 * and details buttons, a progress bar and a status label. It exposes events for starting,
 * cancelling and disconnecting.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Dorvodor.Registration.Api;
using Dorvodor.Registration.Api.RegistrationAccess;

internal sealed class SoftwareUpdateForm : Form, ISoftwareUpdateView
{
    private IContainer components;
    private Button startButton;
    private ProgressBar progressBar;
    private Button cancelButton;
    private Label statusLabel;
    private Button closeButton;
    private string versionText;
    private string statusMessage;
    private Button detailsButton;
    public event EventHandler DisconnectEventsEvent;
    public event EventHandler CancelEvent;
    public event EventHandler StartUpdateEvent;
    /// <summary>
    /// Carries a completion flag and status text together with the form they belong to.
    /// </summary>
    internal sealed class UpdateState
    {
        public SoftwareUpdateForm owner;
        public bool isComplete;
        public string statusText;
    }
}
