// Plain stand-in for the DSC instrument (a device) and the host's instrument plug-in: the nodes
// store every value written to them, echo each write to the console as
// "instrument: <Name> = <value>" and raise PropertyChanged; the autosampler lid moves on command.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.InstrumentMercuryTypes.Actions.Commands.AutoSampler;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Utils;

namespace CalroVex.MercuryDeviceSupport
{
	public enum InstrumentCommandResult { CommandResultSuccess, CommandResultFailure }
}

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
	public enum CellTypes { CellTypeStandard, CellTypePressure }
}

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
	public enum DscPressureGasTypesEnum { GasTypeNitrogen, GasTypeHe, GasTypeOxygen, GasTypeAir, GasTypeCombination, GasTypeCO, GasTypeCO2, GasTypeHydrogen }
}

namespace CalroVex.InstrumentMercuryTypes.Actions.Commands.AutoSampler
{
	public class MercuryCmdASMoveLidAction
	{
		public MercuryMoveLidState MoveLid { get; set; }
	}
}

namespace CalroVex.InstrumentSupport
{
	public enum MercuryNodeRole { RoleCortex, RoleFEP, RoleGDM, RolePCA, RoleAutoSampler, RoleLNP }
	public enum MercuryInstrumentModels { ModelDSC, ModelDSCSaturnE, ModelDSCTitaniumE }
	public enum MercuryProcedureRunStatus { None, Running }

	/// <summary>Two names for one type: T1 = Standard = HeatFlowTypeLowRes, and so on.</summary>
	public enum MercuryHeatFlowType
	{
		HeatFlowTypeLowRes = 0, T1 = 0, Standard = 0,
		HeatFlowTypeHighRes = 1, T4 = 1,
		HeatFlowTypeEnhanced = 2, T4P = 2,
		HeatFlowTypeOBD = 3, T4PLong = 3,
	}

	public enum MercuryCoolerTypeEnum { CompressorExtreme, CompressorHighRange, CompressorLowRange, RCS40, RCS90, RCS120 }
	public enum MercuryExothermDirectionEnum { ExothermDirectionUp, ExothermDirectionDown }
	public enum MercuryLidTypeEnum { LidStandard, LidHigh }
	public enum MercuryMoveLidState { MercuryASClose, MercuryASOpen }
	public enum MercuryLeaveCoolerOnBetweenRunsEnum { DoNotActivate, Activate }
	public enum MercurySecondaryPurgeWhenLidOpenEnum { DoNotActivate, Activate }
	public enum MercurySourceTwoGasType { GasTypeNitrogen, GasTypeHe, GasTypeOxygen, GasTypeAir, GasTypeCombination }

	public interface IMercuryNode
	{
		bool IsOnline { get; }
		MercuryNodeRole Role { get; }
	}

	public interface IMercuryCortexNode : IMercuryNode, INotifyPropertyChanged
	{
		Dictionary<CalibrationTypes, IMercuryCalibration> Calibrations { get; }
		bool InstrumentIsBusy { get; }
		MercuryInstrumentModels Model { get; }
		MercuryProcedureRunStatus ProcedureRunStatus { get; }
	}

	public interface IMercuryGDM : IMercuryNode
	{
		MercurySourceTwoGasType Gas2Type { get; set; }
		bool StopOnFlowRateError { get; set; }
	}

	public interface IMercuryInstrument
	{
		IMercuryCortexNode Cortex { get; }
		bool IsConnected { get; }
	}

	/// <summary>A node that stores what is written to it, echoes each write and raises PropertyChanged.</summary>
	public abstract class MercuryNode : IMercuryNode, INotifyPropertyChanged
	{
		private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		protected MercuryNode(MercuryNodeRole role)
		{
			Role = role;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public MercuryNodeRole Role { get; }
		public bool IsOnline { get => Get(true); set => Set(value); }

		protected T Get<T>(T byDefault = default(T), [CallerMemberName] string name = null)
		{
			object value;
			return _values.TryGetValue(name, out value) ? (T)value : byDefault;
		}

		protected void Set<T>(T value, [CallerMemberName] string name = null)
		{
			_values[name] = value;
			Console.WriteLine("instrument: {0} = {1}", name, value);
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
	}
}

namespace CalroVex.InstrumentMercuryDsc.Nodes
{
	public interface IDSCCortexNode : IMercuryCortexNode
	{
		bool CameraEnabled { get; set; }
		MercuryHeatFlowType HeatFlowType { get; set; }
		MercuryHeatFlowType LicensedHeatFlowType { get; }
		DscPressureGasTypesEnum SelectedPressureCellGasType { get; set; }
		bool TurnOffCoolerOnExperimentEndInError { set; }
		bool WaitForCoolerReadiness { get; set; }
	}

