/*
 * Edits and checks one combined calibration that holds a temperature-offset summary and a K cell
 * summary, both built from one shared set of input analysis files. The constructor resolves the
 * Mercury instrument first, because both summary setters read its connection state. It then picks
 * the two summaries, flattens their input files and, unless the calibration is already applied,
 * subscribes to file, summary and cortex changes. Those events feed UpdateAverage and
 * UpdateHasFlags, which keep the averaged tables and the HasTempCal/HasKCell flags current. Peak
 * integration results are written back into the matching input file and into the zone's comments,
 * which OnGoToCommand reads to reopen a run. CanApply checks the results against the live heat
 * flow type and the instrument's T0/T1 calibration, and PushCalibration trims unused summaries
 * before handing off to the base.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Prism.Commands;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Mercury.GeneralUI;
using CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.Utils;
using TAResourcesXAML;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.CommonComponents.Analysis.ThermalCommon;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalCommon;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.Temperature_KCell
{
    using Properties = CalroVex.ThermalResources.Properties;

    /// <summary>
    /// View model for the combined temperature and cell constant calibration document; it keeps
    /// both summaries in step with the input files, the live cortex heat flow type and the peak
    /// analyses.
    /// </summary>
    public class TempKcellCalViewModel : CalibrationAnalysisBaseViewModel, ITempKcellCalViewModel
    {
        /// <summary>
        /// Summary whose calibration type is DSCT1KCell; its TemperatureKCellInputAnalysis
        /// dictionary is the source of every input file shown here.
        /// </summary>
        private ITempCalData _tempCalSummary;
        /// <summary>
        /// Null when the application has no instrument or the instrument types do not match; later
        /// members read it without a check.
        /// </summary>
        private IMercuryInstrument _instrumentService;
        /// <summary>
        /// Every input file across all standards, flattened once in the constructor; HasTempCal and
        /// HasKCell are derived from it.
        /// </summary>
        private List<TempCalKCellAnalysis> _allInputFilesList;
        /// <summary>
        /// Averaged rows from the temperature summary, rebuilt on each UpdateAverage call; the
        /// setter disposes the previous rows.
        /// </summary>
        private List<TempCalKCellAnalysis> _selectedInputFilesTempAverageList;
        /// <summary>
        /// Averaged rows from the K cell summary, rebuilt and disposed in the same way as the
        /// temperature list.
        /// </summary>
        private List<TempCalKCellAnalysis> _selectedInputFilesKCellAverageList;
        private bool _hasKCell;
        private bool _hasTempCal;
        /// <summary>
        /// Summary whose calibration type is DSCKCell; File_PropertyChanged keeps its input
        /// dictionary pointed at the temperature summary's dictionary.
        /// </summary>
        private IKcellCalData _kCellCalSummary;
        /// <summary>
        /// The summary view is shown by default.
        /// </summary>
        private bool _showSummary = true;
        public TempKcellCalViewModel(IAppDoc doc) : base(doc)
        {
            // If the application does not expose an instrument, neither branch runs and
            // InstrumentService stays null.
            IHasInstrument hasInstrument = MainApp.App as IHasInstrument;
            if (hasInstrument != null)
            {
                IInstrument instrument = hasInstrument.Instrument;
                // With the live instrument offline, the Mercury instrument is taken from the
                // results document being analysed rather than from the application.
                if (!instrument.IsOnline)
                {
                    IResultsDoc inputDoc = doc as IResultsDoc;
                    if (inputDoc != null)
                    {
                        // The direct cast to IHasInstrument throws if a results document does not
                        // implement it, while the 'as' to TriosMercuryDSCInstrument only yields
                        // null.
                        TriosMercuryDSCInstrument inputInstrument = ((IHasInstrument)inputDoc).Instrument as TriosMercuryDSCInstrument;
                        if (inputInstrument != null)
                        {
                            InstrumentService = ((CalroVex.AppCommonContainer.AppCommonInstrument)inputInstrument).TheMercuryInstrument;
                        }
                    }
                }
                else
                {
                    // Online, the application's own instrument is used, and 'as DSCInstrument'
                    // leaves InstrumentService null for a Mercury instrument of another kind.
                    if (instrument is TriosMercuryDSCInstrument)
                    {
                        var inst = instrument as TriosMercuryCommonInstrument;
                        if (inst != null)
                        {
                            InstrumentService = ((CalroVex.AppCommonContainer.AppCommonInstrument)inst).TheMercuryInstrument as DSCInstrument;
                        }
                    }
                }
            }
            // First throws InvalidOperationException when no summary of this calibration type
            // exists, so both summaries must be present. The setter reads InstrumentService, which
            // is why the instrument is resolved above.
            TempCalSummary = CalibrationSummaries.First(x=>x.InstrumentResponse.CalibrationType == CalibrationTypes.DSCT1KCell) as ITempCalData;
            KCellCalSummary = CalibrationSummaries.First(x => x.InstrumentResponse.CalibrationType == CalibrationTypes.DSCKCell) as IKcellCalData;

            // An applied calibration is read-only here, so no change handlers are attached and
            // UpdateAverage returns early.
            if (!CalIsApplied)
            {
                TempCalSummary.PropertyChanged += TempCalSummary_PropertyChanged;
                KCellCalSummary.PropertyChanged += TempCalSummary_PropertyChanged;
            }
            var list = new List<TempCalKCellAnalysis>();
            // Flattens the dictionary of standard to files into one list and hooks each file so
            // that toggling ApplyKCell or ApplyTempOffset recomputes averages.
            foreach (var standard in TempCalSummary.TemperatureKCellInputAnalysis.Keys)
            {
                foreach (var file in TempCalSummary.TemperatureKCellInputAnalysis[standard])
                {
                    
                    if (!CalIsApplied)
                    {
                        file.PropertyChanged += File_PropertyChanged;
                    }

                    list.Add(file);
                }
            }
            // The first assignment finds no earlier list, so nothing is disposed; the averages and
            // flags below need this list filled first.
            AllInputFilesList = list;
            UpdateAverage();
            UpdateHasFlags();
            // The cortex is only watched if the instrument is connected at construction time;
            // Dispose unsubscribes either way.
            if (InstrumentService.IsConnected)
            {
                InstrumentService.Cortex.PropertyChanged += Cortex_PropertyChanged;
            }

            // A requested automatic calibration runs once on open, and AnalysisMode is then reset
            // to None.
            if (AnalysisMode == AutoCalAction.None)
            {
                return;
            }

            DoAutoCal(AnalysisMode);
            AnalysisMode = AutoCalAction.None;
        }

        /// <summary>
        /// Shared handler for both summaries: any change on either one re-evaluates HasTempCal and
        /// HasKCell from the input files.
        /// </summary>
        private void TempCalSummary_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateHasFlags();
        }

        /// <summary>
        /// Runs for every property change of an input file, not only ApplyKCell, and always ends by
        /// recomputing both average tables.
        /// </summary>
        private void File_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-points the K cell summary at the temperature summary's input dictionary, so both
            // summaries work from the same file set.
            KCellCalSummary.KCellInputAnalysis = _tempCalSummary.TemperatureKCellInputAnalysis;
            if (e.PropertyName == "ApplyKCell")
            {
                var file = sender as TempCalKCellAnalysis;
                // Turning ApplyKCell on sets KcellAppliedChecked, but turning it off leaves that
                // flag as it was.
                if (file != null && file.ApplyKCell)
                {
                    KCellCalSummary.KcellAppliedChecked = true;
                }

                UpdateKCell(sender as TempCalKCellAnalysis);
            }
            UpdateAverage();
        }

        /// <summary>
        /// Follows live heat flow changes on the instrument so both summaries and their averaged
        /// tables use the new type.
        /// </summary>
        private void Cortex_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HeatFlowType")
            {
                // Each summary gets the new type and is re-raised before the averages are rebuilt,
                // so bindings refresh even though the summary object is unchanged.
                TempCalSummary.SelectedHeatFlowType = ((IDSCInstrument)InstrumentService).DscCortex.HeatFlowType;
                RaisePropertyChanged("TempCalSummary");
                KCellCalSummary.SelectedHeatFlowType = ((IDSCInstrument)InstrumentService).DscCortex.HeatFlowType;
                RaisePropertyChanged("KCellCalSummary");
                UpdateAverage();
            }
        }

        /// <summary>
        /// Setting this while connected and not applied copies the cortex's current heat flow type
        /// into the summary before change is raised.
        /// </summary>
        public ITempCalData TempCalSummary
        {
            get
            {
                return _tempCalSummary;
            }
            set
            {
                _tempCalSummary = value;
                // InstrumentService must already be set here; the constructor assigns it before
                // this setter first runs.
                if (InstrumentService.IsConnected && !CalIsApplied)
                {
                    TempCalSummary.SelectedHeatFlowType = ((IDSCInstrument)InstrumentService).DscCortex.HeatFlowType;
                    
                }
                RaisePropertyChanged("TempCalSummary");
            }
        }

        /// <summary>
        /// Same pattern as TempCalSummary: a connected, unapplied instrument stamps its live heat
        /// flow type onto the K cell summary.
        /// </summary>
        public IKcellCalData KCellCalSummary
        {
            get
            {
                return _kCellCalSummary;
            }
            set
            {
                _kCellCalSummary = value;
                if (InstrumentService.IsConnected && !CalIsApplied)
                {
                    KCellCalSummary.SelectedHeatFlowType = ((IDSCInstrument)InstrumentService).DscCortex.HeatFlowType;
                }
                RaisePropertyChanged("KCellCalSummary");
            }
        }

        /// <summary>
        /// Toggling between the summary and detail views also recomputes the Has flags, so the view
        /// shows current values.
        /// </summary>
        public bool ShowSummary
        {
            get
            {
                return _showSummary;
            }
            set
            {
                _showSummary = value;
                UpdateHasFlags(); 
                RaisePropertyChanged("ShowSummary");
            }
            
        }

        public IMercuryInstrument InstrumentService
        {
            get { return _instrumentService; }
            set
            {
                _instrumentService = value;
                RaisePropertyChanged("InstrumentService");
            }
        }

        /// <summary>
        /// Replacing this list disposes every file in the old list, so a list assigned here should
        /// not be in use elsewhere afterwards.
        /// </summary>
        public List<TempCalKCellAnalysis> AllInputFilesList
        {
            get
            {
                return _allInputFilesList;
            }
            set
            {
                if (_allInputFilesList != null)
                {
                    foreach (var analysisFile in _allInputFilesList)
                    {
                        analysisFile.Dispose();
                    }
                }
                _allInputFilesList = value;
                RaisePropertyChanged("AllInputFilesList");
            }
        }

        /// <summary>
        /// UpdateAverage assigns a fresh list on every call, so each earlier set of averaged rows
        /// is disposed at that point.
        /// </summary>
        public List<TempCalKCellAnalysis> SelectedInputFilesTempAverageList
        {
            get
            {
                return _selectedInputFilesTempAverageList;
            }
            set
            {
                if (_selectedInputFilesTempAverageList != null)
                {
                    foreach (var analysisFile in _selectedInputFilesTempAverageList)
                    {
                        analysisFile.Dispose();
                    }
                }
                _selectedInputFilesTempAverageList = value;
                RaisePropertyChanged("SelectedInputFilesTempAverageList");
            }
        }

        /// <summary>
        /// Same disposal rule as the temperature list: each earlier set of K cell averaged rows is
        /// disposed on replacement.
        /// </summary>
        public List<TempCalKCellAnalysis> SelectedInputFilesKCellAverageList
        {
            get
            {
                return _selectedInputFilesKCellAverageList;
            }
            set
            {
                if (_selectedInputFilesKCellAverageList != null)
                {
                    foreach (var analysisFile in _selectedInputFilesKCellAverageList)
                    {
                        analysisFile.Dispose();
                    }
                }
                _selectedInputFilesKCellAverageList = value;
                RaisePropertyChanged("SelectedInputFilesKCellAverageList");
            }
        }


        public DelegateCommand<object> ShowSummaryCommand { get; set; }

        public DelegateCommand<object> ShowDetailsCommand { get; set; }

        public override string PrintString
        {
            get
            {
                // The print template contains the <TABLE> and <CTYPE> placeholders that
                // CommonPrintStringReplace fills.
                string ret = Properties.Resources.TemperatureCellConstantTemplate;
                ret = CommonPrintStringReplace(ret);
                return ret;
            }
        }

        public override string CommonPrintStringReplace(string input)
        {
            
            // Base placeholders are replaced first; the table text starts with a line break so it
            // begins on a new line in the template.
            string ret = base.CommonPrintStringReplace(input);
            var temp = Environment.NewLine;
            foreach (var summary in CalibrationSummaries)
            {
                if (summary is TempCalData)
                {
                    // A temperature section is printed only if at least one input file has
                    // ApplyTempOffset set; otherwise 'continue' moves to the next summary.
                    if(!((TempCalData)summary).TemperatureKCellInputAnalysis.Any(x=>x.Value.Any(y=>y.ApplyTempOffset)))
                        continue;
                    temp += Properties.Resources.TemperatureCalibration + Environment.NewLine;
                    foreach (DSCTemperatureOffsetTable o in (summary.InstrumentResponse as DSCCmdGetTemperatureCalibrationResponse).TemperatureTableList)
                    {
                        // Each table row prints Correct and Measured with three decimals, for
                        // example 156.6 as 156.600; the line break is appended inside the second
                        // format argument.
                        temp += string.Format(Properties.Resources.KnownMeasured, o.Correct.ToString("N3"), o.Measured.ToString("N3") + Environment.NewLine);
                    }

                    temp += Environment.NewLine;
                }

                if (summary is KcellCalData)
                {
                    // A K cell section is printed only if some input file has ApplyKCell set.
                    if (!((KcellCalData)summary).KCellInputAnalysis.Any(x => x.Value.Any(y => y.ApplyKCell)))
                        continue;
                    temp += Properties.Resources.KCellCalibration + Environment.NewLine;
                    var cal = summary.InstrumentResponse as DSCCmdGetCellConstantCalibrationResponse;
                    float value = 0;
                    // The printed constant follows the summary's selected heat flow type; T4PLong
                    // prints the T4P value, and any other type leaves value at 0, which prints as
                    // 0.000.
                    switch (((DscCalData)(KcellCalData)summary).SelectedHeatFlowType)
                    {
                        case MercuryHeatFlowType.T1:
                            value = cal.KcellEntry.KCellT1;
                            break;
                        case MercuryHeatFlowType.T4:
                            value = cal.KcellEntry.KCellT4;
                            break;
                        case MercuryHeatFlowType.T4P:
                            value = cal.KcellEntry.KCellT4P;
                            break;
                        case MercuryHeatFlowType.T4PLong:
                            value = cal.KcellEntry.KCellT4P;
                            break;
                    }
                    temp += Properties.Resources.KCell+" "+value.ToString("N3") + Environment.NewLine;
                }
            }
            // If neither summary has applied files, the placeholder is replaced by just the
            // leading line break.
            ret = ret.Replace("<TABLE>", temp);

            // The cooler type comes from the first summary, and the direct cast throws if that
            // summary is not a DscCalData.
            ret = ret.Replace("<CTYPE>", ((DscCalData)CalibrationSummaries[0]).CoolerType.ToString());

            return ret;
        }

        /// <summary>
        /// Set by UpdateHasFlags from the input files; PushCalibration and CanApply branch on it.
        /// </summary>
        public bool HasKCell
        {
            get { return _hasKCell; }
            set
            {
                _hasKCell = value;
                RaisePropertyChanged("HasKCell");
            }
        }
        public bool HasTempCal
        {
            get { return _hasTempCal; }
            set
            {
                _hasTempCal = value;
                RaisePropertyChanged("HasTempCal");
            }
        }

        /// <summary>
        /// Only users at AdvancedUser level or above move the K cell summary's selected standard to
        /// the file that was just applied.
        /// </summary>
        private void UpdateKCell(TempCalKCellAnalysis analysis)
        {
            if (ApplicationService.UserLevel >= UserLevel.AdvancedUser && analysis.ApplyKCell)
            {
                if (CalibrationSummaries.Any(x => x.InstrumentResponse.CalibrationType == CalibrationTypes.DSCKCell))
                {
                    IKcellCalData kcellData =
                        CalibrationSummaries.First(x => x.InstrumentResponse.CalibrationType == CalibrationTypes.DSCKCell) as IKcellCalData;
                    if (kcellData != null)
                    {
                        kcellData.SelectedStandard = analysis.Standard;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds both averaged tables; skipped once applied, so applied results stay as they
        /// were.
        /// </summary>
        private void UpdateAverage()
        {
            if (CalIsApplied)
                return;
            // A connected DSC instrument supplies the live heat flow type; otherwise the type
            // stored on the temperature summary is used.
            if (InstrumentService.IsConnected && InstrumentService is DSCInstrument)
            {
                SelectedInputFilesTempAverageList =
                    TempCalSummary.FillResponseWithAverageApplied(((IDSCInstrument)InstrumentService).DscCortex.HeatFlowType);
            }
            else
            {
                SelectedInputFilesTempAverageList =
                    TempCalSummary.FillResponseWithAverageApplied(TempCalSummary.SelectedHeatFlowType);
            }

            // The K cell averages are built without a heat flow argument, unlike the temperature
            // averages.
            SelectedInputFilesKCellAverageList = KCellCalSummary.FillResponseWithAverageApplied();
            // Both summaries are re-raised so bound views pick up values that
            // FillResponseWithAverageApplied may have written into them.
            RaisePropertyChanged("TempCalSummary");
            RaisePropertyChanged("KCellCalSummary");
        }

        private void UpdateHasFlags()
        {
            // True when any input file is marked for the matching calibration; an empty file list
            // makes both flags false.
            HasTempCal = AllInputFilesList.Any(x => x.ApplyTempOffset);
            HasKCell = AllInputFilesList.Any(x => x.ApplyKCell);
        }

        /// <summary>
        /// Removes each summary whose calibration is not in use from CalibrationSummaries, blanks
        /// unused K cell columns, then returns base.PushCalibration's result.
        /// </summary>
        public override bool PushCalibration()
        {
            // With no file applying a temperature offset, the DSCT1KCell summary is taken out of
            // CalibrationSummaries before base.PushCalibration runs.
            if (!HasTempCal)
            {
                if (CalibrationSummaries.Any(x => x.InstrumentResponse.CalibrationType == CalibrationTypes.DSCT1KCell))
                {
                    CalibrationSummaries.Remove(
                        CalibrationSummaries.First(
                            x => x.InstrumentResponse.CalibrationType == CalibrationTypes.DSCT1KCell));
                }
            }

            // Likewise, the DSCKCell summary is removed when no file applies a K cell.
            if (!HasKCell)
            {
                if (CalibrationSummaries.Any(x => x.InstrumentResponse.CalibrationType == CalibrationTypes.DSCKCell))
                {
                    CalibrationSummaries.Remove(
                        CalibrationSummaries.First(
                            x => x.InstrumentResponse.CalibrationType == CalibrationTypes.DSCKCell));
                }
            }

            // Only the cell constant for the cortex's current heat flow type is kept; the other
            // columns are set to NaN in the main entry and in every additional entry. T4P and
            // T4PLong keep the T4P column.
            if (HasKCell)
            {
                DSCCmdGetCellConstantCalibrationResponse Response =
                    KCellCalSummary.InstrumentResponse as DSCCmdGetCellConstantCalibrationResponse;
                DSCCortexNode cortexNode = _instrumentService.Cortex as DSCCortexNode;
                // If the cortex is not a DSCCortexNode, no column is blanked and the response is
                // pushed as it stands.
                if (cortexNode != null)
                {
                    MercuryHeatFlowType heatFlow = cortexNode.HeatFlowType;

                    switch (heatFlow)
                    {
                        case MercuryHeatFlowType.T1:
                            Response.KcellEntry.KCellT4 = float.NaN;
                            Response.KcellEntry.KCellT4P = float.NaN;
                            if (Response.AdditionalEntries.Count > 0)
                            {
                               
                                foreach (KCellPoint additionalEntry in Response.AdditionalEntries)
                                {
                                    additionalEntry.KcellT4 = float.NaN;
                                    additionalEntry.KcellT4P = float.NaN;
                                }
                            }
                            
                            break;
                        case MercuryHeatFlowType.T4:
                            Response.KcellEntry.KCellT4P = float.NaN;
                            Response.KcellEntry.KCellT1 = float.NaN;
                            if (Response.AdditionalEntries.Count > 0)
                            {
                                foreach (KCellPoint additionalEntry in Response.AdditionalEntries)
                                {
                                    additionalEntry.KcellT1 = float.NaN;
                                    additionalEntry.KcellT4P = float.NaN;
                                }
                            }
                            break;
                        case MercuryHeatFlowType.T4P:
                        case MercuryHeatFlowType.T4PLong:
                            Response.KcellEntry.KCellT4 = float.NaN;
                            Response.KcellEntry.KCellT1 = float.NaN;
                            if (Response.AdditionalEntries.Count > 0)
                            {
                                foreach (KCellPoint additionalEntry in Response.AdditionalEntries)
                                {
                                    additionalEntry.KcellT4 = float.NaN;
                                    additionalEntry.KcellT1 = float.NaN;
                                }
                            }
                            
                            break;

                    }
                }
            }

           
            // The base push decides the final result; this method adds no failure of its own.
            if (!base.PushCalibration())
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Starts from the base check and then returns on the first failed rule; later messages
        /// replace the base reason when the base passed, or are appended to it when it failed.
        /// </summary>
        public override bool CanApply(out MercuryTransformationErrors error, out string reason)
        {
            bool ret = base.CanApply(out error, out reason);
            // The K cell checks use the response column and validity flag that match the cortex's
            // current heat flow type.
            if (HasKCell)
            {
                DSCCmdGetCellConstantCalibrationResponse Response =
                    KCellCalSummary.InstrumentResponse as DSCCmdGetCellConstantCalibrationResponse;
                DSCCortexNode cortexNode = _instrumentService.Cortex as DSCCortexNode;
                if (cortexNode != null)
                {
                    var heatFlow = cortexNode.HeatFlowType;
                    switch (heatFlow)
                    {
                        case MercuryHeatFlowType.T1:
                            
                            if (Response != null)
                            {
                                // A cell constant exactly equal to 1, compared with float Equals,
                                // is rejected with the CurveAboveZero error.
                                if (Response.KcellEntry.KCellT1.Equals(1))
                                {
                                    error = MercuryTransformationErrors.CurveAboveZero;
                                    reason = string.Format(Properties.Resources.OffsetCannotBeZero, Properties.Resources.CellConstant);
                                    return false;
                                }
                            }

                            // The response's validity flag for T1 must be set, otherwise the K
                            // cell is reported as out of range.
                            if (!Response.T1valid)
                            {
                                error = MercuryTransformationErrors.InvalidResults;
                                reason = string.Format(Properties.Resources.ValueIsOutOfRange, Properties.Resources.KCell);
                                return false;
                            }
                            
                            break;
                        case MercuryHeatFlowType.T4:
                            if (Response != null)
                            {
                                if (Response.KcellEntry.KCellT4.Equals(1))
                                {
                                    error = MercuryTransformationErrors.CurveAboveZero;
                                    reason = string.Format(Properties.Resources.OffsetCannotBeZero, Properties.Resources.CellConstant);
                                    return false;
                                }
                            }

                            if (!Response.T4valid)
                            {
                                error = MercuryTransformationErrors.InvalidResults;
                                reason = string.Format(Properties.Resources.ValueIsOutOfRange, Properties.Resources.KCell);
                                return false;
                            }
                            break;
                        case MercuryHeatFlowType.T4P:
                        case MercuryHeatFlowType.T4PLong:
                            if (Response != null)
                            {
                                if (Response.KcellEntry.KCellT4P.Equals(1))
                                {
                                    error = MercuryTransformationErrors.CurveAboveZero;
                                    reason = string.Format(Properties.Resources.OffsetCannotBeZero, Properties.Resources.CellConstant);
                                    return false;
                                }
                            }

                            if (!Response.T4Pvalid)
                            {
                                error = MercuryTransformationErrors.InvalidResults;
                                reason = string.Format(Properties.Resources.ValueIsOutOfRange, Properties.Resources.KCell);
                                return false;
                            }
                            break;
                    }

                }
            }

            // The temperature checks run only when some file applies an offset and the cortex is a
            // DSCCortexNode.
            if (HasTempCal)
            {
                DSCCortexNode cortexNode = _instrumentService.Cortex as DSCCortexNode;
                TempCalMeasuredToOffset converter = new TempCalMeasuredToOffset();
                if (cortexNode != null)
                {
                    // The averages are rebuilt for the live heat flow type; they are only used for
                    // the zero-offset test further down.
                    List<TempCalKCellAnalysis> averages =
                        TempCalSummary.FillResponseWithAverageApplied(cortexNode.HeatFlowType);

                    var tempString = Properties.Resources.TemperatureCalibration + " " +
                                    Properties.Resources.OffsetTooLarge + ": ";
                    var rowFlagged = false;
                    // Known temperatures are sorted from highest to lowest so that neighbours can
                    // be compared in one pass.
                    var tempOrder = ((DSCCmdGetTemperatureCalibrationResponse)TempCalSummary.InstrumentResponse)
                        .TemperatureTableList.Select(x => x.Correct).ToList().OrderByDescending(x => x);
                    // NaN marks that no earlier point has been seen; the first value only seeds
                    // last.
                    var last = float.NaN;
                    foreach (var temp in tempOrder)
                    {
                        if (float.IsNaN(last))
                        {
                            last = temp;
                        }
                        else
                        {
                            // Neighbouring points must be more than 10 apart: 160 then 155 gives 5
                            // and fails, and a duplicate gives 0 and fails, while 160 then 140
                            // gives 20 and passes.
                            if (last - temp <= 10)
                            {
                                error = MercuryTransformationErrors.InvalidReferencePoints;
                                reason = string.Format("{0}: {1}", Properties.Resources.InvalidReferencePoints,
                                    Properties.Resources.PointsMustBeGreaterThan);
                                return false;
                            }
                            last = temp;
                        }
                    }
                    foreach (var tempInfo in
                        ((DSCCmdGetTemperatureCalibrationResponse)TempCalSummary.InstrumentResponse)
                            .TemperatureTableList)
                    {
                        // Every row is checked rather than stopping at the first; each difference
                        // above 20 is appended to the message. For example, Correct 150 and
                        // Measured 175 adds "25 ".
                        if (Math.Abs(tempInfo.Correct - tempInfo.Measured) > 20)
                        {
                            error = MercuryTransformationErrors.InvalidResults;
                            tempString += Math.Abs(tempInfo.Correct - tempInfo.Measured) + " ";
                            rowFlagged = true;
                        }
                    }
                    if (rowFlagged)
                    {
                        reason = tempString;
                    }

                    // The error also still holds whatever base.CanApply set, so a base failure
                    // returns false here even when no row was flagged.
                    if (error != MercuryTransformationErrors.NoError)
                    {
                        return false;
                    }

                    //check to see if user entered actual measured value
                    bool isBad = averages.Any(
                        value =>
                            value.TempMeasured[cortexNode.HeatFlowType]
                                .Float.Equals(value.Standard.UserTemperature));
                    // A measured temperature that exactly equals the standard's user temperature
                    // means a zero offset, which is rejected.
                    if (isBad)
                    {
                        error = MercuryTransformationErrors.CurveAboveZero;
                        reason = string.Format(Properties.Resources.OffsetCannotBeZero,
                            Properties.Resources.TempCalibration);
                        return false;
                    }
                }


            }
            DSCCortexNode cortex = _instrumentService.Cortex as DSCCortexNode;
            // The required baseline is DSCT1 when the cortex is on T1 heat flow, and DSCT0 in
            // every other case, including a cortex that is not a DSCCortexNode.
            CalibrationTypes t0 = (cortex != null && cortex.HeatFlowType == MercuryHeatFlowType.T1)
                ? CalibrationTypes.DSCT1
                : CalibrationTypes.DSCT0;
            // The instrument must already hold that baseline calibration. When the base check
            // passed, the message replaces the reason; otherwise it is appended, for example "base
            // reason" plus the missing-T0 text.
            if (!((CalroVex.AppCommonContainer.AppCommonInstrument)TriosMercuryCommonPlugin).TheMercuryInstrument.Cortex.Calibrations.ContainsKey(t0))
            {
                error = MercuryTransformationErrors.TZeroMissing;
                reason = ret ? ((t0 == CalibrationTypes.DSCT0) ? Properties.Resources.NoTZeroCalibration : Properties.Resources.NoT1CalibrationOnInstrument) :
                    string.Format("{0} {1}", reason,
                        t0 == CalibrationTypes.DSCT0
                            ? Properties.Resources.NoTZeroCalibration
                            : Properties.Resources.NoT1CalibrationOnInstrument);
                return false;
            }

            // Nothing to apply: no input file is marked for either calibration.
            if (!HasTempCal && !HasKCell)
            {
                error = MercuryTransformationErrors.NoData;
                reason = ret ? Properties.Resources.CalibrationNoData :
                    string.Format("{0} {1}", reason, Properties.Resources.CalibrationNoData);
                return false;
            }
            // The temperature summary's recorded dependency GUID for the baseline must match the
            // calibration now on the instrument; if no dependency is recorded, this check is
            // skipped.
            if (TempCalSummary.Dependencies.ContainsKey(t0) &&
                TempCalSummary.Dependencies[t0] !=
                ((CalroVex.AppCommonContainer.AppCommonInstrument)TriosMercuryCommonPlugin).TheMercuryInstrument.Cortex.Calibrations[t0].GUID)
            {
                error = MercuryTransformationErrors.TZeroMismatch;
                reason = ret ? ((t0 == CalibrationTypes.DSCT0) ? Properties.Resources.TZeroMismatch : Properties.Resources.T1Mismatch) :
                    string.Format("{0} {1}", reason, (t0 == CalibrationTypes.DSCT0) ? Properties.Resources.TZeroMismatch : Properties.Resources.T1Mismatch);
                return false;
            }
            return ret;
        }

        /// <summary>
        /// Opens the run behind an input file, using the plot variables and limits for the
        /// summary's selected heat flow type.
        /// </summary>
        protected override void OnGoToCommand(object arg)
        {
            // Only input file rows can be opened, and only when the analysis document's instrument
            // wraps a DSCInstrument.
            if (!(arg is TempCalKCellAnalysis))
            {
                return;
            }

            TempCalKCellAnalysis file = arg as TempCalKCellAnalysis;
            TriosMercuryDSCInstrument instr = ((IHasInstrument)AnalysisDocument).Instrument as TriosMercuryDSCInstrument;
            if (instr == null)
            {
                return;
            }

            if (!(((CalroVex.AppCommonContainer.AppCommonInstrument)instr).TheMercuryInstrument is DSCInstrument))
            {
                return;
            }

            Guid seriesGuid;
            Guid xVarGuid;
            // The zone is found by the file's procedure GUID; its comments hold the per-heat-flow
            // limits written by OnCalibrationAnalysisChng.
            ResultsZone zone = ((IResults)AnalysisDocument).Results.GetZoneFromProcedureId(file.ResultFileProcedureGuid);
            string[] data;
            // T4 and T4P use their own filtered heat flow variable, and T4P also uses a different
            // temperature series. T1 and any other type fall to the T1 variable and the T1-tagged
            // comment.
            switch (((ITempCalData)TempCalSummary).SelectedHeatFlowType)
            {
                case MercuryHeatFlowType.T4:
                    xVarGuid = ThermalVariableConstants.NormalizedHeatFlowT4Filt;
                    seriesGuid = ThermalVariableConstants.SampleTCUncalib;
                    data = zone.GetComments().Find(x=>x.Contains("T4")).Split(',');
                    break;
                case MercuryHeatFlowType.T4P:
                    xVarGuid = ThermalVariableConstants.NormalizedHeatFlowT4PFilt;
                    seriesGuid = ThermalVariableConstants.SamplePanTCUncalib;
                    data = zone.GetComments().Find(x => x.Contains("T4P")).Split(',');
                    break;
                default:
                    xVarGuid = ThermalVariableConstants.NormalizedHeatFlowT1Filt;
                    seriesGuid = ThermalVariableConstants.SampleTCUncalib;
                    data = zone.GetComments().Find(x => x.Contains("T1")).Split(',');
                    break;
            }
           
            // The comment is stored as "name,first,second" in invariant culture, so fields 1 and 2
            // give the two limits used to show the run.
            ShowExperiment(seriesGuid, xVarGuid, file.ResultFileProcedureGuid, Double.Parse(data[1], CultureInfo.InvariantCulture),
                Double.Parse(data[2], CultureInfo.InvariantCulture));

        }

        /// <summary>
        /// Detaches every handler the constructor may have attached; removing a handler that was
        /// never added does nothing, so this runs the same for applied calibrations.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (InstrumentService != null && InstrumentService.Cortex != null)
            {
                InstrumentService.Cortex.PropertyChanged -= Cortex_PropertyChanged;
            }
            // Walks the same dictionary that the constructor hooked, so each input file loses its
            // handler.
            foreach (var standard in TempCalSummary.TemperatureKCellInputAnalysis.Keys)
            {
                foreach (var file in TempCalSummary.TemperatureKCellInputAnalysis[standard])
                {

                    file.PropertyChanged -= File_PropertyChanged;
                }
            }
            TempCalSummary.PropertyChanged -= TempCalSummary_PropertyChanged;
            KCellCalSummary.PropertyChanged -= TempCalSummary_PropertyChanged;
        }

        /// <summary>
        /// Acts only on peak integration models that have reached the Specified state, copying
        /// their results into the matching input file.
        /// </summary>
        protected override void OnCalibrationAnalysisChng(object sender, AnalysisModelStateChangedEventArgs e)
        {
            double enthalpy = 0;
            double tempAt = 0;
            double onsetCalSlope = 0;
            PeakIntegrationModel model = e.Model as PeakIntegrationModel;
            if (model != null)
            {
                if (model.State == AnalysisStepState.Specified)
                {
                    // The input file is matched by the zone's procedure step id; a missing match
                    // leaves analysisinput null.
                    var activeInputTrace = ((IResultsDocEx)AnalysisDocument).GetZone(model.InputZoneId);
                    var analysisinput = AllInputFilesList.Find(x => x.ResultFileProcedureGuid == activeInputTrace.ProcedureStepId);
                    // The normalized enthalpy is divided by 1000 and made positive, so -28450
                    // becomes 28.45.
                    enthalpy = Math.Abs((activeInputTrace.ScalarPool[ScalarIds.EnthalpyNormalized]).GetDouble() / 1000);
                    tempAt = activeInputTrace.ScalarPool[AnalysisScalarIds.OnsetX].GetDouble();
                    onsetCalSlope = activeInputTrace.ScalarPool[ScalarIds.OnsetCalSlope].GetDouble();


                    MercuryHeatFlowType heatType;
                    // The heat flow type comes from the analysed variable: filtered T4P or T4 heat
                    // flow, normalized or not, and any other variable counts as T1.
                    if (model.AnalysedYVariable == ThermalVariableConstants.NormalizedHeatFlowT4PFilt || model.AnalysedYVariable == ThermalVariableConstants.HeatFlowT4PFilt)
                    {
                        heatType = MercuryHeatFlowType.T4P;
                    }
                    else if (model.AnalysedYVariable == ThermalVariableConstants.NormalizedHeatFlowT4Filt || model.AnalysedYVariable == ThermalVariableConstants.HeatFlowT4Filt)
                    {
                        heatType = MercuryHeatFlowType.T4;
                    }
                    else
                    {
                        heatType = MercuryHeatFlowType.T1;
                    }

                    // Only the slot for that heat flow type is updated, so results for other types
                    // on the same file are left as they were.
                    analysisinput.TempMeasured[heatType].Float = Convert.ToSingle(tempAt);
                    analysisinput.KCellMeasured[heatType].Float = Convert.ToSingle(enthalpy);

                    analysisinput.OnsetSlope[heatType].Float = Convert.ToSingle(onsetCalSlope);

                    var comments = activeInputTrace.GetComments();
                    // Limit parameters 0 and 5 become the two stored limits, which OnGoToCommand
                    // later parses back as comment fields 1 and 2.
                    switch (heatType)
                    {
                        case MercuryHeatFlowType.T4PLong:
                        case MercuryHeatFlowType.T4P:
                            var index = comments.FindIndex(x => x.Contains("T4P"));
                            // The comment is written back as "name,first,second" with both values
                            // in invariant culture, the same layout that is split when the run is
                            // opened.
                            activeInputTrace.SetComment(index, string.Format("{0},{1},{2}", "T4P",
                                model.LimitParameters[0].Value.ToString(CultureInfo.InvariantCulture),
                                model.LimitParameters[5].Value.ToString(CultureInfo.InvariantCulture)));
                            break;
                        case MercuryHeatFlowType.T4:
                            index = comments.FindIndex(x => x.Contains("T4"));
                            activeInputTrace.SetComment(index, string.Format("{0},{1},{2}", "T4",
                                model.LimitParameters[0].Value.ToString(CultureInfo.InvariantCulture),
                                model.LimitParameters[5].Value.ToString(CultureInfo.InvariantCulture)));
                            break;
                        case MercuryHeatFlowType.T1:
                            index = comments.FindIndex(x => x.Contains("T1"));
                            activeInputTrace.SetComment(index, string.Format("{0},{1},{2}", "T1",
                                model.LimitParameters[0].Value.ToString(CultureInfo.InvariantCulture),
                                model.LimitParameters[5].Value.ToString(CultureInfo.InvariantCulture)));
                            break;
                    }
                    // The averaged tables are rebuilt so the new measured values show at once.
                    UpdateAverage();
                }
            }
        }
    }
}
