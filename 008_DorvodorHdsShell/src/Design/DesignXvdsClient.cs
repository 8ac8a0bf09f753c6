using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Design
{
    /// <summary>
    /// This class represents a Design time instance of the XVDS client.  It is NOT
    /// instantiable outside of the design environment as it serves no functional purpose.
    /// </summary>
    public sealed class DesignXvdsClient : IXvdsClient, IDisposable
    {
        #region Private Members

        // Event Handlers
        private ConnectionStatusReceivedEventHandler connectionStatusReceived;
        /// <summary>
        /// Each handler field holds at most one delegate, because the add accessors assign instead
        /// of combining.
        /// </summary>
        private DataInputMessageReceivedEventHandler dataInputMessageReceived;
        private DatapointReceivedEventHandler datapointReceived;
        private FaultCodeReceivedEventHandler faultCodeReceived;
        private FaultInformationReceivedEventHandler faultInformationReceived;
        private GaugeMessageReceivedEventHandler gaugeMessageReceived;
        private GeneralMessageReceivedEventHandler generalMessageReceived;
        private GenericDataInputMessageReceivedEventHandler genericDataInputMessageReceived;
        private GenericMessageReceivedEventHandler genericMessageReceived;
        private PowerNotificationReceivedEventHandler powerNotificationReceived;
        private UnitTypeChangedEventHandler unitTypeChanged;

        // The XVDS API.
        private IXvdsApi api;

        // The preferred language.
        private string language;

        // The logging settings.
        private LogSettings logSettings;

        // The XVDS modules.
        private IList<IXvdsModule> modules;

        // The current power state of the vehicle.
        private PowerState powerState;

        // The current connection status of the vehicle.
        private ConnectionStatus connectionStatus;
        #endregion
        #region Public Events       

        /// <summary>
        /// Occurs when a connection status message is received.
        /// </summary>
        public event ConnectionStatusReceivedEventHandler ConnectionStatusReceived
        {
            // Adding a handler replaces any earlier one, so only the most recent subscriber is
            // kept.
            add
            {
                this.connectionStatusReceived = value;
            }

            // Removing clears the field whatever handler is passed, so it also drops a handler
            // other than the one named.
            remove
            {
                this.connectionStatusReceived = null;
            }
        }

        /// <summary>
        /// Occurs when a data input message is received from the vehicle.
        /// </summary>
        public event DataInputMessageReceivedEventHandler DataInputMessageReceived
        {
            // Adding replaces the stored handler rather than combining it, so one subscriber at a
            // time.
            add
            {
                this.dataInputMessageReceived = value;
            }

            // Removal ignores the handler passed in and always clears the field.
            remove
            {
                this.dataInputMessageReceived = null;
            }
        }

        /// <summary>
        /// Occurs when a datapoint message is received from the vehicle.
        /// </summary>
        public event DatapointReceivedEventHandler DatapointReceived
        {
            // Only the last handler added is kept; earlier subscribers are silently dropped.
            add
            {
                this.datapointReceived = value;
            }

            // Any removal clears the stored handler, even one added by a different subscriber.
            remove
            {
                this.datapointReceived = null;
            }
        }

        /// <summary>
        /// Occurs when a fault code message is received from the vehicle.
        /// </summary>
        public event FaultCodeReceivedEventHandler FaultCodeReceived
        {
            // Assignment, not combination: a second subscriber replaces the first.
            add
            {
                this.faultCodeReceived = value;
            }

            // Clears unconditionally, regardless of which handler is being removed.
            remove
            {
                this.faultCodeReceived = null;
            }
        }

        /// <summary>
        /// Occurs when a fault information message is received from the vehicle.
        /// </summary>
        public event FaultInformationReceivedEventHandler FaultInformationReceived
        {
            // Keeps only the most recently added handler.
            add
            {
                this.faultInformationReceived = value;
            }

            // Always resets to null, whichever handler is passed.
            remove
            {
                this.faultInformationReceived = null;
            }
        }

        /// <summary>
        /// Occurs when a gauge message is received from the vehicle.
        /// </summary>
        public event GaugeMessageReceivedEventHandler GaugeMessageReceived
        {
            // A later add overwrites the earlier handler.
            add
            {
                this.gaugeMessageReceived = value;
            }

            // Removal drops whatever handler is stored.
            remove
            {
                this.gaugeMessageReceived = null;
            }
        }

        /// <summary>
        /// Occurs when a general message is received from the vehicle.
        /// </summary>
        public event GeneralMessageReceivedEventHandler GeneralMessageReceived
        {
            // Only one handler survives; each add replaces the previous one.
            add
            {
                this.generalMessageReceived = value;
            }

            // Clears the field without comparing against the handler passed in.
            remove
            {
                this.generalMessageReceived = null;
            }
        }

        /// <summary>
        /// Occurs when a generic data input message is received from the vehicle.
        /// </summary>
        public event GenericDataInputMessageReceivedEventHandler GenericDataInputMessageReceived
        {
            // Single-subscriber semantics: the new handler replaces the old.
            add
            {
                this.genericDataInputMessageReceived = value;
            }

            // Any remove leaves no handler at all.
            remove
            {
                this.genericDataInputMessageReceived = null;
            }
        }

        /// <summary>
        /// Occurs when a generic message is received from the vehicle.
        /// </summary>
        public event GenericMessageReceivedEventHandler GenericMessageReceived
        {
            // Replaces, rather than appends to, the stored handler.
            add
            {
                this.genericMessageReceived = value;
            }

            // Unconditionally clears the stored handler.
            remove
            {
                this.genericMessageReceived = null;
            }
        }

        /// <summary>
        /// Occurs when a power notification message is received from the vehicle.
        /// </summary>
        public event PowerNotificationReceivedEventHandler PowerNotificationReceived
        {
            // Holds one handler only; adding overwrites.
            add
            {
                this.powerNotificationReceived = value;
            }

            // Removal always empties the field.
            remove
            {
                this.powerNotificationReceived = null;
            }
        }

        /// <summary>
        /// Occurs when the VDS unit type has been changed.
        /// </summary>
        public event UnitTypeChangedEventHandler UnitTypeChanged
        {
            // Adding replaces any handler already stored.
            add
            {
                this.unitTypeChanged = value;
            }

            // Clears the stored handler regardless of the argument.
            remove
            {
                this.unitTypeChanged = null;
            }
        }
        #endregion
        #region IVdsClient Members

        /// <summary>
        /// Gets the VDS API.
        /// </summary>
        /// <value>
        /// An instance of IVdsApi that can be used to retrieve information about the
        /// VDS or synchronously communicate with the vehicle.
        /// </value>
        public IXvdsApi Api
        {
            // Returns whatever was last assigned, or null if nothing was set.
            get
            {
                return this.api;
            }
            // No validation is done; null is accepted.
            set
            {
                this.api = value;
            }
        }

        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        /// <value>
        /// A string containing a lower case an upper case two-letter ISO language code, corresponding to the
        /// language or culture for units and datapoint values. If not
        /// provided then the host's preferred language will be used. Specify in the form, en-US, 
        /// with a tilde separator (~) to indicate preferred language and variation 
        /// (i.e English ~ United States).
        /// </value>
        public string Language
        {
            // Returns the stored string even when the last assignment threw, since the field is
            // written before validation.
            get
            {
                return this.language;
            }
            // The value is stored before it is checked. A rejected string therefore stays in place
            // after the exception. Validation runs only while ConnectionStatus is non-null; with
            // no status set, any string, including a malformed one, is accepted silently.
            set
            {
                // This must come before the check because the error message below reads the value
                // back through the Language getter.
                this.language = value;

                // Make sure we have an instance to play with.
                if (this.ConnectionStatus != null)
                {
                    // Build the regular expression used to validate our language strings. I know
                    // this code isn't very elegant, but it is here for demo purposes.
                    Regex regEx = new Regex("^[a-zA-Z]{2}-[a-zA-Z]{2}$");

                    // Make sure we've been provided with a valid language string.
                    if (this.language != null && !regEx.IsMatch(this.language))
                    {
                        // Null skips the check. "en-US" or "EN-us" passes, while "en~US", "eng-US"
                        // or "en" throws. The message shows the rejected value, read back from the
                        // already-updated field.
                        throw new System.Exception("qzx:The specified language string is not valid: " + this.Language + ". Please provide a string in the form: en-US.");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the logging settings for the vehicle.
        /// </summary>
        /// <value>
        /// An instance of LogSettings that contains information about connections
        /// and responses related to enabling/disabling vehicle logging.
        /// </value>
        public LogSettings LogSettings
        {
            // Null unless assigned, because the private setter is never called in this class.
            get
            {
                return this.logSettings;
            }
            // Only code inside this class can assign it, and none here does.
            private set
            {
                this.logSettings = value;
            }
        }

        /// <summary>
        /// Gets the modules on the vehicle.
        /// </summary>
        /// <value>
        /// An IEnumerable&lt;IModule&gt; that contains the VDS modules.
        /// </value>
        public IList<IXvdsModule> Modules
        {
            // Stays null, not empty, because nothing in this class assigns it; callers that
            // enumerate it must handle null.
            get
            {
                return this.modules;
            }
            // Private, and not called within this class.
            private set
            {
                this.modules = value;
            }
        }

        /// <summary>
        /// Gets the current power state of the vehicle.
        /// </summary>
        /// <value>
        /// An instance of PowerState that represents the current ignition state of the vehicle.
        /// </value>
        public PowerState PowerState
        {
            // Returns the enum's default value, since no code in this class assigns it.
            get
            {
                return this.powerState;
            }
            // Private, and unused here.
            private set
            {
                this.powerState = value;
            }
        }

        /// <summary>
        /// Gets or sets the connection status of the vehicle.
        /// </summary>
        /// <value>
        /// An instance of ConnectionStatus that represents the current
        /// status of the vehicle's connection.
        /// </value>
        public ConnectionStatus ConnectionStatus
        {
            // Null until a caller assigns it. While it is null, Language skips its format check.
            get
            {
                return this.connectionStatus;
            }
            // Setting a non-null status makes later Language assignments subject to the format
            // check. It does not re-check the current value.
            set
            {
                this.connectionStatus = value;
            }
        }
        #endregion

        public IEnumerable<XvdsDiagnosticTroubleCode> DiagnosticTroubleCodes => new List<XvdsDiagnosticTroubleCode>();

        public DateTime DataLogRangeStart { get; set; }

        public DateTime DataLogRangeEnd { get; set; }

        public int DataLogRange => (int)(this.DataLogRangeEnd - this.DataLogRangeStart).TotalDays;
    }
}
