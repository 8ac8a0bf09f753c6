/*
 * P/Invoke entry points into ActivationCodeDecoder.dll, plus shared constants and a cab-query
 * struct. Every import uses the Cdecl calling convention and returns an int status code.
 * ActivationCodeManager compares that code with ActivationCodeManagerErrorCode.SUCCESS and stores
 * it in LastResult.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Dorvodor.IQ.Platform.ActivationCodeDecoder
{
    internal static class NativeMethods
    {
        public const char Delimiter = '§';

        public const int ActivationCodeLength = 26;

        public const int MaxDecodeLength = 256;

        public const int UserInfoFieldCount = 9;

        public const int UserInfoRecordSize = 816;

        /// <summary>
        /// CharSet.Unicode passes name and description as UTF-16, but make is overridden to LPStr,
        /// so it goes as a null-terminated single-byte ANSI string.
        /// </summary>
        [DllImport("ActivationCodeDecoder.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CreateModuleDefinition(
            string name,
            string description,
            int moduleId,
            [MarshalAs(UnmanagedType.LPStr)] string make,
            short productId,
            byte major,
            byte minor,
            short usageCount);

        [DllImport("ActivationCodeDecoder.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DeleteModuleDefinition(int moduleId);

        /// <summary>
        /// The ref parameter means the caller must initialise productID; the manager sets it to 0
        /// before the call.
        /// </summary>
        [DllImport("ActivationCodeDecoder.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetDeviceProductID(ref short productID);

        /// <summary>
        /// The manager reads count first and then calls GetModuleDefinitionByIndex for each index
        /// from 0 to count - 1.
        /// </summary>
        [DllImport("ActivationCodeDecoder.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetInstalledModulesCount(out short count);

        /// <summary>
        /// The native side writes into the description buffer, and descriptionLength must not
        /// exceed its capacity; the manager passes 256.
        /// </summary>
        [DllImport("ActivationCodeDecoder.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetModuleDefinitionByIndex(
            short index,
            out short productId,
            out int moduleId,
            StringBuilder description,
            short descriptionLength,
            out byte major,
            out byte minor,
            out short status,
            out short usageCount,
            out short maxEvaluationCount);


        /// <summary>
        /// make is a raw byte array rather than a marshalled string, so the caller must
        /// null-terminate it; the manager passes the UTF-8 bytes of make + "\0".
        /// </summary>
        [DllImport("ActivationCodeDecoder.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetModuleDefinitionByMake(
            byte[] make,
            out int moduleId,
            StringBuilder description,
            short descriptionSize,
            out byte major,
            out byte minor,
            out short status,
            out short evaluationCount,
            out short maxEvaluationCount);

        [DllImport("ActivationCodeDecoder.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int Initialize(short productId, string path, string productName);

        [DllImport("ActivationCodeDecoder.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int UnInstallDataFile();

        /// <summary>
        /// Each ByValTStr field is a fixed inline buffer of 260 characters, so longer strings are
        /// truncated when marshalled.
        /// </summary>
        public struct QueryCabStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string ZeroFile;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string SetupFile;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string IconPath;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string ProviderName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string AppName;

            public short ApplicationId;

            public byte Major;

            public byte Minor;

            public byte Build;

            public byte Revision;
        }
    }
}
