/*
 * Builds a table of per-step results for one signal. Each step is a row of minimum, average and
 * maximum strings. Between StartDataCollection and StopDataCollection, TakeDataSample adds numeric
 * readings to a shared buffer. Each CalculateBufferData call sums up the buffer into the next row
 * and empties it. ClearBuffers resets the table for a new run. Every buffer access is done under a
 * lock on dataBuffer.
 */
using GalaSoft.MvvmLight;
using Dorvodor.Xvds;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Dorvodor.Hds.Plugin.Generic.Model
{
    public class AutoCutoutResultItemModel : ObservableObject
    {
        private string minimum;
        private string average;
        private string maximum;

        public string Minimum
        {
            get { return minimum; }
            set
            {
                Set("Minimum", ref minimum, value);
            }
        }
        public string Average
        {
            get { return average; }
            set
            {
                Set("Average", ref average, value);
            }
        }
        public string Maximum
        {
            get { return maximum; }
            set
            {
                Set("Maximum", ref maximum, value);
            }
        }
    }

    public class AutoCutoutResultListModel : ObservableObject
    {
        /// <summary>
        /// Takes the header and units from the datapoint. The datapoint is stored only after the
        /// chained constructor runs.
        /// </summary>
        public AutoCutoutResultListModel(IXvdsDatapoint datapoint, int numResults)
            : this(datapoint.LongDescription, datapoint.Units, numResults)
        {
            this.Datapoint = datapoint;
        }

        /// <summary>
        /// With this constructor alone, Datapoint stays null, so an empty buffer gives "N/A" rather
        /// than a live value.
        /// </summary>
        public AutoCutoutResultListModel(string header, string units, int numResults)
        {
            this.Header = header;
            Items = new ObservableCollection<AutoCutoutResultItemModel>();
            this.Units = units;
            // One blank row per expected step, so numResults fixes how many summaries the list can
            // hold.
            for (int d = 0; d < numResults; d++)
            {
                this.Items.Add(new AutoCutoutResultItemModel());
            }
        }

        private List<double> dataBuffer = new List<double>();
        /// <summary>
        /// Index of the next row to fill. It also serves as the count of rows completed so far.
        /// </summary>
        private int currentBufferIndex = 0;
        /// <summary>
        /// Off until StartDataCollection, so samples that arrive before then are dropped.
        /// </summary>
        private bool canTakeSamples = false;

        public string Header { get; set; }
        public ObservableCollection<AutoCutoutResultItemModel> Items { get; private set; }
        public IXvdsDatapoint Datapoint { get; private set; }
        public string Units { get; set; }

        public int BufferCount
        {
            get { return currentBufferIndex; }
        }

        public void StartDataCollection()
        {
            lock (dataBuffer)
            {
                canTakeSamples = true;
            }
        }
        public void StopDataCollection()
        {
            lock (dataBuffer)
            {
                canTakeSamples = false;
            }
        }
        public void TakeDataSample(string val)
        {
            lock (dataBuffer)
            {
                // Readings that arrive while collection is stopped are discarded.
                if (canTakeSamples)
                {
                    // Strings that do not parse as a double in the current culture are dropped
                    // without notice.
                    if (double.TryParse(val, out double dval))
                    {
                        dataBuffer.Add(dval);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the current row and moves to the next one.
        /// </summary>
        public void CalculateBufferData()
        {
            lock (dataBuffer)
            {
                // Once every row is filled, later calls change nothing and leave any buffered
                // samples in place.
                if (currentBufferIndex < Items.Count)
                {
                    AutoCutoutResultItemModel curr = Items[currentBufferIndex];

                    if (dataBuffer.Any())
                    {
                        // A datapoint with Udi 57 gets two decimals. Samples 1.2 and 3.0 give
                        // "1.20", "2.10" and "3.00", each followed by Units.
                        if (Datapoint != null && Datapoint.Udi == 57)
                        {
                            curr.Minimum = $"{dataBuffer.Min():N2} {Units}";
                            curr.Average = $"{dataBuffer.Average():N2} {Units}";
                            curr.Maximum = $"{dataBuffer.Max():N2} {Units}";
                        }
                        else
                        {
                            // Other signals are rounded to whole numbers: the same samples give
                            // "1", "2" and "3". N formats also insert group separators for the
                            // current culture.
                            curr.Minimum = $"{dataBuffer.Min():N0} {Units}";
                            curr.Average = $"{dataBuffer.Average():N0} {Units}";
                            curr.Maximum = $"{dataBuffer.Max():N0} {Units}";
                        }
                        // Emptying the buffer here makes each row cover only the samples taken
                        // since the previous call.
                        dataBuffer.Clear();
                    }
                    else if(this.Datapoint != null)
                    {
                        // Refreshes the datapoint's ValueWithUnit before copying it, so a step
                        // with no samples shows the current reading in all three cells.
                        Datapoint.UpdateAttributes(Dorvodor.Xvds.DatapointAttributes.ValueWithUnits);
                        curr.Minimum = curr.Maximum = curr.Average = Datapoint.ValueWithUnit;
                    }
                    else
                    {
                        curr.Minimum = curr.Maximum = curr.Average = "N/A";
                    }
                    // The index advances in every branch, so a step without data still uses up its
                    // row.
                    currentBufferIndex += 1;
                }
            }
        }

        /// <summary>
        /// Blanks every row, drops buffered samples and goes back to the first row. It does not
        /// change whether collection is running.
        /// </summary>
        public void ClearBuffers()
        {
            lock (dataBuffer)
            {
                foreach (AutoCutoutResultItemModel model in this.Items)
                {
                    model.Minimum = model.Maximum = model.Average = string.Empty;
                }
                dataBuffer.Clear();
                currentBufferIndex = 0;
            }
        }
    }
}
