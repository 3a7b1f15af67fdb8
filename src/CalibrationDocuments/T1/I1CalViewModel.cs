
/*
 * Exposes the T1 calibration summary as a settable property.
 */
namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.T1 
{
    public interface I1CalViewModel
    {
        MercuryCommonCalibrationService.ICalibrationSummaryBase T1Summary { get; set; }
    }
}
