#pragma warning disable 1591

namespace CalroVex.Mercury.DSCUI.Options
{
    partial class DSCGeneralOptions
    {
        #region Instance variables
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button btnApply;
        private Utils.OptionsBorderBox optionsBorderBox1;
        private Utils.OptionsBorderBox optionsBorderBox2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chkStopWhenFlowChanged;
        private System.Windows.Forms.ComboBox cmbGas2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.RadioButton rdExoUp;
        private System.Windows.Forms.RadioButton rdExoDown;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmbHeatFlows;
        private System.Windows.Forms.TextBox txtStandbyTemp;
        private System.Windows.Forms.Label lbltxtSamplingInterval;
        private System.Windows.Forms.ComboBox cmbLidType;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private Utils.OptionsBorderBox optionsBorderBox3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.CheckBox pcaEnabledCheckBox;
        private System.Windows.Forms.CheckBox thirdPartyPcaChkBx;
        private System.Windows.Forms.Label pressureGasLabel;
        private System.Windows.Forms.ComboBox pressureGasCombo;
        private System.Windows.Forms.Label fileSplitLabel;
        private System.Windows.Forms.CheckBox cameraEnabledCheckBox;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.RadioButton fileSplitAutoRadio;
        private System.Windows.Forms.RadioButton fileSplitManualRadio;
        private System.Windows.Forms.Label enabledSensorCheckBoxLabel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.CheckBox sensorACheckBox;
        private System.Windows.Forms.CheckBox sensorBCheckBox;
        private System.Windows.Forms.CheckBox sensorCCheckBox;
        #endregion

        #region Instance data
        
        private readonly System.Collections.Generic.Dictionary<InstrumentSupport.MercurySourceTwoGasType, string> _gas2SourceDictionary =
            new System.Collections.Generic.Dictionary<InstrumentSupport.MercurySourceTwoGasType, string>();

        private readonly System.Collections.Generic.Dictionary<InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DscPressureGasTypesEnum, string> _gasSourceDictionary =
            new System.Collections.Generic.Dictionary<InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DscPressureGasTypesEnum, string>();
        #endregion

        /// <summary>
        /// Collection used that contains the various heat flow items.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<InstrumentSupport.MercuryHeatFlowType, string> _heatFlowDictionary =
            new System.Collections.Generic.Dictionary<InstrumentSupport.MercuryHeatFlowType, string>();

        /// <summary>
        /// Overrides the default disposing behavior. 
        /// </summary>
        /// <param name="disposing">True if disposing</param>
        /// <remarks>
        /// Handles removing event handlers and freeing resources used.
        /// </remarks>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != components)
                {
                    components.Dispose();
                }

