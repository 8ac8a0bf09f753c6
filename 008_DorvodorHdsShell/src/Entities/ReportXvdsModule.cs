/*
 * Copies either a live XVDS module or recorded trip data into plain report rows at construction.
 * The first constructor always copies fault codes and, only when connected, adds vehicle-info rows
 * plus Programmable calibration and DataList live-data categories; the second keeps a name, an
 * empty fault list and trip rows. DataCount totals all non-null row lists and caps the data-log
 * highlight, which is also floored at 0, so an accumulated entry added afterwards leaves the cap
 * one row lower. For example, 4 faults, 2 info rows and a 5-datapoint category give 11 rows: a
 * range of 30 highlights 11, and a range of -2 highlights 0.
 */
using Dorvodor.Xvds;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Dorvodor.Hds.Shell.Entities
{
    public class ReportXvdsModule
    {
        private IXvdsModule module;
        private string applicationName;
        private int handle;
        private IList<ReportXvdsFaultCode> faultCodes;
        private IList<ReportXvdsCategory> cal1Categories;
        private IList<ReportXvdsCategory> cal2Categories;
        private IList<ReportXvdsCategory> liveData1Categories;
        private IList<ReportXvdsCategory> liveData2Categories;
        private IList<ReportXvdsDatapoint> tripData;
        private int ecuId;
        private int moduleId;
        private string name;
        private IList<ReportXvdsDatapoint> moduleInfo;

        public IXvdsModule Module { get { return this.module; } private set { this.module = value; } }
        /// <summary>
        /// Both counts enumerate FaultCodes on every read. Both constructors set a list, but the
        /// public setter can replace it with null, and then these counts throw.
        /// </summary>
        public int ActiveFaultCodesCount { get { return this.FaultCodes.Where(x => x.IsActive).Count();  } }
        public int InactiveFaultCodesCount { get { return this.FaultCodes.Where(x => !x.IsActive).Count(); } }
        public string ApplicationName { 
            get { return this.applicationName; }
            set { this.applicationName = value; }
        }
        public int EcuId { get { return this.ecuId; } private set { this.ecuId = value; } }
        public IList<ReportXvdsFaultCode> FaultCodes { get { return this.faultCodes; } set { this.faultCodes = value; } }
        public IList<ReportXvdsCategory> Calibration1Categories { get { return this.cal1Categories; } set { this.cal1Categories = value; } }
        public IList<ReportXvdsCategory> Calibration2Categories { get { return this.cal2Categories; } set { this.cal2Categories = value; } }
        public IList<ReportXvdsCategory> LiveData1Categories { get { return this.liveData1Categories; } set { this.liveData1Categories = value; } }
        public IList<ReportXvdsCategory> LiveData2Categories { get { return this.liveData2Categories; } set { this.liveData2Categories = value; } }
        public IList<ReportXvdsDatapoint> TripData { get { return this.tripData; } set { this.tripData = value; } }
        public int Handle { get { return this.handle; } set { this.handle = value; } }
        public int ModuleId { get { return this.moduleId; } private set { this.moduleId = value; } }
        public string Name { get { return this.name; } set { this.name = value; } }
        public IList<ReportXvdsDatapoint> ModuleInfo { get { return this.moduleInfo; } set { this.moduleInfo = value; } }

        /// <summary>The module's faults and, while connected, its vehicle information, calibration and live data.</summary>
        public ReportXvdsModule(IXvdsModule module, bool isConnected)
        {
            Module = module;
            Name = module.Name;
            ApplicationName = module.ApplicationName;
            EcuId = module.EcuId;
            ModuleId = module.ModuleId;
            Handle = module.Handle;
            // A module with no fault list gets an empty one; otherwise XvdsClient.CopyFaultCodes
            // supplies the codes. Fmi and Occurrences fall back to 0 when their text is not an
            // integer: an Fmi of "3" gives 3, and an empty one gives 0. The result is a new list,
            // so later changes to the module's faults do not reach the report.
            FaultCodes = (module.FaultCodes == null ? new List<IXvdsFaultCode>() : XvdsClient.CopyFaultCodes(module)).Select(f => new ReportXvdsFaultCode
            {
                Description = f.Description, Id = f.Id.Value, FlashCode = f.FlashCode.Value, Fmi = int.TryParse(f.Fmi.Value, out int fmi) ? fmi : 0,
                FmiDescription = f.FmiDescription.Value, Ftb = f.Ftb.Value, FtbDescription = f.FtbDescription.Value, IdType = f.IdType.Value,
                IsActive = f.IsActive, Occurrences = int.TryParse(f.Occurrences.Value, out int n) ? n : 0, Status = f.Status.Value
            }).ToList();
            // Disconnected modules get empty lists rather than null, so DataCount and report loops
            // see zero rows. Passing null names makes each row use the datapoint's
            // LongDescription.
            ModuleInfo = isConnected ? Datapoints(ServiceLocator.GetService<Services.IModuleService>().GetVehicleInfoDatapoints(module), null) : new List<ReportXvdsDatapoint>();
            // Calibration2Categories and LiveData2Categories are not set by either constructor, so
            // they stay null, and DataCount skips them.
            Calibration1Categories = isConnected ? Categories(module, XvdsCategoryType.Programmable) : new List<ReportXvdsCategory>();
            LiveData1Categories = isConnected ? Categories(module, XvdsCategoryType.DataList) : new List<ReportXvdsCategory>();
        }

        /// <summary>A module's trip data, each datapoint under its display name.</summary>
        public ReportXvdsModule(string name, IList<IXvdsDatapoint> tripData, IList<string> tripDataDisplayNames)
        {
            Name = name;
            // Trip-data modules get an empty fault list so that the fault counts work. ModuleInfo
            // and the category lists stay null, and DataCount treats them as zero.
            FaultCodes = new List<ReportXvdsFaultCode>();
            // Display names pair with datapoints by position. With three datapoints and two names,
            // for example, the third row falls back to its LongDescription.
            TripData = Datapoints(tripData, tripDataDisplayNames);
        }

        /// <summary>How many rows of data the module gives the report.</summary>
        public int DataCount => (FaultCodes?.Count ?? 0) + (ModuleInfo?.Count ?? 0) + (TripData?.Count ?? 0)
            + new[] { Calibration1Categories, Calibration2Categories, LiveData1Categories, LiveData2Categories }.Where(c => c != null).Sum(c => c.Sum(x => x.Datapoints.Count));

        /// <summary>The rows of the data log span, highlighted in the report.</summary>
        public int DataLogHighlightRows { get; private set; }

        /// <summary>Adds the count of trip data entries accumulated in the data log to the trip data.</summary>
        public void AddAccumulatedDataLogEntry() => TripData?.Add(new ReportXvdsDatapoint { Description = Models.FormatCommonMessages.AccumulatedDataLog, ValueWithUnit = TripData.Count.ToString() });

        /// <summary>One highlighted row per day of the data log, at most the module's rows.</summary>
        public void CalculateAccumulatedDataLoggingHighlightRows(int dataLogRange) => DataLogHighlightRows = Math.Min(Math.Max(dataLogRange, 0), DataCount);

        /// <summary>
        /// Turns datapoints into rows by index: a name at the same index wins, otherwise
        /// LongDescription is used. A null list gives an empty result, and extra names are ignored.
        /// </summary>
        private static IList<ReportXvdsDatapoint> Datapoints(IList<IXvdsDatapoint> datapoints, IList<string> names) =>
            (datapoints ?? new List<IXvdsDatapoint>()).Select((d, i) => new ReportXvdsDatapoint { Description = names != null && i < names.Count ? names[i] : d.LongDescription, ValueWithUnit = d.ValueWithUnit }).ToList();

        /// <summary>
        /// Asks the module for its categories of one type, passing true as the second argument.
        /// Each source category becomes one report category holding its datapoints under their long
        /// descriptions, and a null category list gives an empty result.
        /// </summary>
        private static IList<ReportXvdsCategory> Categories(IXvdsModule module, XvdsCategoryType type) =>
            (module.GetCategories(type, true) ?? new List<IXvdsCategory>()).Select(c => new ReportXvdsCategory { Datapoints = Datapoints(c.GetDatapoints(), null) }).ToList();
    }
}
