// Plain stand-in for the host's calibration summaries and the instrument's calibration
// responses: the summaries a calibration document holds, their source files and dependencies,
// and the averages of the ticked runs that the temperature and cell-constant summaries compute.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.MercuryCommonCalibrationService;

namespace CalroVex.ThermalCommon.Calibration
{
	/// <summary>Three names for "no automatic calibration".</summary>
	public enum AutoCalAction { None = 0, Manual = 0, AutoCalOff = 0 }
}

namespace CalroVex.InstrumentSupport
{
	/// <summary>Several names for one calibration: HeatFlow = DSCT1 = T1CalibrationDsc, and so on.</summary>
	public enum CalibrationTypes
	{
		HeatFlow = 0, DSCT1 = 0, T1CalibrationDsc = 0,
		Tzero = 1, DSCT0 = 1,
		Temperature = 2, DSCT1KCell = 2,
		KCell = 3, DSCKCell = 3,
		Heat_Capacity = 4,
		RevCp = 5,
	}

	public interface IMercuryCalibration
	{
		Guid GUID { get; }
	}

	public interface IMercuryCalibrationResponse
	{
		CalibrationTypes CalibrationType { get; }
		bool IsValid { get; }
	}

	/// <summary>A calibration held by the instrument.</summary>
	public class MercuryCalibration : IMercuryCalibration
	{
		public MercuryCalibration(Guid guid)
		{
			GUID = guid;
		}

		public Guid GUID { get; }
	}

	public class MercuryCalibrationResponse : IMercuryCalibrationResponse
	{
		public MercuryCalibrationResponse(CalibrationTypes calibrationType)
		{
			CalibrationType = calibrationType;
		}

		public CalibrationTypes CalibrationType { get; }
		public bool IsValid { get; set; } = true;
	}
}

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
	public class DSCCmdGetT1CalibrationResponse : MercuryCalibrationResponse
	{
		public DSCCmdGetT1CalibrationResponse() : base(CalibrationTypes.T1CalibrationDsc)
		{
		}

		public float InitTemp { get; set; }
		public float Offset { get; set; }
		public float Slope { get; set; }
	}

	public class DSCTemperatureOffsetTable
	{
		public DSCTemperatureOffsetTable(float correct, float measured)
		{
			Correct = correct;
			Measured = measured;
		}

		public float Correct { get; }
		public float Measured { get; }
	}

	public class DSCCmdGetTemperatureCalibrationResponse : MercuryCalibrationResponse
	{
		public DSCCmdGetTemperatureCalibrationResponse() : base(CalibrationTypes.DSCT1KCell)
		{
		}

		public List<DSCTemperatureOffsetTable> TemperatureTableList { get; } = new List<DSCTemperatureOffsetTable>();
	}

	public class DSCKCellEntry
	{
		public float KCellT1 { get; set; }
		public float KCellT4 { get; set; }
		public float KCellT4P { get; set; }
	}

	public class KCellPoint
	{
		public float KcellT1 { get; set; }
		public float KcellT4 { get; set; }
		public float KcellT4P { get; set; }
	}

	public class DSCCmdGetCellConstantCalibrationResponse : MercuryCalibrationResponse
	{
		public DSCCmdGetCellConstantCalibrationResponse() : base(CalibrationTypes.DSCKCell)
		{
		}

		public DSCKCellEntry KcellEntry { get; } = new DSCKCellEntry();
		public List<KCellPoint> AdditionalEntries { get; } = new List<KCellPoint>();
		public bool T1valid { get; set; }
		public bool T4valid { get; set; }
		public bool T4Pvalid { get; set; }
	}
}

namespace CalroVex.MercuryCommonCalibrationService
{
	public interface IQuantity
	{
		double DoubleValue { get; }
	}

	public interface ISamplePan
	{
		IQuantity SampleMass { get; }
	}

	public interface ICalibrationSourceFile
	{
		string AbsoluteFilePath { get; }
		ISamplePan SamplePan { get; }
	}

	public interface ICalibrationSummaryBase
	{
		Dictionary<CalibrationTypes, Guid> Dependencies { get; }
		string Description { get; set; }
		float HeatingRate { get; }
		IMercuryCalibrationResponse InstrumentResponse { get; }
		float LowerTemp { get; set; }
		float UpperTemp { get; set; }
		IEnumerable<ICalibrationSourceFile> SourceFiles { get; }
	}

	public class Quantity : IQuantity
	{
		public Quantity(double value)
		{
			DoubleValue = value;
		}

		public double DoubleValue { get; }
	}

