using System;
using System.Diagnostics;
using System.Reflection;

/// <summary>
/// Entry of the obfuscator's runtime that runs a hidden method body by its id. The bodies live encrypted in the
/// obfuscator's resources, which are not decoded here; so no hidden body runs: each member reached through here
/// answers a refusal (not registered, not valid, not activated, expired), never a pass.
/// </summary>
internal static class MethodHandlerCache
{
    internal static object InvokeCached(int id, MethodBase method, object instance, object[] args)
    {
        return Refusal.For(new StackFrame(1, false).GetMethod());
    }
}

/// <summary>The refusal a hidden member answers, from the member's name and return type.</summary>
internal static class Refusal
{
    internal static object For(MethodBase caller)
    {
        Type type = (caller as MethodInfo)?.ReturnType ?? typeof(void);
        string name = caller?.Name ?? string.Empty;

        if (type == typeof(bool))
        {
            // members that tell of a fault answer that the fault is there
            return name.Contains("Expired") || name.Contains("ClockError") || name.Contains("Failed");
        }
        if (type == typeof(Dorvodor.Registration.Api.ActivationStatus))
        {
            return name.Contains("Expired") ? Dorvodor.Registration.Api.ActivationStatus.Expired : Dorvodor.Registration.Api.ActivationStatus.NotValid;
        }
        if (type == typeof(Dorvodor.Registration.Api.RegistrationAccess.RegistrationResult))
        {
            return Dorvodor.Registration.Api.RegistrationAccess.RegistrationResult.Fail;
        }
        if (type == typeof(System.Threading.Tasks.Task))
        {
            return System.Threading.Tasks.Task.FromResult(false);
        }
        if (type == typeof(System.Threading.Tasks.Task<string>))
        {
            return System.Threading.Tasks.Task.FromResult<string>(null);
        }
        if (type.IsValueType && type != typeof(void))
        {
            return type == typeof(int) ? -1 : Activator.CreateInstance(type);
        }
        return null;
    }
}
