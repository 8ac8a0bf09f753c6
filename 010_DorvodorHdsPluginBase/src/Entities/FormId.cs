// ReSharper disable InconsistentNaming
namespace Dorvodor.Hds.Plugin.Base.Entities
{
    /// <summary>
    ///     Contains the ids we use to generate forms.  Can be either PreConfigured forms (that correspond to
    ///     a form that already exists in the code, or a GenericControl form (which is comprised of the Queries
    ///     and Commands in the database.
    /// </summary>
    public enum FormId
    {
        /// <summary>
        /// Zero is also what default(FormId) and an unassigned FormId field hold, so a value that
        /// was never set reads as GenericControlId rather than as a missing form. The generic forms
        /// that follow take the consecutive numbers 1 to 29.
        /// </summary>
        GenericControlId = 0,
        ChangeStringParameter = 1,
        ChangeComboBoxParameter = 2,
        ChangeNumericParameter = 3,
        ChangePassword = 4,
        EnterPassword = 5,
        ChangeRadioButtonParameter = 6,
        LampToggle = 7,
        GenericMultiTest = 8,
        GenericProgressBar = 9,
        GenericWheelSequence = 10,
        CylinderCutout = 11,
        NumericTest = 12,
        EnumerationTest = 13,
        StringTest = 14,
        VariableArgumentListTest = 15,
        ServiceAndGraphTest = 16,
        GenericProceduralTest = 17,
        AftHistory = 18,
        AftMaintenance = 19,
        AssociatedParameters = 20,
        ConditionView = 21,
        AftScrSystemTest = 22,
        GearCommandTest = 23,
        CompressionGraphTest = 24,

        /// <summary>
        /// Values stay consecutive up to 29, and 30 is still free. A member added here without an
        /// explicit value takes the previous number plus one, so check that it does not land on a
        /// number already used further down.
        /// </summary>
        VisualDpfRegenerationTest = 25,
        ChangeStateValueCalibration = 26,
        ChangeActionCalibration = 27,
        CompressionPerformanceTest = 28,
        ExhaustAFTServiceRegenerationTest = 29,


        #region Begin DDEC
        /// <summary>
        /// From here on each maker's forms sit in their own numeric block with gaps (119 is unused
        /// here). A new form needs an explicit free number inside its block, because an implicit
        /// value is the previous member plus one, for example 122 after DdecEgrValveTest.
        /// </summary>
        DdecDigitalInputOutput = 116,
        DdecVssCalibration = 117,
        DdecAnalogTest = 118,
        DdecDigitalInputOutputMonitor = 120,
        DdecEgrValveTest = 121,
        #endregion DDEC

        #region Begin Caterpillar
        /// <summary>
        /// The Caterpillar block runs from 200 to 214 and leaves 205, 207 and 213 unused.
        /// </summary>
        CaterpillarTiming = 200,
        CaterpillarGaugeTest = 201,
        CaterpillarInjectorCodes = 202,
        CaterpillarInjectorActuatorPressureTest = 203,
        CaterpillarInjectorList = 204,
        CaterpillarMfio = 206,
        CaterpillarParameterList = 208,
        CaterpillarEngineRating = 209,
        CaterpillarProgrammableMaintenance = 210,
        CaterpillarHistogram = 211,
        CaterpillarThrottlePositionSensor = 212,
        CaterpillarSensorCalibration = 214,
        #endregion Caterpillar

        #region Begin Dalnemex
        DalnemexRelativeCompressionTest = 250,
        DalnemexInjectorTestWithGraph = 253,
        DalnemexGuidedStandardTest = 254,
        DalnemexSelectionTest = 256,
        #endregion Dalnemex

        #region Begin Cynono
        CynonoTransInputsOutputs = 303,
        CynonoTransShiftAdaptsMonitor = 304,
        CynonoTransInputsOutputsGen4 = 305,
        CynonoTransInputsOutputsGen5 = 306,
        CynonoResetTransHealthMonitorGen6 = 307,
        #endregion Cynono

        #region Begin Mirabex
        MirabexAirSensorOrientation = 405,
        #endregion Mirabex

        WtecIoWires = 452,

        #region Begin Cydanor
        CydanorModulatorSequenceTest = 601,
        CydanorLoadBatteryVoltageTest = 602,
        CydanorTorqueLimitTest = 603,
        CydanorSerialRetarderTest = 604,
        CydanorTestInputsTest = 605,
        CydanorOutputsTest = 606,
        CydanorReconfigureEcuTest = 607,
        CydanorTpmsAxleSetup = 608,
        #endregion Cydanor

