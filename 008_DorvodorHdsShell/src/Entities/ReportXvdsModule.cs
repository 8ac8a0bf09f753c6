using Dorvodor.Xvds;
using System.Collections.Generic;
using System.Linq;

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
        /// Both counts walk FaultCodes on each read and throw if FaultCodes is null. With 3 active
        /// codes out of 5, they give 3 and 2.
        /// </summary>
        public int ActiveFaultCodesCount { get { return this.FaultCodes.Where(x => x.IsActive).Count();  } }
        public int InactiveFaultCodesCount { get { return this.FaultCodes.Where(x => !x.IsActive).Count(); } }
        /// <summary>
        /// This is set separately from Name, so the two can differ.
        /// </summary>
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
        /// <summary>
        /// The handle can be set publicly, while EcuId and ModuleId can only be set from inside the
        /// class.
        /// </summary>
        public int Handle { get { return this.handle; } set { this.handle = value; } }
        public int ModuleId { get { return this.moduleId; } private set { this.moduleId = value; } }
        public string Name { get { return this.name; } set { this.name = value; } }
        public IList<ReportXvdsDatapoint> ModuleInfo { get { return this.moduleInfo; } set { this.moduleInfo = value; } }
    }
}