	public class SamplePan : ISamplePan
	{
		public SamplePan(double sampleMass)
		{
			SampleMass = new Quantity(sampleMass);
		}

		public IQuantity SampleMass { get; }
	}

	/// <summary>A run file the calibration was made from; a blank run has a sample mass of zero.</summary>
	public class CalibrationSourceFile : ICalibrationSourceFile
	{
		public CalibrationSourceFile(string absoluteFilePath, double sampleMass)
		{
			AbsoluteFilePath = absoluteFilePath;
			SamplePan = new SamplePan(sampleMass);
		}

		public string AbsoluteFilePath { get; }
		public ISamplePan SamplePan { get; }
	}
}

namespace CalroVex.Mercury.General.CalibrationSummary
{
	/// <summary>A reference material with its known melting onset and enthalpy.</summary>
	public class CalibrationStandard
	{
		public CalibrationStandard(string userName, float userTemperature, float userEnthalpy)
		{
			UserName = userName;
			UserTemperature = userTemperature;
			UserEnthalpy = userEnthalpy;
		}

		public string UserName { get; }
		public float UserTemperature { get; }
		public float UserEnthalpy { get; }
	}

	public class FloatHolder
	{
		public float Float { get; set; }
	}

	public interface ITempCalData : ICalibrationSummaryBase, INotifyPropertyChanged
	{
		MercuryHeatFlowType SelectedHeatFlowType { get; set; }
		Dictionary<CalibrationStandard, List<TempCalKCellAnalysis>> TemperatureKCellInputAnalysis { get; }
		List<TempCalKCellAnalysis> FillResponseWithAverageApplied(MercuryHeatFlowType heatFlowType);
	}

	public interface IKcellCalData : ICalibrationSummaryBase, INotifyPropertyChanged
	{
		bool KcellAppliedChecked { set; }
		Dictionary<CalibrationStandard, List<TempCalKCellAnalysis>> KCellInputAnalysis { set; }
		MercuryHeatFlowType SelectedHeatFlowType { set; }
		CalibrationStandard SelectedStandard { set; }
		List<TempCalKCellAnalysis> FillResponseWithAverageApplied();
	}

	/// <summary>One run of a standard, with what was measured under each heat flow.</summary>
	public class TempCalKCellAnalysis : INotifyPropertyChanged, IDisposable
	{
		private static readonly MercuryHeatFlowType[] HeatFlows = { MercuryHeatFlowType.T1, MercuryHeatFlowType.T4, MercuryHeatFlowType.T4P, MercuryHeatFlowType.T4PLong };
		private bool _applyKCell;
		private bool _applyTempOffset;

