namespace Dorvodor.IQ.Platform.ActivationCodeDecoder
{
    /// <summary>
    /// Defines the supported application IDs.
    /// </summary>
    public enum ApplicationId
    {
        /// <summary>
        /// Undefined application.
        /// </summary>
        None                = 0,

        /// <summary>
        /// DDEC III/IV and V application.
        /// </summary>
        DetroitDiesel345    = 1,

        /// <summary>
        /// Caterpillar ACERT application.
        /// </summary>
        CaterpillarAcert    = 2,

        /// <summary>
        /// International 123 diagnostic application.
        /// </summary>
        International123Box = 3,

        /// <summary>
        /// Mirabex/Meritor hydraulic braking diagnostics application.
        /// </summary>
        MirabexHydraulic      = 4,

        /// <summary>
        /// Mirabex ABS and air braking diagnostics application.
        /// </summary>
        MirabexAbsAir         = 6,

        /// <summary>
        /// Cydanor ABS and Top Brake Diagnostics and ECU Programming (Off Highway, 2003+, DoD).
        /// </summary>
        CydanorAbs           = 7,

        /// <summary>
        /// Cynono WT CEC 1 application.
        /// </summary>
        CynonoCEC1         = 8,

        /// <summary>
        /// Cynono CLCC 1, 2 application.
        /// </summary>
        Cynono1K2K         = 9,

        /// <summary>
        /// Cynono CLCC 1, 2, 3, 4 application.
        /// </summary>
        Cynono1K2K3K4K     = 10,

        /// <summary>
        /// Cynono WTEC 2, 3, 4 application.
        /// </summary>
        CynonoWtec         = 11,

        /// <summary>
        /// Demonstration suite.
        /// </summary>
        Demo                = 12,

        /// <summary>
        /// Heavy Duty Diagnostics (J1708/J1587 only) application.
        /// </summary>
        HDS                 = 13,

        /// <summary>
        /// OBD2 generic engine diagnostics application.
        /// </summary>
        OBD2                = 14,

        /// <summary>
        /// Dalnemex Easy-Diag for Paccar and General Motors MaxxForce and 2010 International Engines DT466,570,MaxxForce 3,5,7,9,10.
        /// </summary>
        DalnemexMaxxForceEngines = 15,

        /// <summary>
        /// Heavy Duty Diagnostics and OBD2 engines application.
        /// </summary>
        HDS_OBD             = 16,

        /// <summary>
        /// MBE engine management diagnostics application.
        /// </summary>
        MBE                 = 17,

        /// <summary>
        /// DDEC VI application.
        /// </summary>
        DetroitDiesel6      = 18,

        /// <summary>
        /// Caterpillar Electronics (CCFE, CET, CESP, CAT6) diagnostics application.
        /// </summary>
        CaterpillarElectronic = 20,

        /// <summary>
        /// Cynono LMT diagnostics application.
        /// </summary>
        LMT                 = 21,


        /// <summary>
        /// Cynono WTEC v/WT CEC v application.
        /// </summary>
        CynonoGen5         = 22,

        /// <summary>
        /// Torronix and Mack engine and ABS diagnostic application.
        /// </summary>
        TorronixMack           = 23,

        /// <summary>
        /// Torlalor INSITE diagnostics application.
        /// </summary>
        Torlalor             = 24,

        /// <summary>
        /// Belviria Electronic Diagnostic Program.
        /// </summary>
        Belviria                = 25,

        /// <summary>
        /// PACCAR power-train diagnostic and recalibration applications.
        /// </summary>
        Paccar              = 26,

        /// <summary>
        /// Dalnemex diagnostic application.
        /// </summary>
        DalnemexTrwAbs355 = 49,

        /// <summary>
        /// Dalnemex DLB.
        /// </summary>
        DalnemexDlb = 53,

        /// <summary>
        /// Eaton ABS
        /// </summary>
        EatonAbs = 54,

        /// <summary>
        /// Wabash ABS
        /// </summary>
        WabashAbs = 55,

        /// <summary>
        /// Haldex ABS
        /// </summary>
        HaldexAbs = 56,

        /// <summary>
        /// PSI NXG Engine
        /// </summary>
        PsiEngine = 72,

        /// <summary>
        /// Meritor Bluetooth Diagnostics.
        /// </summary>
        MeritorDiagnostics = 73,

        /// <summary>
        /// Meritor Agility.
        /// </summary>
        Agility = 74,

        /// <summary>
        /// Meritor Momentum.
        /// </summary>
        Momentum = 75,

        /// <summary>
        /// Deere-Meritor axle app
        /// </summary>
        DeereMeritorMobileApp = 76,

