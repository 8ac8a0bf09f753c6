/*
 * Declares the native entry points and struct layouts used to check Authenticode signatures
 * through the Windows WinVerifyTrust API, and to find a loaded module's file path. WinVerifyTrust
 * checks a file's signature. The WTHelper functions walk from the verification state data to
 * provider data, then to a signer, then to a certificate in that signer's chain. GetModuleHandle
 * and GetModuleFileName return a module's handle and its path. All declarations are private, so
 * only code inside this partial class can call them.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

internal static partial class WinTrustInterop
{
    /// <summary>
    /// Returns 0 when the signature is trusted and an HRESULT error code otherwise; actionId points
    /// to a policy GUID and trustData to a WINTRUST_DATA structure.
    /// </summary>
    [DllImport("wintrust.dll", EntryPoint = "WinVerifyTrust")]
    private static extern int WinVerifyTrust(IntPtr windowHandle, IntPtr actionId, IntPtr trustData);

    /// <summary>
    /// Converts the state handle left by a verify call made with the verify state action into
    /// provider data; that state is released by a later call that uses the close action.
    /// </summary>
    [DllImport("wintrust.dll", EntryPoint = "WTHelperProvDataFromStateData")]
    private static extern IntPtr ProvDataFromStateData(IntPtr stateData);

    /// <summary>
    /// Returns the signer at signerIndex, or a counter signer of it when counterSigner is true.
    /// </summary>
    [DllImport("wintrust.dll", EntryPoint = "WTHelperGetProvSignerFromChain")]
    private static extern IntPtr GetProvSignerFromChain(IntPtr providerData, int signerIndex, bool counterSigner, int counterSignerIndex);

    /// <summary>
    /// Index 0 is the signing certificate itself, and higher indexes climb the chain toward the
    /// root.
    /// </summary>
    [DllImport("wintrust.dll", EntryPoint = "WTHelperGetProvCertFromChain")]
    private static extern IntPtr GetProvCertFromChain(IntPtr signer, int certIndex);

    /// <summary>
    /// A null name returns the handle of the running executable.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "GetModuleHandle", CharSet = CharSet.Unicode)]
    private static extern IntPtr GetModuleHandle(string moduleName);

    /// <summary>
    /// Writes the path into the buffer, where size is the buffer capacity in characters. The return
    /// value is the number of characters copied, or 0 on failure, in which case
    /// Marshal.GetLastWin32Error gives the error because SetLastError is set.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "GetModuleFileName", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern uint GetModuleFileName([In] IntPtr moduleHandle, [Out] StringBuilder fileName, [In][MarshalAs(UnmanagedType.U4)] int size);

    /// <summary>
    /// C# structs use sequential layout by default, so the fields must keep this order and width
    /// for native code to read them, and each StructSize field follows the Win32 convention of
    /// holding the struct's own byte size.
    /// </summary>
    private struct WintrustData
    {
        internal int StructSize;
        internal IntPtr FileHandle;
        internal IntPtr CatalogPath;
        internal int ChoiceFlags;
        internal int StateAction;
        internal int ProviderFlags;
        internal IntPtr StateData;
        internal int ErrorCode;
        internal IntPtr WinTrustData;
        internal IntPtr CertChainHandle;
        internal int StateFlags;
        internal int UiChoice;
        internal IntPtr UnionChoice;
    }

    /// <summary>
    /// IntPtr fields are pointer-sized, so these layouts differ between 32-bit and 64-bit
    /// processes.
    /// </summary>
    private struct FileTrustInfo
    {
        internal int StructSize;
        internal int UnionChoice;
        internal int RevocationChecks;
        internal int UiChoice;
        internal int UiContext;
        internal IntPtr FileHandle;
    }

    private struct CatalogTrustInfo
    {
        internal int StructSize;
        internal IntPtr CatalogInfo;
        internal IntPtr CatalogPath;
        internal IntPtr MemberTag;
    }

    private struct TrustActionData
    {
        internal int StructSize;
        internal IntPtr FilePath;
        /// <summary>
        /// bool fields marshal as 4-byte Win32 BOOL values by default.
        /// </summary>
        internal bool IsAutoCache;
        internal IntPtr FileHandle;
        internal IntPtr PgActionID;
        internal IntPtr CatalogContext;
        internal int RevocationChecks;
        internal int UiChoice;
        internal int UiContext;
        internal IntPtr ProviderFlags;
        internal int Flags;
        internal IntPtr ProviderData;
        internal int ExtraFlags;
        internal IntPtr CatalogPath;
        internal int StateFlags;
        internal IntPtr SignatureSettings;
        internal int SettingsFlags;
        internal IntPtr SigningCert;
        internal int CertFlags;
        internal IntPtr CertPath;
        internal int CertSettings;
        internal IntPtr CertContext;
        internal IntPtr ChainHandle;
        internal bool IsRevoked;
        /// <summary>
        /// FILETIME splits a 64-bit tick count into low and high 32-bit halves.
        /// </summary>
        internal System.Runtime.InteropServices.ComTypes.FILETIME CreationTime;
        internal IntPtr SubjectHandle;
        internal int StateAction;
        internal int PolicyFlags;
        internal IntPtr PolicyData;
        internal int PolicyChoice;
        internal int PolicyExtra;
    }

    private struct TrustFileInfo
    {
        internal int StructSize;
        internal System.Runtime.InteropServices.ComTypes.FILETIME CreationTime;
        internal int Flags;
        internal IntPtr FileHandle;
        internal int Reserved;
        internal IntPtr CatalogPath;
        internal int Revocation;
        internal int ExtraFlags;
        internal IntPtr ChainHandle;
        internal IntPtr CertHandle;
    }

    private struct ProviderData
    {
        internal int StructSize;
        internal IntPtr ProviderHandle;
        internal bool IsEnabled;
        internal bool IsRequired;
        internal bool IsCached;
        internal bool IsStale;
        internal int Flags;
        internal int StateFlags;
        internal int Revocation;
        internal IntPtr ChainHandle;
        internal bool IsTrusted;
        internal IntPtr CertHandle;
        internal int ErrorCode;
        internal bool IsSigned;
        internal IntPtr SignerHandle;
    }

    /// <summary>
    /// Nested structs are laid out inline, so the size of ProviderChain includes every embedded
    /// entry.
    /// </summary>
    private struct ProviderSigner
    {
        internal IntPtr SignerHandle;
        internal CertChainEntry Certificate;
    }

    private struct ProviderChain
    {
        internal int StructSize;
        internal CertChainEntry Issuer;
        internal CertChainEntry Subject;
        internal ProviderSigner Signer;
        internal ProviderSigner Chain;
        internal CertChainEntry Certificate;
        internal CertDataPair Flags;
        internal CertDataPair Policy;
    }

    private struct CertChainEntry
    {
        internal int StructSize;
        internal IntPtr Handle;
    }

    private struct CertDataPair
    {
        internal int StructSize;
        internal IntPtr Handle;
    }
}
