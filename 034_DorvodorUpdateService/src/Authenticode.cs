using System;
using System.Runtime.InteropServices;

namespace Dorvodor.UpdateService
{
    /// <summary>
    /// Checks an installer's Authenticode signature before it is run.
    /// </summary>
    internal static class Authenticode
    {
        public static bool Authenticate(string path) => WinTrustInterop.VerifyFile(path);
    }
}

internal static partial class WinTrustInterop
{
    /// <summary>WINTRUST_ACTION_GENERIC_VERIFY_V2.</summary>
    private static readonly Guid GenericVerifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

    /// <summary>
    /// True when WinVerifyTrust trusts the file. WintrustData has WINTRUST_DATA's layout (ChoiceFlags is dwUIChoice,
    /// ProviderFlags dwUnionChoice, StateData pFile, ErrorCode dwStateAction) and CatalogTrustInfo WINTRUST_FILE_INFO's
    /// (CatalogInfo is the file path).
    /// </summary>
    internal static bool VerifyFile(string path)
    {
        IntPtr filePath = Marshal.StringToHGlobalUni(path);
        IntPtr fileInfo = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(CatalogTrustInfo)));
        IntPtr data = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WintrustData)));
        IntPtr action = Marshal.AllocHGlobal(16);

        try
        {
            Marshal.StructureToPtr(new CatalogTrustInfo { StructSize = Marshal.SizeOf(typeof(CatalogTrustInfo)), CatalogInfo = filePath }, fileInfo, false);
            Marshal.StructureToPtr(new WintrustData
            {
                StructSize = Marshal.SizeOf(typeof(WintrustData)),
                ChoiceFlags = 2,    // WTD_UI_NONE
                ProviderFlags = 1,  // WTD_CHOICE_FILE
                StateData = fileInfo,
                ErrorCode = 1       // WTD_STATEACTION_VERIFY
            }, data, false);
            Marshal.Copy(GenericVerifyV2.ToByteArray(), 0, action, 16);

            int result = WinVerifyTrust(IntPtr.Zero, action, data);

            Marshal.WriteInt32(data, (int)Marshal.OffsetOf(typeof(WintrustData), nameof(WintrustData.ErrorCode)), 2); // WTD_STATEACTION_CLOSE
            WinVerifyTrust(IntPtr.Zero, action, data);
            return result == 0;
        }
        finally
        {
            Marshal.FreeHGlobal(action);
            Marshal.FreeHGlobal(data);
            Marshal.FreeHGlobal(fileInfo);
            Marshal.FreeHGlobal(filePath);
        }
    }
}
