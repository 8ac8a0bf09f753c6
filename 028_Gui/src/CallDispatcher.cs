using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;
using Dorvodor.Registration.Api;

/// <summary>
/// Entry of the obfuscator's runtime that runs a hidden method body by its id. The bodies live encrypted in the
/// obfuscator's resources, which are not decoded here; so no hidden body runs: each member reached through here
/// answers a refusal (not registered, not valid, expired), never a pass.
/// </summary>
internal static class CallDispatcher
{
    internal static object Invoke(int id, MethodBase method, object instance, object[] args)
    {
        var caller = new StackFrame(1, false).GetMethod() as MethodInfo;
        Type type = caller?.ReturnType ?? typeof(void);

        if (type == typeof(bool))
        {
            return caller.Name.Contains("Expired");
        }
        if (type == typeof(Task<(RegistrationAccess.RegistrationResult, int)>))
        {
            return Task.FromResult((RegistrationAccess.RegistrationResult.Fail, -1));
        }
        return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
    }
}
