namespace Dorvodor.Hds.Shell.Entities
{
    /// <summary>
    /// The editing panel the main window shows.
    /// </summary>
    public enum EditPanelType
    {
        None,
        CalibrationPanel
    }
}
