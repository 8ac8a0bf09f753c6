using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Renrizo.Sdk.DataServices;
using Renrizo.Sdk.DataServices.AuthLink;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;

/// <summary>
/// View model for the repair-service sign-in window, which shows Cancel, Continue or Try Again
/// depending on the sign-in state.
/// </summary>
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
    /// Set when the user cancels, so a later response can be ignored.
    /// </summary>
    private bool isCancelled;
   
    /// <summary>
    /// Three-state close flag: null leaves the window open.
    /// </summary>
    private bool? closeWindow;
    private string status;
    private string redirectUrl;
    /// <summary>
    /// Response from starting the sign-in; redirectUrl holds the address taken from it.
    /// </summary>
    private M1Response<IssInitiateResponse> issInitiateResponse;
    private ModuleConnectionContext linkState;
    #endregion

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
    /// Auto-property, so it does not read or write the linkState field.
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

    /// <summary>
    /// Status and StatusDetail are auto-properties and do not use the status field.
    /// </summary>
    public string Status { get; set; }
    public string StatusDetail { get; set; }
    #endregion

}
