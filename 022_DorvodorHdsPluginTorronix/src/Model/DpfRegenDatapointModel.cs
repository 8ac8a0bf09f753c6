/*
 * Adds to a datapoint a help text that is read lazily from its ReferenceUrl and looked up in the
 * Torronix resources; the view model builds one of these for each listed parameter.
 */
namespace Dorvodor.Hds.Plugin.Torronix.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::Dorvodor.Hds.Common.Models;
    using global::Dorvodor.Xvds;

    /// <summary>
    /// The dpf regen datapoint model.
    /// </summary>
    public class DpfRegenDatapointModel : DatapointModel
    {
        private string additionalInformation;

        /// <summary>
        /// Initializes a new instance of the <see cref="DpfRegenDatapointModel"/> class.
        /// </summary>
        /// <param name="datapoint"> The data point. </param>
        public DpfRegenDatapointModel(IXvdsDatapoint datapoint) : base(datapoint) 
        {
        }

        /// <summary>
        /// Gets additional information for the parameter.
        /// </summary>
        public string AdditonalInformation
        {
            get
            {
                // Null means not yet computed: the first read fetches ReferenceUrl and caches the
                // result, and an empty string marks a datapoint with no help text.
                if (additionalInformation == null)
                {
                    Datapoint.UpdateAttributes(DatapointAttributes.ReferenceUrl);

                    var itemsSource = new List<string>(Datapoint.ReferenceUrl.Split('§'));
                    string informationFlag = itemsSource.FirstOrDefault(o => o.StartsWith("DatapointInformation="));

                    if (informationFlag != null)
                    {
                        // Example: a ReferenceUrl of "a§DatapointInformation=SootLevelInfo" gives
                        // the key SootLevelInfo, whose resource is the soot level range text; a
                        // key with no resource gives null, so the lookup runs again on the next
                        // read.
                        string key = informationFlag.Remove(0, "DatapointInformation=".Length);
                        additionalInformation = (string)Plugin.Torronix.Properties.Resources.ResourceManager.GetObject(key);
                    }
                    else
                    {
                        additionalInformation = string.Empty;
                    }
                }

                return additionalInformation;
            }

            set
            {
                additionalInformation = value;
            }
        }
    }
}
