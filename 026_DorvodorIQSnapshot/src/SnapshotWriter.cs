/*
 * Writes a snapshot as §-separated text through a StreamWriter. Callers write the sections in
 * order: WriteHeader, WriteModules, WriteCategories, WriteParameterDetails, WriteStartOfData, then
 * any number of data lines from WriteParameter, WriteFault and WriteBookmark. The writer does not
 * enforce that order itself. Every data line starts with the timestamp and the SnapshotDataType
 * integer. All three data kinds share one previous timestamp, which must never decrease, and
 * Dispose flushes and closes the file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
namespace Dorvodor.IQ.Snapshot
{
    internal class SnapshotWriter : IDisposable
    {
        /// <summary>
        /// Format version written into the header.
        /// </summary>
        public const int Version = 1;
        /// <summary>
        /// Written in place of an enumeration value when the parameter's EnglishValue matches no
        /// enumeration description.
        /// </summary>
        private const int UnknownEnumValue = -1;
        private StreamWriter writer;
        /// <summary>
        /// Starts at 0, so a negative first timestamp is rejected; an equal timestamp is allowed.
        /// </summary>
        private int previousRecordedTimestamp;
        public SnapshotWriter(string path)
        {
            // The StreamWriter(string) constructor creates or overwrites the file and encodes it
            // as UTF-8.
            this.writer = new StreamWriter(path);
        }
        /// <summary>
        /// Length of the underlying stream only; text still held in the StreamWriter's buffer is
        /// not counted.
        /// </summary>
        public long Length { get { return this.writer.BaseStream.Length; } }
        public void WriteBookmark(SnapshotBookmark bookmark)
        {
            if(bookmark == null)
            {
                throw new ArgumentNullException("bookmark");
            }
            if(bookmark.Timestamp < this.previousRecordedTimestamp)
            {
                throw new InvalidOperationException("Timestamp cannot be less than previous recorded timestamp");
            }
            // For example, timestamp 1200 with the description "x" gives "1200§3§x".
            string line = string.Format("{0}§{1}§{2}", bookmark.Timestamp, (int)SnapshotDataType.Bookmark, bookmark.Description);
            this.writer.WriteLine(line);
            previousRecordedTimestamp = bookmark.Timestamp;
        }
        public void WriteCategories(IEnumerable<SnapshotModule> modules)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("[CATEGORIES]");
            // Each category becomes moduleId§categoryId§description, with the module Id taken from
            // the category's own Module. The final WriteLine adds a blank line after the section.
            foreach(SnapshotModule module in modules)
            {
                foreach(KeyValuePair<int, SnapshotCategory> category in module.Categories)
                {
                    stringBuilder.AppendFormat(CultureInfo.CurrentCulture, "{0}§{1}§{2}", category.Value.Module.Id, category.Value.Id, category.Value.Description);
                    stringBuilder.AppendLine();
                }
            }
            this.writer.WriteLine(stringBuilder.ToString());
        }
        public void WriteFault(SnapshotFault fault)
        {
            if(fault == null)
            {
                throw new ArgumentNullException("fault");
            }
            if(fault.Timestamp < this.previousRecordedTimestamp)
            {
                throw new InvalidOperationException("Timestamp cannot be less than previous recorded timestamp");
            }
            // Seventeen fixed fields: timestamp, type 2, module Id, IdType, Id, description, flash
            // code type and code, FMI and its description, FTB and its description, occurrences,
            // IsActive as 1 or 0, status, IsEvent as 1 or 0, and the count of associated
            // parameters. The parameter Ids follow; for example, associated Ids 7 and 9 end the
            // line with "§2§7§9".
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(fault.Timestamp);
            stringBuilder.Append('§');
            stringBuilder.Append((int)SnapshotDataType.Fault);
            stringBuilder.Append('§');
            stringBuilder.Append(fault.Module.Id);
            stringBuilder.Append('§');
            stringBuilder.Append(fault.IdType);
            stringBuilder.Append('§');
            stringBuilder.Append(fault.Id);
            stringBuilder.Append('§');
            stringBuilder.Append(fault.Description);
            stringBuilder.Append('§');
            stringBuilder.Append(fault.FlashCodeType);
            stringBuilder.Append('§');
            stringBuilder.Append(fault.FlashCode);
            stringBuilder.Append('§');
            stringBuilder.Append(fault.Fmi);
            stringBuilder.Append('§');
            stringBuilder.Append(fault.FmiDescription);
            stringBuilder.Append('§');
            stringBuilder.Append(fault.Ftb);
            stringBuilder.Append('§');
            stringBuilder.Append(fault.FtbDescription);
            stringBuilder.Append('§');
            stringBuilder.Append(fault.Occurrences);
            stringBuilder.Append('§');
            stringBuilder.Append(fault.IsActive ? 1 : 0);
            stringBuilder.Append('§');
            stringBuilder.Append(fault.Status);
            stringBuilder.Append('§');
            stringBuilder.Append(fault.IsEvent ? 1 : 0);
            stringBuilder.Append('§');
            stringBuilder.Append(fault.AssociatedParameters.Count.ToString());
            foreach(SnapshotParameterDetail parameterDetail in fault.AssociatedParameters)
            {
                stringBuilder.Append('§');
                stringBuilder.Append(parameterDetail.Id.ToString());
            }
            this.writer.WriteLine(stringBuilder.ToString());
            previousRecordedTimestamp = fault.Timestamp;
        }
        public void WriteParameter(SnapshotParameter parameter)
        {
            if(parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            if(parameter.Timestamp < this.previousRecordedTimestamp)
            {
                throw new InvalidOperationException("Timestamp cannot be less than previous recorded timestamp");
            }
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(parameter.Timestamp);
            stringBuilder.Append('§');
            // An enumerated parameter is written as timestamp§1§module§parameterId§value, where
            // value comes from every enumeration whose Description equals EnglishValue. Duplicate
            // descriptions therefore add one field each. For example, with enumerations 0 "Off"
            // and 1 "On" and an EnglishValue of "On", the line ends with "§1".
            if(parameter.ParameterDetail.IsEnum)
            {
                bool isValidEnumValue = false;
                stringBuilder.Append((int)SnapshotDataType.EnumeratedParameter);
                stringBuilder.Append('§');
                stringBuilder.Append(parameter.ParameterDetail.Module.Id);
                stringBuilder.Append('§');
                stringBuilder.Append(parameter.ParameterDetail.Id);
                foreach(SnapshotParameterEnumeration parameterEnumeration in parameter.ParameterDetail.Enumerations)
                {
                    if(parameterEnumeration.Description == parameter.EnglishValue)
                    {
                        isValidEnumValue = true;
                        stringBuilder.Append('§');
                        stringBuilder.Append(parameterEnumeration.Value);
                    }
                }
                // With no matching description, the value field is -1.
                if(!isValidEnumValue)
                {
                    stringBuilder.Append('§');
                    stringBuilder.Append(UnknownEnumValue);
                }
            }
            else
            {
                // A numeric parameter is written as
                // timestamp§0§module§parameterId§englishValue§metricValue.
                stringBuilder.Append((int)SnapshotDataType.NumericParameter);
                stringBuilder.Append('§');
                stringBuilder.Append(parameter.ParameterDetail.Module.Id);
                stringBuilder.Append('§');
                stringBuilder.Append(parameter.ParameterDetail.Id);
                stringBuilder.Append('§');
                stringBuilder.Append(parameter.EnglishValue);
                stringBuilder.Append('§');
                stringBuilder.Append(parameter.MetricValue);
            }
            this.writer.WriteLine(stringBuilder.ToString());
            previousRecordedTimestamp = parameter.Timestamp;
        }
        public void WriteHeader(SnapshotHeader header)
        {
            StringBuilder headerString = new StringBuilder();
            headerString.AppendLine("[HEADER]");
            if(header != null)
            {
                headerString.AppendFormat("Version§{0}", Version);
                headerString.AppendLine();
                headerString.AppendFormat("VIN§{0}", header.Vin);
                headerString.AppendLine();
                headerString.AppendFormat("SessionName§{0}", header.SessionName);
            }
            this.writer.WriteLine(headerString.ToString());
        }
        public void WriteModules(IEnumerable<SnapshotModule> modules)
        {
            StringBuilder modulesString = new StringBuilder();
            modulesString.AppendLine();
            modulesString.AppendLine("[MODULES]");
            foreach(SnapshotModule module in modules)
            {
                modulesString.AppendFormat(CultureInfo.CurrentCulture, "{0}§{1}§{2}§{3}§{4}§{5}§{6}", module.Id, module.ModuleId, module.EcuId, module.Name, module.ShortName, module.ApplicationName, module.Protocol);
                modulesString.AppendLine();
            }
            this.writer.WriteLine(modulesString.ToString());
        }
        public void WriteParameterDetails(IEnumerable<SnapshotModule> modules)
        {
            StringBuilder parameterDetailsString = new StringBuilder();
            parameterDetailsString.AppendLine("[PARAMETERS]");
            foreach(SnapshotModule module in modules)
            {
                foreach(KeyValuePair<int, SnapshotParameterDetail> parameterDetailKeyValuePair in module.ParameterDetails)
                {
                    SnapshotParameterDetail parameterDetail = parameterDetailKeyValuePair.Value;
                    StringBuilder categoryStringBuilder = new StringBuilder();
                    for (int i = 0; i < parameterDetail.Categories.Count; i++)
                    {
                        categoryStringBuilder.Append(parameterDetail.Categories[i].Id);
                        if (i < parameterDetail.Categories.Count - 1)
                        {
                            categoryStringBuilder.Append(",");
                        }
                    }
                    parameterDetailsString.AppendFormat(CultureInfo.CurrentCulture, "{0}§{1}§{2}§{3}§{4}", module.Id, categoryStringBuilder, parameterDetail.Id, parameterDetail.Description, Convert.ToInt32(parameterDetail.IsEnum));
                    if(parameterDetail.IsEnum)
                    {
                        foreach(SnapshotParameterEnumeration enumeraion in parameterDetail.Enumerations)
                        {
                            parameterDetailsString.AppendFormat(CultureInfo.CurrentCulture, "§{0}§{1}", enumeraion.Value, enumeraion.Description);
                        }
                    }
                    else
                    {
                        parameterDetailsString.AppendFormat(CultureInfo.CurrentCulture, "§{0}§{1}", parameterDetail.EnglishUnits, parameterDetail.MetricUnits);
                    }
                    parameterDetailsString.AppendLine();
                }
            }
            this.writer.Write(parameterDetailsString.ToString());
        }
        public void WriteStartOfData()
        {
            StringBuilder startOfDataString = new StringBuilder();
            startOfDataString.AppendLine();
            startOfDataString.Append("[DATA]");
            this.writer.WriteLine(startOfDataString.ToString());
        }
        #region IDisposable implementation
        protected virtual void Dispose(bool disposing)
        {
            if(disposing)
            {
                // Disposing the StreamWriter flushes its buffered text and closes the file.
                this.writer.Dispose();
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
