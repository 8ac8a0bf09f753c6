/*
 * Verifies the signature of AssemblyAnchor's assembly, raising a SecurityException through
 * ExceptionHelper when the check fails.
 */
using System.Reflection;
using System.Security;

internal class AssemblyGuard {
    [System.Diagnostics.DebuggerNonUserCode] public static void VerifyAssembly() {
            bool a=SignatureChecker.Check(typeof(AssemblyAnchor).Assembly,false);
            if(!a)ExceptionHelper.Raise(new SecurityException());
        }
}
