namespace Dorvodor.Hds.Plugin.Generic
{
    /// <summary>
    /// Result code of a reply to the host; Successful is ConstValue.OK_RESPONSE_CODE.
    /// </summary>
    public enum ResultCode : short
    {
        Successful = 0
    }
}
