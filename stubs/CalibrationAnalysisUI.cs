// Plain stand-in for the host's calibration-result base view model: it takes the summaries,
// analysis mode and applied flag from the document and the instrument plug-in from the
// application (or the document), offers the Go To and Apply commands a view binds, pushes the
// calibrations to the instrument and opens a run's graph with a peak integration.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentSupport;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.PublicInterfaces.Utils.Enums;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.Utils;
using Prism.Commands;

namespace CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI
{
	public enum MercuryTransformationErrors
	{
		NoError,
		CalibrationOutsideOfAcceptableRange,
		NotAllPreviousCalibrationsApplied,
		CalibrationNotBasedOnInstrumentsCurrentCalibration,
		InvalidResults,
		InvalidReferencePoints,
		CurveAboveZero,
		TZeroMissing,
		TZeroMismatch,
		NoData,
	}

	public abstract class CalibrationAnalysisBaseViewModel : INotifyPropertyChanged, IDisposable
	{
		private readonly CalibrationDocument _document;

		protected CalibrationAnalysisBaseViewModel(IAppDoc doc)
		{
			_document = (CalibrationDocument)doc;
			CalibrationSummaries = _document.CalibrationSummaries;
			TriosMercuryCommonPlugin = (MainApp.App as IHasInstrument)?.Instrument as TriosMercuryCommonInstrument
				?? _document.Instrument as TriosMercuryCommonInstrument;
			GoToCommand = new DelegateCommand<object>(OnGoToCommand);
			ApplyCommand = new DelegateCommand<object>(OnApplyCommand, EnableDisableApply);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public IResultsDoc AnalysisDocument { get { return _document; } }
		public List<ICalibrationSummaryBase> CalibrationSummaries { get; }
		public TriosMercuryCommonInstrument TriosMercuryCommonPlugin { get; }
		public IApplicationService ApplicationService { get { return TriosMercuryCommonPlugin.TheApplicationService; } }
		public bool CalIsApplied { get { return _document.CalibrationApplied; } }
		public bool AppliedPressed { get; private set; }
		public string Title { get; set; }
		public abstract string PrintString { get; }
		public DelegateCommand<object> GoToCommand { get; }
		public DelegateCommand<object> ApplyCommand { get; }

		public AutoCalAction AnalysisMode
		{
			get { return _document.AnalysisMode; }
			set { _document.AnalysisMode = value; }
		}

		public virtual string CommonPrintStringReplace(string input)
		{
			return input.Replace("<TITLE>", Title);
		}

		public virtual bool CanApply(out MercuryTransformationErrors error, out string reason)
		{
			error = MercuryTransformationErrors.NoError;
			reason = "";
			return true;
		}

		/// <summary>Puts a new calibration under each summary's type into the instrument and marks the document applied.</summary>
		public virtual bool PushCalibration()
		{
			foreach (var summary in CalibrationSummaries)
			{
				TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex.Calibrations[summary.InstrumentResponse.CalibrationType] = new MercuryCalibration(Guid.NewGuid());
			}
			_document.CalibrationApplied = true;
			RaisePropertyChanged("CalIsApplied");
			return true;
		}

		public bool EnableDisableApply(object arg)
		{
			return !CalIsApplied;
		}

		public virtual void Dispose()
		{
		}

		/// <summary>No AutoCalAction of the stand-in asks for an automatic calibration.</summary>
		protected void DoAutoCal(AutoCalAction mode)
		{
		}

		protected virtual void OnGoToCommand(object arg)
		{
		}

		protected virtual void OnCalibrationAnalysisChng(object sender, AnalysisModelStateChangedEventArgs e)
		{
		}

		protected void RaisePropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>Opens a graph of the run's zone with a peak integration between the limits.</summary>
		protected void ShowExperiment(Guid xVariable, Guid yVariable, Guid procedureId, double leftLimit, double rightLimit)
		{
			var zone = AnalysisDocument.Results.GetZoneFromProcedureId(procedureId);
			var axes = new GraphAxisDefaultsCollection();
			axes.AddVariable(0, xVariable);
			axes.AddVariable(2, yVariable);
			((IDocViewApp)MainApp.App).AddGraphView(AnalysisDocument, new List<Guid> { zone.Id }, axes);
			var view = (IAnalyseableView)AnalysisDocument.PhysicalViews.Last();
			var model = new PeakIntegrationModel();
			model.LimitParameters[0].Value = leftLimit;
			model.LimitParameters[5].Value = rightLimit;
			view.CreateAndInitializeAnalysis(model);
			view.AcceptAnalysis();
			model.StateChanged += OnCalibrationAnalysisChng;
		}

		private void OnApplyCommand(object arg)
		{
			AppliedPressed = true;
			MercuryTransformationErrors error;
			string reason;
			if (CanApply(out error, out reason))
			{
				PushCalibration();
			}
			else
			{
				MainAppNotify.NotifyDialog(NotificationLevel.Warning, (int)error, reason, null, false, false, null);
			}
		}
	}
}

namespace TAResourcesXAML
{
	/// <summary>Converts a measured temperature to its offset from the known one for display.</summary>
	public class TempCalMeasuredToOffset
	{
	}
}
