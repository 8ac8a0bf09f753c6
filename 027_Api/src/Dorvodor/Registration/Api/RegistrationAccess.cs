/*
 * Static entry point for the registration and licence calls. Each method and property accessor
 * packs its arguments, in parameter order, into an object array. It passes that array with a fixed
 * numeric id to MethodHandlerCache.InvokeCached and casts the returned object to its own result
 * type. Most calls pass null for both the method and the target. Initialize, UpdateOrgNameAsync,
 * GetUserDetails and IsActivationCodeValid pass their own MethodBase instead. Callers exchange
 * data with it through the four events and the RegistrationResult enum.
 */
using Dorvodor.Registration.Api.Model;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace Dorvodor.Registration.Api
{
    public static class RegistrationAccess
    {
        private static int appId;

        /// <summary>
        /// Read once, during type initialization, from the local clock, so it holds local time
        /// rather than UTC.
        /// </summary>
        private static readonly DateTime startTime = DateTime.Now;

        public static event EventHandler ConnectedCompleted;

        public static event EventHandler RegisteredCompleted;

        public static event EventHandler DeactivatedCompleted;

        /// <summary>
        /// Unlike the other three events, this one carries ActivationStatusEventArgs, so handlers
        /// receive the status value.
        /// </summary>
        public static event EventHandler<ActivationStatusEventArgs> ValidatedCompleted;

        private static RegistrationAccess.RegistrationResult registrationResult;

        private static bool validationResult;

        /// <summary>
        /// appId is the first array element and version the second. The call also receives this
        /// method's MethodBase, resolved from its handle and the RegistrationAccess type handle.
        /// </summary>
        public static void Initialize(int appId, Version version)
        {
            object[] array = new object[] { appId, version };
            MethodHandlerCache.InvokeCached(1964159, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle,
                typeof(RegistrationAccess).TypeHandle), null, array);
        }

        private static void InitializeDefaults() => MethodHandlerCache.InvokeCached(1965139, null, null, null);

        /// <summary>
        /// Getters like this one unbox the returned object, so a null result or a boxed value of
        /// another type throws rather than reading as false or zero.
        /// </summary>
        public static bool IsConnected => (bool)MethodHandlerCache.InvokeCached(1962831, null, null, null);

        public static Product Product => (Product)MethodHandlerCache.InvokeCached(1962862, null, null, null);

        public static string ToolId => (string)MethodHandlerCache.InvokeCached(1962761, null, null, null);

        public static int ProductKeyLength => (int)MethodHandlerCache.InvokeCached(1962785, null, null, null);

        public static bool Failed3Times => (bool)MethodHandlerCache.InvokeCached(1962809, null, null, null);

        /// <summary>
        /// The getter and the private setter use separate ids. The setter sends value boxed as the
        /// only array element, so only code in this class can change the stored result.
        /// </summary>
        public static RegistrationAccess.RegistrationResult RegistrationResultProperty
        {
            get => (RegistrationAccess.RegistrationResult)MethodHandlerCache.InvokeCached(1962732, null, null, null);
            private set
            {
                object[] array = new object[] { value };
                MethodHandlerCache.InvokeCached(1962747, null, null, array);
            }
        }

        /// <summary>
        /// Uses the same split of get and set ids as RegistrationResultProperty, with a private
        /// setter.
        /// </summary>
        public static bool DeactivationResult
        {
            get => (bool)MethodHandlerCache.InvokeCached(1962643, null, null, null);
            private set
            {
                object[] array = new object[] { value };
                MethodHandlerCache.InvokeCached(1962671, null, null, array);
            }
        }

        public static bool ClockErrorAtStartup => (bool)MethodHandlerCache.InvokeCached(1962564, null, null, null);

        public static bool ClockErrorAtRuntime => (bool)MethodHandlerCache.InvokeCached(1962452, null, null, null);

        /// <summary>
        /// The formatted tool id is passed exactly as given; no trimming or null check happens
        /// before the call.
        /// </summary>
        public static bool ValidateToolId(string formattedToolId)
        {
            object[] array = new object[] { formattedToolId };
            return (bool)MethodHandlerCache.InvokeCached(1962413, null, null, array);
        }

        public static int AuthenticateUser() => (int)MethodHandlerCache.InvokeCached(1962305, null, null, null);

        public static void SetUserAsTelnezo() => MethodHandlerCache.InvokeCached(1962336, null, null, null);

        public static void ClearUserDetails() => MethodHandlerCache.InvokeCached(1962243, null, null, null);

        /// <summary>
        /// Returns the Task produced by the call, and awaiting it yields the string. A result that
        /// isn't a Task&lt;string&gt; fails at the cast before anything can be awaited.
        /// </summary>
        public static Task<string> UpdateOrgNameAsync()
        {
            return (Task<string>)MethodHandlerCache.InvokeCached(1962267, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle,
                typeof(RegistrationAccess).TypeHandle), null, null);
        }

        public static string AppDataPath => (string)MethodHandlerCache.InvokeCached(1963737, null, null, null);

        /// <summary>
        /// Unlike RegistrationResultProperty and DeactivationResult, this property has a public
        /// setter, so any caller can change the value.
        /// </summary>
        public static string Language
        {
            get => (string)MethodHandlerCache.InvokeCached(1963661, null, null, null);
            set
            {
                object[] array = new object[] { value };
                MethodHandlerCache.InvokeCached(1963692, null, null, array);
            }
        }

        public static ActivationStatus LicenseActivationStatus => (ActivationStatus)MethodHandlerCache.InvokeCached(1963610, null, null, null);

        public static bool ConfirmRegistrationValid() => (bool)MethodHandlerCache.InvokeCached(1963239, null, null, null);

        public static bool ValidateSecurityCode() => (bool)MethodHandlerCache.InvokeCached(1963103, null, null, null);

        public static void InitializeRegistration() => MethodHandlerCache.InvokeCached(1963127, null, null, null);

        public static void Cleanup() => MethodHandlerCache.InvokeCached(1963065, null, null, null);

        public static bool RegistrationValid => (bool)MethodHandlerCache.InvokeCached(1952235, null, null, null);

        /// <summary>
        /// The returned object must be a boxed ulong exactly; a boxed long or uint fails to unbox
        /// here.
        /// </summary>
        public static ulong ClientChallengCode => (ulong)MethodHandlerCache.InvokeCached(1951948, null, null, null);


        public static bool LicenseExpired => (bool)MethodHandlerCache.InvokeCached(1951972, null, null, null);

        public static bool RunningOnVM => (bool)MethodHandlerCache.InvokeCached(1951925, null, null, null);

        public static Uri RegistrationWebsite => (Uri)MethodHandlerCache.InvokeCached(1951821, null, null, null);

        public static Uri RecoverUsername => (Uri)MethodHandlerCache.InvokeCached(1951852, null, null, null);

        public static Uri RecoverPassword => (Uri)MethodHandlerCache.InvokeCached(1951759, null, null, null);

        public static Uri CreateAccount => (Uri)MethodHandlerCache.InvokeCached(1951790, null, null, null);

        public static void ResetRegistrationAttemptCount() => MethodHandlerCache.InvokeCached(1953737, null, null, null);

        public static void Connect() => MethodHandlerCache.InvokeCached(1953775, null, null, null);

        /// <summary>
        /// Returns the call's Task, while Connect and the other void members drop whatever the call
        /// returns.
        /// </summary>
        public static Task ConnectAsync() => (Task)MethodHandlerCache.InvokeCached(1953678, null, null, null);

        public static void RegisterProduct() => MethodHandlerCache.InvokeCached(1953705, null, null, null);

        public static void DeactivateSoftwareLicense() => MethodHandlerCache.InvokeCached(1953537, null, null, null);
        public static bool ReleaseSoftwareLicense() => (bool)MethodHandlerCache.InvokeCached(1953568, null, null, null);

        public static bool ReleaseSoftwareLicenseAndClearKey() => (bool)MethodHandlerCache.InvokeCached(1953475, null, null, null);

        /// <summary>
        /// productKey goes first and serialNumber second, with serialNumber boxed into the array as
        /// an int.
        /// </summary>
        public static int ProductKeyRenew(string productKey, int serialNumber)
        {
            object[] array = new object[] { productKey, serialNumber };
            return (int)MethodHandlerCache.InvokeCached(1953528, null, null, array);
        }

        /// <summary>
        /// Returns the dictionary from the call as it is, passing this method's MethodBase the same
        /// way Initialize does.
        /// </summary>
        public static Dictionary<string, string> GetUserDetails() =>
            (Dictionary<string, string>)MethodHandlerCache.InvokeCached(1953443,
                MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle,
                    typeof(RegistrationAccess).TypeHandle), null, null);

        public static bool AttemptToClearClockTamper() => (bool)MethodHandlerCache.InvokeCached(1953356, null, null, null);
        public static bool IsActivationCodeValid(string activationCode)
        {
            object[] array = new object[] { activationCode };
            return (bool)MethodHandlerCache.InvokeCached(1953237,
                MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle,
                    typeof(RegistrationAccess).TypeHandle), null, array);
        }

        public static bool ValidateActivationCodeAgainstToolId() => (bool)MethodHandlerCache.InvokeCached(1953096, null, null, null);

        public static bool ValidateActivationCode() => (bool)MethodHandlerCache.InvokeCached(1953131, null, null, null);

        public static bool ValidateTokenActivationCode() => (bool)MethodHandlerCache.InvokeCached(1952978, null, null, null);

        public static void RenewActivationCode() => MethodHandlerCache.InvokeCached(1952837, null, null, null);

        /// <summary>
        /// Returns void, so callers get no Task to await and no value to check.
        /// </summary>
        public static void ValidateRegistrationAsync() => MethodHandlerCache.InvokeCached(1952868, null, null, null);

        public static void GetServerTime() => MethodHandlerCache.InvokeCached(1950718, null, null, null);


        #region RegistrationResult Enum

        /// <summary>
        /// Success is 0 and each later member counts up by one, so Fail is 10 and IsNotToken is 12.
        /// Results cast from InvokeCached map by number, so reordering or inserting members changes
        /// what each stored value means.
        /// </summary>
        public enum RegistrationResult
        {
            Success = 0,
            AppIdMismatch,
            CustomerId,
            UserRegistrationFailed,
            ClockError,
            ConnectionClosed,
            Timeout,
            InvalidProductKeySerialNumber,
            ToolIdInUse,
            ProductKeyInUse,
            Fail,
            ProductKeyExpired,
            IsNotToken,
        }

        #endregion RegistrationResult Enum
    }
}
