/*
 * Holds the error code, header and message of a storage reply, filled by Json.NET from the reply's
 * Response object through matching property names. Nothing here attaches a meaning to any
 * ErrorCode value.
 */
namespace Dorvodor.Hds.Shell.Models.DorvodorStorage
{
    public class DorvodorStorageResponseDetails
    {
        #region Fields

        private int _errorCode;
        private string _errorHeader;
        private string _errorMessage;

        #endregion Fields

        #region Properties
        public int ErrorCode
        {
            get => _errorCode;
            set => _errorCode = value;
        }
        public string ErrorHeader
        {
            get => _errorHeader;
            set => _errorHeader = value;
        }
        public string ErrorMessage
        {
            get => _errorMessage;
            set => _errorMessage = value;
        }
        #endregion Properties
    }
}
