
/*
 * Exposes the Tzero calibration summary and a read-only multi-sample flag.
 */
namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.Tzero
{
    public interface ITzeroCalViewModel
    {
        MercuryCommonCalibrationService.ICalibrationSummaryBase TzeroSummary { get; set; }

        bool IsMultiSample { get; }
    }
}
