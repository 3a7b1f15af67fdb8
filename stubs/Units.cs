// Plain stand-in for the host's units service and variable ids: display units equal internal
// units, values are formatted and parsed in the current culture.
using System;
using System.Globalization;
using MercuryUnitsUtils;

namespace MercuryUnitsUtils
{
	public enum NumberParseErrorCode { NoError, NotANumber }
}

namespace CalroVex.MercuryCommonUnitsService
{
	public interface IUnitsService
	{
		string ConvertToDisplay(Guid variable, double value);
		double ConvertFromDisplay(Guid variable, string text, ref NumberParseErrorCode error);
	}

	public class UnitsService : IUnitsService
	{
		public string ConvertToDisplay(Guid variable, double value)
		{
			return value.ToString(CultureInfo.CurrentCulture);
		}

		public double ConvertFromDisplay(Guid variable, string text, ref NumberParseErrorCode error)
		{
			double value;
			if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
			{
				return value;
			}
			error = NumberParseErrorCode.NotANumber;
			return double.NaN;
		}
	}
}

namespace CalroVex.ThermalCommon
{
	public static class ThermalVariableConstants
	{
		public static readonly Guid SampleTCUnc = Guid.NewGuid();
		public static readonly Guid DeltaTUncUVFilt = Guid.NewGuid();
		public static readonly Guid SampleTCUncalib = Guid.NewGuid();
		public static readonly Guid SamplePanTCUncalib = Guid.NewGuid();
		public static readonly Guid NormalizedHeatFlowT1Filt = Guid.NewGuid();
		public static readonly Guid NormalizedHeatFlowT4Filt = Guid.NewGuid();
		public static readonly Guid NormalizedHeatFlowT4PFilt = Guid.NewGuid();
		public static readonly Guid HeatFlowT4Filt = Guid.NewGuid();
		public static readonly Guid HeatFlowT4PFilt = Guid.NewGuid();
	}
}
