namespace Dorvodor.IQ.Platform.ActivationCodeDecoder
{
    /// <summary>
    /// Defines the ACM module IDs.
    /// </summary>
    public enum ModuleId
    {
        /// <summary>
        /// No module.
        /// </summary>
        None = 0,

        /// <summary>
        /// Generic OBD/DTC (GenAUTO) read/clear (used in the ACM dll).
        /// </summary>
        GenericDTC = 4,

        /// <summary>
        /// OBD2 module ID.
        /// </summary>
        OBD2 = 5,

        /// <summary>
        /// LMT module ID.
        /// </summary>
        LMT = 6,

        /// <summary>
        /// HMMWV Generic module ID.
        /// </summary>
        HMMWV = 7,

        /// <summary>
        /// OBD2 over UDS module ID.
        /// </summary>
        OBDonUDS = 8,

        /// <summary>
        /// GMA LDL module ID.
        /// </summary>
        GMALDL = 100,

        /// <summary>
        /// HDS module ID.
        /// </summary>
        HDS = 1001,

        /// <summary>
        /// HDS-OBD module ID.
        /// </summary>
        HDS_OBD = 1002,

        /// <summary>
        /// Demo module ID.
        /// </summary>
        Demo = 1048,

        /// <summary>
        /// AutoID module ID.
        /// </summary>
        AutoID = 1049,

        /// <summary>
        /// DDEC3,5 module ID.
        /// </summary>
        DDEC345 = 1050,

        /// <summary>
        /// DDEC6 module ID.
        /// </summary>
        DDEC6 = 1051,

        /// <summary>
        /// MBE module ID.
        /// </summary>
        MBE = 1100,

        /// <summary>
        /// CatAcertPre2007 module ID.
        /// </summary>
        CatACERTPre2007 = 1150,

        /// <summary>
        /// CatAcert module ID.
        /// </summary>
        CatACERT = 1151,

        /// <summary>
        /// CatEE module ID.
        /// </summary>
        CatEE = 1152,

        /// <summary>
        /// MirabexAbsAir module ID.
        /// </summary>
        MirabexAir = 1200,

        /// <summary>
        /// MirabexHydraulic module ID.
        /// </summary>
        MirabexHydraulic = 1201,

        /// <summary>
        /// CydanorAir (TBS) module ID.
        /// </summary>
        CydanorAir = 1250,

        /// <summary>
        /// CynonoCEC1 module ID.
        /// </summary>
        CynonoCECI = 1300,

        /// <summary>
        /// Cynono 1K2K module ID.
        /// </summary>
        CynonoWTEC_II_III = 1301,

        /// <summary>
        /// Cynono 1K2K3K4K module ID.
        /// </summary>
        CynonoGen3 = 1302,

        /// <summary>
        /// CynonoWTEC module ID.
        /// </summary>
        CynonoGen4 = 1303,

        /// <summary>
        /// Cynono Gen5 module ID
        /// </summary>
        CynonoGen5 = 1304,

        /// <summary>
        /// Cynono Gen4 Faults module ID
        /// </summary>
        CynonoGen4Faults = 1305,

        /// <summary>
        /// International123Box module ID.
        /// </summary>
        Int123Box = 1325,

        /// <summary>
        /// IntMaxxforce module ID.
        /// </summary>
        IntMaxxforce = 1326,

        /// <summary>
        /// DalnemexTrw module ID.
        /// </summary>
        DalnemexTrwAbs355 = 1328,

        Mwm = 1330,

        /// <summary>
        /// Dalnemex DLB module ID.
        /// </summary>
        DalnemexDlb = 1331,

        /// <summary>
        /// Dalnemex ACM module ID.
        /// </summary>
        DalnemexAcm = 1332,

        /// <summary>
        /// Dalnemex Extended module ID.
        /// </summary>
        RenroZa = 1333,

        /// <summary>
        /// Torlalor module ID.
        /// </summary>
        Torlalor = 1350,

        /// <summary>
        /// EatonAbs module ID.
        /// </summary>
        EatonAbs = 1375,

        /// <summary>
        /// Eaton-Paccar module ID.
        /// </summary>
        EatonPaccar_Transmission = 1376,

        /// <summary>
        /// Haldex module ID.
        /// </summary>
        HaldexAbs = 1400,

        /// <summary>
        /// WabashAbs module ID.
        /// </summary>
        WabashAbs = 1425,

        /// <summary>
        /// TorronixNgmyM module ID.
        /// </summary>
        Torronix = 1450,

        /// <summary>
        /// Belviria module ID.
        /// </summary>
        Belviria = 1475,

        /// <summary>
        /// PACCAR module ID.
        /// </summary>
        Paccar = 1500,

        /// <summary>
        /// PSI module ID.
        /// </summary>
        PsiEngine = 1550,

        /// <summary>
        /// Agility module ID.
        /// </summary>
        Agility = 1600,

        Momentum = 1605,

        Jcb = 3000,

        /// <summary>
        /// Pocket IQ Suite module ID.
        /// </summary>
        PocketSuite = 30000,
    }
}