                _dscInstrument.Cortex.PropertyChanged -= CortexOnPropertyChanged;
                txtStandbyTemp.TextChanged -= txtStandbyTemp_TextChanged;
                rdExoDown.CheckedChanged -= RdExoDownOnCheckedChanged;
                rdExoUp.CheckedChanged -= RdExoUpOnCheckedChanged;
                cmbLidType.SelectedIndexChanged -= CmbLidTypeOnSelectedIndexChanged;
                chkStopWhenFlowChanged.CheckStateChanged -= ChkStopWhenFlowChangedOnCheckStateChanged;
                cmbGas2.SelectedIndexChanged -= CmbGas2OnSelectedIndexChanged;
                cmbHeatFlows.SelectedValueChanged -= CmbHeatFlowsOnSelectedValueChanged;
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSCGeneralOptions));
            this.btnApply = new System.Windows.Forms.Button();
            this.optionsBorderBox2 = new CalroVex.Utils.OptionsBorderBox();
            this.optionsBorderBox1 = new CalroVex.Utils.OptionsBorderBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.chkStopWhenFlowChanged = new System.Windows.Forms.CheckBox();
            this.cmbGas2 = new System.Windows.Forms.ComboBox();
            this.pressureGasLabel = new System.Windows.Forms.Label();
            this.pressureGasCombo = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.cmbLidType = new System.Windows.Forms.ComboBox();
            this.rdExoUp = new System.Windows.Forms.RadioButton();
            this.rdExoDown = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbHeatFlows = new System.Windows.Forms.ComboBox();
            this.txtStandbyTemp = new System.Windows.Forms.TextBox();
            this.lbltxtSamplingInterval = new System.Windows.Forms.Label();
            this.fileSplitLabel = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.fileSplitAutoRadio = new System.Windows.Forms.RadioButton();
            this.fileSplitManualRadio = new System.Windows.Forms.RadioButton();
            this.enabledSensorCheckBoxLabel = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.sensorACheckBox = new System.Windows.Forms.CheckBox();
            this.sensorBCheckBox = new System.Windows.Forms.CheckBox();
            this.sensorCCheckBox = new System.Windows.Forms.CheckBox();
            this.cameraEnabledCheckBox = new System.Windows.Forms.CheckBox();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.optionsBorderBox3 = new CalroVex.Utils.OptionsBorderBox();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.thirdPartyPcaChkBx = new System.Windows.Forms.CheckBox();
            this.pcaEnabledCheckBox = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            // 
            // optionsBorderBox2
            // 
            resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
            this.optionsBorderBox2.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox2.Name = "optionsBorderBox2";
            this.optionsBorderBox2.TabStop = false;
            // 
            // optionsBorderBox1
            // 
            resources.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
            this.optionsBorderBox1.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox1.Name = "optionsBorderBox1";
            this.optionsBorderBox1.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.chkStopWhenFlowChanged, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.cmbGas2, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.pressureGasLabel, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.pressureGasCombo, 1, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // chkStopWhenFlowChanged
            // 
            resources.ApplyResources(this.chkStopWhenFlowChanged, "chkStopWhenFlowChanged");
            this.tableLayoutPanel2.SetColumnSpan(this.chkStopWhenFlowChanged, 2);
            this.chkStopWhenFlowChanged.Name = "chkStopWhenFlowChanged";
            this.chkStopWhenFlowChanged.UseVisualStyleBackColor = true;
            // 
            // cmbGas2
            // 
            this.cmbGas2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGas2.FormattingEnabled = true;
            resources.ApplyResources(this.cmbGas2, "cmbGas2");
            this.cmbGas2.Name = "cmbGas2";
            // 
            // pressureGasLabel
            // 
            resources.ApplyResources(this.pressureGasLabel, "pressureGasLabel");
            this.pressureGasLabel.Name = "pressureGasLabel";
            // 
            // pressureGasCombo
            // 
            this.pressureGasCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pressureGasCombo.FormattingEnabled = true;
            resources.ApplyResources(this.pressureGasCombo, "pressureGasCombo");
            this.pressureGasCombo.Name = "pressureGasCombo";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.cmbLidType, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.rdExoUp, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.rdExoDown, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.cmbHeatFlows, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtStandbyTemp, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lbltxtSamplingInterval, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.fileSplitLabel, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.enabledSensorCheckBoxLabel, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 1, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanel1_Paint);
            // 
            // cmbLidType
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.cmbLidType, 2);
            this.cmbLidType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLidType.FormattingEnabled = true;
            resources.ApplyResources(this.cmbLidType, "cmbLidType");
            this.cmbLidType.Name = "cmbLidType";
            // 
            // rdExoUp
            // 
            resources.ApplyResources(this.rdExoUp, "rdExoUp");
            this.tableLayoutPanel1.SetColumnSpan(this.rdExoUp, 2);
            this.rdExoUp.Name = "rdExoUp";
            this.rdExoUp.UseVisualStyleBackColor = true;
            // 
            // rdExoDown
            // 
            resources.ApplyResources(this.rdExoDown, "rdExoDown");
            this.rdExoDown.Checked = true;
            this.rdExoDown.Name = "rdExoDown";
            this.rdExoDown.TabStop = true;
            this.rdExoDown.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // cmbHeatFlows
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.cmbHeatFlows, 2);
            this.cmbHeatFlows.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbHeatFlows.FormattingEnabled = true;
            resources.ApplyResources(this.cmbHeatFlows, "cmbHeatFlows");
            this.cmbHeatFlows.Name = "cmbHeatFlows";
            // 
            // txtStandbyTemp
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtStandbyTemp, 2);
            resources.ApplyResources(this.txtStandbyTemp, "txtStandbyTemp");
            this.txtStandbyTemp.Name = "txtStandbyTemp";
            // 
            // lbltxtSamplingInterval
            // 
            resources.ApplyResources(this.lbltxtSamplingInterval, "lbltxtSamplingInterval");
            this.lbltxtSamplingInterval.Name = "lbltxtSamplingInterval";
            // 
            // fileSplitLabel
            // 
            resources.ApplyResources(this.fileSplitLabel, "fileSplitLabel");
            this.fileSplitLabel.Name = "fileSplitLabel";
            // 
            // flowLayoutPanel1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanel1, 2);
            this.flowLayoutPanel1.Controls.Add(this.fileSplitAutoRadio);
            this.flowLayoutPanel1.Controls.Add(this.fileSplitManualRadio);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // fileSplitAutoRadio
            // 
            resources.ApplyResources(this.fileSplitAutoRadio, "fileSplitAutoRadio");
            this.fileSplitAutoRadio.Checked = true;
            this.fileSplitAutoRadio.Name = "fileSplitAutoRadio";
            this.fileSplitAutoRadio.TabStop = true;
            this.fileSplitAutoRadio.UseVisualStyleBackColor = true;
            // 
            // fileSplitManualRadio
            // 
            resources.ApplyResources(this.fileSplitManualRadio, "fileSplitManualRadio");
            this.fileSplitManualRadio.Name = "fileSplitManualRadio";
            this.fileSplitManualRadio.UseVisualStyleBackColor = true;
            // 
            // enabledSensorCheckBoxLabel
            // 
            resources.ApplyResources(this.enabledSensorCheckBoxLabel, "enabledSensorCheckBoxLabel");
            this.enabledSensorCheckBoxLabel.Name = "enabledSensorCheckBoxLabel";
            // 
            // flowLayoutPanel2
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanel2, 3);
            this.flowLayoutPanel2.Controls.Add(this.sensorACheckBox);
            this.flowLayoutPanel2.Controls.Add(this.sensorBCheckBox);
            this.flowLayoutPanel2.Controls.Add(this.sensorCCheckBox);
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // sensorACheckBox
            // 
            resources.ApplyResources(this.sensorACheckBox, "sensorACheckBox");
            this.sensorACheckBox.Name = "sensorACheckBox";
            this.sensorACheckBox.UseVisualStyleBackColor = true;
            // 
            // sensorBCheckBox
            // 
            resources.ApplyResources(this.sensorBCheckBox, "sensorBCheckBox");
            this.sensorBCheckBox.Name = "sensorBCheckBox";
            this.sensorBCheckBox.UseVisualStyleBackColor = true;
            // 
            // sensorCCheckBox
            // 
            resources.ApplyResources(this.sensorCCheckBox, "sensorCCheckBox");
            this.sensorCCheckBox.Name = "sensorCCheckBox";
            this.sensorCCheckBox.UseVisualStyleBackColor = true;
            // 
            // cameraEnabledCheckBox
            // 
            resources.ApplyResources(this.cameraEnabledCheckBox, "cameraEnabledCheckBox");
            this.cameraEnabledCheckBox.Name = "cameraEnabledCheckBox";
            this.cameraEnabledCheckBox.UseVisualStyleBackColor = true;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this.Parent as System.Windows.Forms.ContainerControl;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.optionsBorderBox3, 0, 4);
            this.tableLayoutPanel3.Controls.Add(this.optionsBorderBox1, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel2, 0, 3);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel1, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.optionsBorderBox2, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel4, 0, 5);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // optionsBorderBox3
            // 
            resources.ApplyResources(this.optionsBorderBox3, "optionsBorderBox3");
            this.optionsBorderBox3.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox3.Name = "optionsBorderBox3";
            this.optionsBorderBox3.TabStop = false;
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.cameraEnabledCheckBox, 1, 2);
            this.tableLayoutPanel4.Controls.Add(this.thirdPartyPcaChkBx, 0, 3);
            this.tableLayoutPanel4.Controls.Add(this.pcaEnabledCheckBox, 0, 2);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // thirdPartyPcaChkBx
            // 
            resources.ApplyResources(this.thirdPartyPcaChkBx, "thirdPartyPcaChkBx");
            this.tableLayoutPanel4.SetColumnSpan(this.thirdPartyPcaChkBx, 2);
            this.thirdPartyPcaChkBx.Name = "thirdPartyPcaChkBx";
            this.thirdPartyPcaChkBx.UseVisualStyleBackColor = true;
            // 
            // pcaEnabledCheckBox
            // 
            resources.ApplyResources(this.pcaEnabledCheckBox, "pcaEnabledCheckBox");
            this.pcaEnabledCheckBox.Name = "pcaEnabledCheckBox";
            this.pcaEnabledCheckBox.UseVisualStyleBackColor = true;
            // 
            // DSCGeneralOptions
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel3);
            this.Controls.Add(this.btnApply);
            this.Name = "DSCGeneralOptions";
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// The <see cref="DSCGeneralOptions"/> (static) control name.
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        public static string panelName = "OptionsGlobal";
    }
}
