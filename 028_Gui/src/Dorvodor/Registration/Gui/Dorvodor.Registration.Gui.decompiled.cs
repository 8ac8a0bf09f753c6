/*
 * Declares Windows trust-verification and module-lookup interop, together with the public static
 * entry points of a registration wizard. Most method bodies box their parameters into an object
 * array and pass it, with a numeric identifier, to CallDispatcher.Invoke, then cast the returned
 * object to the declared result type. WinTrustInterop holds P/Invoke declarations for wintrust.dll
 * and kernel32.dll plus structs for marshaling, and its internal helpers reach the dispatcher
 * rather than those imports. RegistrationWizard keeps process-wide static state, and Run,
 * RunAsToken, CheckForUpdates and Deactivate each call a page-showing helper before dispatching.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dorvodor.Registration.Api;
using ComTypes = System.Runtime.InteropServices.ComTypes;

internal static class WinTrustInterop
{
	/// <summary>
	/// Field order and widths follow the WINTRUST_DATA layout that WinVerifyTrust reads, so
	/// reordering fields or changing an int to nint breaks the native read; structSize must hold
	/// the marshaled size.
	/// </summary>
	private struct TrustVerificationData
	{
		internal int structSize;

		internal nint policyCallbackData;

		internal nint sipClientData;

		internal int uiChoice;

		internal int revocationChecks;

		internal int unionChoice;

		internal nint filePath;

		internal int stateAction;

		internal nint stateData;

		internal nint urlReference;

		internal int providerFlags;

		internal int uiContext;

		internal nint signatureSettings;
	}

	private struct TrustProviderInfo
	{
		internal int structSize;

		internal int flags;

		internal int options;

		internal int index;

		internal int reserved;

		internal nint handle;
	}

	private struct ProviderChainInfo
	{
		internal int version;

		internal nint signerHandle;

		internal nint certHandle;

		internal nint contextHandle;
	}

	private struct FileInfoRecord
	{
		internal int size;

		internal nint fileHandle;

		internal bool isSigned;

		internal nint fileNameHandle;

		internal nint hashHandle;

		internal nint catalogHandle;

		internal int hashLength;

		internal int flags;

		internal int reserved;

		internal nint subjectHandle;

		internal int attributeCount;

		internal nint attributesHandle;

		internal int memberCount;

		internal nint memberHandle;

		internal int fieldIndex;

		internal nint fieldHandle;

		internal int valueLength;

		internal nint valueHandle;

		internal int timeStampCount;

		internal nint timeStampHandle;

		internal int signerCount;

		internal nint signerHandle;

		internal nint certContext;

		internal bool hasTimestamp;

		internal ComTypes.FILETIME timestamp;

		internal nint publisherHandle;

		internal int reserved1;

		internal int reserved2;

		internal nint reserved3;

		internal int flagsEx;

		internal int statusFlags;
	}

	private struct TimestampRecord
	{
		internal int length;

		internal ComTypes.FILETIME createdTime;

		internal int entryCount;

		internal nint entriesHandle;

		internal int revision;

		internal nint nameHandle;

		internal int reserved;

		internal int status;

		internal nint signatureHandle;

		internal nint catalogHandle;
	}

	private struct SignerFlags
	{
		internal int size;

		internal nint pathHandle;

		internal bool isRevoked;

		internal bool isTrusted;

		internal bool isExpired;

		internal bool isSelfSigned;

		internal int keyUsage;

		internal int depth;

		internal int flags;

		internal nint issuerHandle;

		internal bool isTimestamped;

		internal nint subjectHandle;

		internal int attempts;

		internal bool isCached;

		internal nint contextHandle;
	}

	private struct ChainEntry
	{
		internal nint handle;

		internal SizedHandle link;
	}

	private struct ChainLayout
	{
		internal int count;

		internal SizedHandle first;

		internal SizedHandle last;

		internal ChainEntry primary;

		internal ChainEntry secondary;

		internal SizedHandle parent;

		internal SizedHandleRef leftRef;

		internal SizedHandleRef rightRef;
	}

	private struct SizedHandle
	{
		internal int size;

		internal nint handle;
	}

	private struct SizedHandleRef
	{
		internal int size;

		internal nint handle;
	}

	/// <summary>
	/// WinVerifyTrust returns 0 when the subject is trusted and an HRESULT-style error code
	/// otherwise, so callers must compare against zero rather than treat the result as a boolean.
	/// </summary>
	[DllImport("wintrust.dll", EntryPoint = "WinVerifyTrust")]
	private static extern int WinVerifyTrust(nint windowHandle, nint actionId, nint data);

	[DllImport("wintrust.dll", EntryPoint = "WTHelperProvDataFromStateData")]
	private static extern nint WTHelperProvDataFromStateData(nint stateData);

	[DllImport("wintrust.dll", EntryPoint = "WTHelperGetProvSignerFromChain")]
	private static extern nint WTHelperGetProvSignerFromChain(nint providerData, int signerIndex, bool counterSigner, int counterSignerIndex);

	[DllImport("wintrust.dll", EntryPoint = "WTHelperGetProvCertFromChain")]
	private static extern nint WTHelperGetProvCertFromChain(nint signer, int certIndex);

	[DllImport("kernel32.dll", EntryPoint = "GetModuleHandle", CharSet = CharSet.Unicode)]
	private static extern nint GetModuleHandle(string moduleName);

	/// <summary>
	/// SetLastError lets Marshal.GetLastWin32Error report the failure; size must not exceed the
	/// StringBuilder capacity, and the return value is the count of characters written, with 0 on
	/// failure.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint = "GetModuleFileName", CharSet = CharSet.Unicode, SetLastError = true)]
	private static extern uint GetModuleFileName([In] nint module, [Out] StringBuilder fileName, [In][MarshalAs(UnmanagedType.U4)] int size);

	/// <summary>
	/// The (nint) cast unboxes, so the dispatcher must return a boxed nint; a boxed int or long
	/// throws InvalidCastException, and null throws NullReferenceException.
	/// </summary>
	internal static nint GetLibraryHandle(string name)
	{
		object[] args = new object[] { name };
		return (nint)CallDispatcher.Invoke(1246658, null, null, args);
	}

	/// <summary>
	/// Same unboxing rule as GetLibraryHandle: the dispatched result must be a boxed bool.
	/// </summary>
	internal static bool IsHandleValid(nint handle)
	{
		object[] args = new object[] { handle };
		return (bool)CallDispatcher.Invoke(1246681, null, null, args);
	}

	internal static bool IsPathAllowed(string path)
	{
		object[] args = new object[] { path };
		return (bool)CallDispatcher.Invoke(1246487, null, null, args);
	}

	/// <summary>
	/// Unlike the other helpers, this passes its own MethodBase, resolved from the current method
	/// handle within WinTrustInterop, as the dispatcher's second argument.
	/// </summary>
	private static bool VerifyFile(string path)
	{
		object[] args = new object[] { path };
		return (bool)CallDispatcher.Invoke(1246282, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(WinTrustInterop).TypeHandle), null, args);
	}
}
namespace Dorvodor.Registration.Gui
{
	[Serializable]
	public class InvalidDialogResultException : Exception
	{
		/// <summary>
		/// A get-only auto-property override, so Message returns this property's backing value
		/// instead of the text held by the base Exception.
		/// </summary>
		public override string Message { get; }
	}
	[Serializable]
	public class InvalidRegistrationException : Exception
	{
		public override string Message { get; }
	}
	public static partial class RegistrationWizard
	{
		/// <summary>
		/// Both fields are readonly, so they can only be set during construction.
		/// </summary>
		internal class RegistrationEventArgs : EventArgs
		{
			private readonly bool success;

			private readonly string message;
		}

		private static EventHandler pendingHandler;

		/// <summary>
		/// volatile makes writes from one thread visible to reads on another without a lock, but it
		/// does not make check-then-set sequences atomic.
		/// </summary>
		private static volatile bool isRunning;

		private static Icon windowIcon;

		private static Image bannerImage;

		private static Image logoImage;

		private static Control ownerControl;

		private static string productName;

		/// <summary>
		/// Dispatched again on every read and never cached, so repeated reads may differ and each
		/// read pays the call cost.
		/// </summary>
		public static bool LicenseExpired => (bool)CallDispatcher.Invoke(1247437, null, null, null);

		/// <summary>
		/// A static event keeps each subscriber reachable for the life of the process until it is
		/// removed with -=.
		/// </summary>
		public static event EventHandler RegistrationCompleted;

		/// <summary>
		/// The three ints are boxed in parameter order; the Version overload below uses a different
		/// identifier, so the two overloads are not interchangeable.
		/// </summary>
		public static void Initialize(int appId, int majorVersion, int minorVersion)
		{
			object[] args = new object[] { appId, majorVersion, minorVersion };
			CallDispatcher.Invoke(1247461, null, null, args);
		}

		public static void Initialize(int appId, Version version)
		{
			object[] args = new object[] { appId, version };
			CallDispatcher.Invoke(1247382, null, null, args);
		}

		private static void EnsureInitialized()
		{
			CallDispatcher.Invoke(1250592, null, null, null);
		}

		private static bool CheckRegistration()
		{
			return (bool)CallDispatcher.Invoke(1251264, null, null, null);
		}

		/// <summary>
		/// The ref parameter travels through the array: the value is boxed into args[0], the
		/// dispatcher may replace that slot, and the slot is read back. For example, if args[0]
		/// ends up as a boxed 42UL, the caller's clientcode becomes 42 even when result is false.
		/// </summary>
		public static bool Run(ref ulong clientcode)
		{
			ShowPages();
			object[] args = new object[] { clientcode };
			bool result = (bool)CallDispatcher.Invoke(1250226, null, null, args);
			// The unboxing cast requires the slot to still hold a boxed ulong; any other type
			// throws before clientcode is updated.
			clientcode = (ulong)args[0];
			return result;
		}

		private static bool ShowWizard()
		{
			return (bool)CallDispatcher.Invoke(1250170, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(RegistrationWizard).TypeHandle), null, null);
		}

		/// <summary>
		/// Follows the same copy-in, copy-out pattern as Run but uses its own identifier.
		/// </summary>
		public static bool RunAsToken(ref ulong clientcode)
		{
			ShowPages();
			object[] args = new object[] { clientcode };
			bool result = (bool)CallDispatcher.Invoke(1252956, null, null, args);
			clientcode = (ulong)args[0];
			return result;
		}

		/// <summary>
		/// The cast needs the exact Task&lt;(RegistrationResult, int)&gt; type; the caller awaits
		/// the task to get the result and the int together.
		/// </summary>
		private static Task<(RegistrationAccess.RegistrationResult, int)> QueryRegistrationAsync()
		{
			return (Task<(RegistrationAccess.RegistrationResult, int)>)CallDispatcher.Invoke(1252900, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(RegistrationWizard).TypeHandle), null, null);
		}

		/// <summary>
		/// Both flags default to false, and the page helper receives the same pair before
		/// dispatching.
		/// </summary>
		public static void CheckForUpdates(bool forceRecheck = false, bool mustBeRegistered = false)
		{
			ShowCheckForUpdates(forceRecheck, mustBeRegistered);
			object[] args = new object[] { forceRecheck, mustBeRegistered };
			CallDispatcher.Invoke(1252342, null, null, args);
		}

		public static void Deactivate()
		{
			ShowDeactivation();
			CallDispatcher.Invoke(1252197, null, null, null);
		}

		/// <summary>
		/// Unlike Deactivate, this shows no page before dispatching.
		/// </summary>
		public static void UnregisterAndClear()
		{
			CallDispatcher.Invoke(1252084, null, null, null);
		}
	}
}
