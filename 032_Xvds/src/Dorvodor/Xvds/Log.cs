/*
 * Formats datapoint readings and fault codes as tab-separated rows and appends them to per-module
 * ".tab" files in the configured log folder. Each logging method builds a file name from the
 * module name plus a row of text, then passes both to WriteToValidationLog. That method creates
 * the folder if needed, deletes a file that has grown past the size limit, writes a header row
 * into an empty file and appends the row. All of them read one LogSettings object, taken from
 * LogSettings.Instance when the class is first used.
 */
using System;
using System.IO;
using System.Globalization;

namespace Dorvodor.Xvds
{
    internal static class Log
    {
        internal static LogSettings Settings
        {
            get { return settings; }
        }

        /// <summary>
        /// Writes to "&lt;module&gt;_CalibrationDatapointOutput.tab" with the DataPoint header, in
        /// the same column layout as LogDatapoint; only datapoint is null-checked, so callers must
        /// pass a non-null xvdsApi.
        /// </summary>
        internal static void LogCalibrationDatapoint(IXvdsDatapoint datapoint, IDeviceApi xvdsApi)
        {
            if (datapoint == null)
            {
                throw new ArgumentNullException("datapoint");
            }

            string fileName = string.Format("{0}_CalibrationDatapointOutput{1}", datapoint.Module.Name, LogFileExtension);

			uint chipId;
	    	// The out value fills the first (PID) column; the call's return value is not examined.
	    	xvdsApi.WI_GetPIDForVDSID(datapoint.Module.Handle, datapoint.Id, out chipId);
			string value = datapoint.Value;

            // Column order has to match the DataPoint header in WriteToValidationLog: PID,
            // Category, VDSID, Name, Unit System, Value, Units, joined by tabs.
            string message = chipId.ToString(CultureInfo.InvariantCulture) + "\t"
                             + datapoint.Category.Description + "\t"
                             + datapoint.Id.ToString(CultureInfo.InvariantCulture) + "\t"
                             + datapoint.LongDescription + "\t"
                             + datapoint.Module.UnitType + "\t"
                             + value + "\t"
                             + datapoint.Units;

            WriteToValidationLog(LogFileType.DataPoint, fileName, message);
        }

        /// <summary>
        /// Same row as LogCalibrationDatapoint, but written to
        /// "&lt;module&gt;_DatapointOutput.tab", so the two kinds of output never share a file.
        /// </summary>
        internal static void LogDatapoint(IXvdsDatapoint datapoint, IDeviceApi xvdsApi)
        {
            if (datapoint == null)
            {
                throw new ArgumentNullException("datapoint");
            }

            string fileName = string.Format("{0}_DatapointOutput{1}", datapoint.Module.Name, LogFileExtension);
	    
		    uint chipId;
		    xvdsApi.WI_GetPIDForVDSID(datapoint.Module.Handle, datapoint.Id, out chipId);

            string value = datapoint.Value;

		    string message = chipId.ToString(CultureInfo.InvariantCulture) + "\t"
                             + datapoint.Category.Description + "\t"
                             + datapoint.Id.ToString(CultureInfo.InvariantCulture) + "\t"
                             + datapoint.LongDescription + "\t"
                             + datapoint.Module.UnitType + "\t"
                             + value + "\t"
                             + datapoint.Units;
           

            WriteToValidationLog(LogFileType.DataPoint, fileName, message);
        }

