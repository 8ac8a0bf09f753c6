/*
 * Fault view model for a fault's freeze-frame data: it exposes the captured datapoints, a
 * GettingData flag for while they are read and a three-state IsDataAvailable, plus the text shown
 * when none is available.
 */
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Xvds;
using Dorvodor.Xvds.Exceptions;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class FreezeFrameViewModel : FaultBaseViewModel
    {
        #region Attributes
        private IXvdsFaultCode xvdsFaultCode;
        private List<DatapointModel> _datapoints;
        bool _gettingData;
        bool? _isDataAvailable;
        #endregion

        #region Getters/Setters
        public List<DatapointModel> Datapoints
        {

            // Datapoints has no setter, so the list is only replaced inside the class.
            get { return this._datapoints; }
        }

        public bool GettingData
        {
            get { return _gettingData; }
            set
            {
                if (value != _gettingData)
                {
                    _gettingData = value;
                    RaisePropertyChanged("GettingData");
                }
            }
        }

        /// <summary>
        /// Null means not yet known; true and false tell whether data was found. Like GettingData,
        /// it raises a notification only when the value actually changes.
        /// </summary>
        public bool? IsDataAvailable
        {
            get
            {
                return _isDataAvailable;
            }
            set
            {
                if (value != _isDataAvailable)
                {
                    _isDataAvailable = value;
                    RaisePropertyChanged("IsDataAvailable");
                }
            }
        }

        public override string ViewSpecificInstructionsNotAvailableMessage
        {
            get { return "No freeze frame data available"; }
        }
        #endregion
    }
}
