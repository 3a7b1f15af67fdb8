/*
 * View model for the T1 calibration results. It selects the T1 summary, fills the print template,
 * and turns a straight-line analysis on the last results zone into the slope, offset and
 * temperature range stored in that summary. OnGoToCommand takes the limits from the zone's
 * "Limits" comment and calls ShowExperiment, which opens a graph of the zone and starts a
 * straight-line analysis between them. When that analysis completes, OnCalibrationAnalysisChng
 * computes the slope and runs a curve Y-at-X analysis for the offset. It then updates the summary
 * and its description, and writes the limits back to the comment.
 */
using System.IO;
using System.Linq;
using System.Windows;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI;
using CalroVex.Mercury.GeneralUI.TAFileSystemTiller;
using CalroVex.Mercury.GeneralUI;
using MercuryUnitsUtils;
using System;
using System.Collections.Generic;
using System.Globalization;
using CalroVex.ThermalCommon;
using Microsoft.Win32;

using CalroVex.Utils;
using GSO = CalroVex.ThermalResources.Properties.Resources;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.AppCommonContainer;
using System.ComponentModel;
using CalroVex.InstrumentMercuryDSC;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.T1
{
	public class T1CalViewModel : CalibrationAnalysisBaseViewModel, I1CalViewModel
	{
		#region Members
		/// <summary>
		/// Backing field for T1Summary; assign through the property so that the change notification
		/// is raised.
		/// </summary>
		private ICalibrationSummaryBase _t1Summary;
		#endregion

		#region Constructors
		/// <param name="doc"></param>
		public T1CalViewModel(IAppDoc doc) : base(doc)
		{
			Title = GSO.WeightCalibration;
			T1Summary = CalibrationSummaries.Find(x => x.InstrumentResponse.CalibrationType == CalibrationTypes.T1CalibrationDsc);

			// The automatic calibration step runs only when AnalysisMode requests it.
			if (AnalysisMode == CalroVex.ThermalCommon.Calibration.AutoCalAction.AutoCalOff)
				return;

			DoAutoCal(AnalysisMode);
			AnalysisMode = CalroVex.ThermalCommon.Calibration.AutoCalAction.AutoCalOff; // reset for next time
		}
		#endregion

		#region Properties
		public ICalibrationSummaryBase T1Summary
		{
			get
			{
				return _t1Summary;
			}
			set
			{
				_t1Summary = value;
				RaisePropertyChanged("T1Summary");
			}
		}

		public override string PrintString
		{
			get
			{
				// The resource template is filled first by the base replacements and then by the
				// T1 markers below.
				String template = GSO.T1CalibrationTemplate;
				template = CommonPrintStringReplace(template);
				return template;
			}
		}
		#endregion

		public override string CommonPrintStringReplace(string input)
		{
			string result = base.CommonPrintStringReplace(input);

			// The blank-run path comes from the first source file with zero sample mass. If no
			// file has zero mass, the path is left empty in the report.
			var brun = CalibrationSummaries[0].SourceFiles.FirstOrDefault(x => x.SamplePan.SampleMass.DoubleValue == 0)?.AbsoluteFilePath;
			// The first summary must be DSC calibration data, because the cast throws an
			// InvalidCastException for any other type.
			var coolerType = ((InstrumentTriosMercuryDSC.CalibrationSummaryDsc.DscCalData)CalibrationSummaries[0]).CoolerType;

			// Beyond the base replacements, this method handles only the <BRUN> and <CTYPE>
			// markers.
			return result
						.Replace("<BRUN>", brun)
						.Replace("<CTYPE>", coolerType.ToString());

		}

		#region OnExecute methods
		/// <param name="arg"></param>
		protected override void OnGoToCommand(object arg)
		{
			TriosMercuryDSCInstrument inst = ((IHasInstrument)AnalysisDocument).Instrument as TriosMercuryDSCInstrument;
			// The command does nothing unless the document's instrument is a
			// TriosMercuryDSCInstrument wrapping a DSCInstrument.
			if (inst == null) return;
			if (!(inst.TheMercuryInstrument is DSCInstrument)) return;

			ResultsZone theZone = ((IResults)AnalysisDocument).Results.LastZone();
			Guid xvar = ThermalVariableConstants.SampleTCUnc;
			Guid yvar = ThermalVariableConstants.DeltaTUncUVFilt;
			// The zone comment is expected in the form "Limits,<left>,<right>", for example
			// "Limits,50,150" gives limits 50 and 150. It is parsed with the invariant culture.
			string[] limits = theZone.GetComments().Find(x => x.Contains("Limits")).Split(',');
			ShowExperiment(xvar, yvar, Double.Parse(limits[1], CultureInfo.InvariantCulture), Double.Parse(limits[2], CultureInfo.InvariantCulture));
		}
		///
		/// <summary>
		/// Open a new graph view of the last zone and apply a straight line analysis
		/// between the given limits
		/// </summary>
		/// <param name="xVariable">Variable for the x axis</param>
		/// <param name="yVariable">Variable for the y axis</param>
		/// <param name="leftLimit">Left limit for beginning of analysis</param>
		/// <param name="rightLimit">Right limit for end of analysis</param>
		/// 
		protected void ShowExperiment(Guid xVariable, Guid yVariable, double leftLimit, double rightLimit)
		{
			if (AnalysisDocument == null) return;

			var experimentXvar = xVariable;
			var experimentYvar = yVariable;

			if (AnalysisDocument != null)
			{
				var theZone = ((IResults)AnalysisDocument).Results.LastZone();
				var defaultAxisForGraph = new GraphAxisDefaultsCollection();
				// The x variable goes into axis slot 0 and the y variable into slot 2 of the graph
				// defaults.
				defaultAxisForGraph.AddVariable(0, experimentXvar);
				defaultAxisForGraph.AddVariable(2, experimentYvar);

				if (MainApp.App is IDocViewApp)
				{
					((IDocViewApp)MainApp.App).AddGraphView(AnalysisDocument, new List<Guid> { theZone.Id }, defaultAxisForGraph);
				}

				// The analysis goes into the document's last physical view, and only if that view
				// is analyseable.
				IAnalyseableView analyseableView = AnalysisDocument.PhysicalViews.Last() as IAnalyseableView;
				if (analyseableView != null)
				{
					var analysisModel = AnalysisManager.Instance.Create(AnalysisModels.StraightLine);

					if (analysisModel != null)
					{
						var castedModel = analysisModel.Step as StraightLineStep;
						if (castedModel != null)
						{
							IUnitsService uService = base.TriosMercuryCommonPlugin.TheUnitsService;

							// The limits are converted to display units for the x variable and
							// parsed back into numbers before being set as the straight line's
							// left and right limits.
							castedModel.LimitParameters[0].Value = Double.Parse(uService.ConvertToDisplay(xVariable, leftLimit))   ;
							castedModel.LimitParameters[1].Value =  Double.Parse(uService.ConvertToDisplay(xVariable, rightLimit))   ;
						}
					}

					var mdl = analyseableView.CreateAndInitializeAnalysis(analysisModel);
					analyseableView.UseUIThreadForNextAnalysis = true;
					analyseableView.AcceptAnalysis();

					// Editing is locked once Apply has been pressed, or when
					// EnableDisableApply(null) returns false.
					if (mdl != null && (AppliedPressed || !EnableDisableApply(null)))
						mdl.EditingDisabled = true;

					if (mdl == null)
						return;

					// This subscription routes later state changes of the analysis to
					// OnCalibrationAnalysisChng.
					mdl.StateChanged += OnCalibrationAnalysisChng;
				}
			}
		}

		///
		/// <summary>
		/// This handler method is fired when the AnalysisModel.StateChanged event
		/// is raised.  Perform secondary analyses, etc.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void OnCalibrationAnalysisChng(object sender, AnalysisModelStateChangedEventArgs e)
		{
			StraightLineModel m = e.Model as StraightLineModel;
			if (m == null)
				return;

			// Only a completed straight-line model is handled; other models and unfinished states
			// are ignored.
			if (m.State != AnalysisStepState.Complete)
				return;

         var theZone = ((IResultsDocEx)AnalysisDocument).GetZone(m.InputZoneId);
         var unitsService = base.TriosMercuryCommonPlugin.TheUnitsService;
         NumberParseErrorCode np = new NumberParseErrorCode();
  
         // Parameter 1 is converted from display units through the y variable and inverted. The
         // result is then converted through the x variable, inverted again and multiplied by one
         // million. If both conversions returned their input and the parameter were 0.002, temp
         // would be 500 and slope 0.002 * 1,000,000 = 2000.
         double temp = 1/unitsService.ConvertFromDisplay(m.AnalysedYVariable, m.Parameters[1].OutputValue.ToString(), ref np);
			double slope = 1 / unitsService.ConvertFromDisplay(m.AnalysedXVariable, temp.ToString(), ref np);
			slope *= 1000 * 1000;

			double initialTemp = unitsService.ConvertFromDisplay(m.AnalysedXVariable, m.LimitParameters[0].Value.ToString(), ref np);
			// The offset stays 0 if the curve Y-at-X analysis cannot be created.
			double offset = 0;

			AnalysisModel cyx = AnalysisManager.Instance.Create(AnalysisModels.CurveYatX);
			if (cyx != null)
         {
            {
               // The curve Y-at-X analysis reads the same zone with the same x and y variables as
               // the straight line, at the straight line's left limit.
               var axesType = new AnalysisVariables(AnalysisAxesType.Input)
               {
                   [(byte)InputAxesTypes.X] = ThermalVariableConstants.SampleTCUnc,
                   [(byte)InputAxesTypes.Y] = ThermalVariableConstants.DeltaTUncUVFilt,
               };

               cyx.SetInputData(null, theZone, null, null, axesType);
               var step = cyx.Step as CurveYatXStep;
               if (step != null)
               {
                  step.LimitParameters[0].Value = m.LimitParameters[0].Value;
               }
               cyx.Start(AnalysisModelThreading.SameThread);
            }

				// Output parameter 1 of that analysis, read after the SameThread run, is the
				// offset.
				offset = cyx.OutputParameters[1].Value;
			}

			double finalTemp = unitsService.ConvertFromDisplay(m.AnalysedXVariable, m.LimitParameters[1].Value.ToString(), ref np);
         var summ = T1Summary.InstrumentResponse as DSCCmdGetT1CalibrationResponse;
         // Slope, offset and start temperature are stored only when the response is a T1
         // calibration response. The offset gets the same one-million factor as the slope, so 0.5
         // is stored as 500000.
         if (summ != null)
         {
            summ.Slope = (float)slope;
            summ.Offset = (float)(offset * 1000 * 1000);
            summ.InitTemp = (float)initialTemp;
         }

         // The range is set on the summary even when the response is of another type. The
         // description then formats the lower temperature, the upper temperature and the heating
         // rate with three decimals.
         T1Summary.UpperTemp = (float)finalTemp;
         T1Summary.LowerTemp = (float)initialTemp;

         T1Summary.Description = String.Format(GSO.TZeroCal_descTemplate, T1Summary.LowerTemp.ToString("N3"), T1Summary.UpperTemp.ToString("N3"), T1Summary.HeatingRate.ToString("N3"));

         int index = theZone.GetComments().FindIndex(x => x.Contains("Limits"));
	      // The new limits are written back into the same "Limits" comment that OnGoToCommand
	      // parses, in the invariant culture, which keeps the next rerun on these limits.
	      theZone.SetComment(index, string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", "Limits", initialTemp, finalTemp));

			// The summary's fields were changed in place, so the notification is raised again to
			// refresh bindings.
			RaisePropertyChanged("T1Summary");
		}

		#endregion
	}
}
