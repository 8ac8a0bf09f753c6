namespace Dorvodor.Hds.Plugin.Cydanor.Entities
{
    /// <summary>
    /// Command types Cydanor capable JVMs are capable of.
    /// </summary>
    public enum TestCommandCydanor
    {
        /// <summary>
        /// Sets the status information panel.
        /// </summary>
        SetStatusInformation = 470,
        /// <summary>
        /// Sets the message to be displayed in the "prior to service" test result window.
        /// </summary>
        SetBeforeValue = 475,
        /// <summary>
        /// Sets the message to be displayed in the "after to service" test result window.
        /// </summary>
        SetAfterValue = 476,
        /// <summary>
        /// Sets the ability to select between 1939 and 1922 retarders.
        /// </summary>
        EnableSelection = 477,
        /// <summary>
        /// Used to reset everything
        /// </summary>
        ResetEverything = 478,
        /// <summary>
        /// Command to disable the ability of the user to see which communication link they are currently testing the retarder on.
        /// </summary>
        CommLinkInvisible = 479,
        /// <summary>
        /// Command to disable the ability of the user to see the retarder broadcast state when testing serial retarders.
        /// </summary>
        BroadcastStateInvisible = 480,
        /// <summary>
        /// Sets the torque information text panel.
        /// </summary>
        TorqueInformation = 481,
        /// <summary>
        /// Sets the option panel in the serial retarder test view.
        /// </summary>
        SetOptionPanel = 487,
        /// <summary>
        /// Sets the device panel in the serial retarder test view.
        /// </summary>
        SetDevicePanel = 488,
        /// <summary>
        /// Removes an item from a panel.
        /// </summary>
        RemoveItem = 489,
        /// <summary>
        /// Sets the minimum and maximum torque values for the retarder.
        /// </summary>
        SetTorqueMinMax = 490,
        /// <summary>
        /// The host's lock of the selection list (114): zero lets the user edit the selection.
        /// </summary>
        EditSelection = 114
    }

    /// <summary>
    /// Custom commands for the TPMS application.
    /// </summary>
    public enum TpmsCustomCommands
    {
        /// <summary>
        /// Reads the current physical vehicle configuration.
        /// </summary>
        ReadCurrentConfiguration = 1000,
        /// <summary>
        /// Writes the edited configuration to the ECU; its number stands nowhere else, so it follows ReadCurrentConfiguration.
        /// </summary>
        SendDataToECM = 1001
    }

    /// <summary>
    /// The first field of the host's messages to the TPMS screen.
    /// </summary>
    public enum HdsMessageResponseCode
    {
        StartTests = (int)Dorvodor.Hds.Common.Entities.TestCommand.StartTest,
        /// <summary>
        /// The configuration was written (the host's update success).
        /// </summary>
        ECMUpdate = (int)Dorvodor.Hds.Common.Entities.TestCommand.UpdateSuccess,
        OperationFailed = (int)Dorvodor.Hds.Common.Entities.TestCommand.UpdateFailure,
        /// <summary>
        /// The reply to the custom command of the same number.
        /// </summary>
        ReadCurrentConfiguration = (int)TpmsCustomCommands.ReadCurrentConfiguration
    }

    /// <summary>
    /// The selection passed with a reply to the host: a custom command carries its own command number in the data.
    /// </summary>
    public enum MessageResponseType
    {
        CustomCommand = 1
    }

    /// <summary>
    /// Communication link type for serial retarder tests.
    /// </summary>
    public enum CommunicationLink
    {
        /// <summary>
        /// Brake electronic control unit to engine electronic control unit J1922 communication link.
        /// </summary>
        J1922 = 0,
        /// <summary>
        /// Retarder electronic control unit to engine electronic control unit J1939 communication link.
        /// </summary>
        J1939 = 1,
        /// <summary>
        /// Used to initialize the CommLink ComboBox with no selection.
        /// </summary>
        None = 2
    }

    /// <summary>
    /// Axle configuration states for tire pressure management axles.
    /// </summary>
    public enum AxleConfig
    {
        /// <summary>
        /// The axle is disabled.
        /// </summary>
        Disabled = 0,
        /// <summary>
        /// The axle is normal.
        /// </summary>
        Normal = 1,
        /// <summary>
        /// The axle is a spare.
        /// </summary>
        Spare = 2
    }

    /// <summary>
    /// Property changed notification statuses for plugins.
    /// </summary>
    public enum PropertyChangedStatus
    {
        /// <summary>
        /// Reference should represent an unchanged property.
        /// </summary>
        Unchanged = 0,
        /// <summary>
        /// Reference should represent a changed but valid property.
        /// </summary>
        ChangedValid = 1,
        /// <summary>
        /// Reference should represent a changed but invalid property.
        /// </summary>
        Invalid = 2
    }
}