        #region Begin RALVOMEX
        RalvomexBackdoorPassword = 655,
        RalvomexOutputsTest = 668,
        FuelSystemIntegrity = 696,
        RalvomexInjectorCodes = 699,
        #endregion RALVOMEX

        #region Begin MBE tests
        MbeRelativeCompression = 700,
        MbeEnterCalibrationPasswords = 701,
        MbeInjectorClassificationCodes = 702,
        #endregion MBE tests

        #region Begin LMT
        LmtCylinderCutout = 751,
        LmtDpfRegen = 753,
        LmtHummerSolenoidAmps = 754,
        LmtHummerShiftTransmission = 755,
        LmtProceduralTest = 756,
        LmtToggleTests = 757,
        LmtKoeoKoerTests = 758,
        LmtNumericTests = 759,
        LmtCynonoGearCommandTest = 760,
        LmtEnumerationTest = 761,

        LmtInjectorBalanceTest = 762,
        LmtTransAdaptive = 763,
        LmtRelativeCompression = 764,
        LmtRoutineTests = 765,
        LmtHighPressureFuelTest = 766,
        /// <summary>
        /// 768 follows 766, leaving 767 unused. The alias FormLmtQuickLearnTest refers to
        /// LMT_QuickLearnTest by name, so renaming that member means updating the alias as well.
        /// </summary>
        LMT_CylinderDeactivationTest = 768,
        LmtEnumerationButtonViewTest = 769,
        LMT_QuickLearnTest = 770,
        #endregion LMT

        #region Torronix
        TorronixCylinderCutout = 950,
        TorronixCylinderBalancing = 951,
        TorronixProceduralTest = 952,
        TorronixMonitorTest = 953,
        TorronixDpfTest = 954,
        TorronixDataDisplay = 955,
        TorronixInjectorCodesProgramming = 956,
        TorronixVgtTests=957,
        TorronixAFTServiceRegenTest=958,
        /// <summary>
        /// The named Torronix block ends at 959, but FORM_VOL_TABLE_VIEW and
        /// TORRONIX_TRANSMISSION_INSTALL_REMOVE_TEST at the bottom take 960 and 961, so a new
        /// Torronix member has to start at 962.
        /// </summary>
        TorronixClutchCylinderTest=959,
        #endregion Torronix

        #region Torlalor
        TorlalorProceduralTest = 1000,
        TorlalorSwitchSensorConnectionTest = 1001,
        TorlalorFuelInjectorPerformanceTest = 1002,
        TorlalorEngineAbuseHistory = 1003,
        TorlalorFuelInjectorReset = 1004,
        TorlalorChangeInjectorCode = 1005,
        #endregion Torlalor

        #region Belviria
        /// <summary>
        /// DataLoggerMonitor (1051) and PartNumeric (1052) at the bottom continue from this value,
        /// so the next free number before Paccar's 1100 is 1053.
        /// </summary>
        BelviriaForcedRegeneration = 1050,

        #endregion Belviria
        #region Paccar
        PaccarInjectorCodesTest=1100,
        #endregion Paccar

