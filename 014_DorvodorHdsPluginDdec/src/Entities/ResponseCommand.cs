namespace Dorvodor.Hds.Plugin.Ddec.Entities
{
    /// <summary>
    /// The selection passed with a reply to the host.
    /// </summary>
    public enum ResponseCommand
    {
        Success = (int)Common.Entities.TestCommand.OK
    }
}
