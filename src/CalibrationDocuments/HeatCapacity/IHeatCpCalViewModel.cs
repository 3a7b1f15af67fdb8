
/*
 * Exposes the heat capacity calibration summary as a settable property.
 */
namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.HeatCapacity
{
    public interface IHeatCpCalViewModel
    {
        MercuryCommonCalibrationService.ICalibrationSummaryBase HeatCpSummary { get; set; }
    }
}