	public interface IDSCAutoSampler : IMercuryNode
	{
		bool IsEnabled { get; set; }
		MercuryMoveLidState LidStatus { get; }
	}

	public interface IDscLnpNode : IMercuryNode
	{
		bool AutoFillEnabled { get; }
		float AutoFillTriggerPercent { get; }
		bool PreventRunIfLessThan5Percent { get; set; }
		void SetAutoFill(bool enabled, float triggerPercent);
	}

	public interface IDscPcaNode : IMercuryNode
	{
		bool IsEnabled { get; set; }
		bool UseThirdPartyPCA { get; set; }
		void ManuallyInitialize();
	}

	public class DSCCortexNode : MercuryNode, IDSCCortexNode
	{
		public DSCCortexNode() : base(MercuryNodeRole.RoleCortex)
		{
		}

		public Dictionary<CalibrationTypes, IMercuryCalibration> Calibrations { get; } = new Dictionary<CalibrationTypes, IMercuryCalibration>();
		public bool InstrumentIsBusy { get => Get<bool>(); set => Set(value); }
		public MercuryInstrumentModels Model { get => Get<MercuryInstrumentModels>(); set => Set(value); }
		public MercuryProcedureRunStatus ProcedureRunStatus { get => Get<MercuryProcedureRunStatus>(); set => Set(value); }
		public bool CameraEnabled { get => Get<bool>(); set => Set(value); }
		public MercuryHeatFlowType HeatFlowType { get => Get<MercuryHeatFlowType>(); set => Set(value); }

		/// <summary>A licence: the lowest type unless a test's own call sets another.</summary>
		public MercuryHeatFlowType LicensedHeatFlowType { get => Get(MercuryHeatFlowType.HeatFlowTypeLowRes); set => Set(value); }

		public DscPressureGasTypesEnum SelectedPressureCellGasType { get => Get<DscPressureGasTypesEnum>(); set => Set(value); }
		public bool TurnOffCoolerOnExperimentEndInError { get => Get<bool>(); set => Set(value); }
		public bool WaitForCoolerReadiness { get => Get<bool>(); set => Set(value); }
		public MercuryExothermDirectionEnum ExothermDirection { get => Get(MercuryExothermDirectionEnum.ExothermDirectionDown); set => Set(value); }
		public MercuryLeaveCoolerOnBetweenRunsEnum LeaveCoolerOnBetweenRuns { get => Get<MercuryLeaveCoolerOnBetweenRunsEnum>(); set => Set(value); }
		public MercuryLidTypeEnum LidType { get => Get<MercuryLidTypeEnum>(); set => Set(value); }
		public float SamplingInterval { get => Get(0.1f); set => Set(value); }
		public MercurySecondaryPurgeWhenLidOpenEnum SecondaryPurgeWhenLidOpen { get => Get<MercurySecondaryPurgeWhenLidOpenEnum>(); set => Set(value); }
	}

	public class DSCMultiSampleCortexNode : DSCCortexNode
	{
		public bool UseSampleA { get => Get(true); set => Set(value); }
		public bool UseSampleB { get => Get(true); set => Set(value); }
		public bool UseSampleC { get => Get(true); set => Set(value); }
	}

	public class DSCFEPNode : MercuryNode
	{
		public DSCFEPNode() : base(MercuryNodeRole.RoleFEP)
		{
		}

		public CellTypes CellType { get => Get<CellTypes>(); set => Set(value); }
		public MercuryCoolerTypeEnum CoolerType { get => Get<MercuryCoolerTypeEnum>(); set => Set(value); }
	}

	public class DSCGdmNode : MercuryNode, IMercuryGDM
	{
		public DSCGdmNode() : base(MercuryNodeRole.RoleGDM)
		{
		}

		public MercurySourceTwoGasType Gas2Type { get => Get<MercurySourceTwoGasType>(); set => Set(value); }
		public bool StopOnFlowRateError { get => Get<bool>(); set => Set(value); }
	}

	public class DSCPcaNode : MercuryNode, IDscPcaNode
	{
		public DSCPcaNode() : base(MercuryNodeRole.RolePCA)
		{
		}

		public bool IsEnabled { get => Get<bool>(); set => Set(value); }
		public bool UseThirdPartyPCA { get => Get<bool>(); set => Set(value); }

		/// <summary>The stand-in's flags can always be read, so there is nothing to initialize.</summary>
		public void ManuallyInitialize()
		{
		}
	}

	public class DSCAutoSamplerNode : MercuryNode, IDSCAutoSampler
	{
		public DSCAutoSamplerNode() : base(MercuryNodeRole.RoleAutoSampler)
		{
		}

		public bool IsEnabled { get => Get(true); set => Set(value); }
		public MercuryMoveLidState LidStatus { get => Get<MercuryMoveLidState>(); set => Set(value); }
	}

