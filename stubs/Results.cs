// Plain stand-in for the host's results handling: a calibration document with its results
// (zones holding comments, data columns and scalars), calibration summaries, physical views,
// instrument, analysis mode and whether its calibration was applied.
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
	public interface IInstrument
	{
		bool IsOnline { get; }
	}

	public interface IHasInstrument
	{
		IInstrument Instrument { get; }
	}
}

namespace CalroVex.CommonComponents.ResultsHandler
{
	public interface IResults
	{
		ResultsCollection Results { get; }
	}

	public interface IResultsDoc : IAppDoc, IResults
	{
	}

	public interface IResultsDocEx
	{
		ResultsZone GetZone(Guid zoneId);
	}

	public class Scalar
	{
		private readonly double _value;

		public Scalar(double value)
		{
			_value = value;
		}

		public double GetDouble()
		{
			return _value;
		}
	}

	public class ScalarPool : Dictionary<Guid, Scalar>
	{
	}

	/// <summary>One run segment: its comments, a data column per variable and its scalars.</summary>
	public class ResultsZone
	{
		private readonly List<string> _comments = new List<string>();

		public Guid Id { get; } = Guid.NewGuid();
		public Guid ProcedureStepId { get; set; }
		public ScalarPool ScalarPool { get; } = new ScalarPool();
		public Dictionary<Guid, double[]> Data { get; } = new Dictionary<Guid, double[]>();

		public List<string> GetComments()
		{
			return _comments;
		}

		public void SetComment(int index, string comment)
		{
			_comments[index] = comment;
		}
	}

	public class ResultsCollection : List<ResultsZone>
	{
		public ResultsZone LastZone()
		{
			return this.Last();
		}

		public ResultsZone GetZoneFromProcedureId(Guid procedureId)
		{
			return Find(z => z.ProcedureStepId == procedureId);
		}
	}

	/// <summary>A calibration result document.</summary>
	public class CalibrationDocument : IResultsDoc, IResultsDocEx, IHasInstrument
	{
		public ResultsCollection Results { get; } = new ResultsCollection();
		public List<ICalibrationSummaryBase> CalibrationSummaries { get; } = new List<ICalibrationSummaryBase>();
		public List<object> Views { get; } = new List<object>();
		public IEnumerable<object> PhysicalViews { get { return Views; } }
		public IInstrument Instrument { get; set; }
		public AutoCalAction AnalysisMode { get; set; }
		public bool CalibrationApplied { get; set; }

		public ResultsZone GetZone(Guid zoneId)
		{
			return Results.Find(z => z.Id == zoneId);
		}
	}
}
