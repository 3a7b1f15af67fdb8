/*
 * Tests drive the DSC general and cooler options pages inside a real Form, the way a host options
 * dialog would, against a fresh DSCInstrument wrapped in a TriosMercuryDSCInstrument and installed
 * as MainApp.App. Each test builds an instrument with Instrument, shows a page with Show, changes
 * controls found by name through Get, and then calls Save. Save validates and saves while
 * capturing console output, so the settings a page wrote can be compared line by line. Validation
 * messages are read from the page's private errorProvider1 through reflection. Console.SetOut and
 * MainApp.App are process-wide, and the assembly attribute keeps tests from running in parallel
 * over them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.Mercury.DSCUI.Options;
using CalroVex.Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalroVex.Mercury.DSCUI.Tests
{
	/// <summary>The options pages as the host's options dialog drives them.</summary>
	public class OptionsPagesTests : IDisposable
	{
		/// <summary>
		/// Hosts every page a test shows, so pages pile up in it when a test calls Show more than
		/// once; disposing the form also disposes those pages.
		/// </summary>
		private readonly Form _dialog = new Form();
		/// <summary>
		/// Collects everything written to the console during Save; it is cleared after each Save,
		/// so each call returns only its own lines.
		/// </summary>
		private readonly StringWriter _console = new StringWriter();
		/// <summary>
		/// Captured when the test object is built, so Save and Dispose can restore the real
		/// console.
		/// </summary>
		private readonly TextWriter _stdout = Console.Out;
		/// <summary>
		/// Set by Instrument; Cortex and Node read the most recent instrument, not the one behind a
		/// page shown earlier in the same test.
		/// </summary>
		private DSCInstrument _dsc;

		/// <summary>
		/// If Save's validation assertion throws, the console stays redirected, so restoring it
		/// here keeps later output going to the real console.
		/// </summary>
		public void Dispose()
		{
			_dialog.Dispose();
			Console.SetOut(_stdout);
		}

		/// <summary>
		/// Defaults to a single-sample instrument at AdvancedUser level, and replaces MainApp.App
		/// with a host whose instrument and user level the code under test can read.
		/// </summary>
		private TriosMercuryDSCInstrument Instrument(bool multiSample = false, UserLevel level = UserLevel.AdvancedUser)
		{
			_dsc = new DSCInstrument(multiSample);
			var instrument = new TriosMercuryDSCInstrument(_dsc);
			MainApp.App = new HostApplication { Instrument = instrument, UserLevel = level };
			return instrument;
		}

		private DSCCortexNode Cortex { get { return (DSCCortexNode)_dsc.Cortex; } }

		/// <summary>
		/// Single throws if no node, or more than one node, of the type exists.
		/// </summary>
		private T Node<T>() { return _dsc.Nodes.OfType<T>().Single(); }

		/// <summary>
		/// A WinForms control reports Visible as false while its parent is hidden, so the dialog
		/// must be shown before any Visible assertion means anything.
		/// </summary>
		private Control Show(Control page)
		{
			_dialog.Controls.Add(page);
			_dialog.Show();
			return page;
		}

		/// <summary>Validates and saves the page as the dialog's OK does; returns the settings it wrote.</summary>
		private string[] Save(Control page)
		{
			// Redirected before Validate, so anything written during validation is captured along
			// with the save.
			Console.SetOut(_console);
			var panel = (IOptionsPanel)page;
			// The refused-value tests expect Validate to return true here and the save to write
			// nothing.
			Assert.True(panel.Validate());
			panel.SaveDataChanges(true);
			Console.SetOut(_stdout);
			// For example, "a" and "b" each followed by a newline become { "a", "b" }; when
			// nothing was written the result is empty, which Assert.Empty checks.
			var written = _console.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
			_console.GetStringBuilder().Clear();
			return written;
		}

		private static T Get<T>(Control page, string name) where T : Control
		{
			// Searches nested controls too; Single throws if the name is missing or repeated, and
			// the cast throws if the control has another type.
			return (T)page.Controls.Find(name, true).Single();
		}

		private static string Error(Control page, string control)
		{
			// GetError returns an empty string for a control with no error, which is what the
			// accepted-value tests compare against.
			var errors = (ErrorProvider)page.GetType().GetField("errorProvider1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
			return errors.GetError(Get<Control>(page, control));
		}

		private static string[] Items(Control page, string combo)
		{
			// Cast throws if any item is not a string.
			return Get<ComboBox>(page, combo).Items.Cast<string>().ToArray();
		}

		[Fact]
		public void GeneralPageWritesTheChangedSamplingInterval()
		{
			var page = Show(new DSCGeneralOptions(Instrument()));
			// The page shows the sampling interval in txtStandbyTemp, and the default is 0.1;
			// after changing it to 2.5, only that one setting is written.
			Assert.Equal("0.1", Get<TextBox>(page, "txtStandbyTemp").Text);

			Get<TextBox>(page, "txtStandbyTemp").Text = "2.5";

			Assert.Equal(new[] { "instrument: SamplingInterval = 2.5" }, Save(page));
			Assert.Equal(2.5f, Cortex.SamplingInterval);
		}

		[Fact]
		public void CoolerPageWritesTheChangedCoolerSettings()
		{
			var instrument = Instrument();
			var page = Show(new DSCCoolerOptions(instrument));

			// Selects by the instrument's own display string, so the test does not depend on the
			// wording of the list item.
			Get<ComboBox>(page, "cmbCoolers").SelectedItem = instrument.CoolerTypeEnumToUserString(MercuryCoolerTypeEnum.RCS90);
			Get<CheckBox>(page, "chkLeaveCoolerOn").Checked = true;

			// Both changes are written in this order, and the leave-on flag is written as Activate
			// rather than True.
			Assert.Equal(new[] { "instrument: CoolerType = RCS90", "instrument: LeaveCoolerOnBetweenRuns = Activate" }, Save(page));
			Assert.Equal(MercuryCoolerTypeEnum.RCS90, ((DSCFEPNode)_dsc.FEP).CoolerType);
		}

		[Fact]
		public void SamplingIntervalOutsideZeroPointOneToThousandIsRefused()
		{
			var page = Show(new DSCGeneralOptions(Instrument()));
			var text = Get<TextBox>(page, "txtStandbyTemp");
			// "0.05" is below the minimum and "abc" is not a number; both show the same message as
			// soon as the text changes, and saving then writes nothing.
			foreach (var refused in new[] { "0.05", "abc" })
			{
				text.Text = refused;
				Assert.Equal("Enter a value from 0.1 to 1000.", Error(page, "txtStandbyTemp"));
				Assert.Empty(Save(page));
			}
			// Both bounds are accepted, and the written line carries the entered text, such as
			// "1000".
			foreach (var accepted in new[] { "0.1", "1000" })
			{
				text.Text = accepted;
				Assert.Equal("", Error(page, "txtStandbyTemp"));
				Assert.Equal(new[] { "instrument: SamplingInterval = " + accepted }, Save(page));
			}
		}

		[Fact]
		public void AutoFillLevelOutsideZeroToHundredIsRefused()
		{
			var page = Show(new DSCCoolerOptions(Instrument()));
			var lnp = (DSCLnpNode)_dsc.LNP;
			Get<CheckBox>(page, "chkLNCSAutoFill").Checked = true;
			var level = Get<TextBox>(page, "txtAutoFillTemp");
			// Each value lies just outside the inclusive range from 0 to 100.
			foreach (var refused in new[] { "-1", "100.5" })
			{
				level.Text = refused;
				Assert.Equal("Enter a value from 0 to 100.", Error(page, "txtAutoFillTemp"));
				Assert.Empty(Save(page));
			}
			level.Text = "100";
			Assert.Equal("", Error(page, "txtAutoFillTemp"));
			// The written lines are not checked here; the LNP node's state is checked instead.
			Save(page);
			Assert.True(lnp.AutoFillEnabled);
			Assert.Equal(100f, lnp.AutoFillTriggerPercent);
		}
	
		[Fact]
		public void HeatFlowListFollowsTheLicenceAndTheMultiSampleUserLevel()
		{
			var instrument = Instrument();
			var page = Show(new DSCGeneralOptions(instrument));
			// The default licence offers only T1, HighRes adds T4, Enhanced gives three entries,
			// and OBD with an OBD licence narrows the list to T4P alone.
			Assert.Equal(new[] { "Standard (T1)" }, Items(page, "cmbHeatFlows"));
			Cortex.LicensedHeatFlowType = MercuryHeatFlowType.HeatFlowTypeHighRes;
			Assert.Equal(new[] { "Standard (T1)", "High resolution (T4)" }, Items(page, "cmbHeatFlows"));
			Cortex.LicensedHeatFlowType = MercuryHeatFlowType.HeatFlowTypeEnhanced;
			Assert.Equal(3, Items(page, "cmbHeatFlows").Length);
			Cortex.HeatFlowType = MercuryHeatFlowType.HeatFlowTypeOBD;
			Cortex.LicensedHeatFlowType = MercuryHeatFlowType.HeatFlowTypeOBD;
			Assert.Equal(new[] { "Enhanced long (T4P)" }, Items(page, "cmbHeatFlows"));

			// A multi-sample instrument at QC level lists four heat flows in a visible box, while
			// AdvancedUser gets a hidden box with a single entry.
			var qc = Show(new DSCGeneralOptions(Instrument(true, UserLevel.UserLevelQC)));
			Assert.Equal(4, Items(qc, "cmbHeatFlows").Length);
			Assert.True(Get<ComboBox>(qc, "cmbHeatFlows").Visible);
			var advanced = Show(new DSCGeneralOptions(Instrument(true, UserLevel.AdvancedUser)));
			Assert.False(Get<ComboBox>(advanced, "cmbHeatFlows").Visible);
			Assert.Single(Items(advanced, "cmbHeatFlows"));
		}

		[Fact]
		public void LidListHasTwoEntriesPrefixedOnMultiSampleAndIsHiddenOnSaturnE()
		{
			var page = Show(new DSCGeneralOptions(Instrument()));
			Assert.Equal(new[] { "Standard lid", "High temperature lid" }, Items(page, "cmbLidType"));
			// Index 1 is the high temperature lid, which is written as LidHigh.
			Get<ComboBox>(page, "cmbLidType").SelectedIndex = 1;
			Assert.Equal(new[] { "instrument: LidType = LidHigh" }, Save(page));

			var multi = Show(new DSCGeneralOptions(Instrument(true)));
			Assert.Equal(new[] { "X3 Standard lid", "X3 High temperature lid" }, Items(multi, "cmbLidType"));

			var instrument = Instrument();
			// The model is set before the page is built, on the instrument behind this page.
			Cortex.Model = MercuryInstrumentModels.ModelDSCSaturnE;
			var saturn = Show(new DSCGeneralOptions(instrument));
			Assert.False(Get<ComboBox>(saturn, "cmbLidType").Visible);
		}

		[Fact]
		public void TheLastSensorCannotBeCleared()
		{
			var page = Show(new DSCGeneralOptions(Instrument(true)));
			// After A and B are cleared, C is the only sensor left, so the page checks it again
			// and the save keeps C alone.
			Get<CheckBox>(page, "sensorACheckBox").Checked = false;
			Get<CheckBox>(page, "sensorBCheckBox").Checked = false;
			Get<CheckBox>(page, "sensorCCheckBox").Checked = false;

			Assert.True(Get<CheckBox>(page, "sensorCCheckBox").Checked);
			Save(page);
			var cortex = (DSCMultiSampleCortexNode)Cortex;
			Assert.False(cortex.UseSampleA);
			Assert.False(cortex.UseSampleB);
			Assert.True(cortex.UseSampleC);
		}

		[Fact]
		public void CameraAndPhotocalorimeterExcludeEachOtherAndOpenTheAutosamplerLid()
		{
			var page = Show(new DSCGeneralOptions(Instrument()));
			var autosampler = Node<DSCAutoSamplerNode>();
			// Checking the camera disables the photocalorimeter box, and saving turns the camera
			// on, opens the autosampler lid and disables the autosampler.
			Get<CheckBox>(page, "cameraEnabledCheckBox").Checked = true;
			Assert.False(Get<CheckBox>(page, "pcaEnabledCheckBox").Enabled);
			Save(page);
			Assert.True(Cortex.CameraEnabled);
			Assert.Equal(MercuryMoveLidState.MercuryASOpen, autosampler.LidStatus);
			Assert.False(autosampler.IsEnabled);

			page = Show(new DSCGeneralOptions(Instrument()));
			Get<CheckBox>(page, "pcaEnabledCheckBox").Checked = true;
			Assert.False(Get<CheckBox>(page, "cameraEnabledCheckBox").Enabled);
			Assert.True(Get<CheckBox>(page, "thirdPartyPcaChkBx").Visible);
			// A disconnected instrument cannot open the lid, so the photocalorimeter stays off and
			// warning 2531 is written instead.
			_dsc.IsConnected = false;
			var written = Save(page);
			Assert.False(Node<DSCPcaNode>().IsEnabled);
			Assert.Contains("notify Warning 2531: The autosampler lid could not be opened, so the photocalorimeter was not enabled.", written);

			// When the instrument has both on, the page shows the camera checked and the
			// photocalorimeter unchecked.
			var instrument = Instrument();
			Cortex.CameraEnabled = true;
			Node<DSCPcaNode>().IsEnabled = true;
			page = Show(new DSCGeneralOptions(instrument));
			Assert.False(Get<CheckBox>(page, "pcaEnabledCheckBox").Checked);
			Assert.True(Get<CheckBox>(page, "cameraEnabledCheckBox").Checked);
		}

		[Fact]
		public void CameraAndPhotocalorimeterAreHiddenOnAPressureCell()
		{
			// With a pressure cell set before the page is built, the camera is hidden, the
			// pressure gas box is shown and cmbGas2 is hidden.
			var instrument = Instrument();
			((DSCFEPNode)_dsc.FEP).CellType = CellTypes.CellTypePressure;
			var page = Show(new DSCGeneralOptions(instrument));
			Assert.False(Get<CheckBox>(page, "cameraEnabledCheckBox").Visible);
			Assert.True(Get<ComboBox>(page, "pressureGasCombo").Visible);
			Assert.False(Get<ComboBox>(page, "cmbGas2").Visible);
		}

		[Fact]
		public void SmallCoolersAreOfferedOnSingleSampleOrUpToUserLevelTwo()
		{
			// RCS40 is offered on single-sample, RCS90 on multi-sample at QC level, and neither on
			// multi-sample at AdvancedUser, which still offers RCS120.
			Assert.Contains("RCS40", Items(Show(new DSCCoolerOptions(Instrument())), "cmbCoolers"));
			Assert.Contains("RCS90", Items(Show(new DSCCoolerOptions(Instrument(true, UserLevel.UserLevelQC))), "cmbCoolers"));
			var advanced = Items(Show(new DSCCoolerOptions(Instrument(true, UserLevel.AdvancedUser))), "cmbCoolers");
			Assert.DoesNotContain("RCS40", advanced);
			Assert.DoesNotContain("RCS90", advanced);
			Assert.Contains("RCS120", advanced);
		}

		[Fact]
		public void PagesLockWhileTheInstrumentIsBusy()
		{
			var general = Show(new DSCGeneralOptions(Instrument()));
			// The page follows the busy flag both ways after it is shown; a running procedure
			// locks the cooler page too.
			Cortex.InstrumentIsBusy = true;
			Assert.False(general.Enabled);
			Cortex.InstrumentIsBusy = false;
			Assert.True(general.Enabled);

			var cooler = Show(new DSCCoolerOptions(Instrument()));
			Cortex.ProcedureRunStatus = MercuryProcedureRunStatus.Running;
			Assert.False(cooler.Enabled);
		}

		[Fact]
		public void LiquidNitrogenControlsShowOnlyWithThePumpOnline()
		{
			// Taking the pump offline before the page is built hides all three liquid nitrogen
			// controls, while a fresh instrument shows them.
			var instrument = Instrument();
			((DSCLnpNode)_dsc.LNP).IsOnline = false;
			var page = Show(new DSCCoolerOptions(instrument));
			Assert.False(Get<CheckBox>(page, "chkLNCSAutoFill").Visible);
			Assert.False(Get<TextBox>(page, "txtAutoFillTemp").Visible);
			Assert.False(Get<CheckBox>(page, "preventLNP5PercentCheckbox").Visible);

			page = Show(new DSCCoolerOptions(Instrument()));
			Assert.True(Get<CheckBox>(page, "chkLNCSAutoFill").Visible);
			Get<CheckBox>(page, "preventLNP5PercentCheckbox").Checked = true;
			Assert.Equal(new[] { "instrument: PreventRunIfLessThan5Percent = True" }, Save(page));
		}
	}
}
