/*
 * Json.NET target for a storage reply. The JsonProperty names map the JSON keys ProductId,
 * FileList and Response onto the product id, the file array and the error details.
 */
namespace Dorvodor.Hds.Shell.Models.DorvodorStorage
{
    using Newtonsoft.Json;

    public class DorvodorStorageResponse
    {
        #region Fields

        private int _productId;
        private DorvodorStorageFile[] _files;
        private DorvodorStorageResponseDetails _response;

        #endregion Fields

        #region Properties
        [JsonProperty("ProductId")]
        public int ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }
        /// <summary>
        /// The FileList key binds to Files; when the key is absent, Files stays null.
        /// </summary>
        [JsonProperty("FileList")]
        public DorvodorStorageFile[] Files
        {
            get { return _files; }
            set { _files = value; }
        }

        [JsonProperty("Response")]
        public DorvodorStorageResponseDetails ResponseDetails
        {
            get { return _response; }
            set { _response = value; }
        }
        #endregion Properties
    }
}
