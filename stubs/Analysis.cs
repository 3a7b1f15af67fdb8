// Plain stand-in for the host's analysis engine and graph view: a straight-line least-squares
// fit, a curve y-at-x interpolation and a peak integration whose results are the zone's scalars,
// each working on the data columns of the zone it is bound to.
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis
{
	public enum AnalysisAxesType { Input }
	public enum InputAxesTypes : byte { X, Y }
	public enum AnalysisModelThreading { SameThread }
	public enum AnalysisStepState { NotSpecified, Specified, Complete }

	public static class AnalysisScalarIds
	{
		public static readonly Guid OnsetX = Guid.NewGuid();
	}

	public class AnalysisParameter
	{
		public double Value { get; set; }
		public double OutputValue { get; set; }
	}

	public class AnalysisVariables
	{
		private readonly Guid[] _axes = new Guid[2];

		public AnalysisVariables(AnalysisAxesType axesType)
		{
		}

		public Guid this[byte axis]
		{
			get { return _axes[axis]; }
			set { _axes[axis] = value; }
		}
	}

	public class AnalysisModelStateChangedEventArgs : EventArgs
	{
		public AnalysisModelStateChangedEventArgs(AnalysisModel model)
		{
			Model = model;
		}

		public AnalysisModel Model { get; }
	}

	/// <summary>An analysis bound to a zone and its x and y variables.</summary>
	public abstract class AnalysisModel
	{
		protected AnalysisModel(int limitCount, int parameterCount)
		{
			LimitParameters = Enumerable.Range(0, limitCount).Select(i => new AnalysisParameter()).ToList();
			Parameters = Enumerable.Range(0, parameterCount).Select(i => new AnalysisParameter()).ToList();
			OutputParameters = Enumerable.Range(0, parameterCount).Select(i => new AnalysisParameter()).ToList();
		}

		public Guid AnalysedXVariable { get; private set; }
		public Guid AnalysedYVariable { get; private set; }
		public Guid InputZoneId { get { return InputZone.Id; } }
		public ResultsZone InputZone { get; private set; }
		public bool EditingDisabled { get; set; }
		public IList<AnalysisParameter> LimitParameters { get; }
		public IList<AnalysisParameter> Parameters { get; }
		public IList<AnalysisParameter> OutputParameters { get; }
		public AnalysisStepState State { get; protected set; }
		public object Step { get; protected set; }

		public event EventHandler<AnalysisModelStateChangedEventArgs> StateChanged;

		public void Bind(ResultsZone zone, Guid xVariable, Guid yVariable)
		{
			InputZone = zone;
			AnalysedXVariable = xVariable;
			AnalysedYVariable = yVariable;
		}

		public void SetInputData(object source, object results, object selection, object options, AnalysisVariables variables)
		{
			Bind((ResultsZone)results, variables[(byte)InputAxesTypes.X], variables[(byte)InputAxesTypes.Y]);
		}

		public void Start(AnalysisModelThreading threading)
		{
			Run();
			StateChanged?.Invoke(this, new AnalysisModelStateChangedEventArgs(this));
		}

		protected double[] X { get { return InputZone.Data[AnalysedXVariable]; } }
		protected double[] Y { get { return InputZone.Data[AnalysedYVariable]; } }

		protected abstract void Run();
	}

	public interface IAnalyseableView
	{
		bool UseUIThreadForNextAnalysis { set; }
		AnalysisModel CreateAndInitializeAnalysis(AnalysisModel model);
		void AcceptAnalysis();
	}

	/// <summary>A graph of zones; the analysis it holds runs on the first zone.</summary>
	public class GraphView : IAnalyseableView
	{
		private readonly CalibrationDocument _doc;
		private readonly GraphAxisDefaultsCollection _axisDefaults;

		public GraphView(CalibrationDocument doc, List<Guid> zoneIds, GraphAxisDefaultsCollection axisDefaults)
		{
			_doc = doc;
			ZoneIds = zoneIds;
			_axisDefaults = axisDefaults;
		}

		public List<Guid> ZoneIds { get; }
		public AnalysisModel Model { get; private set; }
		public bool UseUIThreadForNextAnalysis { get; set; }

		public AnalysisModel CreateAndInitializeAnalysis(AnalysisModel model)
		{
			model.Bind(_doc.GetZone(ZoneIds[0]), _axisDefaults.Variables[0], _axisDefaults.Variables[2]);
			Model = model;
			return model;
		}

		public void AcceptAnalysis()
		{
			Model.Start(AnalysisModelThreading.SameThread);
		}
	}

	public class AnalysisManager
	{
		public static AnalysisManager Instance { get; } = new AnalysisManager();

		public AnalysisModel Create(AnalysisModels model)
		{
			return model == AnalysisModels.StraightLine ? (AnalysisModel)new StraightLineModel() : new CurveYatXModel();
		}
	}
}

