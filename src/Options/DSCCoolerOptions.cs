/*
 * Shows the cooler settings of a DSC instrument in a WinForms options panel and writes the edited
 * ones back. The constructor reads current values from the instrument's LNP, FEP and Cortex nodes
 * into the controls, then sets _initialized so that later control events raise per-setting
 * modified flags. SaveDataChanges writes back only the settings whose flag is set. While the
 * Cortex reports a procedure status other than None, the whole panel is disabled, and this is
 * re-checked on each ProcedureRunStatus change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;


namespace CalroVex.Mercury.DSCUI.Options
{
	/// <summary>
	/// Form for DSC Options
	/// </summary>
	public sealed class DSCCoolerOptions : System.Windows.Forms.Panel
		, CalroVex.Utils.IOptionsPanel
	{
		#region Private Data Members
		/// <summary>
		/// Returned by PanelName as this panel's identifier.
		/// </summary>
		[Localizable(false)]
		public static string panelName = "MercuryDSCOptionsCooler";

		private readonly IDSCInstrument _dscInstrument;
		private readonly TriosMercuryDSCInstrument _triosMercuryInstrument;

		private bool _activateSecondaryModified;
		private bool _leaveCoolerOnModified;
		private bool _autofillLn2pModified;
		private bool _coolerReadinessModified;
		/// <summary>
		/// Stays false while the constructor loads values, so ControlValueChanged ignores the
		/// CheckedChanged events that loading raises.
		/// </summary>
		private bool _initialized;
		private bool _coolerTypeModified;
		private bool _turnCoolerOffOnErrorModified;
		private bool _preventRunLNP5PercentModified;

		private DSCCortexNode _cortex;
		private DSCFEPNode _fep;
		private IDscLnpNode _lnp;
		/// <summary>
		/// Maps each offered cooler type to its display string; SaveDataChanges searches it in
		/// reverse to turn the combo text back into a type.
		/// </summary>
		private readonly Dictionary<MercuryCoolerTypeEnum, string> coolerDictionary = new Dictionary<MercuryCoolerTypeEnum, string>();
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox txtAutoFillTemp;
		private System.Windows.Forms.CheckBox chkLNCSAutoFill;
		private System.Windows.Forms.CheckBox chkLeaveCoolerOn;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.CheckBox chkActivateSecondaryPurge;
		private System.Windows.Forms.ComboBox cmbCoolers;
		private System.Windows.Forms.Button btnApply;
		private CalroVex.Utils.OptionsBorderBox optionsBorderBox1;
		private CalroVex.Utils.OptionsBorderBox optionsBorderBox2;
		private System.Windows.Forms.Label lbltxtAutoFillTemp;
		private System.Windows.Forms.CheckBox turnOffCoolerIfErrorChkBox;
		private ErrorProvider errorProvider1;
		private CheckBox coolerReadinessCheckBox;
		/// <summary>
		/// Starts true and is updated on each text edit; SaveDataChanges skips the whole autofill
		/// write while it is false.
		/// </summary>
		private bool _ln2pAutoFillValid = true;
		private CheckBox preventLNP5PercentCheckbox;
		#endregion

		#region Constructor, Display Shutdown
		/// <summary>
		/// Class Constructor
		/// </summary>
		public DSCCoolerOptions(IInstrument instrument)
		{
			InitializeComponent();

			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Visible = true;

			// The instrument must be a TriosMercuryDSCInstrument; otherwise the `as` gives null
			// and the next line throws.
			_triosMercuryInstrument = instrument as TriosMercuryDSCInstrument;
			_dscInstrument = (IDSCInstrument)_triosMercuryInstrument.TheMercuryInstrument;
			_lnp = _dscInstrument.LNP;

			// With the LNP offline, the autofill and 5 percent controls are hidden and the 5
			// percent handler is never attached, so that setting cannot be marked modified.
			if (_lnp.IsOnline == false)
			{
				this.txtAutoFillTemp.Enabled = false;
				this.chkLNCSAutoFill.Enabled = false;
				this.txtAutoFillTemp.Visible = false;
				this.chkLNCSAutoFill.Visible = false;
				this.preventLNP5PercentCheckbox.Visible = false;
			}
			else
			{
				this.txtAutoFillTemp.Enabled = true;
				this.chkLNCSAutoFill.Enabled = true;
				this.txtAutoFillTemp.Visible = true;
				this.chkLNCSAutoFill.Visible = true;
				this.preventLNP5PercentCheckbox.Visible = true;
				chkLNCSAutoFill.Checked = _dscInstrument.LNP.AutoFillEnabled ;
				txtAutoFillTemp.Enabled = chkLNCSAutoFill.Checked;
				// Formatted with the current culture, which matches the culture float.TryParse
				// uses by default when the text is read back.
				txtAutoFillTemp.Text = _dscInstrument.LNP.AutoFillTriggerPercent.ToString(System.Globalization.CultureInfo.CurrentCulture);
				preventLNP5PercentCheckbox.Checked = _dscInstrument.LNP.PreventRunIfLessThan5Percent;

				// Attached after the initial Checked value is set, so loading does not count as a
				// change.
				preventLNP5PercentCheckbox.CheckedChanged += PreventLnp5PercentCheckboxOnCheckedChanged;
			}

			turnOffCoolerIfErrorChkBox.Enabled = true;
			turnOffCoolerIfErrorChkBox.Visible = true;

			chkActivateSecondaryPurge.Enabled = true;
			chkLeaveCoolerOn.Enabled = true;


			// Must run before InitializeRestItems, which selects the combo entry by display string
			// and needs the items already present.
			InitializeCoolerCombo();
			InitializeRestItems();

			SetEnabled();

			// Removed again in Dispose.
			_dscInstrument.Cortex.PropertyChanged += CortexOnPropertyChanged;
			coolerReadinessCheckBox.Checked = _dscInstrument.DscCortex.WaitForCoolerReadiness;
			// From here on, ControlValueChanged records user changes.
			_initialized = true;
			chkLeaveCoolerOn.Visible = true;
			lbltxtAutoFillTemp.Visible = _lnp.IsOnline;
			chkLNCSAutoFill.Visible = _lnp.IsOnline;
			txtAutoFillTemp.Visible = _lnp.IsOnline;
			optionsBorderBox1.Visible = true;
			coolerReadinessCheckBox.Visible = true;
			coolerReadinessCheckBox.Enabled = true;
		}

		private void PreventLnp5PercentCheckboxOnCheckedChanged(object sender, EventArgs e)
		{
			_preventRunLNP5PercentModified = true;
		}
		private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			// Only the run status affects whether the panel is enabled.
			if (propertyChangedEventArgs.PropertyName != "ProcedureRunStatus")
			{
				return;
			}

			SetEnabled();
		}

		private void InitializeRestItems()
		{
			_fep = _dscInstrument.FEP as DSCFEPNode;
			// If called off the UI thread, the selection is posted with BeginInvoke and happens
			// later rather than before this method returns.
			if (cmbCoolers.InvokeRequired)
			{
				cmbCoolers.BeginInvoke(new MethodInvoker(() => cmbCoolers.SelectedItem = _triosMercuryInstrument.CoolerTypeEnumToUserString(_fep.CoolerType)));
			}
			else
			{
				cmbCoolers.SelectedItem = _triosMercuryInstrument.CoolerTypeEnumToUserString(_fep.CoolerType);
			}

			// On the direct path, the initial selection above happens before this subscription, so
			// it does not mark the cooler type modified.
			cmbCoolers.SelectedValueChanged += CmbCoolersOnSelectedValueChanged;
			txtAutoFillTemp.TextChanged += TxtAutoFillTempOnTextChanged;

			this.turnOffCoolerIfErrorChkBox.Checked = ((DSCCortexNode)((AppCommonContainer.AppCommonInstrument)_triosMercuryInstrument).TheMercuryInstrument.Cortex).TurnOffCoolerOnExperimentEndInError;
			this.turnOffCoolerIfErrorChkBox.CheckedChanged += TurnOffCoolerIfErrorChkBoxOnCheckedChanged;




			// Each checkbox is checked only when the Cortex enum value equals Activate.
			_cortex = _dscInstrument.Cortex as DSCCortexNode;
			if(this.chkActivateSecondaryPurge.InvokeRequired)
            {
				this.chkActivateSecondaryPurge.BeginInvoke(new MethodInvoker(() => { this.chkActivateSecondaryPurge.Checked = MercurySecondaryPurgeWhenLidOpenEnum.Activate == _cortex.SecondaryPurgeWhenLidOpen;
					this.chkLeaveCoolerOn.Checked = MercuryLeaveCoolerOnBetweenRunsEnum.Activate == _cortex.LeaveCoolerOnBetweenRuns;
				}));
            }else
            {
				this.chkActivateSecondaryPurge.Checked = MercurySecondaryPurgeWhenLidOpenEnum.Activate == _cortex.SecondaryPurgeWhenLidOpen;
				this.chkLeaveCoolerOn.Checked = MercuryLeaveCoolerOnBetweenRunsEnum.Activate == _cortex.LeaveCoolerOnBetweenRuns;
			}
			

		}

		private void TurnOffCoolerIfErrorChkBoxOnCheckedChanged(object sender, EventArgs eventArgs)
		{
			_turnCoolerOffOnErrorModified = true;
		}

		private void TxtAutoFillTempOnTextChanged(object sender, EventArgs eventArgs)
		{
			_autofillLn2pModified = true;
			// Accepts 0 to 100 inclusive: "50" clears the error, while "120" or "abc" shows the
			// range error and marks the value invalid. The modified flag is set either way.
			if (float.TryParse(((TextBox)sender).Text, out float result) && result >= .0f && result <= 100f)
			{
				errorProvider1.Clear();
				_ln2pAutoFillValid = true;
				return;
			}
			errorProvider1.SetError((TextBox)(sender), string.Format(Resources.RangeError, 0, 100));
			_ln2pAutoFillValid = false;
		}

		private void CmbCoolersOnSelectedValueChanged(object sender, EventArgs eventArgs)
		{
			_coolerTypeModified = true;
		}

		/// <summary>
		/// Create Dictionary with cooler types
		/// </summary>
		private void InitializeCoolerCombo()
		{
			// Both collections are cleared first, so calling this again rebuilds the list without
			// Add throwing on a duplicate key.
			cmbCoolers.Items.Clear();

			coolerDictionary.Clear();
			coolerDictionary.Add(MercuryCoolerTypeEnum.CompressorExtreme, _triosMercuryInstrument.CoolerTypeEnumToUserString(MercuryCoolerTypeEnum.CompressorExtreme));
			coolerDictionary.Add(MercuryCoolerTypeEnum.CompressorHighRange, _triosMercuryInstrument.CoolerTypeEnumToUserString(MercuryCoolerTypeEnum.CompressorHighRange));
			coolerDictionary.Add(MercuryCoolerTypeEnum.CompressorLowRange, _triosMercuryInstrument.CoolerTypeEnumToUserString(MercuryCoolerTypeEnum.CompressorLowRange));
			// RCS40 and RCS90 are offered only for a non-multi-sample instrument or when the user
			// level is at most 2.
			if (_dscInstrument.IsMultiSample == false || (int)MainApp.App.UserLevel <= 2)
			{
				coolerDictionary.Add(MercuryCoolerTypeEnum.RCS40, _triosMercuryInstrument.CoolerTypeEnumToUserString(MercuryCoolerTypeEnum.RCS40));
				coolerDictionary.Add(MercuryCoolerTypeEnum.RCS90, _triosMercuryInstrument.CoolerTypeEnumToUserString(MercuryCoolerTypeEnum.RCS90));
			}

			coolerDictionary.Add(MercuryCoolerTypeEnum.RCS120, _triosMercuryInstrument.CoolerTypeEnumToUserString(MercuryCoolerTypeEnum.RCS120));
			// Combo entries are the dictionary values, added in the dictionary's enumeration
			// order.
			foreach (KeyValuePair<MercuryCoolerTypeEnum, string> coolerTypeEnum in coolerDictionary)
			{
				cmbCoolers.Items.Add(coolerTypeEnum.Value);
			}
		}

		/// <summary>
		/// Control Value Changed
		/// </summary>
		private void ControlValueChanged(object sender, System.EventArgs e)
		{
			// Dispatch is by the control's Name as set in InitializeComponent, so renaming a
			// control silently stops its flag from being set. The cooler combo, the text box and
			// the error checkbox also reach here but match no case; their own handlers set their
			// flags.
			var buttonName = ((Control) sender).Name;


			if (_initialized)
			{
				switch (buttonName)
				{
					case "chkActivateSecondaryPurge":
						_activateSecondaryModified = true;
						break;
					case "chkLeaveCoolerOn":
						_leaveCoolerOnModified = true;
						break;
					case "coolerReadinessCheckBox":
						_coolerReadinessModified = true;
						break;
					case "chkLNCSAutoFill":
						_autofillLn2pModified = true;
						var checkbox = sender as CheckBox;
						if (checkbox != null)
						{
							// The trigger text box is editable only while autofill is checked.
							txtAutoFillTemp.Enabled = checkbox.Checked;
						}
						break;
				}
			}
		}
		#endregion

		private void SetEnabled()
		{
			if (this.InvokeRequired)
			{
				// Disabling the panel also disables every child control.
				this.BeginInvoke(new MethodInvoker(() => this.Enabled = _dscInstrument.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.None)); ;
			}
			else
			{
				this.Enabled = _dscInstrument.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.None;
			}
		}

		#region IOptionsPanel Implementation
		public System.Windows.Forms.Control ParentControl
		{
			get;
			set;
		}

		public string PanelName
		{
			get { return panelName; }
		}

		/// <summary>
		/// Validate Data
		/// </summary>
		public bool Validate()
		{
			// The autofill range is not checked here; it is enforced at save time through
			// _ln2pAutoFillValid.
			return true;
		}

		/// <summary>
		/// Save Data Changes
		/// </summary>
		public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
		{
			if (_coolerTypeModified)
			{
				// Reverse lookup by display text. If nothing matches, FirstOrDefault returns a
				// default pair, and its Key is the enum's default value.
				_fep.CoolerType = coolerDictionary.FirstOrDefault(x => x.Value == cmbCoolers.Text).Key;
			}

			if (_activateSecondaryModified)
				_cortex.SecondaryPurgeWhenLidOpen = (chkActivateSecondaryPurge.Checked) ? MercurySecondaryPurgeWhenLidOpenEnum.Activate : MercurySecondaryPurgeWhenLidOpenEnum.DoNotActivate ;

			if (_leaveCoolerOnModified)
				_cortex.LeaveCoolerOnBetweenRuns = (chkLeaveCoolerOn.Checked) ? MercuryLeaveCoolerOnBetweenRunsEnum.Activate : MercuryLeaveCoolerOnBetweenRunsEnum.DoNotActivate ;

			// Both the autofill checkbox and the text box set this flag. Invalid text skips the
			// write completely, including the checkbox state.
			if (_autofillLn2pModified && _ln2pAutoFillValid)
			{
				if (float.TryParse(this.txtAutoFillTemp.Text, out var newAutoFillVal))
				{
					_dscInstrument.LNP.SetAutoFill(this.chkLNCSAutoFill.Checked, newAutoFillVal);
				}
				else
				{
					// If the text cannot be parsed, the current trigger percent is kept and only
					// the enabled state is sent.
					_dscInstrument.LNP.SetAutoFill(this.chkLNCSAutoFill.Checked, _dscInstrument.LNP.AutoFillTriggerPercent);
				}
			}

			// Also requires the LNP to be online at save time, not just when the panel was built.
			if (_preventRunLNP5PercentModified && _dscInstrument.LNP.IsOnline)
			{
				_dscInstrument.LNP.PreventRunIfLessThan5Percent = preventLNP5PercentCheckbox.Checked;
			}

			if (_turnCoolerOffOnErrorModified)
			{
				_dscInstrument.DscCortex.TurnOffCoolerOnExperimentEndInError = this.turnOffCoolerIfErrorChkBox.Checked;
			}

			if (_coolerReadinessModified)
			{
				_dscInstrument.DscCortex.WaitForCoolerReadiness = coolerReadinessCheckBox.Checked;
			}

			// After a save, further toggles of this checkbox no longer set its flag, but a flag
			// that is already set stays set.
			preventLNP5PercentCheckbox.CheckedChanged -= PreventLnp5PercentCheckboxOnCheckedChanged;
			return true;
		}
		#endregion
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				components?.Dispose();
				// Unhooking the Cortex handler stops the instrument node from holding a reference
				// to the panel and calling SetEnabled on it after disposal.
				_dscInstrument.Cortex.PropertyChanged -= CortexOnPropertyChanged;
				cmbCoolers.SelectedValueChanged -= CmbCoolersOnSelectedValueChanged;
				this.txtAutoFillTemp.TextChanged -= TxtAutoFillTempOnTextChanged;
				this.chkLNCSAutoFill.CheckedChanged -= ControlValueChanged;
				this.txtAutoFillTemp.TextChanged -= ControlValueChanged;
				chkLeaveCoolerOn.CheckedChanged -= ControlValueChanged;
				chkActivateSecondaryPurge.CheckedChanged -= ControlValueChanged;
				cmbCoolers.SelectedIndexChanged -= ControlValueChanged;
				this.turnOffCoolerIfErrorChkBox.CheckedChanged -= ControlValueChanged;
				this.coolerReadinessCheckBox.CheckStateChanged -= ControlValueChanged;
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSCCoolerOptions));
			this.txtAutoFillTemp = new System.Windows.Forms.TextBox();
			this.chkLNCSAutoFill = new System.Windows.Forms.CheckBox();
			this.chkLeaveCoolerOn = new System.Windows.Forms.CheckBox();
			this.chkActivateSecondaryPurge = new System.Windows.Forms.CheckBox();
			this.cmbCoolers = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.btnApply = new System.Windows.Forms.Button();
			this.lbltxtAutoFillTemp = new System.Windows.Forms.Label();
			this.optionsBorderBox1 = new CalroVex.Utils.OptionsBorderBox();
			this.optionsBorderBox2 = new CalroVex.Utils.OptionsBorderBox();
			this.turnOffCoolerIfErrorChkBox = new System.Windows.Forms.CheckBox();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.coolerReadinessCheckBox = new System.Windows.Forms.CheckBox();
			this.preventLNP5PercentCheckbox = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// txtAutoFillTemp
			// 
			resources.ApplyResources(this.txtAutoFillTemp, "txtAutoFillTemp");
			this.txtAutoFillTemp.Name = "txtAutoFillTemp";
			this.txtAutoFillTemp.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// chkLNCSAutoFill
			// 
			resources.ApplyResources(this.chkLNCSAutoFill, "chkLNCSAutoFill");
			this.chkLNCSAutoFill.Name = "chkLNCSAutoFill";
			this.chkLNCSAutoFill.UseVisualStyleBackColor = true;
			this.chkLNCSAutoFill.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// chkLeaveCoolerOn
			// 
			resources.ApplyResources(this.chkLeaveCoolerOn, "chkLeaveCoolerOn");
			this.chkLeaveCoolerOn.Name = "chkLeaveCoolerOn";
			this.chkLeaveCoolerOn.UseVisualStyleBackColor = true;
			this.chkLeaveCoolerOn.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// chkActivateSecondaryPurge
			// 
			resources.ApplyResources(this.chkActivateSecondaryPurge, "chkActivateSecondaryPurge");
			this.chkActivateSecondaryPurge.Name = "chkActivateSecondaryPurge";
			this.chkActivateSecondaryPurge.UseVisualStyleBackColor = true;
			this.chkActivateSecondaryPurge.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// cmbCoolers
			// 
			this.cmbCoolers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCoolers.FormattingEnabled = true;
			resources.ApplyResources(this.cmbCoolers, "cmbCoolers");
			this.cmbCoolers.Name = "cmbCoolers";
			this.cmbCoolers.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// btnApply
			// 
			resources.ApplyResources(this.btnApply, "btnApply");
			this.btnApply.Name = "btnApply";
			this.btnApply.UseVisualStyleBackColor = true;
			// 
			// lbltxtAutoFillTemp
			// 
			resources.ApplyResources(this.lbltxtAutoFillTemp, "lbltxtAutoFillTemp");
			this.lbltxtAutoFillTemp.Name = "lbltxtAutoFillTemp";
			// 
			// optionsBorderBox1
			// 
			resources.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
			this.optionsBorderBox1.BackColor = System.Drawing.SystemColors.Window;
			this.optionsBorderBox1.Name = "optionsBorderBox1";
			this.optionsBorderBox1.TabStop = false;
			// 
			// optionsBorderBox2
			// 
			resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
			this.optionsBorderBox2.BackColor = System.Drawing.SystemColors.Window;
			this.optionsBorderBox2.Name = "optionsBorderBox2";
			this.optionsBorderBox2.TabStop = false;
			// 
			// turnOffCoolerIfErrorChkBox
			// 
			resources.ApplyResources(this.turnOffCoolerIfErrorChkBox, "turnOffCoolerIfErrorChkBox");
			this.turnOffCoolerIfErrorChkBox.Name = "turnOffCoolerIfErrorChkBox";
			this.turnOffCoolerIfErrorChkBox.UseVisualStyleBackColor = true;
			this.turnOffCoolerIfErrorChkBox.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = ((System.Windows.Forms.ContainerControl)(this.Parent));
			// 
			// coolerReadinessCheckBox
			// 
			resources.ApplyResources(this.coolerReadinessCheckBox, "coolerReadinessCheckBox");
			this.coolerReadinessCheckBox.Name = "coolerReadinessCheckBox";
			this.coolerReadinessCheckBox.UseVisualStyleBackColor = true;
			this.coolerReadinessCheckBox.CheckStateChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// preventLNP5PercentCheckbox
			// 
			resources.ApplyResources(this.preventLNP5PercentCheckbox, "preventLNP5PercentCheckbox");
			this.preventLNP5PercentCheckbox.Name = "preventLNP5PercentCheckbox";
			this.preventLNP5PercentCheckbox.UseVisualStyleBackColor = true;
			// 
			// DSCCoolerOptions
			// 
			this.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.preventLNP5PercentCheckbox);
			this.Controls.Add(this.coolerReadinessCheckBox);
			this.Controls.Add(this.turnOffCoolerIfErrorChkBox);
			this.Controls.Add(this.lbltxtAutoFillTemp);
			this.Controls.Add(this.txtAutoFillTemp);
			this.Controls.Add(this.optionsBorderBox1);
			this.Controls.Add(this.chkLNCSAutoFill);
			this.Controls.Add(this.chkActivateSecondaryPurge);
			this.Controls.Add(this.chkLeaveCoolerOn);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.optionsBorderBox2);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.cmbCoolers);
			this.Name = "DSCCoolerOptions";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
