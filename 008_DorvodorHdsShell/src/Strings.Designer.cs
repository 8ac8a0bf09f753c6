namespace Dorvodor.Hds.Shell {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Strings {
        private static global::System.Resources.ResourceManager InstanceHolder090;
        private static global::System.Globalization.CultureInfo InstanceHolder117;
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(Strings.InstanceHolder090, null)) {
                    Strings.InstanceHolder090 = new global::System.Resources.ResourceManager("Dorvodor.Hds.Shell.Strings", typeof(Strings).Assembly);
                }
                return Strings.InstanceHolder090;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return Strings.InstanceHolder117;
            }
            set {
                Strings.InstanceHolder117 = value;
            }
        }
        
        public static string Fault_Window_Instructions_Not_Available_Message {
            get {
                return ResourceManager.GetString("Fault_Window_Instructions_Not_Available_Message", Strings.InstanceHolder117);
            }
        }
        
        public static string Fault_Window_Loading_Data {
            get {
                return ResourceManager.GetString("Fault_Window_Loading_Data", Strings.InstanceHolder117);
            }
        }
        
        public static string About {
            get {
                return ResourceManager.GetString("About", Strings.InstanceHolder117);
            }
        }
        
        public static string Account {
            get {
                return ResourceManager.GetString("Account", Strings.InstanceHolder117);
            }
        }
        
        public static string AccountNumberHeader {
            get {
                return ResourceManager.GetString("AccountNumberHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string AcquiringUnitNumber {
            get {
                return ResourceManager.GetString("AcquiringUnitNumber", Strings.InstanceHolder117);
            }
        }
        
        public static string ActivityLogIndexFileCorrupt {
            get {
                return ResourceManager.GetString("ActivityLogIndexFileCorrupt", Strings.InstanceHolder117);
            }
        }
        
        public static string ActivityLogIndexFileName {
            get {
                return ResourceManager.GetString("ActivityLogIndexFileName", Strings.InstanceHolder117);
            }
        }
        
        public static string AddNote {
            get {
                return ResourceManager.GetString("AddNote", Strings.InstanceHolder117);
            }
        }
        
        public static string AddressHeader {
            get {
                return ResourceManager.GetString("AddressHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string AllData {
            get {
                return ResourceManager.GetString("AllData", Strings.InstanceHolder117);
            }
        }
        
        public static string AllReports {
            get {
                return ResourceManager.GetString("AllReports", Strings.InstanceHolder117);
            }
        }
        
        public static string ApplicationsOemSubGroup {
            get {
                return ResourceManager.GetString("ApplicationsOemSubGroup", Strings.InstanceHolder117);
            }
        }
        
        public static string AssociatedParameter {
            get {
                return ResourceManager.GetString("AssociatedParameter", Strings.InstanceHolder117);
            }
        }
        
        public static string BlackAndWhite {
            get {
                return ResourceManager.GetString("BlackAndWhite", Strings.InstanceHolder117);
            }
        }
        
        public static string BrakeKeyword {
            get {
                return ResourceManager.GetString("BrakeKeyword", Strings.InstanceHolder117);
            }
        }
        
        public static string BrakesLowercase {
            get {
                return ResourceManager.GetString("BrakesLowercase", Strings.InstanceHolder117);
            }
        }
        
        public static string ByEnablingYouAgreeTo {
            get {
                return ResourceManager.GetString("ByEnablingYouAgreeTo", Strings.InstanceHolder117);
            }
        }
        
        public static string CalibrationReadOnly {
            get {
                return ResourceManager.GetString("CalibrationReadOnly", Strings.InstanceHolder117);
            }
        }
        
        public static string Calibrations {
            get {
                return ResourceManager.GetString("Calibrations", Strings.InstanceHolder117);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", Strings.InstanceHolder117);
            }
        }
        
        public static string CaptionRecordingInProgress {
            get {
                return ResourceManager.GetString("CaptionRecordingInProgress", Strings.InstanceHolder117);
            }
        }
        
        public static string Caution {
            get {
                return ResourceManager.GetString("Caution", Strings.InstanceHolder117);
            }
        }
        
        public static string CautionFileMissing {
            get {
                return ResourceManager.GetString("CautionFileMissing", Strings.InstanceHolder117);
            }
        }
        
        public static string ChangeParameter {
            get {
                return ResourceManager.GetString("ChangeParameter", Strings.InstanceHolder117);
            }
        }
        
        public static string CheckForUpdates {
            get {
                return ResourceManager.GetString("CheckForUpdates", Strings.InstanceHolder117);
            }
        }
        
        public static string CheckForUpdatesTryAgainLater {
            get {
                return ResourceManager.GetString("CheckForUpdatesTryAgainLater", Strings.InstanceHolder117);
            }
        }
        
        public static string CheckingForUpdates {
            get {
                return ResourceManager.GetString("CheckingForUpdates", Strings.InstanceHolder117);
            }
        }
        
        public static string CheckingRenrizoProfileManagerLogin {
            get {
                return ResourceManager.GetString("CheckingRenrizoProfileManagerLogin", Strings.InstanceHolder117);
            }
        }
        
        public static string CheckWindowsLogs {
            get {
                return ResourceManager.GetString("CheckWindowsLogs", Strings.InstanceHolder117);
            }
        }
        
        public static string CityHeader {
            get {
                return ResourceManager.GetString("CityHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string ClearAllFaultsFailed {
            get {
                return ResourceManager.GetString("ClearAllFaultsFailed", Strings.InstanceHolder117);
            }
        }
        
        public static string ClearAllNotSupported {
            get {
                return ResourceManager.GetString("ClearAllNotSupported", Strings.InstanceHolder117);
            }
        }
        
        public static string ClearEventFailed {
            get {
                return ResourceManager.GetString("ClearEventFailed", Strings.InstanceHolder117);
            }
        }
        
        public static string ClearFaultFailed {
            get {
                return ResourceManager.GetString("ClearFaultFailed", Strings.InstanceHolder117);
            }
        }
        
        public static string ClearFaults {
            get {
                return ResourceManager.GetString("ClearFaults", Strings.InstanceHolder117);
            }
        }
        
        public static string ClearingAllFaults {
            get {
                return ResourceManager.GetString("ClearingAllFaults", Strings.InstanceHolder117);
            }
        }
        
        public static string ClearingEvent {
            get {
                return ResourceManager.GetString("ClearingEvent", Strings.InstanceHolder117);
            }
        }
        
        public static string ClearingFault {
            get {
                return ResourceManager.GetString("ClearingFault", Strings.InstanceHolder117);
            }
        }
        
        public static string Cloud {
            get {
                return ResourceManager.GetString("Cloud", Strings.InstanceHolder117);
            }
        }
        
        public static string CloudAndLocalStorage {
            get {
                return ResourceManager.GetString("CloudAndLocalStorage", Strings.InstanceHolder117);
            }
        }
        
        public static string CloudVinsFailedMessage {
            get {
                return ResourceManager.GetString("CloudVinsFailedMessage", Strings.InstanceHolder117);
            }
        }
        
        public static string CodeTips {
            get {
                return ResourceManager.GetString("CodeTips", Strings.InstanceHolder117);
            }
        }
        
        public static string Color {
            get {
                return ResourceManager.GetString("Color", Strings.InstanceHolder117);
            }
        }
        
        public static string CompanyInformationHeader {
            get {
                return ResourceManager.GetString("CompanyInformationHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string CompanyNameHeader {
            get {
                return ResourceManager.GetString("CompanyNameHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string Components {
            get {
                return ResourceManager.GetString("Components", Strings.InstanceHolder117);
            }
        }
        
        public static string ComponentTest {
            get {
                return ResourceManager.GetString("ComponentTest", Strings.InstanceHolder117);
            }
        }
        
        public static string ComponentTestsNotAvailable {
            get {
                return ResourceManager.GetString("ComponentTestsNotAvailable", Strings.InstanceHolder117);
            }
        }
        
        public static string ConnectedToolbar {
            get {
                return ResourceManager.GetString("ConnectedToolbar", Strings.InstanceHolder117);
            }
        }
        
        public static string ConnectingToRegistrationService {
            get {
                return ResourceManager.GetString("ConnectingToRegistrationService", Strings.InstanceHolder117);
            }
        }
        
        public static string ConnectingToVCI {
            get {
                return ResourceManager.GetString("ConnectingToVCI", Strings.InstanceHolder117);
            }
        }
        
        public static string ConnectingWithRepairConnect {
            get {
                return ResourceManager.GetString("ConnectingWithRepairConnect", Strings.InstanceHolder117);
            }
        }
        
        public static string ConnectorDiagrams {
            get {
                return ResourceManager.GetString("ConnectorDiagrams", Strings.InstanceHolder117);
            }
        }
        
        public static string Continue {
            get {
                return ResourceManager.GetString("Continue", Strings.InstanceHolder117);
            }
        }
        
        public static string Copies {
            get {
                return ResourceManager.GetString("Copies", Strings.InstanceHolder117);
            }
        }
        
        public static string CopyVinToolTip {
            get {
                return ResourceManager.GetString("CopyVinToolTip", Strings.InstanceHolder117);
            }
        }
        
        public static string CountryHeader {
            get {
                return ResourceManager.GetString("CountryHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string CurrentSharingOption {
            get {
                return ResourceManager.GetString("CurrentSharingOption", Strings.InstanceHolder117);
            }
        }
        
        public static string CurrentVehicleData {
            get {
                return ResourceManager.GetString("CurrentVehicleData", Strings.InstanceHolder117);
            }
        }
        
        public static string CurrentVehicleHistorySessionCannotBeDeleted {
            get {
                return ResourceManager.GetString("CurrentVehicleHistorySessionCannotBeDeleted", Strings.InstanceHolder117);
            }
        }
        
        public static string DataTypes {
            get {
                return ResourceManager.GetString("DataTypes", Strings.InstanceHolder117);
            }
        }
        
        public static string DateNewOld {
            get {
                return ResourceManager.GetString("DateNewOld", Strings.InstanceHolder117);
            }
        }
        
        public static string DateOldNew {
            get {
                return ResourceManager.GetString("DateOldNew", Strings.InstanceHolder117);
            }
        }
        
        public static string DateRange {
            get {
                return ResourceManager.GetString("DateRange", Strings.InstanceHolder117);
            }
        }
        
        public static string DdecReportsUninstalledError {
            get {
                return ResourceManager.GetString("DdecReportsUninstalledError", Strings.InstanceHolder117);
            }
        }
        
        public static string DecodingVin {
            get {
                return ResourceManager.GetString("DecodingVin", Strings.InstanceHolder117);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", Strings.InstanceHolder117);
            }
        }
        
        public static string DeleteActivityLog {
            get {
                return ResourceManager.GetString("DeleteActivityLog", Strings.InstanceHolder117);
            }
        }
        
        public static string DeleteAllActivityLogs {
            get {
                return ResourceManager.GetString("DeleteAllActivityLogs", Strings.InstanceHolder117);
            }
        }
        
        public static string DemoModeUnitNumber {
            get {
                return ResourceManager.GetString("DemoModeUnitNumber", Strings.InstanceHolder117);
            }
        }
        
        public static string DemoModeVinsCsvDefault {
            get {
                return ResourceManager.GetString("DemoModeVinsCsvDefault", Strings.InstanceHolder117);
            }
        }
        
        public static string Description {
            get {
                return ResourceManager.GetString("Description", Strings.InstanceHolder117);
            }
        }
        
        public static string DescriptionNotAvailable {
            get {
                return ResourceManager.GetString("DescriptionNotAvailable", Strings.InstanceHolder117);
            }
        }
        
        public static string DetectComponents {
            get {
                return ResourceManager.GetString("DetectComponents", Strings.InstanceHolder117);
            }
        }
        
        public static string DiagnosticInstructionsNotAvailable {
            get {
                return ResourceManager.GetString("DiagnosticInstructionsNotAvailable", Strings.InstanceHolder117);
            }
        }
        
        public static string Diagnostics {
            get {
                return ResourceManager.GetString("Diagnostics", Strings.InstanceHolder117);
            }
        }
        
        public static string Diagrams {
            get {
                return ResourceManager.GetString("Diagrams", Strings.InstanceHolder117);
            }
        }
        
        public static string Disable {
            get {
                return ResourceManager.GetString("Disable", Strings.InstanceHolder117);
            }
        }
        
        public static string Disconnected {
            get {
                return ResourceManager.GetString("Disconnected", Strings.InstanceHolder117);
            }
        }
        
        public static string DisconnectedToolbar {
            get {
                return ResourceManager.GetString("DisconnectedToolbar", Strings.InstanceHolder117);
            }
        }
        
        public static string Disconnecting {
            get {
                return ResourceManager.GetString("Disconnecting", Strings.InstanceHolder117);
            }
        }
        
        public static string DownloadFailed {
            get {
                return ResourceManager.GetString("DownloadFailed", Strings.InstanceHolder117);
            }
        }
        
        public static string DownloadingUpdate {
            get {
                return ResourceManager.GetString("DownloadingUpdate", Strings.InstanceHolder117);
            }
        }
        
        public static string DownloadUpdate {
            get {
                return ResourceManager.GetString("DownloadUpdate", Strings.InstanceHolder117);
            }
        }
        
        public static string EditUnitNumberToolTip {
            get {
                return ResourceManager.GetString("EditUnitNumberToolTip", Strings.InstanceHolder117);
            }
        }
        
        public static string EmailAddressInvalid {
            get {
                return ResourceManager.GetString("EmailAddressInvalid", Strings.InstanceHolder117);
            }
        }
        
        public static string EmailHeader {
            get {
                return ResourceManager.GetString("EmailHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string Enable {
            get {
                return ResourceManager.GetString("Enable", Strings.InstanceHolder117);
            }
        }
        
        public static string EngineLowercase {
            get {
                return ResourceManager.GetString("EngineLowercase", Strings.InstanceHolder117);
            }
        }
        
        public static string English {
            get {
                return ResourceManager.GetString("English", Strings.InstanceHolder117);
            }
        }
        
        public static string EnterUnitNumber {
            get {
                return ResourceManager.GetString("EnterUnitNumber", Strings.InstanceHolder117);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", Strings.InstanceHolder117);
            }
        }
        
        public static string ErrorCondition {
            get {
                return ResourceManager.GetString("ErrorCondition", Strings.InstanceHolder117);
            }
        }
        
        public static string ErrorDecodingVin {
            get {
                return ResourceManager.GetString("ErrorDecodingVin", Strings.InstanceHolder117);
            }
        }
        
        public static string ErrorLookingUpTheFaultCode {
            get {
                return ResourceManager.GetString("ErrorLookingUpTheFaultCode", Strings.InstanceHolder117);
            }
        }
        
        public static string ErrorNavigatingToUrl {
            get {
                return ResourceManager.GetString("ErrorNavigatingToUrl", Strings.InstanceHolder117);
            }
        }
        
        public static string ErrorOpeningRecordingFile {
            get {
                return ResourceManager.GetString("ErrorOpeningRecordingFile", Strings.InstanceHolder117);
            }
        }
        
        public static string ErrorOpeningVehicleReport {
            get {
                return ResourceManager.GetString("ErrorOpeningVehicleReport", Strings.InstanceHolder117);
            }
        }
        
        public static string ErrorPrintingImage {
            get {
                return ResourceManager.GetString("ErrorPrintingImage", Strings.InstanceHolder117);
            }
        }
        
        public static string ErrorStartingScanVehicleLogging {
            get {
                return ResourceManager.GetString("ErrorStartingScanVehicleLogging", Strings.InstanceHolder117);
            }
        }
        
        public static string ErrorStoppingScanVehicleLogging {
            get {
                return ResourceManager.GetString("ErrorStoppingScanVehicleLogging", Strings.InstanceHolder117);
            }
        }
        
        public static string ExpirationDate {
            get {
                return ResourceManager.GetString("ExpirationDate", Strings.InstanceHolder117);
            }
        }
        
        public static string EZTechAuthFailed {
            get {
                return ResourceManager.GetString("EZTechAuthFailed", Strings.InstanceHolder117);
            }
        }
        
        public static string FailedToExtendLicense {
            get {
                return ResourceManager.GetString("FailedToExtendLicense", Strings.InstanceHolder117);
            }
        }
        
        public static string FailedToReleaseLicense {
            get {
                return ResourceManager.GetString("FailedToReleaseLicense", Strings.InstanceHolder117);
            }
        }
        
        public static string Fault {
            get {
                return ResourceManager.GetString("Fault", Strings.InstanceHolder117);
            }
        }
        
        public static string FaultCode {
            get {
                return ResourceManager.GetString("FaultCode", Strings.InstanceHolder117);
            }
        }
        
        public static string FaultGroup {
            get {
                return ResourceManager.GetString("FaultGroup", Strings.InstanceHolder117);
            }
        }
        
        public static string FaultLookup {
            get {
                return ResourceManager.GetString("FaultLookup", Strings.InstanceHolder117);
            }
        }
        
        public static string Faults {
            get {
                return ResourceManager.GetString("Faults", Strings.InstanceHolder117);
            }
        }
        
        public static string FaultScanFailed {
            get {
                return ResourceManager.GetString("FaultScanFailed", Strings.InstanceHolder117);
            }
        }
        
        public static string FaultScanPassed {
            get {
                return ResourceManager.GetString("FaultScanPassed", Strings.InstanceHolder117);
            }
        }
        
        public static string FcaGatewayAuthorizationDenied {
            get {
                return ResourceManager.GetString("FcaGatewayAuthorizationDenied", Strings.InstanceHolder117);
            }
        }
        
        public static string FcaGatewayAutoAuthCredentialsNotAddedToProfileManager {
            get {
                return ResourceManager.GetString("FcaGatewayAutoAuthCredentialsNotAddedToProfileManager", Strings.InstanceHolder117);
            }
        }
        
        public static string FcaGatewayDeviceNotActivatedInM1Auth {
            get {
                return ResourceManager.GetString("FcaGatewayDeviceNotActivatedInM1Auth", Strings.InstanceHolder117);
            }
        }
        
        public static string FcaGatewayDeviceNotAddedToProfileManager {
            get {
                return ResourceManager.GetString("FcaGatewayDeviceNotAddedToProfileManager", Strings.InstanceHolder117);
            }
        }
        
        public static string FcaGatewayErrorObtainingCertificate {
            get {
                return ResourceManager.GetString("FcaGatewayErrorObtainingCertificate", Strings.InstanceHolder117);
            }
        }
        
        public static string FcaGatewayErrorObtainingSignedChallenge {
            get {
                return ResourceManager.GetString("FcaGatewayErrorObtainingSignedChallenge", Strings.InstanceHolder117);
            }
        }
        
        public static string FcaGatewayInfoNotInAutoAuthShop {
            get {
                return ResourceManager.GetString("FcaGatewayInfoNotInAutoAuthShop", Strings.InstanceHolder117);
            }
        }
        
        public static string FcaGatewayInitiating {
            get {
                return ResourceManager.GetString("FcaGatewayInitiating", Strings.InstanceHolder117);
            }
        }
        
        public static string FcaGatewayIssAuthenticationFailed {
            get {
                return ResourceManager.GetString("FcaGatewayIssAuthenticationFailed", Strings.InstanceHolder117);
            }
        }
        
        public static string FcaGatewayMissingRequiredInformation {
            get {
                return ResourceManager.GetString("FcaGatewayMissingRequiredInformation", Strings.InstanceHolder117);
            }
        }
        
        public static string FcaGatewayRequestingCertificate {
            get {
                return ResourceManager.GetString("FcaGatewayRequestingCertificate", Strings.InstanceHolder117);
            }
        }
        
        public static string FcaGatewaySigningChallenge {
            get {
                return ResourceManager.GetString("FcaGatewaySigningChallenge", Strings.InstanceHolder117);
            }
        }
        
        public static string FcaGatewayStartingSession {
            get {
                return ResourceManager.GetString("FcaGatewayStartingSession", Strings.InstanceHolder117);
            }
        }
        
        public static string FcaGatewayUnlocked {
            get {
                return ResourceManager.GetString("FcaGatewayUnlocked", Strings.InstanceHolder117);
            }
        }
        
        public static string FcaGatewayUnlocking {
            get {
                return ResourceManager.GetString("FcaGatewayUnlocking", Strings.InstanceHolder117);
            }
        }
        
        public static string FileNotFound {
            get {
                return ResourceManager.GetString("FileNotFound", Strings.InstanceHolder117);
            }
        }
        
        public static string FinalizingHealthReport {
            get {
                return ResourceManager.GetString("FinalizingHealthReport", Strings.InstanceHolder117);
            }
        }
        
        public static string FindDatapoint {
            get {
                return ResourceManager.GetString("FindDatapoint", Strings.InstanceHolder117);
            }
        }
        
        public static string First {
            get {
                return ResourceManager.GetString("First", Strings.InstanceHolder117);
            }
        }
        
        public static string FlashCode {
            get {
                return ResourceManager.GetString("FlashCode", Strings.InstanceHolder117);
            }
        }
        
        public static string Fmi {
            get {
                return ResourceManager.GetString("Fmi", Strings.InstanceHolder117);
            }
        }
        
        public static string FmiDescription {
            get {
                return ResourceManager.GetString("FmiDescription", Strings.InstanceHolder117);
            }
        }
        
        public static string FoundXDatapoints {
            get {
                return ResourceManager.GetString("FoundXDatapoints", Strings.InstanceHolder117);
            }
        }
        
        public static string FreezeFrame {
            get {
                return ResourceManager.GetString("FreezeFrame", Strings.InstanceHolder117);
            }
        }
        
        public static string FreezeFrameDataNotAvailable {
            get {
                return ResourceManager.GetString("FreezeFrameDataNotAvailable", Strings.InstanceHolder117);
            }
        }
        
        public static string Ftb {
            get {
                return ResourceManager.GetString("Ftb", Strings.InstanceHolder117);
            }
        }
        
        public static string FtbDescription {
            get {
                return ResourceManager.GetString("FtbDescription", Strings.InstanceHolder117);
            }
        }
        
        public static string FullReport {
            get {
                return ResourceManager.GetString("FullReport", Strings.InstanceHolder117);
            }
        }
        
        public static string GatheringData {
            get {
                return ResourceManager.GetString("GatheringData", Strings.InstanceHolder117);
            }
        }
        
        public static string General {
            get {
                return ResourceManager.GetString("General", Strings.InstanceHolder117);
            }
        }
        
        public static string GenerateReport {
            get {
                return ResourceManager.GetString("GenerateReport", Strings.InstanceHolder117);
            }
        }
        
        public static string GeneratingReport {
            get {
                return ResourceManager.GetString("GeneratingReport", Strings.InstanceHolder117);
            }
        }
        
        public static string GetAdobeReader {
            get {
                return ResourceManager.GetString("GetAdobeReader", Strings.InstanceHolder117);
            }
        }
        
        public static string Graph {
            get {
                return ResourceManager.GetString("Graph", Strings.InstanceHolder117);
            }
        }
        
        public static string HealthReportFailedToGenerate {
            get {
                return ResourceManager.GetString("HealthReportFailedToGenerate", Strings.InstanceHolder117);
            }
        }
        
        public static string HealthReportUpload {
            get {
                return ResourceManager.GetString("HealthReportUpload", Strings.InstanceHolder117);
            }
        }
        
        public static string HeavyDuty {
            get {
                return ResourceManager.GetString("HeavyDuty", Strings.InstanceHolder117);
            }
        }
        
        public static string Help {
            get {
                return ResourceManager.GetString("Help", Strings.InstanceHolder117);
            }
        }
        
        public static string IdleShutdownTimerEnabled {
            get {
                return ResourceManager.GetString("IdleShutdownTimerEnabled", Strings.InstanceHolder117);
            }
        }
        
        public static string IdleShutdownTimerSetTime {
            get {
                return ResourceManager.GetString("IdleShutdownTimerSetTime", Strings.InstanceHolder117);
            }
        }
        
        public static string IncorrectVehicleHistoryEntryType {
            get {
                return ResourceManager.GetString("IncorrectVehicleHistoryEntryType", Strings.InstanceHolder117);
            }
        }
        
        public static string Information {
            get {
                return ResourceManager.GetString("Information", Strings.InstanceHolder117);
            }
        }
        
        public static string InstallUpdate {
            get {
                return ResourceManager.GetString("InstallUpdate", Strings.InstanceHolder117);
            }
        }
        
        public static string InternetConnectionRequired {
            get {
                return ResourceManager.GetString("InternetConnectionRequired", Strings.InstanceHolder117);
            }
        }
        
        public static string InvalidAccessLevelsDetected {
            get {
                return ResourceManager.GetString("InvalidAccessLevelsDetected", Strings.InstanceHolder117);
            }
        }
        
        public static string InvalidDataInputMessage {
            get {
                return ResourceManager.GetString("InvalidDataInputMessage", Strings.InstanceHolder117);
            }
        }
        
        public static string InvalidUrl {
            get {
                return ResourceManager.GetString("InvalidUrl", Strings.InstanceHolder117);
            }
        }
        
        public static string Last {
            get {
                return ResourceManager.GetString("Last", Strings.InstanceHolder117);
            }
        }
        
        public static string Last30Days {
            get {
                return ResourceManager.GetString("Last30Days", Strings.InstanceHolder117);
            }
        }
        
        public static string Last7Days {
            get {
                return ResourceManager.GetString("Last7Days", Strings.InstanceHolder117);
            }
        }
        
        public static string Last90Days {
            get {
                return ResourceManager.GetString("Last90Days", Strings.InstanceHolder117);
            }
        }
        
        public static string LastYear {
            get {
                return ResourceManager.GetString("LastYear", Strings.InstanceHolder117);
            }
        }
        
        public static string LicenceReleased {
            get {
                return ResourceManager.GetString("LicenceReleased", Strings.InstanceHolder117);
            }
        }
        
        public static string LicenseExtended {
            get {
                return ResourceManager.GetString("LicenseExtended", Strings.InstanceHolder117);
            }
        }
        
        public static string LifetimeFuelEconomy {
            get {
                return ResourceManager.GetString("LifetimeFuelEconomy", Strings.InstanceHolder117);
            }
        }
        
        public static string LifeTripData {
            get {
                return ResourceManager.GetString("LifeTripData", Strings.InstanceHolder117);
            }
        }
        
        public static string LightMedium {
            get {
                return ResourceManager.GetString("LightMedium", Strings.InstanceHolder117);
            }
        }
        
        public static string LiveData {
            get {
                return ResourceManager.GetString("LiveData", Strings.InstanceHolder117);
            }
        }
        
        public static string Loading {
            get {
                return ResourceManager.GetString("Loading", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingBrakes {
            get {
                return ResourceManager.GetString("LoadingBrakes", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingConnectorDiagrams {
            get {
                return ResourceManager.GetString("LoadingConnectorDiagrams", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingEngines {
            get {
                return ResourceManager.GetString("LoadingEngines", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingFaultCodeDescription {
            get {
                return ResourceManager.GetString("LoadingFaultCodeDescription", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingFmiCodes {
            get {
                return ResourceManager.GetString("LoadingFmiCodes", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingLocatorDiagrams {
            get {
                return ResourceManager.GetString("LoadingLocatorDiagrams", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingManufacturers {
            get {
                return ResourceManager.GetString("LoadingManufacturers", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingMessageTypes {
            get {
                return ResourceManager.GetString("LoadingMessageTypes", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingMidCodes {
            get {
                return ResourceManager.GetString("LoadingMidCodes", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingModels {
            get {
                return ResourceManager.GetString("LoadingModels", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingNotifications {
            get {
                return ResourceManager.GetString("LoadingNotifications", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingOemCodes {
            get {
                return ResourceManager.GetString("LoadingOemCodes", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingPidCodes {
            get {
                return ResourceManager.GetString("LoadingPidCodes", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingProtocols {
            get {
                return ResourceManager.GetString("LoadingProtocols", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingSaCodes {
            get {
                return ResourceManager.GetString("LoadingSaCodes", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingSessions {
            get {
                return ResourceManager.GetString("LoadingSessions", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingSidCodes {
            get {
                return ResourceManager.GetString("LoadingSidCodes", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingSpnCodes {
            get {
                return ResourceManager.GetString("LoadingSpnCodes", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingSubcircuitDiagrams {
            get {
                return ResourceManager.GetString("LoadingSubcircuitDiagrams", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingSystemDiagrams {
            get {
                return ResourceManager.GetString("LoadingSystemDiagrams", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingSystemIdCodes {
            get {
                return ResourceManager.GetString("LoadingSystemIdCodes", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingSystemTypes {
            get {
                return ResourceManager.GetString("LoadingSystemTypes", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingTransmissions {
            get {
                return ResourceManager.GetString("LoadingTransmissions", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingTroubleCodes {
            get {
                return ResourceManager.GetString("LoadingTroubleCodes", Strings.InstanceHolder117);
            }
        }
        
        public static string LoadingYears {
            get {
                return ResourceManager.GetString("LoadingYears", Strings.InstanceHolder117);
            }
        }
        
        public static string LocalStorage {
            get {
                return ResourceManager.GetString("LocalStorage", Strings.InstanceHolder117);
            }
        }
        
        public static string LocationCodeHeader {
            get {
                return ResourceManager.GetString("LocationCodeHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string LocatorDiagrams {
            get {
                return ResourceManager.GetString("LocatorDiagrams", Strings.InstanceHolder117);
            }
        }
        
        public static string Login {
            get {
                return ResourceManager.GetString("Login", Strings.InstanceHolder117);
            }
        }
        
        public static string LoginHeader {
            get {
                return ResourceManager.GetString("LoginHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string LogoHeader {
            get {
                return ResourceManager.GetString("LogoHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string LookingUpSelectFaultCode {
            get {
                return ResourceManager.GetString("LookingUpSelectFaultCode", Strings.InstanceHolder117);
            }
        }
        
        public static string LookingUpVehicle {
            get {
                return ResourceManager.GetString("LookingUpVehicle", Strings.InstanceHolder117);
            }
        }
        
        public static string MakeAscending {
            get {
                return ResourceManager.GetString("MakeAscending", Strings.InstanceHolder117);
            }
        }
        
        public static string MakeDescending {
            get {
                return ResourceManager.GetString("MakeDescending", Strings.InstanceHolder117);
            }
        }
        
        public static string MaxCruiseSpeed {
            get {
                return ResourceManager.GetString("MaxCruiseSpeed", Strings.InstanceHolder117);
            }
        }
        
        public static string MaxRoadSpeed {
            get {
                return ResourceManager.GetString("MaxRoadSpeed", Strings.InstanceHolder117);
            }
        }
        
        public static string Metric {
            get {
                return ResourceManager.GetString("Metric", Strings.InstanceHolder117);
            }
        }
        
        public static string Mid {
            get {
                return ResourceManager.GetString("Mid", Strings.InstanceHolder117);
            }
        }
        
        public static string MissingKey {
            get {
                return ResourceManager.GetString("MissingKey", Strings.InstanceHolder117);
            }
        }
        
        public static string RenrizoProfileManager {
            get {
                return ResourceManager.GetString("RenrizoProfileManager", Strings.InstanceHolder117);
            }
        }
        
        public static string Na {
            get {
                return ResourceManager.GetString("Na", Strings.InstanceHolder117);
            }
        }
        
        public static string NeedPdfReader {
            get {
                return ResourceManager.GetString("NeedPdfReader", Strings.InstanceHolder117);
            }
        }
        
        public static string NewFaultDetected {
            get {
                return ResourceManager.GetString("NewFaultDetected", Strings.InstanceHolder117);
            }
        }
        
        public static string NewValue {
            get {
                return ResourceManager.GetString("NewValue", Strings.InstanceHolder117);
            }
        }
        
        public static string DorvodorRegistrationChallengeMutexName {
            get {
                return ResourceManager.GetString("DorvodorRegistrationChallengeMutexName", Strings.InstanceHolder117);
            }
        }
        
        public static string Next {
            get {
                return ResourceManager.GetString("Next", Strings.InstanceHolder117);
            }
        }
        
        public static string NoDataAvailable {
            get {
                return ResourceManager.GetString("NoDataAvailable", Strings.InstanceHolder117);
            }
        }
        
        public static string NoDiagramsAvailable {
            get {
                return ResourceManager.GetString("NoDiagramsAvailable", Strings.InstanceHolder117);
            }
        }
        
        public static string None {
            get {
                return ResourceManager.GetString("None", Strings.InstanceHolder117);
            }
        }
        
        public static string NonTelnezoMachine {
            get {
                return ResourceManager.GetString("NonTelnezoMachine", Strings.InstanceHolder117);
            }
        }
        
        public static string NoRecordsToDisplay {
            get {
                return ResourceManager.GetString("NoRecordsToDisplay", Strings.InstanceHolder117);
            }
        }
        
        public static string NoRP1210AdaptersInstalled {
            get {
                return ResourceManager.GetString("NoRP1210AdaptersInstalled", Strings.InstanceHolder117);
            }
        }
        
        public static string NoSharing {
            get {
                return ResourceManager.GetString("NoSharing", Strings.InstanceHolder117);
            }
        }
        
        public static string Notes {
            get {
                return ResourceManager.GetString("Notes", Strings.InstanceHolder117);
            }
        }
        
        public static string NotImplemented {
            get {
                return ResourceManager.GetString("NotImplemented", Strings.InstanceHolder117);
            }
        }
        
        public static string NoUpdatesAvailable {
            get {
                return ResourceManager.GetString("NoUpdatesAvailable", Strings.InstanceHolder117);
            }
        }
        
        public static string NoVehicleSelected {
            get {
                return ResourceManager.GetString("NoVehicleSelected", Strings.InstanceHolder117);
            }
        }
        
        public static string Occurrences {
            get {
                return ResourceManager.GetString("Occurrences", Strings.InstanceHolder117);
            }
        }
        
        public static string OemApplicationFailureMessage {
            get {
                return ResourceManager.GetString("OemApplicationFailureMessage", Strings.InstanceHolder117);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", Strings.InstanceHolder117);
            }
        }
        
        public static string OldValue {
            get {
                return ResourceManager.GetString("OldValue", Strings.InstanceHolder117);
            }
        }
        
        public static string OnCommandConnection {
            get {
                return ResourceManager.GetString("OnCommandConnection", Strings.InstanceHolder117);
            }
        }
        
        public static string OrgNameHeader {
            get {
                return ResourceManager.GetString("OrgNameHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string OrgReferenceHeader {
            get {
                return ResourceManager.GetString("OrgReferenceHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string OwnerInfoInvalid {
            get {
                return ResourceManager.GetString("OwnerInfoInvalid", Strings.InstanceHolder117);
            }
        }
        
        public static string PasswordHeader {
            get {
                return ResourceManager.GetString("PasswordHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string TelnezoVerificationExpired {
            get {
                return ResourceManager.GetString("TelnezoVerificationExpired", Strings.InstanceHolder117);
            }
        }
        
        public static string PhoneHeader {
            get {
                return ResourceManager.GetString("PhoneHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string Pid {
            get {
                return ResourceManager.GetString("Pid", Strings.InstanceHolder117);
            }
        }
        
        public static string Playback {
            get {
                return ResourceManager.GetString("Playback", Strings.InstanceHolder117);
            }
        }
        
        public static string PlaybackData {
            get {
                return ResourceManager.GetString("PlaybackData", Strings.InstanceHolder117);
            }
        }
        
        public static string PlaybackOnlyInDisconnectedMode {
            get {
                return ResourceManager.GetString("PlaybackOnlyInDisconnectedMode", Strings.InstanceHolder117);
            }
        }
        
        public static string PleaseEnterUnitNumber {
            get {
                return ResourceManager.GetString("PleaseEnterUnitNumber", Strings.InstanceHolder117);
            }
        }
        
        public static string Previous {
            get {
                return ResourceManager.GetString("Previous", Strings.InstanceHolder117);
            }
        }
        
        public static string Print {
            get {
                return ResourceManager.GetString("Print", Strings.InstanceHolder117);
            }
        }
        
        public static string Printer {
            get {
                return ResourceManager.GetString("Printer", Strings.InstanceHolder117);
            }
        }
        
        public static string PrinterSettings {
            get {
                return ResourceManager.GetString("PrinterSettings", Strings.InstanceHolder117);
            }
        }
        
        public static string PrintUsingSystem {
            get {
                return ResourceManager.GetString("PrintUsingSystem", Strings.InstanceHolder117);
            }
        }
        
        public static string ProductKeyHeader {
            get {
                return ResourceManager.GetString("ProductKeyHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string ProductKeyInvalid {
            get {
                return ResourceManager.GetString("ProductKeyInvalid", Strings.InstanceHolder117);
            }
        }
        
        public static string ProductKeyRenew {
            get {
                return ResourceManager.GetString("ProductKeyRenew", Strings.InstanceHolder117);
            }
        }
        
        public static string ProductSerialNumberHeader {
            get {
                return ResourceManager.GetString("ProductSerialNumberHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string ProductSubscriptionEndDateHeader {
            get {
                return ResourceManager.GetString("ProductSubscriptionEndDateHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string ProgrammingCalibrations {
            get {
                return ResourceManager.GetString("ProgrammingCalibrations", Strings.InstanceHolder117);
            }
        }
        
        public static string Question {
            get {
                return ResourceManager.GetString("Question", Strings.InstanceHolder117);
            }
        }
        
        public static string QuickList {
            get {
                return ResourceManager.GetString("QuickList", Strings.InstanceHolder117);
            }
        }
        
        public static string RandIinstructionsNotAvailable {
            get {
                return ResourceManager.GetString("RandIinstructionsNotAvailable", Strings.InstanceHolder117);
            }
        }
        
        public static string Read {
            get {
                return ResourceManager.GetString("Read", Strings.InstanceHolder117);
            }
        }
        
        public static string Record_ReachedMaxLength {
            get {
                return ResourceManager.GetString("Record_ReachedMaxLength", Strings.InstanceHolder117);
            }
        }
        
        public static string Record_ReachedMaxSize {
            get {
                return ResourceManager.GetString("Record_ReachedMaxSize", Strings.InstanceHolder117);
            }
        }
        
        public static string Recordings {
            get {
                return ResourceManager.GetString("Recordings", Strings.InstanceHolder117);
            }
        }
        
        public static string Register {
            get {
                return ResourceManager.GetString("Register", Strings.InstanceHolder117);
            }
        }
        
        public static string RegisteringEmail {
            get {
                return ResourceManager.GetString("RegisteringEmail", Strings.InstanceHolder117);
            }
        }
        
        public static string RegisteringModule {
            get {
                return ResourceManager.GetString("RegisteringModule", Strings.InstanceHolder117);
            }
        }
        
        public static string RegisterSharingOption {
            get {
                return ResourceManager.GetString("RegisterSharingOption", Strings.InstanceHolder117);
            }
        }
        
        public static string RegistrationInformation {
            get {
                return ResourceManager.GetString("RegistrationInformation", Strings.InstanceHolder117);
            }
        }
        
        public static string RegistrationKeyLabel {
            get {
                return ResourceManager.GetString("RegistrationKeyLabel", Strings.InstanceHolder117);
            }
        }
        
        public static string RegistrationKeysRefreshed {
            get {
                return ResourceManager.GetString("RegistrationKeysRefreshed", Strings.InstanceHolder117);
            }
        }
        
        public static string ReleaseLicense {
            get {
                return ResourceManager.GetString("ReleaseLicense", Strings.InstanceHolder117);
            }
        }
        
        public static string ReleaseProductKey {
            get {
                return ResourceManager.GetString("ReleaseProductKey", Strings.InstanceHolder117);
            }
        }
        
        public static string Renew {
            get {
                return ResourceManager.GetString("Renew", Strings.InstanceHolder117);
            }
        }
        
        public static string RenewNow {
            get {
                return ResourceManager.GetString("RenewNow", Strings.InstanceHolder117);
            }
        }
        
        public static string RenewProductKey {
            get {
                return ResourceManager.GetString("RenewProductKey", Strings.InstanceHolder117);
            }
        }
        
        public static string RenewSubscription {
            get {
                return ResourceManager.GetString("RenewSubscription", Strings.InstanceHolder117);
            }
        }
        
        public static string RepairConnect {
            get {
                return ResourceManager.GetString("RepairConnect", Strings.InstanceHolder117);
            }
        }
        
        public static string RepairConnectMoreInfoRequired {
            get {
                return ResourceManager.GetString("RepairConnectMoreInfoRequired", Strings.InstanceHolder117);
            }
        }
        
        public static string RepairConnectMultipleEnginesOnVinDecode {
            get {
                return ResourceManager.GetString("RepairConnectMultipleEnginesOnVinDecode", Strings.InstanceHolder117);
            }
        }
        
        public static string RepairConnectRequiresVehicleQualification {
            get {
                return ResourceManager.GetString("RepairConnectRequiresVehicleQualification", Strings.InstanceHolder117);
            }
        }
        
        public static string RepairConnectServiceNotConnectedError {
            get {
                return ResourceManager.GetString("RepairConnectServiceNotConnectedError", Strings.InstanceHolder117);
            }
        }
        
        public static string RepairingActivityLogIndexFile {
            get {
                return ResourceManager.GetString("RepairingActivityLogIndexFile", Strings.InstanceHolder117);
            }
        }
        
        public static string ReportContent {
            get {
                return ResourceManager.GetString("ReportContent", Strings.InstanceHolder117);
            }
        }
        
        public static string Reports {
            get {
                return ResourceManager.GetString("Reports", Strings.InstanceHolder117);
            }
        }
        
        public static string RI {
            get {
                return ResourceManager.GetString("RI", Strings.InstanceHolder117);
            }
        }
        
        public static string RunningDdecReports {
            get {
                return ResourceManager.GetString("RunningDdecReports", Strings.InstanceHolder117);
            }
        }
        
        public static string Sa {
            get {
                return ResourceManager.GetString("Sa", Strings.InstanceHolder117);
            }
        }
        
        public static string SAEReserved {
            get {
                return ResourceManager.GetString("SAEReserved", Strings.InstanceHolder117);
            }
        }
        
        public static string SaveProductKey {
            get {
                return ResourceManager.GetString("SaveProductKey", Strings.InstanceHolder117);
            }
        }
        
        public static string ScanComponents {
            get {
                return ResourceManager.GetString("ScanComponents", Strings.InstanceHolder117);
            }
        }
        
        public static string ScanningVehicle {
            get {
                return ResourceManager.GetString("ScanningVehicle", Strings.InstanceHolder117);
            }
        }
        
        public static string ScanVehicleLogging {
            get {
                return ResourceManager.GetString("ScanVehicleLogging", Strings.InstanceHolder117);
            }
        }
        
        public static string SecureGateway {
            get {
                return ResourceManager.GetString("SecureGateway", Strings.InstanceHolder117);
            }
        }
        
        public static string SecureGatewaySetupInstructions {
            get {
                return ResourceManager.GetString("SecureGatewaySetupInstructions", Strings.InstanceHolder117);
            }
        }
        
        public static string SecureGatewayUserInstructions {
            get {
                return ResourceManager.GetString("SecureGatewayUserInstructions", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectBrakes {
            get {
                return ResourceManager.GetString("SelectBrakes", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectDatapointsToRecord {
            get {
                return ResourceManager.GetString("SelectDatapointsToRecord", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectedVehicle {
            get {
                return ResourceManager.GetString("SelectedVehicle", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectedVehicleConnected {
            get {
                return ResourceManager.GetString("SelectedVehicleConnected", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectEngine {
            get {
                return ResourceManager.GetString("SelectEngine", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectFmiCode {
            get {
                return ResourceManager.GetString("SelectFmiCode", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectImage {
            get {
                return ResourceManager.GetString("SelectImage", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectMake {
            get {
                return ResourceManager.GetString("SelectMake", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectMessageType {
            get {
                return ResourceManager.GetString("SelectMessageType", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectMidCode {
            get {
                return ResourceManager.GetString("SelectMidCode", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectModel {
            get {
                return ResourceManager.GetString("SelectModel", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectOemCode {
            get {
                return ResourceManager.GetString("SelectOemCode", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectPidCode {
            get {
                return ResourceManager.GetString("SelectPidCode", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectProtocol {
            get {
                return ResourceManager.GetString("SelectProtocol", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectSaCode {
            get {
                return ResourceManager.GetString("SelectSaCode", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectSidCode {
            get {
                return ResourceManager.GetString("SelectSidCode", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectSpnCode {
            get {
                return ResourceManager.GetString("SelectSpnCode", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectSystemIdCode {
            get {
                return ResourceManager.GetString("SelectSystemIdCode", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectSystemType {
            get {
                return ResourceManager.GetString("SelectSystemType", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectTransmission {
            get {
                return ResourceManager.GetString("SelectTransmission", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectTroubleCode {
            get {
                return ResourceManager.GetString("SelectTroubleCode", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectVCI {
            get {
                return ResourceManager.GetString("SelectVCI", Strings.InstanceHolder117);
            }
        }
        
        public static string SelectYear {
            get {
                return ResourceManager.GetString("SelectYear", Strings.InstanceHolder117);
            }
        }
        
        public static string SerialNumberHeader {
            get {
                return ResourceManager.GetString("SerialNumberHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string SerialNumberInvalid {
            get {
                return ResourceManager.GetString("SerialNumberInvalid", Strings.InstanceHolder117);
            }
        }
        
        public static string Sharing {
            get {
                return ResourceManager.GetString("Sharing", Strings.InstanceHolder117);
            }
        }
        
        public static string SharingOptionDomain {
            get {
                return ResourceManager.GetString("SharingOptionDomain", Strings.InstanceHolder117);
            }
        }
        
        public static string SharingOptionGlobal {
            get {
                return ResourceManager.GetString("SharingOptionGlobal", Strings.InstanceHolder117);
            }
        }
        
        public static string SharingOptionNoSharing {
            get {
                return ResourceManager.GetString("SharingOptionNoSharing", Strings.InstanceHolder117);
            }
        }
        
        public static string SharingOptionUser {
            get {
                return ResourceManager.GetString("SharingOptionUser", Strings.InstanceHolder117);
            }
        }
        
        public static string Sid {
            get {
                return ResourceManager.GetString("Sid", Strings.InstanceHolder117);
            }
        }
        
        public static string Software {
            get {
                return ResourceManager.GetString("Software", Strings.InstanceHolder117);
            }
        }
        
        public static string SoftwareHeader {
            get {
                return ResourceManager.GetString("SoftwareHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string SpecificDate {
            get {
                return ResourceManager.GetString("SpecificDate", Strings.InstanceHolder117);
            }
        }
        
        public static string Specs {
            get {
                return ResourceManager.GetString("Specs", Strings.InstanceHolder117);
            }
        }
        
        public static string SpecsNotAvailable {
            get {
                return ResourceManager.GetString("SpecsNotAvailable", Strings.InstanceHolder117);
            }
        }
        
        public static string Spn {
            get {
                return ResourceManager.GetString("Spn", Strings.InstanceHolder117);
            }
        }
        
        public static string StartDate {
            get {
                return ResourceManager.GetString("StartDate", Strings.InstanceHolder117);
            }
        }
        
        public static string StartingInstall {
            get {
                return ResourceManager.GetString("StartingInstall", Strings.InstanceHolder117);
            }
        }
        
        public static string StartRecording {
            get {
                return ResourceManager.GetString("StartRecording", Strings.InstanceHolder117);
            }
        }
        
        public static string Startup {
            get {
                return ResourceManager.GetString("Startup", Strings.InstanceHolder117);
            }
        }
        
        public static string StartWithWindows {
            get {
                return ResourceManager.GetString("StartWithWindows", Strings.InstanceHolder117);
            }
        }
        
        public static string StateHeader {
            get {
                return ResourceManager.GetString("StateHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string Status {
            get {
                return ResourceManager.GetString("Status", Strings.InstanceHolder117);
            }
        }
        
        public static string StatusIndicators {
            get {
                return ResourceManager.GetString("StatusIndicators", Strings.InstanceHolder117);
            }
        }
        
        public static string StopRecording {
            get {
                return ResourceManager.GetString("StopRecording", Strings.InstanceHolder117);
            }
        }
        
        public static string StopRecordingBeforeEnteringTest {
            get {
                return ResourceManager.GetString("StopRecordingBeforeEnteringTest", Strings.InstanceHolder117);
            }
        }
        
        public static string SubcircuitDiagrams {
            get {
                return ResourceManager.GetString("SubcircuitDiagrams", Strings.InstanceHolder117);
            }
        }
        
        public static string Subscription {
            get {
                return ResourceManager.GetString("Subscription", Strings.InstanceHolder117);
            }
        }
        
        public static string SubscriptionMessage {
            get {
                return ResourceManager.GetString("SubscriptionMessage", Strings.InstanceHolder117);
            }
        }
        
        public static string Summary {
            get {
                return ResourceManager.GetString("Summary", Strings.InstanceHolder117);
            }
        }
        
        public static string SystemDiagrams {
            get {
                return ResourceManager.GetString("SystemDiagrams", Strings.InstanceHolder117);
            }
        }
        
        public static string TermsOfService {
            get {
                return ResourceManager.GetString("TermsOfService", Strings.InstanceHolder117);
            }
        }
        
        public static string Test {
            get {
                return ResourceManager.GetString("Test", Strings.InstanceHolder117);
            }
        }
        
        public static string TestAlreadyRunning {
            get {
                return ResourceManager.GetString("TestAlreadyRunning", Strings.InstanceHolder117);
            }
        }
        
        public static string TestInformationTitle {
            get {
                return ResourceManager.GetString("TestInformationTitle", Strings.InstanceHolder117);
            }
        }
        
        public static string Tests {
            get {
                return ResourceManager.GetString("Tests", Strings.InstanceHolder117);
            }
        }
        
        public static string ToggleUnitNumberInstructions {
            get {
                return ResourceManager.GetString("ToggleUnitNumberInstructions", Strings.InstanceHolder117);
            }
        }
        
        public static string ToolIdHeader {
            get {
                return ResourceManager.GetString("ToolIdHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string ToolTipVehicleHistoryCloudNotAvailable {
            get {
                return ResourceManager.GetString("ToolTipVehicleHistoryCloudNotAvailable", Strings.InstanceHolder117);
            }
        }
        
        public static string ToolTipVehicleHistoryNoSharing {
            get {
                return ResourceManager.GetString("ToolTipVehicleHistoryNoSharing", Strings.InstanceHolder117);
            }
        }
        
        public static string TotalEngineHours {
            get {
                return ResourceManager.GetString("TotalEngineHours", Strings.InstanceHolder117);
            }
        }
        
        public static string TotalFuelUsed {
            get {
                return ResourceManager.GetString("TotalFuelUsed", Strings.InstanceHolder117);
            }
        }
        
        public static string TotalTripDistance {
            get {
                return ResourceManager.GetString("TotalTripDistance", Strings.InstanceHolder117);
            }
        }
        
        public static string TotalVehicleDistance {
            get {
                return ResourceManager.GetString("TotalVehicleDistance", Strings.InstanceHolder117);
            }
        }
        
        public static string TransmissionLowercase {
            get {
                return ResourceManager.GetString("TransmissionLowercase", Strings.InstanceHolder117);
            }
        }
        
        public static string TrialDaysRemaining {
            get {
                return ResourceManager.GetString("TrialDaysRemaining", Strings.InstanceHolder117);
            }
        }
        
        public static string TrialExpired {
            get {
                return ResourceManager.GetString("TrialExpired", Strings.InstanceHolder117);
            }
        }
        
        public static string TrialNotSupported {
            get {
                return ResourceManager.GetString("TrialNotSupported", Strings.InstanceHolder117);
            }
        }
        
        public static string TrialOneDayRemaining {
            get {
                return ResourceManager.GetString("TrialOneDayRemaining", Strings.InstanceHolder117);
            }
        }
        
        public static string TrialRequiresInternetConnection {
            get {
                return ResourceManager.GetString("TrialRequiresInternetConnection", Strings.InstanceHolder117);
            }
        }
        
        public static string TripData {
            get {
                return ResourceManager.GetString("TripData", Strings.InstanceHolder117);
            }
        }
        
        public static string TripFuelEconomy {
            get {
                return ResourceManager.GetString("TripFuelEconomy", Strings.InstanceHolder117);
            }
        }
        
        public static string Troubleshoot {
            get {
                return ResourceManager.GetString("Troubleshoot", Strings.InstanceHolder117);
            }
        }
        
        public static string TryAgain {
            get {
                return ResourceManager.GetString("TryAgain", Strings.InstanceHolder117);
            }
        }
        
        public static string UnableConnectToVCI {
            get {
                return ResourceManager.GetString("UnableConnectToVCI", Strings.InstanceHolder117);
            }
        }
        
        public static string UnableToCheckForUpdates {
            get {
                return ResourceManager.GetString("UnableToCheckForUpdates", Strings.InstanceHolder117);
            }
        }
        
        public static string UnableToConnectToUpdateServer {
            get {
                return ResourceManager.GetString("UnableToConnectToUpdateServer", Strings.InstanceHolder117);
            }
        }
        
        public static string UnableToFindSoftware {
            get {
                return ResourceManager.GetString("UnableToFindSoftware", Strings.InstanceHolder117);
            }
        }
        
        public static string UnableToStartInstall {
            get {
                return ResourceManager.GetString("UnableToStartInstall", Strings.InstanceHolder117);
            }
        }
        
        public static string UnauthorizedVehicleHistoryRegistration {
            get {
                return ResourceManager.GetString("UnauthorizedVehicleHistoryRegistration", Strings.InstanceHolder117);
            }
        }
        
        public static string Undefined {
            get {
                return ResourceManager.GetString("Undefined", Strings.InstanceHolder117);
            }
        }
        
        public static string UnitNumber {
            get {
                return ResourceManager.GetString("UnitNumber", Strings.InstanceHolder117);
            }
        }
        
        public static string UnitNumberChangedCaption {
            get {
                return ResourceManager.GetString("UnitNumberChangedCaption", Strings.InstanceHolder117);
            }
        }
        
        public static string UnitNumberChangedDescription {
            get {
                return ResourceManager.GetString("UnitNumberChangedDescription", Strings.InstanceHolder117);
            }
        }
        
        public static string UnitNumberStatusInvalidCharacters {
            get {
                return ResourceManager.GetString("UnitNumberStatusInvalidCharacters", Strings.InstanceHolder117);
            }
        }
        
        public static string UnitNumberStatusTooLong {
            get {
                return ResourceManager.GetString("UnitNumberStatusTooLong", Strings.InstanceHolder117);
            }
        }
        
        public static string UnitNumberStatusValid {
            get {
                return ResourceManager.GetString("UnitNumberStatusValid", Strings.InstanceHolder117);
            }
        }
        
        public static string Units {
            get {
                return ResourceManager.GetString("Units", Strings.InstanceHolder117);
            }
        }
        
        public static string UnitsOfMeasurement {
            get {
                return ResourceManager.GetString("UnitsOfMeasurement", Strings.InstanceHolder117);
            }
        }
        
        public static string UnknownMessageType {
            get {
                return ResourceManager.GetString("UnknownMessageType", Strings.InstanceHolder117);
            }
        }
        
        public static string UpdateAvailableMessage {
            get {
                return ResourceManager.GetString("UpdateAvailableMessage", Strings.InstanceHolder117);
            }
        }
        
        public static string UpdateDownloadedSuccessfully {
            get {
                return ResourceManager.GetString("UpdateDownloadedSuccessfully", Strings.InstanceHolder117);
            }
        }
        
        public static string UpdateMandatoryMessage {
            get {
                return ResourceManager.GetString("UpdateMandatoryMessage", Strings.InstanceHolder117);
            }
        }
        
        public static string UpdatePostponedMessage {
            get {
                return ResourceManager.GetString("UpdatePostponedMessage", Strings.InstanceHolder117);
            }
        }
        
        public static string UpdateReadyToDownload {
            get {
                return ResourceManager.GetString("UpdateReadyToDownload", Strings.InstanceHolder117);
            }
        }
        
        public static string UpdateReadyToInstall {
            get {
                return ResourceManager.GetString("UpdateReadyToInstall", Strings.InstanceHolder117);
            }
        }
        
        public static string UpdateRequired {
            get {
                return ResourceManager.GetString("UpdateRequired", Strings.InstanceHolder117);
            }
        }
        
        public static string UsbLinkDriveCheckMessage {
            get {
                return ResourceManager.GetString("UsbLinkDriveCheckMessage", Strings.InstanceHolder117);
            }
        }
        
        public static string User {
            get {
                return ResourceManager.GetString("User", Strings.InstanceHolder117);
            }
        }
        
        public static string UserHeader {
            get {
                return ResourceManager.GetString("UserHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string ValidUnitNumberRequired {
            get {
                return ResourceManager.GetString("ValidUnitNumberRequired", Strings.InstanceHolder117);
            }
        }
        
        public static string ValidVinIsRequired {
            get {
                return ResourceManager.GetString("ValidVinIsRequired", Strings.InstanceHolder117);
            }
        }
        
        public static string Value {
            get {
                return ResourceManager.GetString("Value", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistory {
            get {
                return ResourceManager.GetString("VehicleHistory", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistoryEmailAddressHeader {
            get {
                return ResourceManager.GetString("VehicleHistoryEmailAddressHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistoryEmailDomainIsNotApproved {
            get {
                return ResourceManager.GetString("VehicleHistoryEmailDomainIsNotApproved", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistoryEmailDomainIsRejected {
            get {
                return ResourceManager.GetString("VehicleHistoryEmailDomainIsRejected", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistoryEmailDomainNotFound {
            get {
                return ResourceManager.GetString("VehicleHistoryEmailDomainNotFound", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistoryOverviewDomainSharing {
            get {
                return ResourceManager.GetString("VehicleHistoryOverviewDomainSharing", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistoryOverviewGlobalSharing {
            get {
                return ResourceManager.GetString("VehicleHistoryOverviewGlobalSharing", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistoryOverviewNoSharing {
            get {
                return ResourceManager.GetString("VehicleHistoryOverviewNoSharing", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistoryOverviewUserSharing {
            get {
                return ResourceManager.GetString("VehicleHistoryOverviewUserSharing", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistoryRegisteringEmailFailed {
            get {
                return ResourceManager.GetString("VehicleHistoryRegisteringEmailFailed", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistorySecretCodeExpired {
            get {
                return ResourceManager.GetString("VehicleHistorySecretCodeExpired", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistorySecretCodeHeader {
            get {
                return ResourceManager.GetString("VehicleHistorySecretCodeHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistorySecretCodeIncorrect {
            get {
                return ResourceManager.GetString("VehicleHistorySecretCodeIncorrect", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistorySecretCodeInvalid {
            get {
                return ResourceManager.GetString("VehicleHistorySecretCodeInvalid", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistorySecretCodeSent {
            get {
                return ResourceManager.GetString("VehicleHistorySecretCodeSent", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistorySecretCodeVerified {
            get {
                return ResourceManager.GetString("VehicleHistorySecretCodeVerified", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistorySelectSharingOption {
            get {
                return ResourceManager.GetString("VehicleHistorySelectSharingOption", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistorySharing {
            get {
                return ResourceManager.GetString("VehicleHistorySharing", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistorySharingApiNotAvailable {
            get {
                return ResourceManager.GetString("VehicleHistorySharingApiNotAvailable", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistorySharingDescription {
            get {
                return ResourceManager.GetString("VehicleHistorySharingDescription", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistorySharingDomain {
            get {
                return ResourceManager.GetString("VehicleHistorySharingDomain", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistorySharingFromThisPC {
            get {
                return ResourceManager.GetString("VehicleHistorySharingFromThisPC", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistorySharingGlobal {
            get {
                return ResourceManager.GetString("VehicleHistorySharingGlobal", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistorySharingHeader {
            get {
                return ResourceManager.GetString("VehicleHistorySharingHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistorySharingOverview {
            get {
                return ResourceManager.GetString("VehicleHistorySharingOverview", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistorySharingUser {
            get {
                return ResourceManager.GetString("VehicleHistorySharingUser", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistorySyncFailed {
            get {
                return ResourceManager.GetString("VehicleHistorySyncFailed", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistorySyncFailedToRun {
            get {
                return ResourceManager.GetString("VehicleHistorySyncFailedToRun", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleHistoryValidatingEmailFailed {
            get {
                return ResourceManager.GetString("VehicleHistoryValidatingEmailFailed", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleId {
            get {
                return ResourceManager.GetString("VehicleId", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleIdentifiersRequireAttention {
            get {
                return ResourceManager.GetString("VehicleIdentifiersRequireAttention", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleProtocolSelection {
            get {
                return ResourceManager.GetString("VehicleProtocolSelection", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleProtocolSelectionHeaderText {
            get {
                return ResourceManager.GetString("VehicleProtocolSelectionHeaderText", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleProtocolSelectionNoProtocolText {
            get {
                return ResourceManager.GetString("VehicleProtocolSelectionNoProtocolText", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleScanFailed {
            get {
                return ResourceManager.GetString("VehicleScanFailed", Strings.InstanceHolder117);
            }
        }
        
        public static string VehicleScanPassed {
            get {
                return ResourceManager.GetString("VehicleScanPassed", Strings.InstanceHolder117);
            }
        }
        
        public static string Verify {
            get {
                return ResourceManager.GetString("Verify", Strings.InstanceHolder117);
            }
        }
        
        public static string VerifyingCode {
            get {
                return ResourceManager.GetString("VerifyingCode", Strings.InstanceHolder117);
            }
        }
        
        public static string VersionHeader {
            get {
                return ResourceManager.GetString("VersionHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string VinAscending {
            get {
                return ResourceManager.GetString("VinAscending", Strings.InstanceHolder117);
            }
        }
        
        public static string VinContainsInvalidCharacters {
            get {
                return ResourceManager.GetString("VinContainsInvalidCharacters", Strings.InstanceHolder117);
            }
        }
        
        public static string VinCopied {
            get {
                return ResourceManager.GetString("VinCopied", Strings.InstanceHolder117);
            }
        }
        
        public static string VinDescending {
            get {
                return ResourceManager.GetString("VinDescending", Strings.InstanceHolder117);
            }
        }
        
        public static string VinIsInvalid {
            get {
                return ResourceManager.GetString("VinIsInvalid", Strings.InstanceHolder117);
            }
        }
        
        public static string VinIsRepeatingNumber {
            get {
                return ResourceManager.GetString("VinIsRepeatingNumber", Strings.InstanceHolder117);
            }
        }
        
        public static string VinIsValid {
            get {
                return ResourceManager.GetString("VinIsValid", Strings.InstanceHolder117);
            }
        }
        
        public static string VinNotCopied {
            get {
                return ResourceManager.GetString("VinNotCopied", Strings.InstanceHolder117);
            }
        }
        
        public static string VinStatusError {
            get {
                return ResourceManager.GetString("VinStatusError", Strings.InstanceHolder117);
            }
        }
        
        public static string VinStatusInvalidCharacters {
            get {
                return ResourceManager.GetString("VinStatusInvalidCharacters", Strings.InstanceHolder117);
            }
        }
        
        public static string VinStatusInvalidCheckDigit {
            get {
                return ResourceManager.GetString("VinStatusInvalidCheckDigit", Strings.InstanceHolder117);
            }
        }
        
        public static string VinStatusNone {
            get {
                return ResourceManager.GetString("VinStatusNone", Strings.InstanceHolder117);
            }
        }
        
        public static string VinStatusTooLong {
            get {
                return ResourceManager.GetString("VinStatusTooLong", Strings.InstanceHolder117);
            }
        }
        
        public static string VinStatusValid {
            get {
                return ResourceManager.GetString("VinStatusValid", Strings.InstanceHolder117);
            }
        }
        
        public static string VinTooShort {
            get {
                return ResourceManager.GetString("VinTooShort", Strings.InstanceHolder117);
            }
        }
        
        public static string WebsiteHeader {
            get {
                return ResourceManager.GetString("WebsiteHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string Write {
            get {
                return ResourceManager.GetString("Write", Strings.InstanceHolder117);
            }
        }
        
        public static string WritePendingCalibrations {
            get {
                return ResourceManager.GetString("WritePendingCalibrations", Strings.InstanceHolder117);
            }
        }
        
        public static string YearAscending {
            get {
                return ResourceManager.GetString("YearAscending", Strings.InstanceHolder117);
            }
        }
        
        public static string YearDescending {
            get {
                return ResourceManager.GetString("YearDescending", Strings.InstanceHolder117);
            }
        }
        
        public static string ZipHeader {
            get {
                return ResourceManager.GetString("ZipHeader", Strings.InstanceHolder117);
            }
        }
        
        public static string Zone {
            get {
                return ResourceManager.GetString("Zone", Strings.InstanceHolder117);
            }
        }
            
        public static string TestDescription {
            get {
                return ResourceManager.GetString("TestDescription", Strings.InstanceHolder117);
            }
        }
        
        public static string TestWillNotBeRecorded {
            get {
                return ResourceManager.GetString("TestWillNotBeRecorded", Strings.InstanceHolder117);
            }
        }
        
        public static string Description_Window_Description_Not_Available_Message {
            get {
                return ResourceManager.GetString("Description_Window_Description_Not_Available_Message", Strings.InstanceHolder117);
            }
        }
        
        public static string Description_Window_Invalid_RepairConnect_Message {
            get {
                return ResourceManager.GetString("Description_Window_Invalid_RepairConnect_Message", Strings.InstanceHolder117);
            }
        }
        
        public static string Diagnostics_Window_Invalid_RepairConnect_Message {
            get {
                return ResourceManager.GetString("Diagnostics_Window_Invalid_RepairConnect_Message", Strings.InstanceHolder117);
            }
        }
        
        public static string Specs_Window_Invalid_RepairConnect_Message {
            get {
                return ResourceManager.GetString("Specs_Window_Invalid_RepairConnect_Message", Strings.InstanceHolder117);
            }
        }
        
        public static string Remove_And_Install_Window_Invalid_RepairConnect_Message {
            get {
                return ResourceManager.GetString("Remove_And_Install_Window_Invalid_RepairConnect_Message", Strings.InstanceHolder117);
            }
        }
        
        public static string View_ActivationView_DecodingVin {
            get {
                return ResourceManager.GetString("View_ActivationView_DecodingVin", Strings.InstanceHolder117);
            }
        }
        
        public static string View_ActivationView_CommunicatingWithVehicle {
            get {
                return ResourceManager.GetString("View_ActivationView_CommunicatingWithVehicle", Strings.InstanceHolder117);
            }
        }
        
        public static string View_ActivationView_Mandatory_Exit_Message {
            get {
                return ResourceManager.GetString("View_ActivationView_Mandatory_Exit_Message", Strings.InstanceHolder117);
            }
        }
        
        public static string View_ActivationView_Mandatory_Message {
            get {
                return ResourceManager.GetString("View_ActivationView_Mandatory_Message", Strings.InstanceHolder117);
            }
        }
        
        public static string CatastropicConnectionStatus {
            get {
                return ResourceManager.GetString("CatastropicConnectionStatus", Strings.InstanceHolder117);
            }
        }
        
        public static string Connection_EcmDefectsInstructions {
            get {
                return ResourceManager.GetString("Connection_EcmDefectsInstructions", Strings.InstanceHolder117);
            }
        }
        
        public static string CatastrophicConnection_ModuleActivationErrorMessage {
            get {
                return ResourceManager.GetString("CatastrophicConnection_ModuleActivationErrorMessage", Strings.InstanceHolder117);
            }
        }
        
        public static string ActivationViewInvalidVINDataText {
            get {
                return ResourceManager.GetString("ActivationViewInvalidVINDataText", Strings.InstanceHolder117);
            }
        }
        
        public static string View_ActivationView_DecodeOrProcessDataText {
            get {
                return ResourceManager.GetString("View_ActivationView_DecodeOrProcessDataText", Strings.InstanceHolder117);
            }
        }
        
        public static string View_ActivationView_DevicesActivating {
            get {
                return ResourceManager.GetString("View_ActivationView_DevicesActivating", Strings.InstanceHolder117);
            }
        }
        
        public static string Vehicle_History_Window_Filter_Show_All {
            get {
                return ResourceManager.GetString("Vehicle_History_Window_Filter_Show_All", Strings.InstanceHolder117);
            }
        }
        
        public static string Vehicle_History_Window_Filter_Last_30_Days {
            get {
                return ResourceManager.GetString("Vehicle_History_Window_Filter_Last_30_Days", Strings.InstanceHolder117);
            }
        }
        
        public static string Vehicle_History_Window_Filter_Last_90_Days {
            get {
                return ResourceManager.GetString("Vehicle_History_Window_Filter_Last_90_Days", Strings.InstanceHolder117);
            }
        }
        
        public static string Vehicle_History_Window_Filter_Range {
            get {
                return ResourceManager.GetString("Vehicle_History_Window_Filter_Range", Strings.InstanceHolder117);
            }
        }
        
        public static string Vehicle_History_Window_Sort_Date_Recorded {
            get {
                return ResourceManager.GetString("Vehicle_History_Window_Sort_Date_Recorded", Strings.InstanceHolder117);
            }
        }
        
        public static string Vehicle_History_Window_Sort_Date_Vin_Recorded {
            get {
                return ResourceManager.GetString("Vehicle_History_Window_Sort_Date_Vin_Recorded", Strings.InstanceHolder117);
            }
        }
        
        public static string Vehicle_History_Window_Sort_Vin_Date_Recorded {
            get {
                return ResourceManager.GetString("Vehicle_History_Window_Sort_Vin_Date_Recorded", Strings.InstanceHolder117);
            }
        }
        
        public static string Vehicle_History_Window_Sort_Unit_Number_Date_Recorded {
            get {
                return ResourceManager.GetString("Vehicle_History_Window_Sort_Unit_Number_Date_Recorded", Strings.InstanceHolder117);
            }
        }
        
        public static string Vehicle_History_Window_Sort_Unit_Number_Vin_Date_Recorded {
            get {
                return ResourceManager.GetString("Vehicle_History_Window_Sort_Unit_Number_Vin_Date_Recorded", Strings.InstanceHolder117);
            }
        }
        
        public static string Vehicle_History_Window_Sort_Vin_Unit_Number_Date_Recorded {
            get {
                return ResourceManager.GetString("Vehicle_History_Window_Sort_Vin_Unit_Number_Date_Recorded", Strings.InstanceHolder117);
            }
        }

        public static string Miscellaneous {
            get {
                return ResourceManager.GetString("Miscellaneous", Strings.InstanceHolder117);
            }
        }
}
}