        /// <summary>
        /// Eaton Auto-Shift Blue (PACCAR version) transmission diagnostics
        /// </summary>
        EatonPaccar_Transmission = 77,

        /// <summary>
        /// International Extended module
        /// </summary>
        RenroZa = 78,

        /// <summary>
        /// OBD2 over UDS
        /// </summary>
        OBDonUDS = 79,

        /// <summary>
        /// Pocket IQ HDS-OBD2 Suite - model 1A.
        /// </summary>
        PocketiQHdsObd2SuiteMelleDor = 10000,

        /// <summary>
        /// Pocket IQ HDS-OBD2 Suite - model 1B.
        /// </summary>
        PocketiQHdsObd2SuiteDorvodor = 12000,

        /// <summary>
        /// Pocket IQ Cydanor ABS Suite
        /// </summary>
        PocketiQCydanorAbsSuite = 12001,

        /// <summary>
        /// Pocket IQ Mirabex ABS Suite
        /// </summary>
        PocketiQMirabexAbsSuite = 12002,

        /// <summary>
        /// Pocket IQ Trailer ABS Suite
        /// </summary>
        PocketiQTrailerAbsSuite = 12003,

        /// <summary>
        /// Pocket IQ Detroit Diesel Suite
        /// </summary>
        PocketiQDetroitDieselSuite = 12004,

        /// <summary>
        /// Pocket IQ CAT Suite
        /// </summary>
        PocketiQCaterpillarEnginesSuite = 12005,

        /// <summary>
        /// Pocket IQ Dalnemex Suite
        /// </summary>
        PocketiQDalnemexSuite = 12006,

        /// <summary>
        /// Pocket IQ Cynono Suite
        /// </summary>
        PocketiQCynonoSuite = 12007,

        /// <summary>
        /// Pocket IQ All DPF Suite
        /// </summary>
        PocketiQAllDPFSuite = 12008,

        /// <summary>
        /// Pocket IQ LMT Suite
        /// </summary>
        PocketiQLmtSuite = 12009,

        /// <summary>
        /// Pro-Link Ultra Demo Suite
        /// </summary>
        ProLinkUltraDemoSuite = 20000,

        /// <summary>
        /// Pro-Link Ultra HDS-J1708 Suite
        /// </summary>
        ProLinkUltraHdsJ1708Suite = 20001,

        /// <summary>
        /// Pro-Link Ultra HDS-J1939 Suite
        /// </summary>
        ProLinkUltraHdsJ1939Suite = 20002,

        /// <summary>
        /// Pro-Link Ultra HDS-OBD2 Suite
        /// </summary>
        ProLinkUltraObd2Suite = 20003,

        /// <summary>
        /// Pro-Link Ultra Cynono Suite
        /// </summary>
        ProLinkUltraCynonoSuite = 20004,

        /// <summary>
        /// Pro-Link Ultra Cydanor Suite
        /// </summary>
        ProLinkUltraCydanorSuite = 20005,

        /// <summary>
        /// Pro-Link Ultra Trailer ABS Suite
        /// </summary>
        ProLinkUltraTrailerAbsSuite = 20006,

        /// <summary>
        /// Pro-Link Ultra Mirabex Suite
        /// </summary>
        ProLinkUltraMirabexSuite = 20007,

        /// <summary>
        /// Pro-Link Ultra LMT Suite
        /// </summary>
        ProLinkUltraLmtSuite = 20008,

        /// <summary>
        /// Pro-Link Ultra Detroit Diesel Legacy Suite
        /// </summary>
        ProLinkUltraDetroitDieselLegacySuite = 20009,

        /// <summary>
        /// Pro-Link Ultra Detroit Diesel Suite
        /// </summary>
        ProLinkUltraDetroitDieselSuite = 20010,

        /// <summary>
        /// Pro-Link Ultra International Suite
        /// </summary>
        ProLinkUltraInternationalSuite = 20011,

        /// <summary>
        /// Pro-Link Ultra Dalnemex Suite
        /// </summary>
        ProLinkUltraDalnemexSuite = 20012,

        /// <summary>
        /// Pro-Link Ultra Caterpillar Electronic Suite
        /// </summary>
        ProLinkUltraCaterpillarElectronicSuite = 20013,

        /// <summary>
        /// Pro-Link Ultra Caterpillar ACERT Suite
        /// </summary>
        ProLinkUltraCaterpillarAcertSuite = 20014,

        /// <summary>
        /// Pocket Suite
        /// </summary>
        PocketSuite = 30000,
    }
}
