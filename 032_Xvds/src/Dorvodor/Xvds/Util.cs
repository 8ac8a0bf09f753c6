/*
 * Holds output helpers that are only called in builds with DEBUG defined, and an integer parser
 * that returns false instead of throwing.
 */
using System;
using System.Diagnostics;



namespace Dorvodor.Xvds
{
    internal class Util
    {
        private const string TimeString = "HH:mm:ss.fff";

        /// <summary>
        /// In builds without the DEBUG symbol, calls to these methods are left out entirely, so
        /// their arguments are not evaluated either.
        /// </summary>
        [Conditional("DEBUG")]
        public static void OutputError(string message)
        {
            
        }

        [Conditional("DEBUG")]
        public static void OutputError(string message, int vdsResult)
        {
            if (Enum.IsDefined(typeof(XvdsResult), vdsResult))
            {
                string vdsResultName = ((XvdsResult)vdsResult).ToString();
            }
        }

        [Conditional("DEBUG")]
        public static void OutputMessage(string message)
        {
        }
        
        /// <summary>
        /// Any exception from Int32.Parse (a null, badly formatted or out-of-range string) gives 0
        /// and false: "12" gives 12 and true, "abc" gives 0 and false. LogFaultCode relies on that
        /// 0. Parsing uses the current culture.
        /// </summary>
        public static bool TryParse(string s, out int result)
        {
            try
            {
                result = Int32.Parse(s);
                return true;
            }
            catch (Exception)
            {
                result = 0;
                return false;
            }
        }
    }
}
