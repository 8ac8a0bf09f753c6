/*
 * Appends datapoint, calibration and fault-code records as tab-separated lines to per-module .tab
 * files under the configured log folder. Each logging method checks its argument, builds a file
 * name from the module name and a line from lookup helpers, then passes both to WriteToLogFile.
 * That method creates the folder, deletes a file that has grown past the size limit, and writes a
 * header before the first line of an empty file. The folder and the size limit come from the
 * class's own static settings object.
 */
using System;
using System.IO;

internal static class DatapointLogger
{
    private const char TabSeparator = '\t';
    private const string TabExtension = ".tab";
    /// <summary>
    /// This is a separate instance from LogSettings.Instance, so it starts with MaxLogFileSize 200
    /// and a null LogPath until a caller changes it through Settings.
    /// </summary>
    private static Dorvodor.Xvds.LogSettings settings = new Dorvodor.Xvds.LogSettings();
    internal static Dorvodor.Xvds.LogSettings Settings => settings;

    internal static void LogDatapoint(Dorvodor.Xvds.IXvdsDatapoint e, Dorvodor.Xvds.IDeviceApi api)
    {
        if (e == null)
        {
            throw new ArgumentNullException("Parameter \"dataPoint\" cannot be null.");
        }
        // For a module named ABC this gives xvdsDatapoints_ABC.tab, so each module gets its own
        // file.
        string fileName = String.Format("xvdsDatapoints_{0}{1}", ModuleNameProvider.GetName(DatapointInfo.Get(e)), TabExtension);
        uint resultValue = 0;
        api.GetValue(CalibrationLookup.Get(DatapointInfo.Get(e)), DatapointIndexer.GetIndex(e), out resultValue);
        string id = DatapointIdentity.Get(e);
        string msg;
        // The line has seven fields: raw value, formatted meta, index, description, unit, id and
        // name. The numbers use the provider's culture.
        msg = resultValue.ToString(CultureProvider.GetCulture()) + "\t" + ValueFormatter.Format(DatapointMeta.Get(e)) + "\t" + DatapointIndexer.GetIndex(e).ToString(CultureProvider.GetCulture()) + "\t" + DatapointDescription.Get(e) + "\t" + UnitLookup.Get(DatapointInfo.Get(e)).ToString() + "\t" + id + "\t" + DatapointName.Get(e);
        WriteToLogFile(LogKind.Datapoint, fileName, msg);
    }

    internal static void LogCalibration(Dorvodor.Xvds.IXvdsDatapoint e, Dorvodor.Xvds.IDeviceApi api)
    {
        if (e == null)
        {
            throw new ArgumentNullException("Parameter \"dataPoint\" cannot be null.");
        }
        // Apart from the xvdsCalibrations_ prefix, this builds the same seven-field line and uses
        // the same Datapoint header as LogDatapoint.
        string fileName = String.Format("xvdsCalibrations_{0}{1}", ModuleNameProvider.GetName(DatapointInfo.Get(e)), TabExtension);
        uint resultValue = 0;
        api.GetValue(CalibrationLookup.Get(DatapointInfo.Get(e)), DatapointIndexer.GetIndex(e), out resultValue);
        string id = DatapointIdentity.Get(e);
        string msg;
        msg = resultValue.ToString(CultureProvider.GetCulture()) + "\t" + ValueFormatter.Format(DatapointMeta.Get(e)) + "\t" + DatapointIndexer.GetIndex(e).ToString(CultureProvider.GetCulture()) + "\t" + DatapointDescription.Get(e) + "\t" + UnitLookup.Get(DatapointInfo.Get(e)).ToString() + "\t" + id + "\t" + DatapointName.Get(e);
        WriteToLogFile(LogKind.Datapoint, fileName, msg);
    }

