using System;
using System.Reflection;

/// <summary>
/// Marks this assembly for the licence self-check.
/// </summary>
internal class AssemblyAnchor
{
}

internal static class SignatureChecker
{
    /// <summary>
    /// True when the assembly carries a strong-name public key; an unsigned one gives false, or
    /// a SecurityException when throwOnFailure is set.
    /// </summary>
    public static bool Check(Assembly assembly, bool throwOnFailure)
    {
        var publicKey = assembly.GetName().GetPublicKey();
        var signed = publicKey != null && publicKey.Length > 0;
        if (!signed && throwOnFailure)
            throw new System.Security.SecurityException();
        return signed;
    }
}

internal static class ExceptionHelper
{
    public static void Raise(Exception exception)
    {
        throw exception;
    }
}

internal static class ProductInfo
{
    public const string ProductName = RenderDefaults.SvgReaderName;
}
