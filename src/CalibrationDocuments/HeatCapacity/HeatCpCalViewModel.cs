/*
 * Drives a heat capacity calibration document that covers both Heat_Capacity and RevCp summaries.
 * The constructor picks the summary from CalibrationSummaries and titles the document by its type.
 * Unless the analysis mode is Manual, it runs the automatic calibration once and then switches the
 * mode to Manual. PrintString fills a print template through CommonPrintStringReplace, which adds
 * cooler type and standard name to the base replacements. CanApply starts from the base verdict,
 * then checks that each calibration this one depends on is on the instrument with the GUID
 * recorded in the summary's Dependencies.
 */
using System;
using CalroVex.AppCommonContainer;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;
using CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Mercury.General.CalibrationSummary;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.HeatCapacity
{
    public class HeatCpCalViewModel : CalibrationAnalysisBaseViewModel, IHeatCpCalViewModel
    {
        #region Constructors

        public HeatCpCalViewModel(Utils.IAppDoc doc) : base(doc)
        {
            // A Heat_Capacity summary takes precedence; RevCp is looked up only when none exists.
            // One of the two must be present, because the next lines read the summary's
            // InstrumentResponse without a null check.
            MercuryCommonCalibrationService.ICalibrationSummaryBase dsummary = CalibrationSummaries.Find((x) => x.InstrumentResponse.CalibrationType == InstrumentSupport.CalibrationTypes.Heat_Capacity);
            if (dsummary == null)
            {
                dsummary = CalibrationSummaries.Find((x) => x.InstrumentResponse.CalibrationType == InstrumentSupport.CalibrationTypes.RevCp);  
            }

            MercuryCommonCalibrationService.ICalibrationSummaryBase summary = dsummary;
            // Heat_Capacity gives the HeatCapacity title; any other type, here RevCp, gives
            // RevCpCalibration.
            Title = summary.InstrumentResponse.CalibrationType == InstrumentSupport.CalibrationTypes.Heat_Capacity ? Resources.HeatCapacity : Resources.RevCpCalibration;
            HeatCpSummary = summary;
            HeatCpSummary = summary;

            if (AnalysisMode == AutoCalAction.Manual)
            {
                return; 
            }

            // Auto calibration runs with the incoming mode. Setting the mode to Manual afterwards
            // leaves the document in manual mode once construction ends.
            DoAutoCal(AnalysisMode);
            AnalysisMode = AutoCalAction.Manual;
        }
        #endregion

        #region Properties

        // ReSharper disable once MemberCanBePrivate.Global
        public MercuryCommonCalibrationService.ICalibrationSummaryBase HeatCpSummary
        {
            get { return _heatCpSummary; }

            set
            {
                _heatCpSummary = value;
                // The notification carries the property name so bound views pick up a new summary.
                RaisePropertyChanged("HeatCpSummary");
            }
        }

        public override string PrintString
        {
            get
            {
                var printString = Resources.HeatCapCalibrationTemplate;
                printString = CommonPrintStringReplace(printString);

                return printString;
            }
        }
        #endregion

        #region Methods

        public override string CommonPrintStringReplace(string input)
        {
            // Reads CalibrationSummaries[0], not HeatCpSummary, and casts it to both DscCalData
            // and CpCalData, so the cast throws unless the first summary is both. For example,
            // <CTYPE> becomes the cooler type's ToString text and <STANDARDTYPE> the selected
            // standard's UserName.
            return base.CommonPrintStringReplace(input).Replace("<CTYPE>", ((DscCalData)CalibrationSummaries[0]).CoolerType.ToString())
                .Replace("<STANDARDTYPE>", ((CpCalData)CalibrationSummaries[0]).SelectedStandard.UserName);
        }

        public override bool CanApply(out MercuryTransformationErrors error, out string reason)
        {
            // The base verdict seeds apply and reason. Each later failure overwrites error with
            // its own code, and either replaces reason if nothing has failed yet or appends its
            // text after a space. For example, a base failure with reason A plus a missing
            // Temperature calibration yields A followed by the NoTemperatureApplied text.
            bool apply = base.CanApply(out error, out reason);

            // An invalid instrument response ends the check at once and discards any error and
            // reason from the base call.
            if (!_heatCpSummary.InstrumentResponse.IsValid)
            {
                error = MercuryTransformationErrors.CalibrationOutsideOfAcceptableRange;
                reason = Resources.CalibrationFactorOutsideOfRange;

                return false;
            }

            // A RevCp calibration on a cell with Standard heat flow depends on the HeatFlow
            // calibration; every other case depends on Tzero.
            if (_heatCpSummary.InstrumentResponse.CalibrationType == InstrumentSupport.CalibrationTypes.RevCp
                && (TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex as IDSCCortexNode).HeatFlowType == InstrumentSupport.MercuryHeatFlowType.Standard)
            {
                if (!TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex.Calibrations.ContainsKey(InstrumentSupport.CalibrationTypes.HeatFlow))
                {
                    error = MercuryTransformationErrors.NotAllPreviousCalibrationsApplied;
                    reason = apply ? Resources.NoT1CalibrationOnInstrument : reason + " " + Resources.NoT1CalibrationOnInstrument;
                    apply = false;
                }
                else
                {
                    // A GUID mismatch means this result was computed against a HeatFlow
                    // calibration other than the one now on the instrument.
                    if (HeatCpSummary.Dependencies[InstrumentSupport.CalibrationTypes.HeatFlow] != TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex.Calibrations[InstrumentSupport.CalibrationTypes.HeatFlow].GUID)
                    {
                        error = MercuryTransformationErrors.CalibrationNotBasedOnInstrumentsCurrentCalibration;
                        reason = apply ? Resources.T1Mismatch : reason + " " + Resources.T1Mismatch;
                        apply = false;
                    }
                }
            }
            else
            {
                if (!TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex.Calibrations.ContainsKey(InstrumentSupport.CalibrationTypes.Tzero))
                {
                    error = MercuryTransformationErrors.NotAllPreviousCalibrationsApplied;
                    reason = apply ? Resources.NoTZeroCalibration : reason + " " + Resources.NoTZeroCalibration;
                    apply = false;
                }
                else
                {
                    if (HeatCpSummary.Dependencies[InstrumentSupport.CalibrationTypes.Tzero] != TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex.Calibrations[InstrumentSupport.CalibrationTypes.Tzero].GUID)
                    {
                        error = MercuryTransformationErrors.CalibrationNotBasedOnInstrumentsCurrentCalibration;
                        reason = apply ? Resources.TZeroMismatch : reason + " " + Resources.TZeroMismatch;
                        apply = false;
                    }
                }
            }

            // Temperature and KCell are required for both calibration types, with the same
            // presence-then-GUID check.
            if (!TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex.Calibrations.ContainsKey(InstrumentSupport.CalibrationTypes.Temperature))
            {
                error = MercuryTransformationErrors.NotAllPreviousCalibrationsApplied;
                reason = apply ? Resources.NoTemperatureApplied : reason + " " + Resources.NoTemperatureApplied;
                apply = false;
            }
            else
            {
                if (HeatCpSummary.Dependencies[InstrumentSupport.CalibrationTypes.Temperature] != TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex.Calibrations[InstrumentSupport.CalibrationTypes.Temperature].GUID)
                {
                    error = MercuryTransformationErrors.CalibrationNotBasedOnInstrumentsCurrentCalibration;
                    reason = apply ? Resources.TempMismatch : reason + " " + Resources.TempMismatch;
                    apply = false;
                }
            }

            if (!TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex.Calibrations.ContainsKey(InstrumentSupport.CalibrationTypes.KCell))
            {
                error = MercuryTransformationErrors.NotAllPreviousCalibrationsApplied;
                reason = apply ? Resources.NoKCellApplied : reason + " " + Resources.NoKCellApplied;
                apply = false;
            }
            else
            {
                if (HeatCpSummary.Dependencies[InstrumentSupport.CalibrationTypes.KCell] != TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex.Calibrations[InstrumentSupport.CalibrationTypes.KCell].GUID)
                {
                    error = MercuryTransformationErrors.CalibrationNotBasedOnInstrumentsCurrentCalibration;
                    reason = apply ? Resources.KCellMismatch : reason + " " + Resources.KCellMismatch;
                    apply = false;
                }
            }

            // False if any check failed; error then holds the code of the last failing check.
            return apply; 
        }
        #endregion

        #region Fields

        private MercuryCommonCalibrationService.ICalibrationSummaryBase _heatCpSummary;
        #endregion
    }
}
