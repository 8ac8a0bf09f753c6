/*
 * Plain holder for one stored file's download URL, file name, local storage path and version. Each
 * property has a plain get and set with no checks. These objects fill the FileList array of
 * DorvodorStorageResponse.
 */
namespace Dorvodor.Hds.Shell.Models.DorvodorStorage
{
    public class DorvodorStorageFile
    {
        #region Fields
        private string _downloadUrl;
        private string _fileName;
        private string _localStoragePath;
        private string _version;
        #endregion Fields

        #region Properties

        public string DownloadUrl
        {
            get { return _downloadUrl; }
            set { _downloadUrl = value; }
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public string LocalStoragePath
        {
            get { return _localStoragePath; }
            set { _localStoragePath = value; }
        }

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        #endregion Properties
    }
}
