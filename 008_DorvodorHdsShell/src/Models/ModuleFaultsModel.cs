using System.Collections.Generic;
using System.ComponentModel;
using GalaSoft.MvvmLight;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Models
{
    /// <summary>
    /// Module faults definition Class
    /// </summary>
    public class ModuleFaultsModel
    {
        /// <summary>
        /// Fault Model List
        /// </summary>
        private List<FaultModel> _faultModelList;

        /// <summary>
        /// Detail description
        /// </summary>
        private string _detail;

        /// <summary>
        /// Unique Id number
        /// </summary>
        private int _uniqueId2;

        ///<summary>
        /// Define the summary property
        ///</summary>
        public string Description
        {
            get { return _detail; }
            set
            {
                _detail = value;
            }
        }

        ///<summary>
        /// Define the faultModel collection property
        ///</summary>
        public List<FaultModel> FaultModels
        {
            get { return _faultModelList; }
            set
            {
                _faultModelList = value;
            }
        }

        /// <summary>
        /// uniqueIdNumber property.
        /// returns the identifier of the xvd module that is used 
        /// to generate a unique id for use in the summary health report.
        /// </summary>
        public int UniqueIdNumber
        {
            private get { return _uniqueId2; }
            set
            {
                _uniqueId2 = value;
            }
        }

        /// <summary>
        /// uniqueId property.
        /// </summary>
        public string UniqueId => UniqueIdNumber.ToString();
    }
}