    internal static void LogFaultCode(Dorvodor.Xvds.IXvdsFaultCode e)
    {
        if (e == null)
        {
            throw new ArgumentNullException("Parameter \"faultCode\" cannot be null.");
        }
        // A fault code whose module name is null or empty is dropped without writing anything.
        if (string.IsNullOrEmpty(ModuleNameProvider.GetName(FaultCodeRecord.Get(e))))
        {
            return;
        }
        LogKind severity = LogKind.FaultCode;
        string fileName = String.Format("xvdsFaultCodes_{0}{1}", ModuleNameProvider.GetName(FaultCodeRecord.Get(e)), TabExtension);
        string msg = String.Empty;
        // Module names starting with SID_ get a five-field summary line and the one-column summary
        // header.
        if (ModuleNameProvider.GetName(FaultCodeRecord.Get(e)).StartsWith("SID_"))
        {
            severity = LogKind.FaultCodeSummary;
            string state = FaultCodeFlagReader.IsSet(e) ? "Active" : "Inactive";
            msg = FaultCodeDetail.Get(e).ToString() + "\t" + FaultCodeCategory.Get(e).ToString() + "\t" + FaultCodeSeverity.Get(e) + "\t" + state + "\t" + FaultCodeSubject.Get(e).ToString();
        }
        else
        {
            int count = 0;
            // If the status does not parse, TryParse leaves count at 0. A status of 3 gives
            // "Subject: Message", while 0 or text gives "Subject (Message)".
            int.TryParse(FaultCodeStatus.Get(e).ToString(), out count);
            string description;
            if (count > 0)
            {
                description = String.Format("{0}: {1}", FaultCodeSubject.Get(e), FaultCodeMessage.Get(e));
            }
            else
            {
                description = String.Format("{0} ({1})", FaultCodeSubject.Get(e), FaultCodeMessage.Get(e));
            }
            // The non-summary line has eleven fields, with the built description in the seventh.
            msg = FaultCodeMessage.Get(e).ToString() + "\t" + FaultCodeCategory.Get(e).ToString() + "\t" + FaultCodeSeverity.Get(e) + "\t" + FaultCodeTrace.Get(e).ToString() + "\t" + FaultCodeSource.Get(e).ToString() + "\t" + FaultCodeTimestamp.Get(e).ToString() + "\t" + description + "\t" + FaultCodeStatus.Get(e).ToString() + "\t" + FaultCodeReference.Get(e).ToString() + "\t" + FaultCodeCounter.Get(e).ToString() + "\t" + FaultCodeExtra.Get(e).ToString();
        }
        WriteToLogFile(severity, fileName, msg);
    }

    private static void WriteToLogFile(LogKind kind, string fileName, string line)
    {
        string path;
        path = "";
        // With LogPath still null, Path.Combine throws ArgumentNullException, which the catch
        // below swallows, so nothing is logged. Other exceptions reach the caller.
        try
        {
            path = Path.Combine(DatapointLogger.Settings.LogPath, fileName);
            FileInfo fileInfo = new FileInfo(path);
            if (Directory.Exists(DatapointLogger.Settings.LogPath) == false)
            {
                Directory.CreateDirectory(DatapointLogger.Settings.LogPath);
            }
            // The limit is in bytes, so with the default of 200 the file is deleted and restarted
            // once it grows past 200 bytes.
            if (fileInfo.Exists && fileInfo.Length > DatapointLogger.Settings.MaxLogFileSize)
            {
                fileInfo.Delete();
            }
            // Append mode creates the file if it does not exist.
            using (StreamWriter writer = new StreamWriter(path, true))
            {
                // The stream is empty only for a new or just-deleted file, so each file gets one
                // header at its top.
                if (writer.BaseStream.Length == 0)
                {
                    switch (kind)
                    {
                        case LogKind.Datapoint:
                            writer.WriteLine("ModuleId\tPGN\tEngineIndex\tApiReferenceId\tUnit\tMeasurement");
                            break;
                        case LogKind.FaultCode:
                            writer.WriteLine("FMI_DQB_RAW\tUser\tComputerName\tdorvodor_filepath\tdorvodor_filename\tmodified time");
                            break;
                        case LogKind.FaultCodeSummary:
                            writer.WriteLine("FMI_DQB_RAW");
                            break;
                        // Any other kind gets no header line.
                        default:
                            break;
                    }
                }
                writer.WriteLine(line);
            }
        }
        catch (ArgumentNullException)
        { }
    }
}