namespace CalroVex.CommonComponents.Analysis.Models
{
	public enum AnalysisModels { StraightLine, CurveYatX }

	public class StraightLineStep
	{
		public StraightLineStep(IList<AnalysisParameter> limits)
		{
			LimitParameters = limits;
		}

		public IList<AnalysisParameter> LimitParameters { get; }
	}

	public class CurveYatXStep
	{
		public CurveYatXStep(IList<AnalysisParameter> limits)
		{
			LimitParameters = limits;
		}

		public IList<AnalysisParameter> LimitParameters { get; }
	}

	/// <summary>Least-squares line through the points between the two x limits: [0] intercept, [1] slope.</summary>
	public class StraightLineModel : AnalysisModel
	{
		public StraightLineModel() : base(2, 2)
		{
			Step = new StraightLineStep(LimitParameters);
		}

		protected override void Run()
		{
			double[] x = X, y = Y;
			double low = Math.Min(LimitParameters[0].Value, LimitParameters[1].Value);
			double high = Math.Max(LimitParameters[0].Value, LimitParameters[1].Value);
			var points = Enumerable.Range(0, x.Length).Where(i => x[i] >= low && x[i] <= high).ToList();
			double n = points.Count, sx = points.Sum(i => x[i]), sy = points.Sum(i => y[i]);
			double sxx = points.Sum(i => x[i] * x[i]), sxy = points.Sum(i => x[i] * y[i]);
			double slope = (n * sxy - sx * sy) / (n * sxx - sx * sx);
			Parameters[0].OutputValue = (sy - slope * sx) / n;
			Parameters[1].OutputValue = slope;
			State = AnalysisStepState.Complete;
		}
	}

	/// <summary>The curve's y at the x of limit [0], by linear interpolation, into output [1].</summary>
	public class CurveYatXModel : AnalysisModel
	{
		public CurveYatXModel() : base(1, 2)
		{
			Step = new CurveYatXStep(LimitParameters);
		}

		protected override void Run()
		{
			double[] x = X, y = Y;
			double at = LimitParameters[0].Value;
			int found = Array.FindIndex(x, v => v >= at);
			int i = found < 0 ? x.Length - 1 : Math.Max(1, found);
			OutputParameters[0].Value = at;
			OutputParameters[1].Value = y[i - 1] + (y[i] - y[i - 1]) * (at - x[i - 1]) / (x[i] - x[i - 1]);
			State = AnalysisStepState.Complete;
		}
	}
}

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
	/// <summary>Peak integration between limits [0] and [5]; its results are the zone's scalars.</summary>
	public class PeakIntegrationModel : AnalysisModel
	{
		public PeakIntegrationModel() : base(6, 0)
		{
		}

		protected override void Run()
		{
			State = AnalysisStepState.Specified;
		}
	}
}

namespace CalroVex.CommonComponents.Analysis.ThermalCommon
{
	public static class ScalarIds
	{
		public static readonly Guid EnthalpyNormalized = Guid.NewGuid();
		public static readonly Guid OnsetCalSlope = Guid.NewGuid();
	}
}
