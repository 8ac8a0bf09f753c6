/*
 * [Flags] values sit in separate ranges, so one of each can be OR-ed together, for example Warning
 * | Integer | YesNo = 8961.
 */
namespace Dorvodor.Xvds
{
    using System;

    [Flags]
    public enum ReasonIdentifiers
    {
        Information = 4096,
        Warning = 8192,
        Question = 12288,
        Error = 16384,
        Integer = 1,
        Float = 2,
        String = 3,
        Persist = 16,
        PersistStop = 32,
        Ok = 256,
        OkCancel = 512,
        YesNo = 768,
        YesNoCancel = 1024,
        Abort = 1280,
        Retry = 1536
    } 
}
