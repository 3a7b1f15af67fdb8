/*
 * Tests the DSC calibration-result view models (T1, heat capacity, and temperature with cell
 * constant) against one calibration document and one single-sample instrument that the constructor
 * joins to the host application. Each test adds calibration summaries and result zones to the
 * document, builds a view model on it and then checks one of three things: the limits written back
 * into zone comments, the factors pushed into the instrument responses, or the refusal reason from
 * CanApply. Helpers register calibrations on the cortex and return their Guids, so a summary's
 * dependencies can match or deliberately mismatch what the instrument holds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;
using CalroVex.Mercury.DSCUI.CalibrationDocuments.HeatCapacity;
using CalroVex.Mercury.DSCUI.CalibrationDocuments.T1;
using CalroVex.Mercury.DSCUI.CalibrationDocuments.Temperature_KCell;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.ThermalCommon;
using CalroVex.Utils;
using Xunit;

namespace CalroVex.Mercury.DSCUI.Tests
{
	/// <summary>The calibration-result view models as their views create them, on a calibration document.</summary>
	public class CalibrationResultsTests
	{
		/// <summary>
		/// A single-sample instrument, so the cortex is a plain DSCCortexNode and its heat flow
		/// starts at value 0 (T1, Standard).
		/// </summary>
		private readonly DSCInstrument _dsc = new DSCInstrument(false);
		private readonly HostApplication _app;
		private readonly CalibrationDocument _doc = new CalibrationDocument();
		/// <summary>
		/// The arguments are name, known temperature and known enthalpy: the tests expect 156.6 as
		/// the indium table's Correct value and 28.45 as the numerator of its cell constant.
		/// </summary>
		private readonly CalibrationStandard _indium = new CalibrationStandard("Indium", 156.6f, 28.45f);
		private readonly CalibrationStandard _tin = new CalibrationStandard("Tin", 231.9f, 60.2f);

		/// <summary>
		/// xUnit builds a new instance for each test, so this runs before every test and resets the
		/// static MainApp.App to this test's host application.
		/// </summary>
		public CalibrationResultsTests()
		{
			var instrument = new TriosMercuryDSCInstrument(_dsc);
			_app = new HostApplication { Instrument = instrument };
			MainApp.App = _app;
			_doc.Instrument = instrument;
		}

		/// <summary>
		/// Casts to the concrete node so tests can write HeatFlowType and edit the Calibrations
		/// dictionary.
		/// </summary>
		private DSCCortexNode Cortex { get { return (DSCCortexNode)_dsc.Cortex; } }

		/// <summary>
		/// Takes the document's last view; tests read it straight after GoToCommand and expect the
		/// graph that command opened to be last.
		/// </summary>
		private GraphView Graph { get { return (GraphView)_doc.PhysicalViews.Last(); } }

		/// <summary>
		/// Stores a calibration under a new Guid, replacing any already held for that type, and
		/// returns the Guid so a summary dependency can be set to match it.
		/// </summary>
		private Guid OnInstrument(CalibrationTypes type)
		{
			var guid = Guid.NewGuid();
			Cortex.Calibrations[type] = new MercuryCalibration(guid);
			return guid;
		}

		/// <summary>
		/// Comment 0 is a fixed "Operator,A" entry, so tests find the limits comment at index 1.
		/// </summary>
		private ResultsZone Zone(string comment, Guid procedure = default(Guid))
		{
			var zone = new ResultsZone { ProcedureStepId = procedure };
			zone.GetComments().Add("Operator,A");
			zone.GetComments().Add(comment);
			_doc.Results.Add(zone);
			return zone;
		}

		/// <summary>A zone whose delta T rises by 1e-5 a degree from the given value at 0 degrees.</summary>
		private ResultsZone LineZone(string comment, double offset)
		{
			// Gives 21 points with temperatures 0, 10, …, 200. For an offset of 0.002, delta T
			// runs from 0.002 at 0 degrees to 0.004 at 200.
			var zone = Zone(comment);
			zone.Data[ThermalVariableConstants.SampleTCUnc] = Enumerable.Range(0, 21).Select(i => i * 10.0).ToArray();
			zone.Data[ThermalVariableConstants.DeltaTUncUVFilt] = Enumerable.Range(0, 21).Select(i => offset + 0.00001 * i * 10.0).ToArray();
			return zone;
		}

		[Fact]
		public void T1FitSetsSlopeOffsetAndLimitsAndFillsTheReport()
		{
			var response = new DSCCmdGetT1CalibrationResponse();
			var summary = new DscCalData(response) { CoolerType = MercuryCoolerTypeEnum.RCS90, HeatingRate = 20 };
			summary.SourceFiles = new[] { new CalibrationSourceFile("/runs/sapphire.tri", 25.1), new CalibrationSourceFile("/runs/blank.tri", 0) };
			_doc.CalibrationSummaries.Add(summary);
			LineZone("Limits,0,100", 0);
			var zone = LineZone("Limits,50,150", 0.002);
			// Two line zones exist. The test expects only the last one, limited 50 to 150, to be
			// shown and fitted.
			var viewModel = new T1CalViewModel(_doc);

			viewModel.GoToCommand.Execute(null);
			Assert.Equal(new[] { zone.Id }, Graph.ZoneIds);
			Assert.Equal(new[] { 50.0, 150.0 }, Graph.Model.LimitParameters.Select(p => p.Value));
			// Moving the upper limit from 150 to 120 must reach the fit's upper temperature, the
			// description and the zone comment, as the asserts below check.
			Graph.Model.LimitParameters[1].Value = 120;
			Graph.AcceptAnalysis();

			Assert.Equal(10f, response.Slope, 3);
			Assert.Equal(2500f, response.Offset, 1);
			Assert.Equal(50f, response.InitTemp);
			Assert.Equal(50f, summary.LowerTemp);
			Assert.Equal(120f, summary.UpperTemp);
			Assert.Equal("From 50.000 to 120.000 \u00b0C at 20.000 \u00b0C/min", summary.Description);
			Assert.Equal("Limits,50,120", zone.GetComments()[1]);
			// With two source files, the report names the one listed second as the blank run. Once
			// only the sapphire file is left, the blank-run line remains but is empty.
			Assert.Equal("T1 Calibration\nBlank run: /runs/blank.tri\nCooler type: RCS90\n", viewModel.PrintString);
			summary.SourceFiles = new[] { new CalibrationSourceFile("/runs/sapphire.tri", 25.1) };
			Assert.Equal("T1 Calibration\nBlank run: \nCooler type: RCS90\n", viewModel.PrintString);
		}

		[Fact]
		public void LimitCommentsKeepTheirFieldsUnderACommaCulture()
		{
			// de-DE writes decimals with a comma, the same character that separates the comment
			// fields. The test checks that 50.5 and 120.25 still come back as single fields.
			var culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				_doc.CalibrationSummaries.Add(new DscCalData(new DSCCmdGetT1CalibrationResponse()));
				var t1Zone = LineZone("Limits,50.5,150", 0.002);
				new T1CalViewModel(_doc).GoToCommand.Execute(null);
				Assert.Equal(new[] { 50.5, 150.0 }, Graph.Model.LimitParameters.Select(p => p.Value));
				Graph.Model.LimitParameters[1].Value = 120.25;
				Graph.AcceptAnalysis();
				Assert.Equal("Limits,50.5,120.25", t1Zone.GetComments()[1]);

				// Clearing the summaries lets the temperature and cell-constant part build its own
				// summaries on the same document.
				_doc.CalibrationSummaries.Clear();
				var run = Run(_indium, 0f, 0f);
				Temperature(run, Run(_tin, 232f, 60f));
				var zone = PeakZone("T1,150.5,165", run);
				new TempKcellCalViewModel(_doc).GoToCommand.Execute(run);
				Assert.Equal(150.5, Graph.Model.LimitParameters[0].Value);
				Graph.AcceptAnalysis();
				Assert.Equal("T1,150.5,165", zone.GetComments()[1]);
			}
			finally
			{
				// CurrentCulture belongs to the thread, so it is restored even if an assert fails;
				// otherwise later tests on the thread would parse with commas.
				CultureInfo.CurrentCulture = culture;
			}
		}

		/// <summary>
		/// Asserts that CanApply refuses with the expected error code, then returns the reason text
		/// so the caller can check the wording.
		/// </summary>
		private static string Refusal(CalibrationAnalysisBaseViewModel viewModel, MercuryTransformationErrors expected)
		{
			MercuryTransformationErrors error;
			string reason;
			Assert.False(viewModel.CanApply(out error, out reason));
			Assert.Equal(expected, error);
			return reason;
		}

		/// <summary>
		/// Every heat-capacity summary added here has an RCS40 cooler and a standard with zero
		/// known values; only its calibration type and standard name vary.
		/// </summary>
		private CpCalData HeatCapacity(CalibrationTypes type, string standard = "Sapphire")
		{
			var summary = new CpCalData(new MercuryCalibrationResponse(type)) { CoolerType = MercuryCoolerTypeEnum.RCS40, SelectedStandard = new CalibrationStandard(standard, 0, 0) };
			_doc.CalibrationSummaries.Add(summary);
			return summary;
		}

		[Fact]
		public void HeatCapacityPrefersHeatCapacityOverRevCpAndAppliesWhenItsPrerequisitesStand()
		{
			// Both a Heat_Capacity and a RevCp summary are present. The view model is expected to
			// pick the Heat_Capacity one, and applying works because each dependency Guid matches
			// the one held on the cortex.
			var summary = HeatCapacity(CalibrationTypes.Heat_Capacity);
			HeatCapacity(CalibrationTypes.RevCp, "Other");
			foreach (var type in new[] { CalibrationTypes.Tzero, CalibrationTypes.Temperature, CalibrationTypes.KCell })
			{
				summary.Dependencies[type] = OnInstrument(type);
			}
			var viewModel = new HeatCpCalViewModel(_doc);

			Assert.Same(summary, viewModel.HeatCpSummary);
			Assert.Equal("Heat Capacity Calibration\nCooler type: RCS40\nStandard: Sapphire\n", viewModel.PrintString);
			viewModel.ApplyCommand.Execute(null);
			Assert.True(Cortex.Calibrations.ContainsKey(CalibrationTypes.Heat_Capacity));
			Assert.True(_doc.CalibrationApplied);
		}

		[Fact]
		public void RevCpResultIsTitledRevCp()
		{
			HeatCapacity(CalibrationTypes.RevCp);
			Assert.Equal("Reversing Heat Capacity Calibration", new HeatCpCalViewModel(_doc).Title);
		}

		[Fact]
		public void HeatCapacityJoinsTheReasonOfEveryMissingOrMismatchedPrerequisite()
		{
			var summary = HeatCapacity(CalibrationTypes.Heat_Capacity);
			var viewModel = new HeatCpCalViewModel(_doc);

			// With nothing on the instrument, the reasons for Tzero, temperature and cell constant
			// are joined by single spaces in that order.
			Assert.Equal("No Tzero calibration is applied on the instrument. No temperature calibration is applied on the instrument. No cell constant calibration is applied on the instrument.",
				Refusal(viewModel, MercuryTransformationErrors.NotAllPreviousCalibrationsApplied));

			// Each calibration now exists on the instrument, but the summary depends on a
			// different Guid, so the refusal changes to a mismatch.
			foreach (var type in new[] { CalibrationTypes.Tzero, CalibrationTypes.Temperature, CalibrationTypes.KCell })
			{
				OnInstrument(type);
				summary.Dependencies[type] = Guid.NewGuid();
			}
			var reason = Refusal(viewModel, MercuryTransformationErrors.CalibrationNotBasedOnInstrumentsCurrentCalibration);
			Assert.StartsWith("The Tzero calibration", reason);
			Assert.Contains(" The temperature calibration", reason);
			Assert.Contains(" The cell constant calibration", reason);

			((MercuryCalibrationResponse)summary.InstrumentResponse).IsValid = false;
			// The dependencies still mismatch here, yet the range error is the one reported, so
			// the test expects the range check to take precedence.
			Assert.Equal("The calibration factor is outside of the acceptable range.", Refusal(viewModel, MercuryTransformationErrors.CalibrationOutsideOfAcceptableRange));
		}

		[Fact]
		public void RevCpOnAStandardHeatFlowNeedsTheT1Calibration()
		{
			// The cortex heat flow is still T1 (Standard), so a RevCp result first needs a T1
			// (HeatFlow) calibration. A mismatched one keeps the same error code but changes the
			// text.
			var summary = HeatCapacity(CalibrationTypes.RevCp);
			var viewModel = new HeatCpCalViewModel(_doc);

			Assert.StartsWith("No T1 calibration is applied on the instrument.", Refusal(viewModel, MercuryTransformationErrors.NotAllPreviousCalibrationsApplied));
			OnInstrument(CalibrationTypes.HeatFlow);
			summary.Dependencies[CalibrationTypes.HeatFlow] = Guid.NewGuid();
			Assert.StartsWith("The T1 calibration on the instrument is not the one", Refusal(viewModel, MercuryTransformationErrors.NotAllPreviousCalibrationsApplied));
		}

		/// <summary>
		/// Writes the same onset and enthalpy for every heat flow the run has. By default a run
		/// counts for temperature but not for the cell constant.
		/// </summary>
		private TempCalKCellAnalysis Run(CalibrationStandard standard, float onset, float enthalpy, bool tickTemperature = true, bool tickKCell = false)
		{
			var run = new TempCalKCellAnalysis(standard, Guid.NewGuid()) { ApplyTempOffset = tickTemperature, ApplyKCell = tickKCell };
			foreach (var heatFlow in run.TempMeasured.Keys)
			{
				run.TempMeasured[heatFlow].Float = onset;
				run.KCellMeasured[heatFlow].Float = enthalpy;
			}
			return run;
		}

		/// <summary>
		/// Groups the runs by standard. The cell-constant summary shares the same dictionary
		/// object, so ticks made through either summary are seen by both.
		/// </summary>
		private TempCalData Temperature(params TempCalKCellAnalysis[] runs)
		{
			var temperature = new TempCalData { CoolerType = MercuryCoolerTypeEnum.CompressorLowRange };
			foreach (var run in runs)
			{
				if (!temperature.TemperatureKCellInputAnalysis.ContainsKey(run.Standard))
				{
					temperature.TemperatureKCellInputAnalysis[run.Standard] = new List<TempCalKCellAnalysis>();
				}
				temperature.TemperatureKCellInputAnalysis[run.Standard].Add(run);
			}
			var kcell = new KcellCalData { KCellInputAnalysis = temperature.TemperatureKCellInputAnalysis };
			_doc.CalibrationSummaries.Add(temperature);
			_doc.CalibrationSummaries.Add(kcell);
			// Registers a fresh T1 calibration and makes the temperature summary depend on it, so
			// the prerequisite holds unless a test breaks it.
			temperature.Dependencies[CalibrationTypes.DSCT1] = OnInstrument(CalibrationTypes.DSCT1);
			return temperature;
		}

		/// <summary>
		/// The cell-constant response lives on the KcellCalData summary, which the view model
		/// exposes as KCellCalSummary.
		/// </summary>
		private static DSCCmdGetCellConstantCalibrationResponse CellConstant(TempKcellCalViewModel viewModel)
		{
			return (DSCCmdGetCellConstantCalibrationResponse)((KcellCalData)viewModel.KCellCalSummary).InstrumentResponse;
		}

		private static List<DSCTemperatureOffsetTable> Table(TempCalData temperature)
		{
			return ((DSCCmdGetTemperatureCalibrationResponse)temperature.InstrumentResponse).TemperatureTableList;
		}

		[Fact]
		public void TemperatureAndCellConstantAverageTheTickedRunsAndApply()
		{
			// The indium runs at 157.0 and 157.4 average to 157.2. The third indium run, at 170,
			// is left out because its temperature tick is off. The cell constant uses only the two
			// ticked indium enthalpies, 28.0 and 29.0, which average 28.5, so K = 28.45 / 28.5 ≈
			// 0.998.
			var temperature = Temperature(Run(_indium, 157.0f, 28.0f, tickKCell: true), Run(_indium, 157.4f, 29.0f, tickKCell: true), Run(_indium, 170f, 10f, false), Run(_tin, 232.5f, 61f));
			var viewModel = new TempKcellCalViewModel(_doc);

			Assert.True(viewModel.HasTempCal);
			Assert.True(viewModel.HasKCell);
			Assert.Equal(new[] { 156.6f, 231.9f }, Table(temperature).Select(r => r.Correct));
			Assert.Equal(157.2f, Table(temperature)[0].Measured, 3);
			Assert.Equal(28.45f / 28.5f, CellConstant(viewModel).KcellEntry.KCellT1, 4);
			var report = viewModel.PrintString;
			Assert.StartsWith("Cooler type: CompressorLowRange\n", report);
			Assert.Contains("Known: 156.600  Measured: 157.200\n", report);
			Assert.Contains("Known: 231.900  Measured: 232.500\n", report);
			Assert.Contains("Cell constant (K) 0.998\n", report);

			viewModel.ApplyCommand.Execute(null);
			Assert.True(Cortex.Calibrations.ContainsKey(CalibrationTypes.DSCT1KCell));
			Assert.True(Cortex.Calibrations.ContainsKey(CalibrationTypes.DSCKCell));
			Assert.True(viewModel.CalIsApplied);
		}

		[Fact]
		public void TickingRunsUpdatesFlagsAveragesAndTheKCellStandardForAdvancedUsers()
		{
			// Both runs start with neither tick set, so neither temperature nor cell-constant
			// calibration is present.
			var indiumRun = Run(_indium, 157.0f, 28.0f, false);
			var tinRun = Run(_tin, 232.5f, 61f, false);
			Temperature(indiumRun, tinRun);
			var viewModel = new TempKcellCalViewModel(_doc);
			var kcell = (KcellCalData)viewModel.KCellCalSummary;
			Assert.False(viewModel.HasTempCal);
			Assert.False(viewModel.HasKCell);

			// Ticking tin alone selects tin as the cell-constant standard and gives K = 60.2 / 61
			// ≈ 0.987.
			tinRun.ApplyKCell = true;
			Assert.True(viewModel.HasKCell);
			Assert.Same(_tin, kcell.SelectedStandard);
			Assert.True(kcell.KcellAppliedChecked);
			Assert.Equal(60.2f / 61f, CellConstant(viewModel).KcellEntry.KCellT1, 4);

			// At the QC level, ticking indium as well leaves tin selected.
			_app.UserLevel = UserLevel.UserLevelQC;
			indiumRun.ApplyKCell = true;
			Assert.Same(_tin, kcell.SelectedStandard);
		}

		[Fact]
		public void CellConstantOfOneOrOutOfRangeIsRefused()
		{
			// A measured enthalpy equal to the known 28.45 gives K = 1, which is refused as a zero
			// correction. A measured enthalpy of 0 is refused as out of range.
			Temperature(Run(_indium, 157f, 28.45f, false, true));
			Assert.Equal("The Cell constant correction cannot be zero.", Refusal(new TempKcellCalViewModel(_doc), MercuryTransformationErrors.CurveAboveZero));

			_doc.CalibrationSummaries.Clear();
			Temperature(Run(_indium, 157f, 0f, false, true));
			Assert.Equal("The Cell constant (K) is out of range.", Refusal(new TempKcellCalViewModel(_doc), MercuryTransformationErrors.InvalidResults));
		}

		[Fact]
		public void TemperatureReferencesMustBeApartAndTheirOffsetsPlausible()
		{
			// The second standard's known 165 lies only 8.4 above indium's 156.6; the test expects
			// this pair to be rejected as reference points.
			Temperature(Run(_indium, 157f, 28f), Run(new CalibrationStandard("Near", 165f, 1f), 166f, 1f));
			Assert.StartsWith("Invalid reference points: ", Refusal(new TempKcellCalViewModel(_doc), MercuryTransformationErrors.InvalidReferencePoints));

			_doc.CalibrationSummaries.Clear();
			// Zinc's measured onset of 442 against a known 419.5 gives an offset of 22.5, which
			// the reason quotes.
			Temperature(Run(new CalibrationStandard("Zinc", 419.5f, 107.5f), 442f, 107f), Run(_tin, 232f, 60f));
			Assert.Equal("Temperature Calibration offset too large: 22.5 ", Refusal(new TempKcellCalViewModel(_doc), MercuryTransformationErrors.InvalidResults));

			_doc.CalibrationSummaries.Clear();
			// The indium onset equals its known 156.6, and the test expects the whole correction
			// to be refused as zero.
			Temperature(Run(_indium, 156.6f, 28f), Run(_tin, 232f, 60f));
			Assert.Equal("The temperature correction cannot be zero.", Refusal(new TempKcellCalViewModel(_doc), MercuryTransformationErrors.CurveAboveZero));
		}

		[Fact]
		public void TemperatureCalibrationNeedsItsPrerequisiteAndData()
		{
			// The checks run in order, each one after the previous cause is removed: a mismatched
			// T1 dependency, then a missing T1, then a missing Tzero under T4, then no ticked run.
			var temperature = Temperature(Run(_indium, 157f, 28f), Run(_tin, 232f, 60f));
			var viewModel = new TempKcellCalViewModel(_doc);
			MercuryTransformationErrors error;
			string reason;
			Assert.True(viewModel.CanApply(out error, out reason));

			temperature.Dependencies[CalibrationTypes.DSCT1] = Guid.NewGuid();
			Assert.StartsWith("The T1 calibration on the instrument", Refusal(viewModel, MercuryTransformationErrors.TZeroMismatch));
			Cortex.Calibrations.Remove(CalibrationTypes.DSCT1);
			Assert.Equal("No T1 calibration is applied on the instrument.", Refusal(viewModel, MercuryTransformationErrors.TZeroMissing));
			// With T4 heat flow, the missing prerequisite is named as Tzero. The error code stays
			// TZeroMissing.
			Cortex.HeatFlowType = MercuryHeatFlowType.T4;
			Assert.Equal("No Tzero calibration is applied on the instrument.", Refusal(viewModel, MercuryTransformationErrors.TZeroMissing));

			OnInstrument(CalibrationTypes.DSCT0);
			foreach (var run in viewModel.AllInputFilesList)
			{
				run.ApplyTempOffset = false;
			}
			Assert.Equal("No run is selected for this calibration.", Refusal(viewModel, MercuryTransformationErrors.NoData));
		}

		[Fact]
		public void PushDropsTheUntickedCalibrationAndClearsTheOtherHeatFlows()
		{
			// The only run is ticked for the cell constant but not for temperature. Pushing should
			// therefore store DSCKCell without DSCT1KCell, with K = 28.45 / 28 ≈ 1.016 at T1.
			Temperature(Run(_indium, 157f, 28f, false, true));
			var viewModel = new TempKcellCalViewModel(_doc);
			var response = CellConstant(viewModel);
			// An extra entry checks that pushing keeps only the active heat flow's factor there as
			// well, setting T4 and T4P to NaN.
			response.AdditionalEntries.Add(new KCellPoint { KcellT1 = 1.1f, KcellT4 = 1.2f, KcellT4P = 1.3f });

			Assert.True(viewModel.PushCalibration());

			Assert.False(Cortex.Calibrations.ContainsKey(CalibrationTypes.DSCT1KCell));
			Assert.True(Cortex.Calibrations.ContainsKey(CalibrationTypes.DSCKCell));
			Assert.Equal(28.45f / 28f, response.KcellEntry.KCellT1, 4);
			Assert.True(float.IsNaN(response.KcellEntry.KCellT4) && float.IsNaN(response.KcellEntry.KCellT4P));
			Assert.Equal(1.1f, response.AdditionalEntries[0].KcellT1);
			Assert.True(float.IsNaN(response.AdditionalEntries[0].KcellT4) && float.IsNaN(response.AdditionalEntries[0].KcellT4P));

			_doc.CalibrationSummaries.Clear();
			// Resetting CalibrationApplied lets the second summary set be pushed as if fresh.
			_doc.CalibrationApplied = false;
			// T4PLong shares value 3 with T4P, so the factor is expected in KCellT4P.
			Cortex.HeatFlowType = MercuryHeatFlowType.T4PLong;
			Temperature(Run(_indium, 157f, 28f, false, true));
			viewModel = new TempKcellCalViewModel(_doc);
			response = CellConstant(viewModel);
			Assert.True(viewModel.PushCalibration());
			Assert.Equal(28.45f / 28f, response.KcellEntry.KCellT4P, 4);
			Assert.True(float.IsNaN(response.KcellEntry.KCellT1) && float.IsNaN(response.KcellEntry.KCellT4));
		}

		/// <summary>The run's zone with the scalars a peak integration of it gives.</summary>
		private ResultsZone PeakZone(string comment, TempCalKCellAnalysis run)
		{
			// The zone is linked to the run through its procedure Guid. It carries a normalized
			// enthalpy of -28450, an onset of 156.9 and an onset slope of 1.5.
			var zone = Zone(comment, run.ResultFileProcedureGuid);
			zone.ScalarPool[CommonComponents.Analysis.ThermalCommon.ScalarIds.EnthalpyNormalized] = new Scalar(-28450);
			zone.ScalarPool[AnalysisScalarIds.OnsetX] = new Scalar(156.9);
			zone.ScalarPool[CommonComponents.Analysis.ThermalCommon.ScalarIds.OnsetCalSlope] = new Scalar(1.5);
			return zone;
		}

		[Fact]
		public void PeakIntegrationResultFillsTheRunAndRewritesItsLimits()
		{
			// The run starts with onset and enthalpy at 0, so every measured value asserted below
			// comes from the zone's scalars.
			var run = Run(_indium, 0f, 0f);
			Temperature(run, Run(_tin, 232f, 60f));
			var zone = PeakZone("T1,150,165", run);
			var viewModel = new TempKcellCalViewModel(_doc);

			viewModel.GoToCommand.Execute(run);
			// The lower limit is parameter 0 and the upper limit is parameter 5. Changing the
			// upper limit to 166.5 must be written back as "T1,150,166.5".
			Assert.Equal(new[] { 150.0, 165.0 }, new[] { Graph.Model.LimitParameters[0].Value, Graph.Model.LimitParameters[5].Value });
			Graph.Model.LimitParameters[5].Value = 166.5;
			Graph.AcceptAnalysis();

			Assert.Equal(156.9f, run.TempMeasured[MercuryHeatFlowType.T1].Float, 3);
			// The test expects -28450 to arrive as a measured enthalpy of 28.45, and the onset of
			// 156.9 to become the indium table's measured value.
			Assert.Equal(28.45f, run.KCellMeasured[MercuryHeatFlowType.T1].Float, 3);
			Assert.Equal(1.5f, run.OnsetSlope[MercuryHeatFlowType.T1].Float);
			Assert.Equal("T1,150,166.5", zone.GetComments()[1]);
			Assert.Equal(156.9f, Table((TempCalData)viewModel.TempCalSummary)[0].Measured, 3);
		}

		[Fact]
		public void FollowsTheCortexHeatFlowUntilDisposed()
		{
			// The onset is different for each heat flow, so the table shows which flow is
			// selected: switching the cortex to T4 should give 158.
			var indiumRun = Run(_indium, 157f, 28f);
			indiumRun.TempMeasured[MercuryHeatFlowType.T4].Float = 158f;
			indiumRun.TempMeasured[MercuryHeatFlowType.T4P].Float = 159f;
			var temperature = Temperature(indiumRun);
			var viewModel = new TempKcellCalViewModel(_doc);

			Cortex.HeatFlowType = MercuryHeatFlowType.T4;
			Assert.Equal(MercuryHeatFlowType.T4, temperature.SelectedHeatFlowType);
			Assert.Equal(158f, Table(temperature)[0].Measured);

			// After Dispose, a change on the cortex no longer reaches the summary, which stays at
			// T4.
			viewModel.Dispose();
			Cortex.HeatFlowType = MercuryHeatFlowType.T4P;
			Assert.Equal(MercuryHeatFlowType.T4, temperature.SelectedHeatFlowType);
		}
	}
}
