/*
 * Wraps a datapoint as one row of the relative compression table, labelled "#1", "#2" and so on
 * from a zero-based index, with its compression shown as the no-value text until set.
 */
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Plugin.Mbe.Properties;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Mbe.Model
{
    public class RelativeCompressionRecordModel : DatapointModel
    {
        public RelativeCompressionRecordModel(int index, IXvdsDatapoint datapoint) : base(datapoint)
        {
            Index = string.Format($"#{index + 1}");
            Compression = Resources.NoValue;
        }

        public string Index { get; set; }

        private string compression;

        public string Compression { get => compression; set => Set(ref compression, value); }
    }
}