		public TempCalKCellAnalysis(CalibrationStandard standard, Guid resultFileProcedureGuid)
		{
			Standard = standard;
			ResultFileProcedureGuid = resultFileProcedureGuid;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public CalibrationStandard Standard { get; }
		public Guid ResultFileProcedureGuid { get; }
		public Dictionary<MercuryHeatFlowType, FloatHolder> TempMeasured { get; } = HeatFlows.ToDictionary(h => h, h => new FloatHolder());
		public Dictionary<MercuryHeatFlowType, FloatHolder> KCellMeasured { get; } = HeatFlows.ToDictionary(h => h, h => new FloatHolder());
		public Dictionary<MercuryHeatFlowType, FloatHolder> OnsetSlope { get; } = HeatFlows.ToDictionary(h => h, h => new FloatHolder());

		public bool ApplyKCell
		{
			get { return _applyKCell; }
			set { _applyKCell = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ApplyKCell")); }
		}

		public bool ApplyTempOffset
		{
			get { return _applyTempOffset; }
			set { _applyTempOffset = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ApplyTempOffset")); }
		}

		public void Dispose()
		{
			PropertyChanged = null;
		}
	}
}

namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc
{
	/// <summary>A DSC calibration summary.</summary>
	public class DscCalData : ICalibrationSummaryBase, INotifyPropertyChanged
	{
		private MercuryHeatFlowType _selectedHeatFlowType;

		public DscCalData(IMercuryCalibrationResponse response)
		{
			InstrumentResponse = response;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public IMercuryCalibrationResponse InstrumentResponse { get; }
		public Dictionary<CalibrationTypes, Guid> Dependencies { get; } = new Dictionary<CalibrationTypes, Guid>();
		public IEnumerable<ICalibrationSourceFile> SourceFiles { get; set; } = new List<ICalibrationSourceFile>();
		public string Description { get; set; }
		public float HeatingRate { get; set; }
		public float LowerTemp { get; set; }
		public float UpperTemp { get; set; }
		public MercuryCoolerTypeEnum CoolerType { get; set; }

		public MercuryHeatFlowType SelectedHeatFlowType
		{
			get { return _selectedHeatFlowType; }
			set { _selectedHeatFlowType = value; RaisePropertyChanged("SelectedHeatFlowType"); }
		}

		protected void RaisePropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}

	public class CpCalData : DscCalData
	{
		public CpCalData(IMercuryCalibrationResponse response) : base(response)
		{
		}

		public CalibrationStandard SelectedStandard { get; set; }
	}

	/// <summary>Temperature calibration: the mean measured onset of each standard's ticked runs.</summary>
	public class TempCalData : DscCalData, ITempCalData
	{
		public TempCalData() : base(new DSCCmdGetTemperatureCalibrationResponse())
		{
		}

		public Dictionary<CalibrationStandard, List<TempCalKCellAnalysis>> TemperatureKCellInputAnalysis { get; } = new Dictionary<CalibrationStandard, List<TempCalKCellAnalysis>>();

		public List<TempCalKCellAnalysis> FillResponseWithAverageApplied(MercuryHeatFlowType heatFlowType)
		{
			var table = ((DSCCmdGetTemperatureCalibrationResponse)InstrumentResponse).TemperatureTableList;
			var averages = new List<TempCalKCellAnalysis>();
			table.Clear();
			foreach (var runs in TemperatureKCellInputAnalysis)
			{
				var ticked = runs.Value.Where(r => r.ApplyTempOffset).ToList();
				if (ticked.Count == 0)
				{
					continue;
				}
				var average = new TempCalKCellAnalysis(runs.Key, Guid.Empty);
				average.TempMeasured[heatFlowType].Float = ticked.Average(r => r.TempMeasured[heatFlowType].Float);
				table.Add(new DSCTemperatureOffsetTable(runs.Key.UserTemperature, average.TempMeasured[heatFlowType].Float));
				averages.Add(average);
			}
			return averages;
		}
	}

	/// <summary>Cell constant: the standard's known enthalpy over the mean measured enthalpy of its ticked runs.</summary>
	public class KcellCalData : DscCalData, IKcellCalData
	{
		public KcellCalData() : base(new DSCCmdGetCellConstantCalibrationResponse())
		{
		}

		private Dictionary<CalibrationStandard, List<TempCalKCellAnalysis>> _kCellInputAnalysis = new Dictionary<CalibrationStandard, List<TempCalKCellAnalysis>>();

		public Dictionary<CalibrationStandard, List<TempCalKCellAnalysis>> KCellInputAnalysis
		{
			get { return _kCellInputAnalysis; }
			set { _kCellInputAnalysis = value; RaisePropertyChanged("KCellInputAnalysis"); }
		}

		public bool KcellAppliedChecked { get; set; }
		public CalibrationStandard SelectedStandard { get; set; }

		public List<TempCalKCellAnalysis> FillResponseWithAverageApplied()
		{
			var response = (DSCCmdGetCellConstantCalibrationResponse)InstrumentResponse;
			var standard = SelectedStandard ?? KCellInputAnalysis.Keys.FirstOrDefault(s => KCellInputAnalysis[s].Any(r => r.ApplyKCell));
			List<TempCalKCellAnalysis> runs;
			var ticked = standard != null && KCellInputAnalysis.TryGetValue(standard, out runs) ? runs.Where(r => r.ApplyKCell).ToList() : new List<TempCalKCellAnalysis>();
			if (ticked.Count == 0)
			{
				response.T1valid = response.T4valid = response.T4Pvalid = false;
				return new List<TempCalKCellAnalysis>();
			}
			var average = new TempCalKCellAnalysis(standard, Guid.Empty);
			Func<MercuryHeatFlowType, float> constant = heatFlow =>
			{
				average.KCellMeasured[heatFlow].Float = ticked.Average(r => r.KCellMeasured[heatFlow].Float);
				return standard.UserEnthalpy / average.KCellMeasured[heatFlow].Float;
			};
			response.KcellEntry.KCellT1 = constant(MercuryHeatFlowType.T1);
			response.KcellEntry.KCellT4 = constant(MercuryHeatFlowType.T4);
			response.KcellEntry.KCellT4P = constant(MercuryHeatFlowType.T4P);
			Func<float, bool> computed = value => !float.IsNaN(value) && !float.IsInfinity(value);
			response.T1valid = computed(response.KcellEntry.KCellT1);
			response.T4valid = computed(response.KcellEntry.KCellT4);
			response.T4Pvalid = computed(response.KcellEntry.KCellT4P);
			return new List<TempCalKCellAnalysis> { average };
		}
	}
}
