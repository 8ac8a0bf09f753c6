/*
 * Drives a window that links a module connection through a secure gateway in two asynchronous
 * steps. LoadWindow starts a link with the stored gateway credentials, the module's OEM id and the
 * instance number. Continue then asks the gateway to sign the challenge, passing the buffer that
 * the first step returned. Each step reports through Show, which sets the status, the detail and
 * the visible buttons, then raises change notifications so the bound view refreshes. LinkState
 * must be set before LoadWindow runs, because its Configuration supplies the OEM id and its
 * Completed callback runs on success.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Renrizo.Sdk.DataServices;
using Renrizo.Sdk.DataServices.AuthLink;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;

class AuthLinkViewModel:ViewModelBase
{

    #region Private Fields
    private readonly IAuthLinkService authLinkService;

    private RelayCommand cancelCommand;
    private RelayCommand continueCommand;

    private RelayCommand loadWindowCommand;
    private RelayCommand tryAgainCommand;
    

    private bool cancelVisible;
    private bool continueVisible;
    private bool tryAgainVisible;
    /// <summary>
    /// Set by Cancel and cleared by LoadWindow. Both service callbacks check it first, so a reply
    /// that arrives after the user cancelled changes neither the status nor the window.
    /// </summary>
    private bool isCancelled;
   
    /// <summary>
    /// Stays null until Close runs. It becomes true after a successful signing and false on Cancel.
    /// </summary>
    private bool? closeWindow;
    private string status;
    /// <summary>
    /// Holds the OEM buffer from a successful initiate reply, and Continue passes it to
    /// SignAuthLink. The Continue button is only shown after this is set.
    /// </summary>
    private string redirectUrl;
    private M1Response<IssInitiateResponse> issInitiateResponse;
    private ModuleConnectionContext linkState;
    #endregion

    public AuthLinkViewModel()
    {
        authLinkService = (IAuthLinkService)Dorvodor.Hds.Shell.ServiceLocator.Current.GetInstance(typeof(IAuthLinkService));
        m1SettingsService = Dorvodor.Hds.Shell.ServiceLocator.GetService<IM1SettingsService>();
        // Try Again is bound to the same handler as window load. A failed signing therefore
        // restarts from a fresh initiate step instead of signing the old buffer again.
        LoadWindowCommand = loadWindowCommand = new RelayCommand(LoadWindow);
        TryAgainCommand = tryAgainCommand = new RelayCommand(LoadWindow);
        ContinueCommand = continueCommand = new RelayCommand(Continue);
        CancelCommand = cancelCommand = new RelayCommand(Cancel);
    }

    private readonly IM1SettingsService m1SettingsService;

    /// <summary>
    /// Initiates the gateway session for the module's OEM with the stored secure gateway credentials; Continue is
    /// offered once the gateway answers, Try Again when it refuses.
    /// </summary>
    public void LoadWindow()
    {
        isCancelled = false;
        // Cancel stays available while the request is pending, so the user can leave before the
        // gateway answers.
        Show(Dorvodor.Hds.Shell.Strings.FcaGatewayInitiating, null, cancel: true);
        authLinkService.InitiateAuthLink(m1SettingsService.SecureGatewayUsername, m1SettingsService.SecureGatewayPassword, LinkState.Configuration.OemId, m1SettingsService.InstanceNumber, response =>
        {
            if (isCancelled)
                return;
            var link = response.Data?.LinkData;
            // A reply with no Data or no LinkData makes this comparison false. It then takes the
            // denied branch, with a null detail.
            if (link?.LinkResponseStatusCode == IssHttpStatusCode.Success)
            {
                issInitiateResponse = response;
                redirectUrl = link.LinkResponseContent.OemBuffer;
                Show(Dorvodor.Hds.Shell.Strings.FcaGatewayStartingSession, null, cancel: true, @continue: true);
            }
            else
                Show(Dorvodor.Hds.Shell.Strings.FcaGatewayAuthorizationDenied, link?.LinkResponseContent?.ErrorDescription, cancel: true, tryAgain: true);
        });
    }

    /// <summary>
    /// Has the gateway sign the session's challenge; on success the window closes and the connection goes on.
    /// </summary>
    public void Continue()
    {
        Show(Dorvodor.Hds.Shell.Strings.FcaGatewaySigningChallenge, null, cancel: true);
        authLinkService.SignAuthLink(m1SettingsService.SecureGatewayUsername, m1SettingsService.SecureGatewayPassword, redirectUrl, response =>
        {
            if (isCancelled)
                return;
            var link = response.Data?.LinkData;
            // Both conditions are needed: a Success status with an empty ChallengeResponse is
            // still reported as a signing error.
            if (link?.LinkResponseStatusCode == IssHttpStatusCode.Success && !string.IsNullOrEmpty(link.LinkResponseContent.ChallengeResponse))
            {
                Show(Dorvodor.Hds.Shell.Strings.FcaGatewayUnlocked, null);
                // The window is closed first and Completed runs after it. If Completed is not set,
                // the window only closes.
                Close(true);
                LinkState.Completed?.Invoke();
            }
            else
                Show(Dorvodor.Hds.Shell.Strings.FcaGatewayErrorObtainingSignedChallenge, link?.LinkResponseContent?.ErrorDescription, cancel: true, tryAgain: true);
        });
    }

    public void Cancel()
    {
        isCancelled = true;
        Close(false);
    }

    private void Close(bool result)
    {
        CloseWindow = result;
        // The CloseWindow setter raises nothing itself, so the notification is raised here
        // explicitly.
        RaisePropertyChanged(nameof(CloseWindow));
    }

    private void Show(string status, string detail, bool cancel = false, bool @continue = false, bool tryAgain = false)
    {
        Status = status;
        StatusDetail = detail;
        CancelVisible = cancel;
        ContinueVisible = @continue;
        TryAgainVisible = tryAgain;
        // The five setters raise nothing, so Show notifies for all of them after setting. Every
        // call resets all three buttons, so any flag not passed is hidden: Show(text, null,
        // cancel: true) shows Cancel and hides both Continue and Try Again.
        foreach (var name in new[] { nameof(Status), nameof(StatusDetail), nameof(CancelVisible), nameof(ContinueVisible), nameof(TryAgainVisible) })
            RaisePropertyChanged(name);
    }

    #region Public Properties
    /// <summary>
    /// Gets the CancelCommand
    /// </summary>
    public RelayCommand CancelCommand { get;}

    /// <summary>
    /// Gets the ContinueCommand
    /// </summary>
    public RelayCommand ContinueCommand { get;}

    /// <summary>
    /// Gets the LoadWindowCommand
    /// </summary>
    public RelayCommand LoadWindowCommand { get;}

    /// <summary>
    /// Gets the TryAgainCommand
    /// </summary>
    public RelayCommand TryAgainCommand { get;}

    /// <summary>
    /// Must be assigned before LoadWindow, which reads Configuration.OemId, and before a successful
    /// Continue, which invokes Completed.
    /// </summary>
    public ModuleConnectionContext LinkState { get; set; }

    /// <summary>
    /// Gets or sets the Cancel Button visible
    /// </summary>
    public bool CancelVisible
    {
        get { return this.cancelVisible; }
        set { this.cancelVisible = value; }
    }

    /// <summary>
    /// Gets or sets the Continue Button visible
    /// </summary>
    public bool ContinueVisible
    {
        get { return this.continueVisible; }
        set { this.continueVisible = value; }
    }

    /// <summary>
    /// Gets or sets the TryAgain Button visible
    /// </summary>
    public bool TryAgainVisible
    {
        get { return this.tryAgainVisible; }
        set { this.tryAgainVisible = value; }
    }

    /// <summary>
    /// Gets or sets the CloseWindow
    /// </summary>
    public bool? CloseWindow
    {
        get { return this.closeWindow; }
        set { this.closeWindow = value; }
    }

    public string Status { get; set; }
    public string StatusDetail { get; set; }
    #endregion

}