        /// <summary>
        /// A module with a null or empty name is skipped without writing anything. Otherwise the
        /// row goes to "&lt;module&gt;_FaultCodeOutput.tab".
        /// </summary>
        internal static void LogFaultCode(IXvdsFaultCode faultCode)
        {
            if (faultCode == null)
            {
                throw new ArgumentNullException("faultCode");
            }

            if (!string.IsNullOrEmpty(faultCode.Module.Name))
            {
                LogFileType logType = LogFileType.FaultCode;
                string fileName = string.Format("{0}_FaultCodeOutput{1}", faultCode.Module.Name,
                                                LogFileExtension);

                string message = string.Empty;

                // Only an exact, case-sensitive "ECU" name switches to the five-column OBD2 layout
                // and header; every other module uses the eleven-column layout.
                if (faultCode.Module.Name.Equals("ECU"))
                {
                    logType = LogFileType.FaultCodeOBD2;
                    string activeStatus = faultCode.IsActive ? "Active" : "Inactive";
                    message = faultCode.Group.Value + "\t"
                                 + faultCode.Id.Value + "\t"
                                 + faultCode.Description + "\t"
                                 + activeStatus + "\t"
                                 + faultCode.Status.Value;
                }
                else
                {
                    string fullStatus;
                    int occurrences;
                    // A value that will not parse leaves occurrences at 0: for example "3" gives
                    // "w/Count", while "" or "n/a" gives "No Count".
                    Util.TryParse(faultCode.Occurrences.Value, out occurrences);
                    if (occurrences > 0)
                    {
                        // Status and IdType are formatted as objects here, not through .Value, so
                        // this text depends on how those types turn themselves into strings.
                        fullStatus = string.Format("{0} w/Count \"{1}\"", faultCode.Status, faultCode.IdType);
                    }
                    else
                    {
                        fullStatus = string.Format("{0} No Count \"{1}\"", faultCode.Status, faultCode.IdType);
                    }
                    // Eleven columns, in the same order as the FaultCode header row.
                    message = faultCode.IdType.Value + "\t"
                                 + faultCode.Id.Value + "\t"
                                 + faultCode.Description + "\t"
                                 + faultCode.FlashCode.Value + "\t"
                                 + faultCode.Fmi.Value + "\t"
                                 + faultCode.FmiDescription.Value + "\t"
                                 + fullStatus + "\t"
                                 + faultCode.Occurrences.Value + "\t"
                                 + faultCode.FirstOccurrence.Value + "\t"
                                 + faultCode.LastOccurrence.Value + "\t"
                                 + faultCode.SecurityLevel.Value;
                }

                WriteToValidationLog(logType, fileName, message);
            }
        }

        /// <summary>
        /// Opens, appends to and closes the file on every call, so each row is on disk when the
        /// method returns.
        /// </summary>
        private static void WriteToValidationLog(LogFileType logType, string fileName, string message)
        {
            // Only ArgumentNullException is swallowed (for example from Path.Combine when LogPath
            // is null); IO errors reach the caller.
            try
            {
                string fullPath = Path.Combine(settings.LogPath, fileName);

                FileInfo file = new FileInfo(fullPath);

                if (!Directory.Exists(settings.LogPath))
                {
                    Directory.CreateDirectory(settings.LogPath);
                }

                // The size check runs before the append, so a file can exceed the limit by one
                // row. With a limit of 1000 bytes and a 990-byte file, a 50-byte row makes it
                // 1040; the next call deletes it and starts over.
                if (file.Exists && file.Length > settings.MaxLogFileSize)
                {
                    file.Delete();
                }

                // Append mode creates the file when it is missing and otherwise adds to the end.
                using (StreamWriter sw = new StreamWriter(fullPath, true))
                {
                    // A zero length means the file is new or was just deleted, so each file gets
                    // its header exactly once, at the top.
                    if (sw.BaseStream.Length == 0)
                    {
                        switch (logType)
                        {
                            case LogFileType.DataPoint:
                                sw.WriteLine("PID\tCategory\tVDSID\tName\tUnit System\tValue\tUnits");
                                break;
                            case LogFileType.FaultCode:
                                sw.WriteLine("Type\tID\tDescription\tFlash Code\tFMI\tFMI Description\tFault Code Status\tOccurrences\tFirst Occurrence\tLast Occurrence\tSecurity Level");
                                break;
                            case LogFileType.FaultCodeOBD2:
                                sw.WriteLine("ECU\tID\tDescription\tStatus\tMode");
                                break;
                        }
                    }

                    sw.WriteLine(message);
                }
            }
            catch (ArgumentNullException)
            {
            }
        }

        private const char LogFileDelimiter = '\t';

        /// <summary>
        /// Added to every log file name built above.
        /// </summary>
        private const string LogFileExtension = ".tab";

        /// <summary>
        /// Read once when the class is first used; the Settings property returns this same object.
        /// </summary>
        private static LogSettings settings = LogSettings.Instance;
    }
}