        #region Names the plugins use for the forms above
        /// <summary>
        /// Every member in this region reuses an existing value, so Enum.Parse and Enum.IsDefined
        /// accept both names. ToString and Enum.GetName on such a value return only one of the
        /// names, and .NET does not define which one. A switch also cannot list an alias and its
        /// target as separate cases, since they are the same constant.
        /// </summary>
        LampTest = LampToggle,
        MultiTest = GenericMultiTest,
        ProgressBarPlugin = GenericProgressBar,
        AntilockBrakeSystemWheelSequence = GenericWheelSequence,
        InjectorCutout = CylinderCutout,
        Numeric_Test = NumericTest,
        Enumerated_Test = EnumerationTest,
        Variable_Argument_Routine = VariableArgumentListTest,
        Procedural_Test = GenericProceduralTest,
        /// <summary>
        /// GenericProceduralTest (17) ends up with three names: itself, Procedural_Test and
        /// ProceduralTest.
        /// </summary>
        ProceduralTest = GenericProceduralTest,
        Aft_History = AftHistory,
        Aft_Maintenance = AftMaintenance,
        TorlalorAFTSCRSystem = AftScrSystemTest,
        Gear_Command = GearCommandTest,
        /// <summary>
        /// This alias maps to CompressionGraphTest (24), not to DalnemexRelativeCompressionTest
        /// (250), MbeRelativeCompression (700) or LmtRelativeCompression (764). The similarly named
        /// RelativeCompression further down maps to 700, so the two spellings select different
        /// forms.
        /// </summary>
        Relative_Compression = CompressionGraphTest,
        XvdsVisualDpfRegenerationView = VisualDpfRegenerationTest,
        ChangeStateValue_Calibration = ChangeStateValueCalibration,
        ActionCalibration = ChangeActionCalibration,
        Compression_Performance = CompressionPerformanceTest,
        String_Calibration = ChangeStringParameter,
        Enumerated_Calibration = ChangeComboBoxParameter,
        Numeric_Calibration = ChangeNumericParameter,
        Password_Calibration = ChangePassword,
        PasswordPrompt = EnterPassword,
        DigitalInputOutputTestView = DdecDigitalInputOutput,
        VssEnumCalibrationView = DdecVssCalibration,
        AnalogTestView = DdecAnalogTest,
        DigitalInputOutputMonitorView = DdecDigitalInputOutputMonitor,
        EGRValveTestView = DdecEgrValveTest,
        TimingForm = CaterpillarTiming,
        GaugeForm = CaterpillarGaugeTest,
        InjectorCodesForm = CaterpillarInjectorCodes,
        InectorActuatorPressureForm = CaterpillarInjectorActuatorPressureTest,
        InjectorListForm = CaterpillarInjectorList,
        MFIO = CaterpillarMfio,
        List = CaterpillarParameterList,
        EngineRatingForm = CaterpillarEngineRating,
        HistogramForm = CaterpillarHistogram,
        ThrottlePositionSensorForm = CaterpillarThrottlePositionSensor,
        SensorCalibrationForm = CaterpillarSensorCalibration,
        SimpleTest = DalnemexGuidedStandardTest,
        Selection = DalnemexSelectionTest,
        SensorOrientation = MirabexAirSensorOrientation,
        LoadBatteryVoltage = CydanorLoadBatteryVoltageTest,
        TorqueLimit = CydanorTorqueLimitTest,
        SerialProtocol = CydanorSerialRetarderTest,
        CydanorOAMOutputs = CydanorOutputsTest,
        AxleNumbers = CydanorTpmsAxleSetup,
        /// <summary>
        /// The number in each FID_ name equals the value of the member it aliases (655, 668, 696
        /// and 699). Renumbering one of the Ralvomex members would leave the alias name out of step
        /// with its value.
        /// </summary>
        FID_655_Backdoor_Password = RalvomexBackdoorPassword,
        FID_668_Outputs_Functional_Test = RalvomexOutputsTest,
        FID_696_Fuel_System_Integrity_Monitoring = FuelSystemIntegrity,
        FID_699_Injector_Codes = RalvomexInjectorCodes,
        RelativeCompression = MbeRelativeCompression,
        EnterCalibrationPassword = MbeEnterCalibrationPasswords,
        InjectorClassificationCode = MbeInjectorClassificationCodes,
        FormLmtVDPFRegenerationViewRgnData = LmtDpfRegen,
        FormLmtFordTestAndCheckout = LmtKoeoKoerTests,
        FormLmtEnumeratedTestInVehicle = LmtEnumerationTest,
        FormLmtInjectorBalance = LmtInjectorBalanceTest,
        FormLmtRoutineView = LmtRoutineTests,
        FormLmtLeakageTestInVehicle = LmtHighPressureFuelTest,
        FormLmtEnumeratedTestWithButtonInVehicle = LmtEnumerationButtonViewTest,
        FormLmtQuickLearnTest = LMT_QuickLearnTest,
        TORRONIX_PROCEDURAL_TEST = TorronixProceduralTest,
        TORRONIX_INSTIOSPECTION = TorronixMonitorTest,
        TORRONIX_DPF_REGEN = TorronixDpfTest,
        TORRONIX_DATA_DISPLAY = TorronixDataDisplay,
        FORM_VOL_TEST_APPLY_TEST = TorronixVgtTests,
        TORRONIX_CLUTCH_CYLINDER_STROKE_TEST = TorronixClutchCylinderTest,
        Fuel_injector_reset = TorlalorFuelInjectorReset,
        TorlalorFuelInjectorPerformance = TorlalorFuelInjectorPerformanceTest,
        TorlalorInjectorCalibration = TorlalorChangeInjectorCode,
        TorlalorProceduralView = TorlalorProceduralTest,
        #endregion

        #region Forms whose number stands nowhere in the code: the number follows the maker's block
        /// <summary>
        /// These members are given literal numbers rather than another member's name, and none of
        /// 422, 960, 961, 1051 or 1052 is used elsewhere, so each is a new value. SPN422 sits
        /// between the Mirabex block (405) and WtecIoWires (452).
        /// </summary>
        SPN422 = 422,
        FORM_VOL_TABLE_VIEW = 960,
        TORRONIX_TRANSMISSION_INSTALL_REMOVE_TEST = 961,
        DataLoggerMonitor = 1051,
        PartNumeric = 1052,
        #endregion
    }
}
