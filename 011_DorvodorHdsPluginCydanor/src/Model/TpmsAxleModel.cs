using GalaSoft.MvvmLight;
using Dorvodor.Hds.Plugin.Cydanor.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorvodor.Hds.Plugin.Cydanor.Model
{
    public class TpmsAxleModel : ObservableObject
    {
        #region Private Fields

        private AxleConfig axleConfig;
        private bool doubleWheels;
        private int? rightOuterSensorId;
        private int? rightInnerSensorId;
        private int? leftOuterSensorId;
        private int? leftInnerSensorId;
        private float? axlePressure = 0.0f;
        #endregion

        #region Initial Variables
        private AxleConfig axleConfigInitial;
        private bool doubleWheelsInitial;
        private int? rightOuterSensorIdInitial;
        private int? rightInnerSensorIdInitial;
        private int? leftOuterSensorIdInitial;
        private int? leftInnerSensorIdInitial;
        private float? axlePressureInitial;
        #endregion

        #region Constructor

        public TpmsAxleModel(AxleConfig axleConfig, int axleNum, bool doubleWheels, float axlePressure, int[] sensorIds, int[] sensorPids, bool[] sensorDummies)
        {
            axleConfigInitial = this.axleConfig = axleConfig;
            doubleWheelsInitial = this.doubleWheels = doubleWheels;
            AxleNumber = axleNum;
            if (sensorIds != null && sensorDummies != null)
            {
                if (doubleWheels)
                {
                    leftOuterSensorIdInitial = leftOuterSensorId = sensorIds[0];
                    LeftOuterSensorDummy = sensorDummies[0];
                    leftInnerSensorIdInitial = leftInnerSensorId = sensorIds[1];
                    LeftInnerSensorDummy = sensorDummies[1];
                    rightInnerSensorIdInitial = rightInnerSensorId = sensorIds[2];
                    RightInnerSensorDummy = sensorDummies[2];
                    rightOuterSensorIdInitial = rightOuterSensorId = sensorIds[3];
                    RightOuterSensorDummy = sensorDummies[3];
                }
                else
                {
                    leftInnerSensorIdInitial = leftInnerSensorId = sensorIds[0];
                    LeftInnerSensorDummy = sensorDummies[0];
                    rightInnerSensorIdInitial = rightInnerSensorId = sensorIds[1];
                    RightInnerSensorDummy = sensorDummies[1];
                }
            }
            axlePressureInitial = this.axlePressure = axlePressure;
            SensorPids = sensorPids;
        }
        #endregion

        #region Public Fields

        /// <summary>
        /// Gets or sets the current axle config enumeration
        /// </summary>
        public AxleConfig AxleConfig
        {
            get => axleConfig;
            set
            {
                if (Set(ref axleConfig, value))
                {
                    RaisePropertyChanged(() => AxleConfigModified);
                    RaisePropertyChanged(() => AxleEnabled);
                    RaisePropertyChanged(() => AxleConfigStatus);
                    RaisePropertyChanged(() => AxlePressureStatus);
                    RaisePropertyChanged(() => RightOuterSensorIdStatus);
                    RaisePropertyChanged(() => RightInnerSensorIdStatus);
                    RaisePropertyChanged(() => LeftOuterSensorIdStatus);
                    RaisePropertyChanged(() => LeftInnerSensorIdStatus);
                }
            }
        }

        /// <summary>
        /// Gets the axle model's current status based off the AxleConfigModified property.
        /// </summary>
        public PropertyChangedStatus AxleConfigStatus
        {
            get => AxleConfigModified ? PropertyChangedStatus.ChangedValid : PropertyChangedStatus.Unchanged;
        }

        /// <summary>
        /// Gets all axle configuration values
        /// </summary>
        public IEnumerable<AxleConfig> AxleConfigValues
        {
            get => Enum.GetValues(typeof(AxleConfig)).Cast<AxleConfig>();
        }

        /// <summary>
        /// Gets whether or not the axle config has been modified since the last initialization call.
        /// </summary>
        public bool AxleConfigModified
        {
            get => axleConfig != axleConfigInitial;
        }

        /// <summary>
        /// Gets or sets the axle number
        /// </summary>
        public int AxleNumber { get; set; }

        /// <summary>
        /// Gets the axle's enable flag.
        /// </summary>
        public bool AxleEnabled
        {
            get => AxleConfig != AxleConfig.Disabled;
        }

		/// <summary>
		/// Gets or sets the settable axle pressure
		/// </summary>
        public float? AxlePressure
        {
            get => axlePressure;
            set
            {
                if (Set(ref axlePressure, value))
                {
                    RaisePropertyChanged(() => AxlePressureModified);
                    RaisePropertyChanged(() => AxlePressureStatus);
                }
            }
        }

        /// <summary>
        /// Gets the model's overall status for the axle based off the current AxlePressure property
        /// </summary>
        public PropertyChangedStatus AxlePressureStatus
        {
            get
            {
                if (AxleConfig == AxleConfig.Disabled)
                {
                    return PropertyChangedStatus.Unchanged;
                }
                if (!AxlePressure.HasValue || AxlePressure < 10.0f || AxlePressure > 170.0f)
                {
                    return PropertyChangedStatus.Invalid;
                }
                return AxlePressureModified ? PropertyChangedStatus.ChangedValid : PropertyChangedStatus.Unchanged;
            }
        }

        /// <summary>
        /// Gets whether or not the axle pressure has been modified since the last initialization call.
        /// </summary>
        public bool AxlePressureModified
        {
            get => AxlePressure != axlePressureInitial;
        }
        /// <summary>
        /// Gets or sets whether or not the axle has double wheels active.
        /// </summary>
        public bool DoubleWheels
        {
            get => doubleWheels;
            set
            {
                if (Set(ref doubleWheels, value)) RaisePropertyChanged(() => DoubleWheelsModified);
            }
        }

        /// <summary>
        /// Gets whether or not the axle's double wheel flag has been modified since the last initialization call.
        /// </summary>
        public bool DoubleWheelsModified
        {
            get => doubleWheels != doubleWheelsInitial;
        }

        /// <summary>
        /// Gets or sets whether or not the Right Outer sensor is a dummy.
        /// </summary>
        public bool RightOuterSensorDummy { get; set; }

        /// <summary>
        /// Gets or sets the Right Outer sensor ID
        /// </summary>
        public int? RightOuterSensorId
        {
            get => rightOuterSensorId;
            set
            {
                if (Set(ref rightOuterSensorId, value))
                {
                    RaisePropertyChanged(() => RightOuterSensorIdModified);
                    RaisePropertyChanged(() => RightOuterSensorIdStatus);
                    RightOuterSensorDummy = false;
                }
            }
        }

        /// <summary>
        /// Gets the axle model's Right Outer sensor validity status.
        /// </summary>
        public PropertyChangedStatus RightOuterSensorIdStatus
        {
            get
            {
                if (AxleConfig == AxleConfig.Disabled)
                {
                    return PropertyChangedStatus.Unchanged;
                }

                return (!RightOuterSensorId.HasValue || RightOuterSensorId == 0 || RightOuterSensorId > 0x0FFFFFFE) ? PropertyChangedStatus.Invalid : (RightOuterSensorIdModified ? PropertyChangedStatus.ChangedValid : PropertyChangedStatus.Unchanged);
            }
        }

        /// <summary>
        /// Gets whether or not the Right Outer sensor ID has been modified since the last initialization call.
        /// </summary>
        public bool RightOuterSensorIdModified
        {
            get => rightOuterSensorId != rightOuterSensorIdInitial;
        }

        /// <summary>
        /// Gets or sets whether or not the Right Inner sensor is a dummy.
        /// </summary>
        public bool RightInnerSensorDummy { get; set; }

        /// <summary>
        /// Gets or sets the Right Inner sensor ID
        /// </summary>
        public int? RightInnerSensorId
        {
            get => rightInnerSensorId;
            set
            {
                if (Set(ref rightInnerSensorId, value))
                {
                    RaisePropertyChanged(() => RightInnerSensorIdModified);
                    RaisePropertyChanged(() => RightInnerSensorIdStatus);
                    RightInnerSensorDummy = false;
                }
            }
        }

        /// <summary>
        /// Gets the axle model's protocol data unit numbers for associated sensors
        /// </summary>
        public int[] SensorPids { get; private set; }
        
		/// <summary>
		/// Gets the axle model's Right Inner sensor validity status
		/// </summary>
        public PropertyChangedStatus RightInnerSensorIdStatus
        {
            get
            {
                if (AxleConfig == AxleConfig.Disabled)
                {
                    return PropertyChangedStatus.Unchanged;
                }
                return (!RightInnerSensorId.HasValue || RightInnerSensorId == 0 || RightInnerSensorId > 0x0FFFFFFE) ? PropertyChangedStatus.Invalid : (RightInnerSensorIdModified ? PropertyChangedStatus.ChangedValid : PropertyChangedStatus.Unchanged);
            }
        }

        /// <summary>
        /// Gets whether or not the Right Inner sensor ID has been modified since the last initialization call.
        /// </summary>
        public bool RightInnerSensorIdModified
        {
            get => rightInnerSensorId != rightInnerSensorIdInitial;
        }

        /// <summary>
        /// Gets or sets whether or not the Left Outer sensor is a dummy.
        /// </summary>
        public bool LeftOuterSensorDummy { get; set; }

        /// <summary>
        /// Gets or sets the Left Outer sensor ID
        /// </summary>
        public int? LeftOuterSensorId
        {
            get => leftOuterSensorId;
            set
            {
                if (Set(ref leftOuterSensorId, value))
                {
                    RaisePropertyChanged(() => LeftOuterSensorIdModified);
                    RaisePropertyChanged(() => LeftOuterSensorIdStatus);
                    LeftOuterSensorDummy = false;
                }
            }
        }

        /// <summary>
        /// Gets the axle models Left Outer sensor validity status.
        /// </summary>
        public PropertyChangedStatus LeftOuterSensorIdStatus
        {
            get
            {
                if (AxleConfig == AxleConfig.Disabled)
                {
                    return PropertyChangedStatus.Unchanged;
                }
                return (!LeftOuterSensorId.HasValue || LeftOuterSensorId == 0 || LeftOuterSensorId > 0x0FFFFFFE) ? PropertyChangedStatus.Invalid : (LeftOuterSensorIdModified ? PropertyChangedStatus.ChangedValid : PropertyChangedStatus.Unchanged);
            }
        }

        /// <summary>
        /// Gets whether or not the Left Outer sensor ID has been modified since the last initialization call.
        /// </summary>
        public bool LeftOuterSensorIdModified
        {
            get => leftOuterSensorId != leftOuterSensorIdInitial;
        }

        /// <summary>
        /// Gets or sets whether or not the Left Inner sensor is a dummy.
        /// </summary>
        public bool LeftInnerSensorDummy { get; set; }

        /// <summary>
        /// Gets or sets the Left Inner sensor ID
        /// </summary>
        public int? LeftInnerSensorId
        {
            get => leftInnerSensorId;
            set
            {
                if (Set(ref leftInnerSensorId, value))
                {
                    RaisePropertyChanged(() => LeftInnerSensorIdModified);
                    RaisePropertyChanged(() => LeftInnerSensorIdStatus);
                    LeftInnerSensorDummy = false;
                }
            }
        }

        /// <summary>
        /// Gets the axle model's status for the Left Inner sensor.
        /// </summary>
        public PropertyChangedStatus LeftInnerSensorIdStatus
        {
            get
            {
                if (AxleConfig == AxleConfig.Disabled)
                {
                    return PropertyChangedStatus.Unchanged;
                }

                return (!LeftInnerSensorId.HasValue || LeftInnerSensorId == 0 || LeftInnerSensorId > 0x0FFFFFFE) ? PropertyChangedStatus.Invalid : (LeftInnerSensorIdModified ? PropertyChangedStatus.ChangedValid : PropertyChangedStatus.Unchanged);
            }
        }

        /// <summary>
        /// Gets whether or not the Left Inner sensor ID has been modified since the last initialization call.
        /// </summary>
        public bool LeftInnerSensorIdModified
        {
            get => leftInnerSensorId != leftInnerSensorIdInitial;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Resets all initial values holding the current values of the model.
        /// </summary>
        public void ResetAxle()
        {
            axleConfigInitial = AxleConfig;
            doubleWheelsInitial = doubleWheels;
            rightOuterSensorIdInitial = rightOuterSensorId;
            rightInnerSensorIdInitial = rightInnerSensorId;
            leftOuterSensorIdInitial = leftOuterSensorId;
            leftInnerSensorIdInitial = LeftInnerSensorId;
            axlePressureInitial = axlePressure;
        }

        public override string ToString()
		{
            string desc = "Axle: " + AxleNumber + Environment.NewLine;

            string doubleWheelsStr = DoubleWheels ? "Yes" : "No";

            if (AxleConfigModified)
            {
                desc += "Axle Old Configuration: " + axleConfigInitial + Environment.NewLine;
                desc += "Axle New Configuration: " + AxleConfig + Environment.NewLine;
            }
            else
            {
                desc +=  "Axle Configuration: " + AxleConfig + Environment.NewLine;
            }

            if (DoubleWheelsModified)
            {
                var doubleWheelsInitialStr = doubleWheelsInitial ? "Yes" : "No";
                desc += "Double Wheels Old Value: " + doubleWheelsInitialStr + Environment.NewLine;
                desc += "Double Wheels New Value: " + doubleWheelsStr + Environment.NewLine;
            }
            else
            {
                desc += "Double Wheels: " + doubleWheelsStr + Environment.NewLine;
            }

            if (AxlePressureModified)
            {
                desc += "Pressure Old Value: " + axlePressureInitial + Environment.NewLine;
                desc += "Pressure New Value: " + AxlePressure + Environment.NewLine;            
            }
            else
            {
                desc += "Pressure: " + AxlePressure + Environment.NewLine;
            }

            if(RightOuterSensorId.HasValue)
			{
                desc += WriteSensorString("Right Outer", RightOuterSensorIdModified, rightOuterSensorIdInitial, RightOuterSensorId);
            }

            if (RightInnerSensorId.HasValue)
            {
                desc += WriteSensorString("Right Inner", RightInnerSensorIdModified, rightInnerSensorIdInitial, RightInnerSensorId);
            }

            if (LeftInnerSensorId.HasValue)
            {
                desc += WriteSensorString("Left Inner", LeftInnerSensorIdModified, leftInnerSensorIdInitial, LeftInnerSensorId);
            }

            if (LeftOuterSensorId.HasValue)
            {
                desc += WriteSensorString("Left Outer", LeftOuterSensorIdModified, leftOuterSensorIdInitial, leftOuterSensorId);
            }

            return desc;
        }

        #endregion

        private string WriteSensorString(string sensorName, bool sensorModified, int? initialSensorValue, int? sensorId)
        {
            string desc = "";
            if (sensorModified)
            {
                desc += sensorName + " Sensor ID Old Value: " + initialSensorValue + Environment.NewLine;
                desc += sensorName + " Sensor ID New Value: " + sensorId + Environment.NewLine;
            }
            else
            {
                desc += sensorName + " Sensor ID: " + sensorId + Environment.NewLine;
            }

            return desc;
        }
    }
}
