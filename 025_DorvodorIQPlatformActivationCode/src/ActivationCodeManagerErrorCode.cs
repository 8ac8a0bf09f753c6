namespace Dorvodor.IQ.Platform.ActivationCodeDecoder
{
    /// <summary>
    /// Activation Code Manager error codes.
    /// </summary>
    public enum ActivationCodeManagerErrorCode
    {
        /// <summary>
        /// Success
        /// </summary>
        SUCCESS = 0,

        /// <summary>
        /// Failure
        /// </summary>
        FAILURE = -1,

        /// <summary>
        /// Invalid Param
        /// </summary>
        INVALID_PARAM = -2,

        /// <summary>
        /// Invalid Activation Code
        /// </summary>
        INVALID_ACTIVATION_CODE = -3,

        /// <summary>
        /// FIle Corrupted
        /// </summary>
        FILE_CORRUPTED = -4,

        /// <summary>
        /// Shadow File Corrupted
        /// </summary>
        SHADOW_FILE_CORRUPTED = -5,

        /// <summary>
        /// Invalid FileHandle
        /// </summary>
        INVALID_FILEHANDLE = -6,

        /// <summary>
        /// Memory Error
        /// </summary>
        MEMORY = -7,

        /// <summary>
        /// Exception Error
        /// </summary>
        EXCEPTION = -8,

        /// <summary>
        /// Serial File Open Error
        /// </summary>
        SERIAL_FILE_OPEN = -9,

        /// <summary>
        /// Module Not Found.
        /// </summary>
        MODULE_NOT_FOUND = -10,

        /// <summary>
        /// Retrieving Serial No.
        /// </summary>
        RETRIEVING_SERIAL_NO = -11,

        /// <summary>
        /// Calculating CRC
        /// </summary>
        CALCULATING_CRC = -12,

        /// <summary>
        /// Device Not Serialized
        /// </summary>
        DEVICE_NOT_SERIALIZED = -13,

        /// <summary>
        /// Invalid Serial No.
        /// </summary>
        INVALID_SERIAL_NO = -14,

        /// <summary>
        /// Serial File Corrupted
        /// </summary>
        SERIAL_FILE_CORRUPTED = -15,

        /// <summary>
        /// Setting Serial No.
        /// </summary>
        SETTING_SERIAL_NO = -16,

        /// <summary>
        /// Module & Application Id Mismatch.
        /// </summary>
        MODULEIDAPPIDMISMATCH = -17,

        /// <summary>
        /// User Information Not Set.
        /// </summary>
        USER_INFO_NOT_SET = -18,

        /// <summary>
        /// CAB File signature not found.
        /// </summary>
        CABSIGNATURE_MISSING = -19,

        /// <summary>
        /// Create Handle Failure.
        /// </summary>
        CREATE_HDHANDLE = -20,

        /// <summary>
        /// Retrieving Hard disk information errors.
        /// </summary>
        RETRIEVE_HDISK_INFO = -21,

        /// <summary>
        /// Hard disk information not found.
        /// </summary>
        HDISK_INFO_NOT_FOUND = -22,

        /// <summary>
        /// Cab Decryption failure.
        /// </summary>
        CAB_DECRYPTION_FAILED = -23,

        /// <summary>
        /// Invalid Cab Filename.
        /// </summary>
        INVALID_CABFILENAME = -24,

        /// <summary>
        /// Create Setup000 File Error.
        /// </summary>
        CREATE_SETUP000FILE = -25,

        /// <summary>
        /// Create User Config File Error.
        /// </summary>
        FILE_USER_CONFIG_FILE_CREATE = -26,

        /// <summary>
        /// Open User Config File Error.
        /// </summary>
        USER_CONFIG_FILE_OPEN = -27,

        /// <summary>
        /// ACF File Not Found.
        /// </summary>
        ACFFILE_NOT_FOUND = -28,

        /// <summary>
        /// Insufficient Buffer.
        /// </summary>
        INSUFFICIENT_BUFFER_LENGTH = -29,

        /// <summary>
        /// CAB File Not Found.
        /// </summary>
        CABFILE_NOT_FOUND = -30,

        /// <summary>
        /// SetupDLL Creat Error.
        /// </summary>
        SETUPDLL_CREATE_FAILED = -31,

        /// <summary>
        /// Setup00 File Not Found.
        /// </summary>
        SETUP00FILE_NOT_FOUND = -32,

        /// <summary>
        /// GetInstalledAppVersion Proc Not Found.
        /// </summary>
        SETUP_GETINSTALLAPPVERSION_PROC_NOT_FOUND = -33,

        /// <summary>
        /// Load SetupDLL
        /// </summary>
        LOAD_SETUPDLL = -34,

        /// <summary>
        /// Data1 File Open Error.
        /// </summary>
        DATA1FILE_OPEN = -35,

        /// <summary>
        /// Data2 File Open Error.
        /// </summary>
        DATA2FILE_OPEN = -36,

        /// <summary>
        /// Create SerialNo File Error.
        /// </summary>
        SERIALNO_FILE_CREATE = -37,

        /// <summary>
        /// Invalid CAB File.
        /// </summary>
        INVALID_CAB_FILE = -38,

        /// <summary>
        /// No Applications Installed.
        /// </summary>
        NO_APPLICATIONS_INSTALLED = -39,

        /// <summary>
        /// Suite & Application Mismatch.
        /// </summary>
        SUITE_APP_MISMATCH = -40,

        /// <summary>
        /// Suite Not Installed.
        /// </summary>
        SUITE_NOT_INSTALLED = -41,

        /// <summary>
        /// CabInfo File Not Found.
        /// </summary>
        CABINFOFILE_NOT_FOUND = -42,

        /// <summary>
        /// Product Not Supported.
        /// </summary>
        PRODUCT_NOT_SUPPORTED = -43,

        /// <summary>
        /// CabInfo File Open Error.
        /// </summary>
        CABINFOFILE_OPEN = -44,

        /// <summary>
        /// Create CabInfo File Error.
        /// </summary>
        CREATE_CABINFOFILE = -45,

        /// <summary>
        /// IQInfo File Open Error.
        /// </summary>
        IQ_INFO_FILE_OPEN = -46,

        /// <summary>
        /// Invalid product key.
        /// </summary>
        INVALID_PRODUCT_KEY = -47,

        /// <summary>
        /// Invalid product path.
        /// </summary>
        INVALID_PATH = -48,

        /// <summary>
        /// Device path not initialized.
        /// </summary>
        PATH_NOTINITIALIZED = -50,

        /// <summary>
        /// Failure while parsing icon key from cab info file
        /// </summary>
        APP_ICONKEY_NOT_FOUND = -51,

        /// <summary>
        /// Application icon file not found.
        /// </summary>
        APP_ICONFILE_NOT_FOUND = -52,

    }
}
