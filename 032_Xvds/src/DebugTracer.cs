/*
 * Debug tracing helpers, whose calls the compiler drops unless DEBUG is defined, plus an integer
 * parse that returns false instead of throwing.
 */
using System;
using System.Diagnostics;
using Dorvodor.Xvds;

internal class DebugTracer
{
	public DebugTracer()
	{
	}

    private const string timeStampFormat = "HH:mm:ss.fff";

    [Conditional("DEBUG")]
    public static void Log(string s) 
    {
    }

    [Conditional("DEBUG")]
    public static void ReportResult(string s, int i)
    {
        // Only codes that name an XvdsResult member get converted to a result.
        if (Enum.IsDefined(typeof(XvdsResult), i))
        {
            XvdsResult result = (XvdsResult)i;
            string text = result.ToString();
        }
    }

    [Conditional("DEBUG")]
    public static void Note(string s) 
    {
    }

    public static bool TryParse(string s, out int i)
    {
        // Any exception from int.Parse (null, bad format or overflow, e.g. "12a") gives 0 and
        // false.
        try
        {
            i = int.Parse(s);
            return true;
        }
        catch (Exception)
        {
            i = 0;
            return false;
        }
    }
}
