namespace Dorvodor.Hds.Plugin.Generic
{
    /// <summary>
    /// Messages of the visual DPF regeneration screen: the host's start, success and failure
    /// numbers, and the start-button text (105), start enable (107) and status text (103)
    /// screen controls. ClearStatus and RequestOptions are only ignored; their numbers stand
    /// nowhere in the code.
    /// </summary>
    public enum SrtMessageCommand : short
    {
        SetStatus = 103,
        ClearStatus = 104,
        StartTest = 105,
        PauseTest = 107,
        RequestOptions = 111,
        StartSpecialTest = 201,
        UpdateSuccess = 206,
        UpdateFailure = 217
    }
}
