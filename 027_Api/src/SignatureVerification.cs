/*
 * Windows file-signature checking built on WinVerifyTrust and its WTHelper functions from
 * wintrust.dll, plus module-path lookups from kernel32.dll. The four internal and private methods
 * pack their argument into an object array and forward it to MethodHandlerCache.InvokeCached, then
 * cast the result to IntPtr or bool. The private structs use the default sequential layout, so
 * their field order and field types decide the marshalled memory layout.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

internal static class SignatureVerification
{
  /// <summary>
  /// Takes a window handle, a pointer to the action GUID and a pointer to the trust data, and
  /// returns zero when the subject is trusted. Any other value is an error or trust-failure code.
  /// </summary>
  [DllImport("wintrust.dll", EntryPoint = "WinVerifyTrust")]
  private static extern int WinVerifyTrust(IntPtr hWind, IntPtr pgActionID, IntPtr pWVTData);

  /// <summary>
  /// Returns the provider data tied to the state handle that a WinVerifyTrust call leaves behind.
  /// It stays usable only until that state is closed with a later WinVerifyTrust call.
  /// </summary>
  [DllImport("wintrust.dll", EntryPoint = "WTHelperProvDataFromStateData")]
  private static extern IntPtr WTHelperProvDataFromStateData(IntPtr hStateData);

  /// <summary>
  /// Selects signer idxSigner from the provider data. When fCounterSigner is true, idxCounterSigner
  /// picks one of that signer's counter-signers instead.
  /// </summary>
  [DllImport("wintrust.dll", EntryPoint = "WTHelperGetProvSignerFromChain")]
  private static extern IntPtr WTHelperGetProvSignerFromChain(IntPtr pProvData, int idxSigner, bool fCounterSigner, int idxCounterSigner);

  /// <summary>
  /// Returns certificate idxCert from a signer's chain, where index 0 is the signing certificate
  /// itself.
  /// </summary>
  [DllImport("wintrust.dll", EntryPoint = "WTHelperGetProvCertFromChain")]
  private static extern IntPtr WTHelperGetProvCertFromChain(IntPtr pSgnr, int idxCert);

  [DllImport("kernel32.dll", EntryPoint = "GetModuleHandle", CharSet = CharSet.Unicode)]
  private static extern IntPtr GetModuleHandle(string moduleName);

  /// <summary>
  /// Fills a StringBuilder whose capacity, in characters, is passed as nSize. It returns the number
  /// of characters copied, or 0 on failure, and because SetLastError is true the reason is readable
  /// through Marshal.GetLastWin32Error.
  /// </summary>
  [DllImport("kernel32.dll", EntryPoint = "GetModuleFileName", CharSet = CharSet.Unicode, SetLastError = true)]
  private static extern uint GetModuleFileName([In] IntPtr hModule, [Out] StringBuilder lpFilename, [In][MarshalAs(UnmanagedType.U4)] int nSize);

  internal static IntPtr GetSignatureHandle(string signedFileName)
  {
    object[] array = new object[] { signedFileName };
    // IntPtr is a value type, so a null result from the call throws at this unboxing cast.
    return (IntPtr) MethodHandlerCache.InvokeCached(1960901, null, null, array);
  }

  internal static bool IsHandleTrusted(IntPtr handle)
  {
    object[] array = new object[] { handle };
    return (bool) MethodHandlerCache.InvokeCached(1960926, null, null, array);
  }

  internal static bool IsFileSigned(string signedFilePath)
  {
    object[] array = new object[] { signedFilePath };
    return (bool) MethodHandlerCache.InvokeCached(1960720, null, null, array);
  }

  private static bool CheckFileSignature(string fileName)
  {
    object[] array = new object[] { fileName };
    // Unlike the three internal checks, this private one also passes its own MethodBase, resolved
    // from its handle and the SignatureVerification type handle.
    return (bool) MethodHandlerCache.InvokeCached(1960525, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle,
      typeof(SignatureVerification).TypeHandle), null, array);
  }

  /// <summary>
  /// Pointer fields take 8 bytes in a 64-bit process and 4 in a 32-bit one, so this struct's total
  /// size and later field offsets depend on the process bitness.
  /// </summary>
  private struct WinTrustData
  {
    internal int StructSize;
    internal IntPtr StateData;
    internal IntPtr PolicyCallbackData;
    internal int UiChoice;
    internal int RevocationChecks;
    internal int UnionChoice;
    internal IntPtr FileInfo;
    internal int StateAction;
    internal IntPtr StateHandle;
    internal IntPtr UrlReference;
    internal int ProviderFlags;
    internal int UiContext;
    internal IntPtr Signature;
  }

  private struct ProviderFileInfo
  {
    internal int StructSize;
    internal int FilePath;
    internal int FileHandle;
    internal int KnownSubject;
    internal int Options;
    internal IntPtr Extra;
  }

  private struct CatalogInfo
  {
    internal int StructSize;
    internal IntPtr CatalogVersion;
    internal IntPtr CatalogFilePath;
    internal IntPtr MemberTag;
  }

  /// <summary>
  /// The bool fields marshal as 4-byte Win32 BOOL values by default, not as single bytes, so every
  /// later offset assumes 4 bytes each.
  /// </summary>
  private struct ProviderSignerData
  {
    internal int StructSize;
    internal IntPtr SignerChainHandle;
    internal bool IsCounterSigner;
    internal IntPtr Reserved1;
    internal IntPtr Reserved2;
    internal IntPtr Reserved3;
    internal int SignerIndex;
    internal int Version;
    internal int Reserved4;
    internal IntPtr Flags;
    internal int Count;
    internal IntPtr Certificates;
    internal int Reserved5;
    internal IntPtr Reserved6;
    internal int Reserved7;
    internal IntPtr Reserved8;
    internal int Reserved9;
    internal IntPtr Reserved10;
    internal int Reserved11;
    internal IntPtr Reserved12;
    internal int Reserved13;
    internal IntPtr Reserved14;
    internal IntPtr Reserved15;
    internal bool HasTimestamp;
    /// <summary>
    /// Holds 100-nanosecond ticks since 1601 UTC, split into low and high 32-bit halves. To read
    /// it, combine ((long)high &lt;&lt; 32) | (uint)low and pass the result to
    /// DateTime.FromFileTimeUtc.
    /// </summary>
    internal System.Runtime.InteropServices.ComTypes.FILETIME SigningTime;
    internal IntPtr Reserved16;
    internal int Reserved17;
    internal int Reserved18;
    internal IntPtr Reserved19;
    internal int Reserved20;
    internal int Reserved21;
  }

  private struct ProviderCertData
  {
    internal int StructSize;
    internal System.Runtime.InteropServices.ComTypes.FILETIME ValidFrom;
    internal int Flags;
    internal IntPtr CertHandle;
    internal int Index;
    internal IntPtr Reserved1;
    internal int Reserved2;
    internal int Reserved3;
    internal IntPtr Reserved4;
    internal IntPtr Reserved5;
  }

  /// <summary>
  /// Its bool fields also marshal as 4-byte BOOL values, so the struct's size depends on each bool
  /// taking 4 bytes.
  /// </summary>
  private struct ProviderSettings
  {
    internal int StructSize;
    internal IntPtr Handle;
    internal bool IsEnabled;
    internal bool AllowSoftware;
    internal bool AllowRevoked;
    internal bool AllowExpired;
    internal int Reserved1;
    internal int Reserved2;
    internal int Reserved3;
    internal IntPtr Reserved4;
    internal bool IsValid;
    internal IntPtr Reserved5;
    internal int Reserved6;
    internal bool IsTrusted;
    internal IntPtr Reserved7;
  }

  private struct ProviderEntry
  {
    internal IntPtr Handle;
    internal SignatureVerification.ChainLink Link;
  }

  /// <summary>
  /// Embeds ChainLink, ProviderEntry and ChainCertificate by value, so its size is the sum of those
  /// nested sizes plus padding.
  /// </summary>
  private struct ProviderChain
  {
    internal int Count;
    internal SignatureVerification.ChainLink First;
    internal SignatureVerification.ChainLink Last;
    internal SignatureVerification.ProviderEntry Primary;
    internal SignatureVerification.ProviderEntry Secondary;
    internal SignatureVerification.ChainLink Tail;
    internal SignatureVerification.ChainCertificate Header;
    internal SignatureVerification.ChainCertificate Footer;
  }

  /// <summary>
  /// An int followed by an IntPtr. In a 64-bit process, 4 bytes of padding align Handle to offset
  /// 8, making the struct 16 bytes, while in a 32-bit process it is 8.
  /// </summary>
  private struct ChainLink
  {
    internal int Index;
    internal IntPtr Handle;
  }

  private struct ChainCertificate
  {
    internal int Index;
    internal IntPtr Handle;
  }
}
