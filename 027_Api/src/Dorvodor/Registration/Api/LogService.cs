/*
 * Declares the log line limit, file names and timestamp format, plus a shared static instance and
 * its file path.
 */
namespace Dorvodor.Registration.Api
{
    internal class LogService
    {
        private const int MAXLINES = 1000000;
        private const string LOGFILE = "DorvodorRegistration.log";
        private const string LOGFILENAME = "IDSC";
        private const string DATEFORMAT = "yyyy-MM-dd HH:mm:ss.fff";

        private static LogService instance;

        private readonly string filepath;
    }
}
