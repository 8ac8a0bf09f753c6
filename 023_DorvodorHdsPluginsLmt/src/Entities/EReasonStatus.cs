/*
 * Lists reasons an ECU can give for a negative reply, with each number matching its trailing
 * comment.
 */
namespace Dorvodor.Hds.Plugins.Lmt.Entities
{
    public enum EReasonStatus
    {
        /// <summary>
        /// The values are the decimal form of one-byte codes; for example, 17 is 0x11 and 120 is
        /// 0x78.
        /// </summary>
        rc_no_status = 0, // no status
        rc_sns = 17, // Service Not Supported
        rc_sfns_if = 18, // Sub-Function Not Supported - Invalid Format Request
        rc_iml_if = 19, // Incorrect Message Length Format
        rc_cncrse = 34, // Condition Not Correct or Request Sequence Error
        rc_rnc = 35, // Request Not Completed
        rc_rse = 36, // Request Sequence Error
        rc_roor = 49, // Request Out of Range
        rc_sad = 51, // Service Access Denied
        rc_ik = 53, // Invalid Key
        rc_enoa = 54, // Exceeded Number of Attempts
        rc_rtdne = 55, // Required Time Delay Not Expired
        rc_rne_wr = 97, // Reason Not Expired – Write Routine
        rc_rne_nr = 98, // Reason Not Expired – Normal Routine
        rc_rae_wr = 99, // Reason Active – Write Routine
        rc_rae_nr = 100, // Reason Active – Normal Routine
        rc_rcr_rp = 120, // Response Pending
        rc_sfns_as = 126, // Sub-Function Not Supported Active Session
        rc_wds = 127, // Writing Data Status
        rc_schdfull = 129, // Schedule Full
        rc_voltrng = 131, // Voltage Out Of Range
        rc_progfail = 133, // (K matrix) program failed
        rc_dev_type_err = 137, // Device type error
        rc_rfd_ds = 153, // Request forbidden due to SAE defined state
        rc_dcle = 227, // (Daisy chain) communication lost with the ECU
        /// <summary>
        /// 65535 lies outside the one-byte range, so this generic value cannot equal any one-byte
        /// code, and rc_no_status uses 0.
        /// </summary>
        rc_no_response_ECU = 65535, // Generic negative response
    }
}
