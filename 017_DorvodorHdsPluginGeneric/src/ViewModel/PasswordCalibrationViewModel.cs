/*
 * Lets the user set a new password on a datapoint. The text is entered twice, must be non-empty
 * and must match, and is then sent to the module. ParseMessage handles three codes: 201 sets the
 * datapoint and the maximum length; 206 confirms the change, records it in vehicle history and
 * quits; and 217 shows the module's error text and re-enables the buttons.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.VehicleHistory.Data;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
  public class PasswordCalibrationViewModel : PluginViewModelBase
  {
    private RelayCommand showPasswordCommand;
    private RelayCommand updatePasswordCommand;
    private int maxLength;
    private string errorMessage;
    private bool showPassword;
    private string newPassword;
    private string confirmNewPassword;
    private VehicleHistoryChangeParameter changeParameter;

    public PasswordCalibrationViewModel()
    {
      // 20 is the length limit until message 201 supplies one.
      this.MaxLength = 20;
      // The field is set directly, so no change notification is raised during construction.
      this.showPassword = true;
    }

    public string NewPassword
    {
      get
      {
        return this.newPassword;
      }
      set
      {
        // The error is cleared only when the text actually changes.
        if (!this.Set<string>( ref this.newPassword, value, false, nameof( NewPassword ) ))
          return;
        this.ErrorMessage = string.Empty;
      }
    }

    public string ConfirmNewPassword
    {
      get
      {
        return this.confirmNewPassword;
      }
      set
      {
        if (!this.Set<string>( ref this.confirmNewPassword, value, false, nameof( ConfirmNewPassword ) ))
          return;
        this.ErrorMessage = string.Empty;
      }
    }

    public bool ShowPassword
    {
      get
      {
        return this.showPassword;
      }
      set
      {
        this.Set<bool>( ref this.showPassword, value, false, nameof( ShowPassword ) );
      }
    }

    public int MaxLength
    {
      get
      {
        return this.maxLength;
      }
      set
      {
        this.Set<int>( ref this.maxLength, value, false, nameof( MaxLength ) );
      }
    }

    public string ErrorMessage
    {
      get
      {
        return this.errorMessage;
      }
      set
      {
        this.Set<string>( ref this.errorMessage, value, false, nameof( ErrorMessage ) );
      }
    }

    /// <summary>
    /// Both commands are built on first use and then reused.
    /// </summary>
    public RelayCommand UpdatePasswordCommand => this.updatePasswordCommand ?? (this.updatePasswordCommand = new RelayCommand( new System.Action( this.OnUpdatePassword ), false ));

    public RelayCommand ShowPasswordCommand => this.showPasswordCommand ?? (this.showPasswordCommand = new RelayCommand( new System.Action( this.OnShowPassword ), false ));

    private void OnUpdatePassword()
    {
      // Clearing first means that a password which is sent leaves no old error on screen.
      this.ErrorMessage = string.Empty;
      if (string.IsNullOrEmpty( this.NewPassword ) || string.IsNullOrEmpty( this.ConfirmNewPassword ))
      {
        this.ErrorMessage = global::Dorvodor.Hds.Plugin.Generic.Properties.Resources.PasswordCannotBeEmpty;
      }
      else if (this.NewPassword != this.ConfirmNewPassword)
      {
        this.ErrorMessage = global::Dorvodor.Hds.Plugin.Generic.Properties.Resources.PasswordNotEqual;
      }
      else
      {
        // The payload is the command as an integer and the password, each followed by "§".
        string message = string.Format( "{0:d}§{1}§", TestCommand.StartTestButtonClicked, this.NewPassword );
        this.Module.SendMessageResponse( (short)0, message );
      }
    }

    private void OnShowPassword()
    {
      this.ShowPassword = !this.ShowPassword;
    }

    public override void ParseMessage( string[] fields )
    {
      if (fields.Length == 0 || string.IsNullOrEmpty( fields[0] ))
      {
        return;
      }

      int fieldIndex = 0;
      switch (int.Parse( fields[fieldIndex++] ))
      {
        case 201:
          this.HandleStartSpecialTestMessage( fields );
          break;
        case 206:
          // Only the description is recorded, and no old or new value is stored for a password
          // change.
          this.changeParameter = new VehicleHistoryChangeParameter()
          {
            Description = this.Datapoint.LongDescription
          };
          IVehicleHistoryStorage vehicleHistoryStorage = ServiceLocator.Current.GetInstance<IVehicleHistoryStorage>();
          vehicleHistoryStorage.AddChangeParameter( this.changeParameter );
          this.OnQuit();
          break;
        case 217:
          this.StartTestEnabled = true;
          this.QuitTestEnabled = true;
          // fields[1] is the module's error text, shown while both buttons are enabled again.
          this.ErrorMessage = fields[fieldIndex++];
          break;
      }
    }

    private void HandleStartSpecialTestMessage( string[] fields )
    {
      // Field 2 is the datapoint id, field 3 is the index passed to PopulateAssociatedParameters,
      // field 4 is parsed without keeping the value, and field 5 is the length limit, so a value
      // of "8" sets MaxLength to 8.
      int fieldIndex = 2;
      uint id = uint.Parse( fields[fieldIndex++] );
      this.Datapoint = this.Module.CreateDatapoint( id );
      this.Datapoint.UpdateDescriptions();
      int datapointIndex = int.Parse( fields[fieldIndex++] );
      int.Parse( fields[fieldIndex++] );
      this.MaxLength = int.Parse( fields[fieldIndex++] );
      this.PopulateAssociatedParameters( datapointIndex );
    }
  }
}
