/*
 * Loads a line-based snapshot recording into memory and builds the object graph that
 * SnapshotPlayer walks during playback. Load reads the file once, top to bottom. Each bracketed
 * marker line starts a section, and the section runs until the next blank line or the end of the
 * file. Modules are keyed by their file id, and categories and parameter details are linked to
 * them. Timed bookmarks, faults and parameter values go into flat lists that the player steps
 * through by index. Bad rows inside a section are dropped one by one, while a bad header Version
 * aborts the load as a SnapshotException.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Dorvodor.IQ.Snapshot
{
    /// <summary>
    /// This class reads a snapshot recording from a file to memory for use by a <see cref="SnapshotPlayer"/>
    /// </summary>
    public class SnapshotReader
    {
        #region Fields

        /// <summary>
        /// Every bookmark in the recording, in file order, with no sorting; SnapshotPlayer stops at
        /// the first timestamp that differs, so the file's own order decides playback order.
        /// </summary>
        private List<SnapshotBookmark> bookmarks;
        private List<SnapshotFault> faults;
        /// <summary>
        /// All parameter details from both detail sections, across every module; lookups by id go
        /// through each module's own dictionary instead.
        /// </summary>
        private List<SnapshotParameterDetail> parameterDetails;
        private List<SnapshotParameter> parameters;
        /// <summary>
        /// Every category parsed, across all modules; it is filled and cleared here but not exposed
        /// by any property.
        /// </summary>
        private List<SnapshotCategory> categories;
        private List<SnapshotModule> modules;
        private SnapshotHeader header;
        /// <summary>
        /// Stays null until Load runs; SnapshotPlayer(SnapshotReader) rejects a reader whose value
        /// is null or empty.
        /// </summary>
        private string recordingName;

        #endregion

        #region Constructors

        /// <summary>
        /// Instantiate a SnapshotReader to be used by SnapshotPlayer
        /// </summary>
        public SnapshotReader()
        {
            // The lists are created once and only ever cleared, so a list returned by a property
            // stays the same object across later Load calls and its contents change in place.
            this.bookmarks = new List<SnapshotBookmark>();
            this.faults = new List<SnapshotFault>();
            this.parameterDetails = new List<SnapshotParameterDetail>();
            this.parameters = new List<SnapshotParameter>();
            this.categories = new List<SnapshotCategory>();
            this.modules = new List<SnapshotModule>();
            // The same header instance is reused for every load; Unload resets its fields instead
            // of replacing it.
            this.header = new SnapshotHeader();
        }

        #endregion

        #region Properties

        /// <summary>
        /// List of Bookmark bookmarks in the snapshot recording.
        /// </summary>
        public List<SnapshotBookmark> Bookmarks
        {
            get
            {
                return this.bookmarks;
            }
        }

        /// <summary>
        /// List of DTC faults in the snapshot recording.
        /// </summary>
        public List<SnapshotFault> Faults
        {
            get
            {
                return this.faults;
            }
        }

        /// <summary>
        /// A <see cref="SnapshotHeader"/> contains information about the snapshot file set, such as file version, session, and vehicle information.
        /// </summary>
        public SnapshotHeader Header
        {
            get
            {
                return this.header;
            }
        }

        /// <summary>
        /// List of <see cref="SnapshotParameter"/>s in the snapshot recording.
        /// </summary>
        public List<SnapshotParameter> Parameters
        {
            get
            {
                return this.parameters;
            }
        }

        /// <summary>
        /// List of <see cref="SnapshotModule"/>s in the snapshot recording.
        /// </summary>
        public List<SnapshotModule> Modules
        {
            get
            {
                return this.modules;
            }
        }

        /// <summary>
        /// Timestamp of the first parameter or fault in the snapshot recording.
        /// </summary>
        public int StartTimestamp
        {
            get
            {
                // Takes the earlier of the first parameter and first fault timestamps and ignores
                // bookmarks, e.g. parameters starting at 100 and faults at 40 give 40; with
                // neither list filled it returns 0.
                if (this.parameters.Count > 0)
                {
                    return this.faults.Count > 0 ? Math.Min(this.parameters[0].Timestamp, this.faults[0].Timestamp) : this.parameters[0].Timestamp;
                }
                return this.faults.Count > 0 ? this.faults[0].Timestamp : 0;
            }
        }

        /// <summary>
        /// Length of the snapshot recording.
        /// </summary>
        public int RecordingLength
        {
            get
            {
                // Starts from StartTimestamp so that a recording with no parameters or faults
                // gives a length of 0.
                int endTimestamp = this.StartTimestamp;
                if (this.parameters.Count > 0)
                {
                    endTimestamp = this.parameters[this.parameters.Count - 1].Timestamp;
                }
                if (this.faults.Count > 0)
                {
                    // Example: parameters from 100 to 900 and faults from 40 to 1200 give an end
                    // of 1200 and a length of 1200 - 40 = 1160.
                    endTimestamp = Math.Max(endTimestamp, this.faults[this.faults.Count - 1].Timestamp);
                }
                return endTimestamp - this.StartTimestamp;
            }
        }

        /// <summary>
        /// Full path to the snapshot recording.
        /// </summary>
        public string RecordingName
        {
            get
            {
                return this.recordingName;
            }
        }

        /// <summary>
        /// List of parameter details that the snapshot recording contains.
        /// </summary>
        public List<SnapshotParameterDetail> ParameterDetails
        {
            get
            {
                return this.parameterDetails;
            }
        }

        /// <summary>
        /// Gets the English description of an enumerated parameter value
        /// </summary>
        /// <param name="parameter">Parameter being decoded</param>
        public string GetEnumerationDescription(SnapshotParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            // With no enumerations the loop never runs and no conversion happens, so the empty
            // string comes back.
            foreach (SnapshotParameterEnumeration options in parameter.ParameterDetail.Enumerations)
            {
                // EnglishValue is converted again on every pass; Convert.ToInt32 turns a null
                // string into 0 and throws FormatException to the caller for text that is not
                // numeric.
                if (options.Value == Convert.ToInt32(parameter.EnglishValue))
                {
                    return options.Description;
                }
            }

            // No matching value found, return no description.
            return string.Empty;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Loads a snapshot recording from a file located at the given file path.
        /// </summary>
        /// <param name="filename">Full path to the snapshot recording.</param>
        public void Load(string filename)
        {
            // Clears the previous recording first, so a second Load replaces the data instead of
            // appending to it.
            this.Unload();
            // Set before the file is opened, because it is what marks the reader as loaded for
            // SnapshotPlayer.
            this.recordingName = filename;

            StreamReader fileReader = null;
            // Maps the module id written in the file to its module; the later sections look
            // modules up here, which only works if [MODULES] comes before them in the file.
            Dictionary<int, SnapshotModule> moduleDictionary = new Dictionary<int, SnapshotModule>();
            try
            {
                fileReader = new StreamReader(filename);

                string line;
                // Lines that match none of the six markers are skipped here; each section loop
                // also consumes the blank line that ends it.
                while (!fileReader.EndOfStream)
                {
                    line = fileReader.ReadLine();
                    if (line == "[HEADER]")
                    {
                        line = fileReader.ReadLine();
                        // ReadLine returns null at the end of the stream, so a section ends on
                        // either a blank line or the end of the file.
                        while (!string.IsNullOrEmpty(line))
                        {
                            string[] fields = line.Split('§');
                            // Only name/value pairs split by '§' count; a value that itself
                            // contains '§' gives more than two fields and the row is ignored, as
                            // are names not listed below.
                            if (fields.Length == 2)
                            {
                                switch (fields[0])
                                {
                                    case "SessionName":
                                        this.header.SessionName = fields[1];
                                        break;
                                    case "Version":
                                        // This conversion has no per-row catch, so its
                                        // FormatException goes to the catch at the end of Load and
                                        // ends the whole load.
                                        this.header.Version = Convert.ToInt32(fields[1]);
                                        break;
                                    case "VIN":
                                        this.header.Vin = fields[1];
                                        break;
                                }
                            }
                            line = fileReader.ReadLine();
                        }
                    }
                    else if (line == "[MODULES]")
                    {
                        line = fileReader.ReadLine();
                        // Older files have 6 columns (4 in the oldest format),
                        // newer ones may add the protocol as a 7th column.
                        while (!string.IsNullOrEmpty(line))
                        {
                            // A catch-all per row: a bad number or a duplicate id drops only that
                            // row and reading goes on with the next line.
                            try
                            {
                                string[] fields = line.Split('§');
                                string protocol = null;
                                if (fields.Length >= 7)
                                {
                                    protocol = fields[6];
                                }
                                // Rows with five columns, or three or fewer, fit neither branch
                                // and are skipped without an error.
                                if (fields.Length >= 6)
                                {
                                    SnapshotModule m = new SnapshotModule(Convert.ToInt32(fields[0]), Convert.ToInt32(fields[1]), Convert.ToInt32(fields[2]), fields[3], fields[4], fields[5], protocol);
                                    // Dictionary.Add throws on a duplicate id before the list is
                                    // touched, so only the first module with a given id is kept.
                                    moduleDictionary.Add(m.Id, m);
                                    this.modules.Add(m);
                                }
                                else if (fields.Length == 4)
                                {
                                    // The four-column form gets EcuId -1 and a null ShortName and
                                    // Protocol through the constructor chain.
                                    SnapshotModule m = new SnapshotModule(Convert.ToInt32(fields[0]), Convert.ToInt32(fields[1]), fields[2], fields[3]);
                                    moduleDictionary.Add(m.Id, m);
                                    this.modules.Add(m);
                                }
                            }
                            catch (Exception)
                            { }
                            line = fileReader.ReadLine();
                        }
                    }
                    else if (line == "[CATEGORIES]")
                    {
                        line = fileReader.ReadLine();
                        while (!string.IsNullOrEmpty(line))
                        {
                            try
                            {
                                string[] fields = line.Split('§');
                                if (fields.Length == 3)
                                {
                                    // A module id that was not loaded throws KeyNotFoundException,
                                    // which drops the row.
                                    SnapshotModule m = moduleDictionary[Convert.ToInt32(fields[0])];
                                    SnapshotCategory category = new SnapshotCategory(m, Convert.ToInt32(fields[1]), fields[2]);
                                    this.categories.Add(category);
                                    m.Categories.Add(category.Id, category);
                                }
                            }
                            catch (Exception)
                            { }
                            line = fileReader.ReadLine();
                        }
                    }
                    else if (line == "[PARAMETERS]")
                    {
                        line = fileReader.ReadLine();
                        while (!string.IsNullOrEmpty(line))
                        {
                            try
                            {
                                string[] fields = line.Split('§');
                                List<SnapshotCategory> categories;
                                // Row layout: module id, comma-separated category ids, detail id,
                                // description, enumeration flag, and then either value/description
                                // pairs or English and Metric units.
                                if (fields.Length >= 4)
                                {
                                    SnapshotModule m = moduleDictionary[Convert.ToInt32(fields[0])];
                                    int id = Convert.ToInt32(fields[2]);
                                    SnapshotParameterDetail p = new SnapshotParameterDetail(m, id);
                                    p.Description = fields[3];
                                    categories = GetCategories(m, fields[1]);
                                    p.Categories.AddRange(categories);
                                    // The flag is read as an integer first, so "0" means plain
                                    // units and any other number means an enumeration.
                                    if (Convert.ToBoolean(Convert.ToInt32(fields[4])))
                                    {
                                        // Pairs start at field 5; with 9 fields the pairs are
                                        // (5,6) and (7,8), and with 10 fields the last field has
                                        // no partner and is ignored.
                                        for (int i = 5; i < fields.Length - 1; i += 2)
                                        {
                                            int value = Convert.ToInt32(fields[i]);
                                            string itemDescription = fields[i + 1];
                                            p.Enumerations.Add(new SnapshotParameterEnumeration(value, itemDescription));
                                        }
                                    }
                                    else
                                    {
                                        p.EnglishUnits = fields[5];
                                        p.MetricUnits = fields[6];
                                    }
                                    this.parameterDetails.Add(p);
                                    // The detail is registered under its id so that later [DATA]
                                    // rows and fault rows can find it within their module.
                                    m.ParameterDetails.Add(p.Id, p);
                                    foreach (SnapshotCategory c in categories)
                                    {
                                        // Links the detail to each category named in the row, so
                                        // each category lists only its own details.
                                        c.ParameterDetails.Add(p.Id, p);
                                    }
                                }
                            }
                            catch (Exception)
                            { }
                            line = fileReader.ReadLine();
                        }
                    }
                    else if (line == "[PARAMETER DETAILS]")
                    {
                        line = fileReader.ReadLine();
                        while (!string.IsNullOrEmpty(line))
                        {
                            try
                            {
                                string[] fields = line.Split('§');
                                // Same layout as [PARAMETERS] without the category column, so
                                // every index is one lower and no category links are made.
                                if (fields.Length >= 4)
                                {
                                    SnapshotModule m = moduleDictionary[Convert.ToInt32(fields[0])];
                                    int id = Convert.ToInt32(fields[1]);
                                    SnapshotParameterDetail p = new SnapshotParameterDetail(m, id);
                                    p.Description = fields[2];
                                    if (Convert.ToBoolean(Convert.ToInt32(fields[3])))
                                    {
                                        for (int i = 4; i < fields.Length - 1; i += 2)
                                        {
                                            int value = Convert.ToInt32(fields[i]);
                                            string itemDescription = fields[i + 1];
                                            p.Enumerations.Add(new SnapshotParameterEnumeration(value, itemDescription));
                                        }
                                    }
                                    else
                                    {
                                        p.EnglishUnits = fields[4];
                                        p.MetricUnits = fields[5];
                                    }
                                    this.parameterDetails.Add(p);
                                    m.ParameterDetails.Add(p.Id, p);
                                }
                            }
                            catch (Exception)
                            { }
                            line = fileReader.ReadLine();
                        }
                    }
                    else if (line == "[DATA]")
                    {
                        line = fileReader.ReadLine();
                        while (!string.IsNullOrEmpty(line))
                        {
                            try
                            {
                                string[] fields = line.Split('§');
                                // Every data row starts with the relative timestamp and the type
                                // code; a missing or non-numeric field drops the row.
                                int timestamp = Convert.ToInt32(fields[0]);
                                // The cast does not check the value; a code that matches no case
                                // below is read and then ignored.
                                SnapshotDataType dataType = (SnapshotDataType)Convert.ToInt32(fields[1]);
                                switch (dataType)
                                {
                                    case SnapshotDataType.Bookmark:
                                        SnapshotBookmark bookmark = new SnapshotBookmark(timestamp, fields[2]);
                                        this.bookmarks.Add(bookmark);
                                        break;
                                    case SnapshotDataType.Fault:
                                        SnapshotModule module = moduleDictionary[Convert.ToInt32(fields[2])];
                                        // Fault layout: module id at 2, id type 3, id 4,
                                        // description 5, flash code type 6, flash code 7, FMI 8
                                        // and 9, FTB 10 and 11, occurrences 12.
                                        SnapshotFault fault = new SnapshotFault(timestamp, fields[5]);
                                        fault.Module = module;
                                        // The unit address is the module's position in the modules
                                        // list, which follows the order of the [MODULES] rows; the
                                        // module always comes from that list, so the index is
                                        // never -1.
                                        fault.UnitAddress = this.modules.IndexOf(module).ToString();
                                        fault.IdType = fields[3];
                                        fault.Id = fields[4];
                                        fault.FlashCodeType = fields[6];
                                        fault.FlashCode = fields[7];
                                        fault.Fmi = fields[8];
                                        fault.FmiDescription = fields[9];
                                        fault.Ftb = fields[10];
                                        fault.FtbDescription = fields[11];
                                        fault.Occurrences = fields[12];
                                        // Rows longer than 13 fields also carry active flag,
                                        // status, event flag, and a count of associated parameter
                                        // ids starting at field 17.
                                        if (fields.Length > 13)
                                        {
                                            fault.IsActive = Convert.ToInt32(fields[13]) != 0;
                                            fault.Status = fields[14];
                                            fault.IsEvent = Convert.ToInt32(fields[15]) != 0;
                                            int count = Convert.ToInt32(fields[16]);
                                            for (int i = 0; i < count; i++)
                                            {
                                                // Example: a count of 2 reads fields 17 and 18, and
                                                // ids with no matching detail in this module are
                                                // skipped.
                                                int parameterId = Convert.ToInt32(fields[17 + i]);
                                                if (module.ParameterDetails.ContainsKey(parameterId))
                                                {
                                                    fault.AssociatedParameters.Add(module.ParameterDetails[parameterId]);
                                                }
                                            }
                                        }
                                        this.faults.Add(fault);
                                        // Each fault is kept both in the flat list used for
                                        // playback and on its module.
                                        module.Faults.Add(fault);
                                        break;
                                    case SnapshotDataType.NumericParameter:
                                        {
                                            SnapshotModule m = moduleDictionary[Convert.ToInt32(fields[2])];
                                            int id = Convert.ToInt32(fields[3]);
                                            // A value row for a detail id the module never
                                            // declared throws KeyNotFoundException and is dropped.
                                            SnapshotParameterDetail p = m.ParameterDetails[id];
                                            SnapshotParameter parameter = new SnapshotParameter(p, timestamp);
                                            parameter.UnitAddress = this.modules.IndexOf(m).ToString();
                                            parameter.EnglishValue = fields[4];
                                            parameter.MetricValue = fields[5];
                                            this.parameters.Add(parameter);
                                            p.Parameters.Add(parameter);
                                            // Each value is also added to every category of its
                                            // detail, so a category's Parameters holds its time
                                            // series.
                                            foreach (SnapshotCategory c in p.Categories)
                                            {
                                                c.Parameters.Add(parameter);
                                            }
                                        }
                                        break;
                                    case SnapshotDataType.EnumeratedParameter:
                                        {
                                            SnapshotModule m = moduleDictionary[Convert.ToInt32(fields[2])];
                                            int id = Convert.ToInt32(fields[3]);
                                            SnapshotParameterDetail p = m.ParameterDetails[id];
                                            SnapshotParameter parameter = new SnapshotParameter(p, timestamp);
                                            parameter.UnitAddress = this.modules.IndexOf(m).ToString();
                                            parameter.EnglishValue = fields[4];
                                            // Enumerated values carry a single raw value with no
                                            // units, so the same field fills both English and
                                            // Metric.
                                            parameter.MetricValue = fields[4];
                                            this.parameters.Add(parameter);
                                            p.Parameters.Add(parameter);
                                            foreach (SnapshotCategory c in p.Categories)
                                            {
                                                c.Parameters.Add(parameter);
                                            }
                                        }
                                        break;
                                }
                            }
                            catch (Exception)
                            { }
                            line = fileReader.ReadLine();
                        }
                    }
                }
            }
            catch (FormatException e)
            {
                // Wraps the header's format error so callers see a damaged recording as a
                // SnapshotException with the cause attached.
                throw new SnapshotException("The snapshot recording is damaged.", e);
            }
            finally
            {
                if (fileReader != null)
                {
                    // Runs whether reading finished or threw, so the file is closed either way.
                    fileReader.Close();
                }
            }
        }

        #endregion

        #region Private Methods

        private void Unload()
        {
            // Clearing recordingName marks the reader as unloaded until Load sets it again.
            this.recordingName = null;
            this.parameterDetails.Clear();
            this.bookmarks.Clear();
            this.faults.Clear();
            this.parameters.Clear();
            this.categories.Clear();
            // Clears each module's category and detail maps before the list is emptied, undoing
            // the links that Load made.
            foreach (SnapshotModule module in this.modules)
            {
                module.Categories.Clear();
                module.ParameterDetails.Clear();
            }
            this.modules.Clear();
            this.header.SessionName = null;
            // The empty header constructor sets nothing, so this puts Version back to the int
            // default of 0.
            this.header.Version = new SnapshotHeader().Version;
            this.header.Vin = null;
        }

        /// <summary>
        /// Turns a comma-separated id list into this module's categories, e.g. "2,5,2,x" gives
        /// categories 2 and 5 once each.
        /// </summary>
        private List<SnapshotCategory> GetCategories(SnapshotModule module, string categoriesField)
        {
            List<SnapshotCategory> categories = new List<SnapshotCategory>();
            foreach (string value in categoriesField.Split(','))
            {
                // Empty pieces from ",," or a trailing comma are skipped before parsing.
                if (!string.IsNullOrEmpty(value))
                {
                    int id;
                    try
                    {
                        // Non-numeric pieces are caught below and skipped; an id too large for int
                        // throws OverflowException, which is not caught here and so drops the
                        // whole row in Load.
                        id = int.Parse(value);
                        if (module.Categories.ContainsKey(id))
                        {
                            SnapshotCategory category = module.Categories[id];
                            // Keeps each category once, so a repeated id does not link a detail to
                            // the same category twice.
                            if (!categories.Contains(category))
                            {
                                categories.Add(category);
                            }
                        }
                    }
                    catch (FormatException)
                    { }
                }
            }
            return categories;
        }

        #endregion
    }
}
