using System.Collections.Generic;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;
using CalroVex.Mercury.General.CalibrationSummary;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.Temperature_KCell
{
    /// <summary>
    /// View model contract for the combined temperature and KCell calibration result, which can
    /// take several input files of each kind.
    /// </summary>
    public interface ITempKcellCalViewModel
    {
        #region Properties
        /// <summary>
        /// Contains the temperature Cal results
        /// </summary>
        ITempCalData TempCalSummary { get; set; }
        /// <summary>
        /// Contains the Kcell Cal results
        /// </summary>
        IKcellCalData KCellCalSummary { get; set;}
        /// <summary>
        /// Reference to IMercuryInstrument used for determining cooler type
        /// </summary>
        IMercuryInstrument InstrumentService { get; set; }
        /// <summary>
        /// For # of inputs (temp or kcell) > 1, when true it shows the CalibrationSummaryUserControl, false it shows the TempKcellCalibration user control
        /// </summary>
        bool ShowSummary { get; set; }
        /// <summary>
        /// Should contain all inputs in KcellCalSummary.InputFiles and TempCalSummary.InputFiles.
        /// </summary>
        List<TempCalKCellAnalysis> AllInputFilesList { get; set; }
        /// <summary>
        /// Holds the inputs selected for averaging the temperature result; this is a subset of
        /// AllInputFilesList.
        /// </summary>
        List<TempCalKCellAnalysis> SelectedInputFilesTempAverageList { get; set; }
        /// <summary>
        /// Holds the inputs selected for averaging the KCell result; this is a subset of
        /// AllInputFilesList.
        /// </summary>
        List<TempCalKCellAnalysis> SelectedInputFilesKCellAverageList { get; set; }
        /// <summary>
        /// Check is KCell has input files.
        /// </summary>
        bool HasKCell { get; set; }
        /// <summary>
        /// Check if TemperatureCal has input files. 
        /// </summary>
        bool HasTempCal { get; set; }
        #endregion
    }
}