	public class DSCLnpNode : MercuryNode, IDscLnpNode
	{
		public DSCLnpNode() : base(MercuryNodeRole.RoleLNP)
		{
		}

		public bool AutoFillEnabled { get => Get<bool>(); set => Set(value); }
		public float AutoFillTriggerPercent { get => Get(20f); set => Set(value); }
		public bool PreventRunIfLessThan5Percent { get => Get<bool>(); set => Set(value); }

		public void SetAutoFill(bool enabled, float triggerPercent)
		{
			AutoFillEnabled = enabled;
			AutoFillTriggerPercent = triggerPercent;
		}
	}
}

namespace CalroVex.InstrumentMercuryDSC
{
	public interface IDSCInstrument : IMercuryInstrument
	{
		IDSCCortexNode DscCortex { get; }
		IMercuryNode FEP { get; }
		bool IsMultiSample { get; }
		IDscLnpNode LNP { get; }
	}

	/// <summary>A DSC with its nodes; a multi-sample unit has the multi-sample cortex.</summary>
	public class DSCInstrument : IDSCInstrument
	{
		private readonly DSCCortexNode _cortex;
		private readonly DSCAutoSamplerNode _autoSampler = new DSCAutoSamplerNode();

		public DSCInstrument(bool multiSample)
		{
			IsMultiSample = multiSample;
			_cortex = multiSample ? new DSCMultiSampleCortexNode() : new DSCCortexNode();
			var fep = new DSCFEPNode();
			var gdm = new DSCGdmNode();
			var lnp = new DSCLnpNode();
			FEP = fep;
			GDM = gdm;
			LNP = lnp;
			Nodes = new List<IMercuryNode> { _cortex, fep, gdm, new DSCPcaNode(), _autoSampler, lnp };
		}

		public bool IsMultiSample { get; }
		public bool IsConnected { get; set; } = true;
		public IMercuryCortexNode Cortex { get { return _cortex; } }
		public IDSCCortexNode DscCortex { get { return _cortex; } }
		public IMercuryNode FEP { get; }
		public IMercuryGDM GDM { get; }
		public IDscLnpNode LNP { get; }
		public IEnumerable<IMercuryNode> Nodes { get; }

		/// <summary>Moves the autosampler lid; fails when the instrument or the autosampler is offline.</summary>
		public Task<InstrumentCommandResult> SendCommand(object command, object options)
		{
			var moveLid = command as MercuryCmdASMoveLidAction;
			if (moveLid == null || !IsConnected || !_autoSampler.IsOnline)
			{
				return Task.FromResult(InstrumentCommandResult.CommandResultFailure);
			}
			_autoSampler.LidStatus = moveLid.MoveLid;
			return Task.FromResult(InstrumentCommandResult.CommandResultSuccess);
		}
	}
}

namespace CalroVex.AppCommonContainer
{
	public class AppCommonInstrument : IInstrument
	{
		public AppCommonInstrument(IMercuryInstrument instrument)
		{
			TheMercuryInstrument = instrument;
		}

		public IMercuryInstrument TheMercuryInstrument { get; }
		public bool IsOnline { get; set; } = true;
	}
}

namespace CalroVex.Mercury.General
{
	public class TriosMercuryCommonInstrument : AppCommonContainer.AppCommonInstrument
	{
		public TriosMercuryCommonInstrument(IMercuryInstrument instrument) : base(instrument)
		{
		}

		public IApplicationService TheApplicationService { get { return MainApp.App as IApplicationService; } }
		public IUnitsService TheUnitsService { get; } = new UnitsService();
	}
}

namespace CalroVex.InstrumentTriosMercuryDSC
{
	/// <summary>The host's DSC instrument plug-in.</summary>
	public class TriosMercuryDSCInstrument : Mercury.General.TriosMercuryCommonInstrument
	{
		private static readonly string[] HeatFlowNames = { "Standard (T1)", "High resolution (T4)", "Enhanced (T4P)", "Enhanced long (T4P)" };
		private static readonly string[] GasNames = { "Nitrogen", "Helium", "Oxygen", "Air", "Combination" };
		private static readonly string[] CoolerNames = { "Compressor, extreme range", "Compressor, high range", "Compressor, low range", "RCS40", "RCS90", "RCS120" };

		public TriosMercuryDSCInstrument(InstrumentMercuryDSC.DSCInstrument instrument) : base(instrument)
		{
		}

		public string HeatFlowEnumToUserString(MercuryHeatFlowType heatFlowType)
		{
			return HeatFlowNames[(int)heatFlowType];
		}

		public string GasSourceTypeToUserString(MercurySourceTwoGasType gasType)
		{
			return GasNames[(int)gasType];
		}

		public string CoolerTypeEnumToUserString(MercuryCoolerTypeEnum coolerType)
		{
			return CoolerNames[(int)coolerType];
		}
	}
}
