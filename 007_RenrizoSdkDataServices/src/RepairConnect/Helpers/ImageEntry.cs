/*
 * Describes an image by id and source, which are fixed at construction. The caption can come from
 * the second constructor or be set later, and the linked component is only ever set after
 * construction.
 */
namespace Renrizo.Sdk.DataServices.RepairConnect.Helpers
{
    public class ImageEntry
    {

        #region Properties
        public string Id { get; private set; }

        public string Source { get; private set; }

        public DataServices.RepairConnect.Models.ComponentModel Component { get; set; }

        public string Caption { get; set; }
        #endregion Properties


        public ImageEntry(string id, string source)
        {
            Id = id;
            Source = source;
        }

        public ImageEntry(string id, string source, string caption)
        {
            Id = id;
            Source = source;
            Caption = caption;
        }
    }
}
