/*
 * Shows the DSC settings on an options panel and writes them back to the instrument nodes:
 * sampling interval, exotherm direction, heat flow type, lid type, gas source, pressure-cell gas,
 * stop on flow error, PCA, camera, multi-sample file splitting and sensor selection. The
 * constructor finds the cortex, GDM, PCA and autosampler nodes, fills the controls from their
 * current values, hides controls that don't apply to the model or cell type, and then hooks the
 * change handlers. Most handlers only set a per-setting modified flag. SaveDataChanges writes back
 * only the flagged settings, turning combo text back into enum values through the dictionaries
 * filled while populating. Cortex property changes keep the enabled state and the heat flow list
 * current, moving onto the UI thread when needed.
 */
#pragma warning disable 1591

namespace CalroVex.Mercury.DSCUI.Options
{
    #region Using Directives

    using System;
    using System.Windows.Forms;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using System.Linq;
    using Utils;
    using PublicInterfaces.Utils.Enums;
    using System.ComponentModel;
    using System.Globalization;
    using System.Threading.Tasks;
    using InstrumentMercuryDsc.Nodes;
    using InstrumentSupport;
    using Mercury;
    using InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
    using InstrumentTriosMercuryDSC;

    #endregion

    /// <summary>
    /// Class which represents the screen where the user can set DSC specific options.
    /// </summary>
    public sealed partial class DSCGeneralOptions : Panel, IOptionsPanel
    {
        #region VMPanel Members
        /// <summary>
        /// Gets or sets the parent control.
        /// </summary>
        public Control ParentControl
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether as enabled.
        /// </summary>
        /// <value><c>true</c> if as enabled; otherwise, <c>false</c>.</value>
        public bool AsEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the name of the panel.
        /// </summary>
        /// <value>The name of the panel.</value>
        /// <returns>
        /// A <see cref="System.String"/> containing the name of the 
        /// panel.
        /// </returns>
        public string PanelName
        {
            // Returns the shared static panelName from the designer half, so every instance
            // reports the same name.
            get { return panelName; }
        }
        #endregion

        #region Private Instance Data

        /// <summary>
        /// Represents the channel which would be queried for the current values of the options.
        /// </summary>
        private readonly InstrumentMercuryDSC.DSCInstrument _dscInstrument;

        /// <summary>
        /// Represents the dsc instrument.
        /// </summary>
        private readonly TriosMercuryDSCInstrument _instrument;

        /// <summary>
        /// Local variable to track if the user has actually modified the contents of the current tab.
        /// </summary>
        private bool _dataSamplingModified;

        /// <summary>
        /// Local variable to track if the user has actually modified the contents of the current tab.
        /// </summary>
        private bool _exothermModified;

        /// <summary>
        /// Local variable to track if the user has actually modified the contents of the current tab.
        /// </summary>
        private bool _gasTwoSourceModified;

        /// <summary>
        /// Local variable to track if the user has actually modified the contents of the current tab.
        /// </summary>
        private bool _heatFlowModified;

        /// <summary>
        /// Local variable to track if the user has actually modified the contents of the current tab.
        /// </summary>
        private bool _lidModified;

        /// <summary>
        /// Local variable to track if the user has actually modified the contents of the current tab.
        /// </summary>
        private bool _stopOnFlowErrorModified;

        /// <summary>
        /// Set by txtStandbyTemp_TextChanged. SaveDataChanges writes the sampling interval only
        /// when this and _dataSamplingModified are both true, so an out-of-range entry is never
        /// sent.
        /// </summary>
        private bool _standbyTempValid;

        /// <summary>
        /// These modified flags start false. Each is set by its control's change handler, and
        /// SaveDataChanges uses it to decide whether to write that one setting back.
        /// </summary>
        private bool _pcaModified;
        private bool _pcaThirdPartyModified;
        private bool _pressureGasModified;
        private bool _cameraModified;
        /// <summary>
        /// Set by SensorCheckBox_CheckedChanged. It only matters on multi-sample instruments,
        /// because the sensor handlers are hooked only there.
        /// </summary>
        private bool _sensorSelectionModified;
        #endregion Private Instance Data

        #region Local DSC Nodes
        /// <summary>
        /// The cortex node
        /// </summary>
        private DSCCortexNode _cortex;

        /// <summary>
        /// The GDM node
        /// </summary>
        private InstrumentSupport.IMercuryGDM _gdm;

        /// <summary>
        /// PCA node, found by RolePCA. The constructor and InitializePane read and initialize it,
        /// and SaveDataChanges writes IsEnabled and UseThirdPartyPCA on it.
        /// </summary>
        private IDscPcaNode _pca;

        /// <summary>
        /// Autosampler node, found by RoleAutoSampler. It is used only by
        /// OpenLidDisableAutoSampler, before the camera or PCA is switched on.
        /// </summary>
        private IDSCAutoSampler _autosampler;

        #endregion Local DSC Nodes

        #region Public Instance Methods
        /// <summary>
        /// Initializes a new instance of the <see cref="DSCGeneralOptions"/> class.
        /// </summary>
        public DSCGeneralOptions(IInstrument instrument)
        {
            // Do the auto generated stuff
            InitializeComponent();
            // Makes the panel a child control rather than a top-level window so it can be hosted.
            // The double-buffer and paint styles cut flicker when it is redrawn or resized.
            SetTopLevel(false);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Dock = DockStyle.Fill;
            Visible = true;

            // Do any additional init work

            lbltxtSamplingInterval.Text = ThermalResources.Properties.Resources.s_pt;

            // The as-cast gives null for any other instrument type. _dscInstrument then stays null
            // and the constructor returns early, leaving the controls at their designer defaults
            // with no handlers hooked.
            _instrument = instrument as CalroVex.InstrumentTriosMercuryDSC.TriosMercuryDSCInstrument;
            //Get the node references for those nodes we'll need.
            if (_instrument != null)
            {
                // The instrument wraps a Mercury instrument. Only a DSCInstrument gives the nodes
                // this panel reads.
                _dscInstrument =
                    _instrument.TheMercuryInstrument as CalroVex.InstrumentMercuryDSC.DSCInstrument;
            }
            
            // From here on the constructor dereferences _cortex, _gdm and _pca without null
            // checks. The instrument must therefore have nodes in the cortex, GDM and PCA roles,
            // because Find returns null when no node matches a role.
            if (_dscInstrument == null) return;
            // Each lookup copies the node list and takes the first node whose Role matches. The
            // cast assumes that node has the concrete or interface type named here.
            _cortex = (DSCCortexNode) _dscInstrument.Nodes.ToList().Find(n => n.Role == InstrumentSupport.MercuryNodeRole.RoleCortex);
            _gdm = (InstrumentSupport.IMercuryGDM)_dscInstrument.Nodes.ToList().Find(n => n.Role == InstrumentSupport.MercuryNodeRole.RoleGDM);
            _pca = (IDscPcaNode)_dscInstrument.Nodes.ToList().Find(x => x.Role == InstrumentSupport.MercuryNodeRole.RolePCA);
           _autosampler = (IDSCAutoSampler) _dscInstrument.Nodes.ToList().Find(x => x.Role == InstrumentSupport.MercuryNodeRole.RoleAutoSampler);

            //Populate controls
            txtStandbyTemp.Text = _cortex.SamplingInterval.ToString(CultureInfo.CurrentCulture);

            // Both initializers add handlers or read the dictionaries that SaveDataChanges later
            // uses for reverse lookups, so they must run before any save.
            InitializeGasConnection();
            InitializeHeatFlowSelection();
            // InitializePane sets these two again later. Setting them here gives them values
            // before the lid and model checks below.
            pcaEnabledCheckBox.Checked = _pca.IsEnabled;
            thirdPartyPcaChkBx.Visible = _pca.IsEnabled;

            //Initialize the lid types
            if (!_dscInstrument.IsMultiSample)
            {
                // Items are added in a fixed order: index 0 is the standard lid and index 1 the
                // high-temperature lid. InitializePane and SaveDataChanges both depend on that
                // index mapping.
                cmbLidType.Items.Add(ThermalResources.Properties.Resources.StandardTemperatureLid);
                cmbLidType.Items.Add(ThermalResources.Properties.Resources.HighTemperatureLid);
            }
            else
            {
                // Multi-sample instruments get the same two entries with an "X3 " prefix. The
                // index order and meaning stay the same.
                cmbLidType.Items.Add("X3 "+ThermalResources.Properties.Resources.StandardTemperatureLid);
                cmbLidType.Items.Add("X3 "+ThermalResources.Properties.Resources.HighTemperatureLid);
            }

            // On this model the lid type combo and its label are hidden. They are still filled,
            // and a selection is still made.
            if (_dscInstrument.Cortex.Model == InstrumentSupport.MercuryInstrumentModels.ModelDSCSaturnE)
            {
                cmbLidType.Visible = false;
                label5.Visible = false;
            }

            // This model has the PCA and third-party PCA boxes hidden at this point in
            // construction.
            if (_dscInstrument.Cortex.Model == InstrumentSupport.MercuryInstrumentModels.ModelDSCTitaniumE)
            {
                pcaEnabledCheckBox.Visible = false;
                thirdPartyPcaChkBx.Visible = false;
            }

            // Multi-sample instruments show the three sensor boxes, loaded from the multi-sample
            // cortex. Single-sample instruments hide them and their label.
            if (_dscInstrument.IsMultiSample)
            {
                // This is the complement of the user-level test in SetHeatFlowDictionary. Users
                // above UserLevelQC don't see the heat flow selector at all, while users at or
                // below it get the four-entry list that includes OBD.
                if (_instrument.TheApplicationService.UserLevel > UserLevel.UserLevelQC)
                {
                    label3.Visible = false;
                    cmbHeatFlows.Visible = false;
                }
                // The boxes are loaded before their handler is attached, so loading them doesn't
                // count as a user edit or trigger the at-least-one rule.
                sensorACheckBox.Checked = ((DSCMultiSampleCortexNode)_instrument.TheMercuryInstrument.Cortex).UseSampleA;
                sensorBCheckBox.Checked = ((DSCMultiSampleCortexNode)_instrument.TheMercuryInstrument.Cortex).UseSampleB;
                sensorCCheckBox.Checked = ((DSCMultiSampleCortexNode)_instrument.TheMercuryInstrument.Cortex).UseSampleC;

                // All three boxes share one handler, which keeps at least one sensor selected.
                sensorACheckBox.CheckedChanged += SensorCheckBox_CheckedChanged;
                sensorBCheckBox.CheckedChanged += SensorCheckBox_CheckedChanged;
                sensorCCheckBox.CheckedChanged += SensorCheckBox_CheckedChanged;
            }
            else
            {
                // Besides being hidden, each control gets zero height.
                sensorACheckBox.Visible = false;
                sensorACheckBox.Height = 0;
                sensorBCheckBox.Visible = false;
                sensorBCheckBox.Height = 0;
                sensorCCheckBox.Visible = false;
                sensorCCheckBox.Height = 0;
                enabledSensorCheckBoxLabel.Visible = false;
                enabledSensorCheckBoxLabel.Height = 0;
            }

            // InitializePane fills the remaining controls and hooks their handlers. It runs after
            // the lid items exist, because it sets cmbLidType.SelectedIndex.
            InitializePane();
            
            // The handler is attached after the text was filled from SamplingInterval. The loaded
            // value therefore does not set _dataSamplingModified, and _standbyTempValid stays
            // false until the user types.
            txtStandbyTemp.TextChanged += txtStandbyTemp_TextChanged;

            // Applies the busy state and the pressure-cell visibility swap once at startup. Later,
            // CortexOnPropertyChanged reapplies them.
            SetEnabled();

            // The user setting defaults to true, which means automatic file splitting. Both radios
            // are set explicitly from the same stored value, so exactly one is checked.
            // SaveDataChanges compares this setting against fileSplitAutoRadio.
            fileSplitAutoRadio.Checked = (bool) MainApp.App.Prefs.GetUserSetting("MultiSampleFileSplitting", true);
            fileSplitManualRadio.Checked = !(bool)MainApp.App.Prefs.GetUserSetting("MultiSampleFileSplitting", true);

            // Single-sample instruments hide the file-split row. Multi-sample instruments instead
            // hide the group holding the PCA and camera boxes.
            if (!_dscInstrument.IsMultiSample)
            {
                fileSplitLabel.Visible = false;
                fileSplitLabel.Height = 0;
                fileSplitAutoRadio.Visible = false;
                fileSplitAutoRadio.Height = 0;
                fileSplitManualRadio.Visible = false;
                fileSplitManualRadio.Height = 0;
            }
            else
            {
                optionsBorderBox3.Visible = false;
                optionsBorderBox3.Height = 0;
                tableLayoutPanel4.Visible = false;
                tableLayoutPanel4.Height = 0;
            }

            // Subscribed last, once all controls are populated. It is removed again in Dispose.
            _dscInstrument.Cortex.PropertyChanged += CortexOnPropertyChanged;
        }

        /// <summary>
        /// Shared by the three sensor boxes. If an uncheck would leave none checked, the sender is
        /// checked again. For example, with only A checked, unchecking A finds all three false and
        /// sets A back to true. That re-entrant set raises CheckedChanged again, but one box is
        /// then checked, so the second call only sets the flag.
        /// </summary>
        private void SensorCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!sensorACheckBox.Checked && !sensorBCheckBox.Checked && !sensorCCheckBox.Checked)
            {
                ((CheckBox) sender).Checked = true;
            }
            _sensorSelectionModified = true;
        }

        /// <summary>
        /// May be raised off the UI thread. SetEnabled does its own marshalling, while the heat
        /// flow rebuild is marshalled here with BeginInvoke. Other property names are ignored.
        /// </summary>
        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            switch (propertyChangedEventArgs.PropertyName)
            {
                case "InstrumentIsBusy":
                    SetEnabled();
                    break;
                // A change to either the licensed type or the selected type can change which
                // entries the heat flow combo offers, so both rebuild the list.
                case "LicensedHeatFlowType":
                case "HeatFlowType":
                    if (InvokeRequired)
                    {
                        BeginInvoke(new MethodInvoker(SetHeatFlowDictionary));
                    }
                    else
                    {
                        SetHeatFlowDictionary();
                    }
                    break;
            }
        }

        /// <summary>
        /// Loads each control from the node values, using BeginInvoke when called off the control's
        /// thread. It applies the PCA/camera exclusivity and then hooks the change handlers.
        /// </summary>
        private void InitializePane()
        {
            // An offline PCA node is initialized manually before its IsEnabled and
            // UseThirdPartyPCA values are read below.
            if (_pca.IsOnline == false)
            {
                _pca.ManuallyInitialize();
            }
            // Standard lid maps to index 0 and anything else to index 1, matching the item order
            // added in the constructor.
            if (cmbLidType.InvokeRequired)
            {
                cmbLidType.BeginInvoke(new MethodInvoker(
                                           () =>
                                               {
                                                   cmbLidType.SelectedIndex = _cortex.LidType ==
                                                                              InstrumentSupport.MercuryLidTypeEnum.
                                                                                               LidStandard
                                                                                  ? 0
                                                                                  : 1;
                                               }
                                           ));
            }
            else
            {
                cmbLidType.SelectedIndex = _cortex.LidType ==
                                           InstrumentSupport.MercuryLidTypeEnum.
                                                           LidStandard
                                               ? 0
                                               : 1;
            }
            // rdExoDown and rdExoUp get opposite values from the same test. Exactly one is
            // checked: Down for ExothermDirectionDown, and Up for any other direction.
            if (rdExoDown.InvokeRequired)
            {
                rdExoDown.BeginInvoke(new MethodInvoker(
                                          () =>
                                              {
                                                  rdExoDown.Checked = _cortex.ExothermDirection ==
                                                                      InstrumentSupport.MercuryExothermDirectionEnum.
                                                                          ExothermDirectionDown;
                                              }));
            }
            else
            {
                rdExoDown.Checked = _cortex.ExothermDirection ==
                                    InstrumentSupport.MercuryExothermDirectionEnum.
                                        ExothermDirectionDown;
            }

            if (rdExoUp.InvokeRequired)
            {
                rdExoUp.BeginInvoke(new MethodInvoker(
                                        () =>
                                            {
                                                rdExoUp.Checked = !(_cortex.ExothermDirection ==
                                                                    InstrumentSupport.MercuryExothermDirectionEnum.
                                                                                     ExothermDirectionDown);
                                            }));
            }
            else
            {
                rdExoUp.Checked = !(_cortex.ExothermDirection ==
                                    InstrumentSupport.MercuryExothermDirectionEnum.
                                                     ExothermDirectionDown);
            }

            // Loaded from the GDM node, while the other controls here come from the cortex or PCA
            // node.
            if (chkStopWhenFlowChanged.InvokeRequired)
            {
                chkStopWhenFlowChanged.BeginInvoke(new MethodInvoker(
                                                       () => chkStopWhenFlowChanged.Checked = _gdm.StopOnFlowRateError));
            }
            else
            {
                chkStopWhenFlowChanged.Checked = _gdm.StopOnFlowRateError;
            }

            if (pcaEnabledCheckBox.InvokeRequired)
            {
                pcaEnabledCheckBox.BeginInvoke(new MethodInvoker(() => pcaEnabledCheckBox.Checked = _pca.IsEnabled));
            }
            else
            {
                pcaEnabledCheckBox.Checked = _pca.IsEnabled;
            }

            // The third-party box is shown only while PCA is enabled. PcaEnabledCheckChanged keeps
            // it in step after load.
            if (thirdPartyPcaChkBx.InvokeRequired)
            {
                thirdPartyPcaChkBx.BeginInvoke(
                    new MethodInvoker(
                        () =>
                            {
                                thirdPartyPcaChkBx.Checked = _pca.UseThirdPartyPCA;
                                thirdPartyPcaChkBx.Visible = _pca.IsEnabled;
                            }));
            }
            else
            {
                thirdPartyPcaChkBx.Checked = _pca.UseThirdPartyPCA;
                thirdPartyPcaChkBx.Visible = _pca.IsEnabled;
            }

            // A pressure cell hides the whole camera and PCA group.
            if (((DSCFEPNode)_dscInstrument.FEP).CellType == InstrumentMercuryTypesDsc.Actions.Commands.FEP.CellTypes.CellTypePressure)
            {
                optionsBorderBox3.Visible = false;
                tableLayoutPanel4.Visible = false;
            }
            // PCA and camera are kept mutually exclusive in the UI. If both load as on, the PCA
            // box is unchecked. Then whichever box is checked disables the other; for example,
            // camera on gives PCA unchecked and greyed out. The handlers are still detached at
            // this point, so none of this sets a modified flag.
            cameraEnabledCheckBox.Checked = _dscInstrument.DscCortex.CameraEnabled;
            if (pcaEnabledCheckBox.Checked && cameraEnabledCheckBox.Checked)
            {
                pcaEnabledCheckBox.Checked = false;
            }
            if (pcaEnabledCheckBox.Checked)
            {
                cameraEnabledCheckBox.Enabled = false;
            }
            if (cameraEnabledCheckBox.Checked)
            {
                pcaEnabledCheckBox.Enabled = false;
            }

            //Set Event Handler Code
            pcaEnabledCheckBox.CheckedChanged -= PcaEnabledCheckChanged;
            // Each handler is removed before it is added, so calling InitializePane more than once
            // can't stack duplicate subscriptions. Attaching after the values above are assigned
            // directly keeps that loading from counting as user edits.
            thirdPartyPcaChkBx.CheckedChanged -= ThirdPartyPcaChkBxOnCheckedChanged;
            rdExoDown.CheckedChanged -= RdExoDownOnCheckedChanged;
            rdExoUp.CheckedChanged -= RdExoUpOnCheckedChanged;
            cmbLidType.SelectedIndexChanged -= CmbLidTypeOnSelectedIndexChanged;
            chkStopWhenFlowChanged.CheckStateChanged -= ChkStopWhenFlowChangedOnCheckStateChanged;
            cmbGas2.SelectedIndexChanged -= CmbGas2OnSelectedIndexChanged;
            pressureGasCombo.SelectedIndexChanged -= PressureGasComboOnSelectedIndexChanged;
            cameraEnabledCheckBox.CheckedChanged -= CameraCheckChanged;

            pcaEnabledCheckBox.CheckedChanged += PcaEnabledCheckChanged;
            thirdPartyPcaChkBx.CheckedChanged += ThirdPartyPcaChkBxOnCheckedChanged;
            rdExoDown.CheckedChanged += RdExoDownOnCheckedChanged;
            rdExoUp.CheckedChanged += RdExoUpOnCheckedChanged;
            cmbLidType.SelectedIndexChanged += CmbLidTypeOnSelectedIndexChanged;
            chkStopWhenFlowChanged.CheckStateChanged += ChkStopWhenFlowChangedOnCheckStateChanged;
            cmbGas2.SelectedIndexChanged += CmbGas2OnSelectedIndexChanged;
            pressureGasCombo.SelectedIndexChanged += PressureGasComboOnSelectedIndexChanged;
            cameraEnabledCheckBox.CheckedChanged += CameraCheckChanged;
        }

        /// <summary>
        /// Sets the camera flag and greys out the PCA box while the camera is checked, mirroring
        /// PcaEnabledCheckChanged.
        /// </summary>
        private void CameraCheckChanged(object sender, EventArgs e)
        {
            _cameraModified = true;
            pcaEnabledCheckBox.Enabled = !cameraEnabledCheckBox.Checked;
        }

        private void PressureGasComboOnSelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            _pressureGasModified = true;
        }

        private void ThirdPartyPcaChkBxOnCheckedChanged(object sender, EventArgs eventArgs)
        {
            _pcaThirdPartyModified = true;
        }

        private void CmbGas2OnSelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            _gasTwoSourceModified = true;
        }

        private void ChkStopWhenFlowChangedOnCheckStateChanged(object sender, EventArgs eventArgs)
        {
            _stopOnFlowErrorModified = true;
        }

        private void CmbLidTypeOnSelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            _lidModified = true;
        }

        private void RdExoUpOnCheckedChanged(object sender, EventArgs eventArgs)
        {
            _exothermModified = true;
        }

        private void RdExoDownOnCheckedChanged(object sender, EventArgs eventArgs)
        {
            _exothermModified = true;
        }

        /// <summary>
        /// Along with the flag, this shows the third-party box only while PCA is checked and
        /// disables the camera box at the same time, keeping the two features exclusive.
        /// </summary>
        private void PcaEnabledCheckChanged(object sender, EventArgs eventArgs)
        {
            _pcaModified = true;
            thirdPartyPcaChkBx.Visible = pcaEnabledCheckBox.Checked;
            cameraEnabledCheckBox.Enabled = !pcaEnabledCheckBox.Checked;
        }

        /// <summary>
        /// Initializes the user selection for the heat flow type on X1,X2 & X3.
        /// </summary>
        private void InitializeHeatFlowSelection()
        {
            //Prepopulate combo with heat flow type options
            SetHeatFlowDictionary();
            // The handler is attached only after the first fill. Later rebuilds from
            // CortexOnPropertyChanged run with it attached.
            cmbHeatFlows.SelectedValueChanged += CmbHeatFlowsOnSelectedValueChanged;
        }

        private void CmbHeatFlowsOnSelectedValueChanged(object sender, EventArgs eventArgs)
        {
            _heatFlowModified = true;
        }


        /// <summary>
        /// Builds two maps from gas enum values to display text and fills each combo with the
        /// texts. SaveDataChanges maps the chosen text back to a key, so the display texts in each
        /// map need to be distinct; if two match, the first one found wins.
        /// </summary>
        private void InitializeGasConnection()
        {
            // Source 2 Gas Combobox
            cmbGas2.Items.Clear();
            // Clearing first lets the method run again without Add throwing on a duplicate key.
            _gas2SourceDictionary.Clear();
            _gas2SourceDictionary.Add(InstrumentSupport.MercurySourceTwoGasType.GasTypeOxygen,
                                      _instrument.GasSourceTypeToUserString(InstrumentSupport.MercurySourceTwoGasType.GasTypeOxygen));
            _gas2SourceDictionary.Add(InstrumentSupport.MercurySourceTwoGasType.GasTypeAir,
                                      _instrument.GasSourceTypeToUserString(InstrumentSupport.MercurySourceTwoGasType.GasTypeAir));
            _gas2SourceDictionary.Add(InstrumentSupport.MercurySourceTwoGasType.GasTypeCombination,
                                      _instrument.GasSourceTypeToUserString(InstrumentSupport.MercurySourceTwoGasType.GasTypeCombination));
            _gas2SourceDictionary.Add(InstrumentSupport.MercurySourceTwoGasType.GasTypeNitrogen,
                                      _instrument.GasSourceTypeToUserString(InstrumentSupport.MercurySourceTwoGasType.GasTypeNitrogen));
            _gas2SourceDictionary.Add(InstrumentSupport.MercurySourceTwoGasType.GasTypeHe,
                                      _instrument.GasSourceTypeToUserString(InstrumentSupport.MercurySourceTwoGasType.GasTypeHe));
            foreach (var gas in _gas2SourceDictionary)
            {
                cmbGas2.Items.Add(gas.Value);
            }
            // The selection is made by display text for the GDM's current Gas2Type, using the same
            // conversion that produced the items.
            cmbGas2.SelectedItem = _instrument.GasSourceTypeToUserString(_gdm.Gas2Type);
            // The item is enabled as long as the GDM is online.
            cmbGas2.Enabled = _dscInstrument.GDM.IsOnline;

            // Pressure Cell Gas combo box
            pressureGasCombo.Items.Clear();
            // Shared gases take their text from the source-two gas conversion, so the same gas
            // reads the same in both combos. CO, CO2 and hydrogen have no source-two equivalent
            // and use resource strings.
            _gasSourceDictionary.Clear();

            _gasSourceDictionary.Add(InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DscPressureGasTypesEnum.GasTypeOxygen,
                                     _instrument.GasSourceTypeToUserString(InstrumentSupport.MercurySourceTwoGasType.GasTypeOxygen));
            _gasSourceDictionary.Add(InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DscPressureGasTypesEnum.GasTypeHe,
                                     _instrument.GasSourceTypeToUserString(InstrumentSupport.MercurySourceTwoGasType.GasTypeHe));
            _gasSourceDictionary.Add(InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DscPressureGasTypesEnum.GasTypeNitrogen,
                                     _instrument.GasSourceTypeToUserString(InstrumentSupport.MercurySourceTwoGasType.GasTypeNitrogen));
            _gasSourceDictionary.Add(InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DscPressureGasTypesEnum.GasTypeCombination,
                                     _instrument.GasSourceTypeToUserString(InstrumentSupport.MercurySourceTwoGasType.GasTypeCombination));
            _gasSourceDictionary.Add(InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DscPressureGasTypesEnum.GasTypeCO,
                                     ThermalResources.Properties.Resources.CarbonMonoxide);
            _gasSourceDictionary.Add(InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DscPressureGasTypesEnum.GasTypeCO2,
                                     ThermalResources.Properties.Resources.CarbonDioxide);
            _gasSourceDictionary.Add(InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DscPressureGasTypesEnum.GasTypeHydrogen,
                                     ThermalResources.Properties.Resources.Hydrogen);
            _gasSourceDictionary.Add(InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DscPressureGasTypesEnum.GasTypeAir,
                                     _instrument.GasSourceTypeToUserString(InstrumentSupport.MercurySourceTwoGasType.GasTypeAir));
            
            
            foreach (var gas in _gasSourceDictionary)
            {
                pressureGasCombo.Items.Add(gas.Value);
            }

            // The indexer needs the cortex's selected pressure-cell gas to be one of the eight
            // keys added above; otherwise it throws KeyNotFoundException.
            pressureGasCombo.SelectedItem = _gasSourceDictionary[_dscInstrument.DscCortex.SelectedPressureCellGasType];
            // The item is enabled as long as the cortex is online.
            pressureGasCombo.Enabled = _dscInstrument.Cortex.IsOnline;
        }
        /// <summary>
        /// Enables or disables controls based on instrument state.
        /// </summary>
        private void SetEnabled()
        {
            // Both branches do the same work; the first queues it onto the UI thread. The whole
            // panel is disabled while the instrument reports busy. A pressure cell swaps the
            // gas-source and stop-on-flow-error controls for the pressure-gas label and combo.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                                                  {
                                                      Enabled = !_dscInstrument.Cortex.InstrumentIsBusy;
                                                      // True only for CellTypePressure. With any other
                                                      // cell type the standard gas controls stay visible.
                                                      var pressureCellIsPresent = ((DSCFEPNode)_dscInstrument.FEP).CellType == InstrumentMercuryTypesDsc.Actions.Commands.FEP.CellTypes.CellTypePressure;
                                                      label2.Visible = !pressureCellIsPresent;
                                                      cmbGas2.Visible = !pressureCellIsPresent;
                                                      chkStopWhenFlowChanged.Visible = !pressureCellIsPresent;
                                                      pressureGasLabel.Visible = pressureCellIsPresent;
                                                      pressureGasCombo.Visible = pressureCellIsPresent;
                                                  }));
            }
            else
            {
                Enabled = !_dscInstrument.Cortex.InstrumentIsBusy;
                var pressureCellIsPresent = ((DSCFEPNode)_dscInstrument.FEP).CellType == InstrumentMercuryTypesDsc.Actions.Commands.FEP.CellTypes.CellTypePressure;
                label2.Visible = !pressureCellIsPresent;
                cmbGas2.Visible = !pressureCellIsPresent;
                chkStopWhenFlowChanged.Visible = !pressureCellIsPresent;
                pressureGasLabel.Visible = pressureCellIsPresent;
                pressureGasCombo.Visible = pressureCellIsPresent;
            }
        }

        /// <summary>
        /// Method which populates the heat flow type combo box with items available within the assigned dictionary.
        /// </summary>
        private void SetHeatFlowDictionary()
        {
            // The combo and the dictionary are cleared together, so the items always match the
            // dictionary that SaveDataChanges searches.
            cmbHeatFlows.Items.Clear();
            _heatFlowDictionary.Clear();
            // Multi-sample users at or below UserLevelQC get all four types, including OBD,
            // whatever the license. The method returns early so the license switch below doesn't
            // add duplicate keys.
            if (_dscInstrument.IsMultiSample && _instrument.TheApplicationService.UserLevel <= UserLevel.UserLevelQC)
            {
                _heatFlowDictionary.Add(InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeLowRes,
                                        _instrument.HeatFlowEnumToUserString(
                                            InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeLowRes));
                _heatFlowDictionary.Add(InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeHighRes,
                                        _instrument.HeatFlowEnumToUserString(
                                            InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeHighRes));
                _heatFlowDictionary.Add(InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeEnhanced,
                    _instrument.HeatFlowEnumToUserString(
                        InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeEnhanced));
                _heatFlowDictionary.Add(InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeOBD,
                    _instrument.HeatFlowEnumToUserString(
                        InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeOBD));
                foreach (var heatFlow in _heatFlowDictionary)
                {
                    cmbHeatFlows.Items.Add(heatFlow.Value);
                }
                // Selects the text for the current heat flow type. If that type is not offered,
                // the selection is null and the combo shows nothing.
                cmbHeatFlows.SelectedItem =
                    _heatFlowDictionary.ContainsKey(_dscInstrument.DscCortex.HeatFlowType)
                        ? _heatFlowDictionary[_dscInstrument.DscCortex.HeatFlowType]
                        : null;
                return;
            }

            // The license caps the offered types. Enhanced gives LowRes, HighRes and Enhanced;
            // HighRes gives LowRes and HighRes; LowRes gives LowRes only. Any other licensed value
            // offers just the current type, so the user can't switch.
            switch (((IDSCCortexNode)_instrument.TheMercuryInstrument.Cortex).LicensedHeatFlowType)
            {
                case InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeEnhanced:
                    _heatFlowDictionary.Add(InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeLowRes,
                                            _instrument.HeatFlowEnumToUserString(
                                                InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeLowRes));
                    _heatFlowDictionary.Add(InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeHighRes,
                                            _instrument.HeatFlowEnumToUserString(
                                                InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeHighRes));
                    _heatFlowDictionary.Add(InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeEnhanced,
                                            _instrument.HeatFlowEnumToUserString(
                                                InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeEnhanced));
                    break;
                case InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeHighRes:
                    _heatFlowDictionary.Add(InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeLowRes,
                                            _instrument.HeatFlowEnumToUserString(
                                                InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeLowRes));
                    _heatFlowDictionary.Add(InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeHighRes,
                                            _instrument.HeatFlowEnumToUserString(
                                                InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeHighRes));
                    break;
                case InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeLowRes:
                    _heatFlowDictionary.Add(InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeLowRes,
                                            _instrument.HeatFlowEnumToUserString(
                                                InstrumentSupport.MercuryHeatFlowType.HeatFlowTypeLowRes));
                    break;
                default:
                    // In this branch the one entry is always the current type, so the selection
                    // below always finds it.
                    _heatFlowDictionary.Add(_dscInstrument.DscCortex.HeatFlowType, _instrument.HeatFlowEnumToUserString(((IDSCCortexNode)_dscInstrument.Cortex).HeatFlowType));
                    break;
            }

            foreach (var heatFlow in _heatFlowDictionary)
            {
                cmbHeatFlows.Items.Add(heatFlow.Value);
            }
            // Same rule as the multi-sample branch: the current type's text, or null when it is
            // not in the list.
            cmbHeatFlows.SelectedItem =
                _heatFlowDictionary.ContainsKey(_dscInstrument.DscCortex.HeatFlowType)
                    ? _heatFlowDictionary[_dscInstrument.DscCortex.HeatFlowType]
                    : null;
        }

        /// <summary>
        /// Every edit marks the interval as modified, but only text that parses as a float between
        /// 0.1 and 1000 inclusive marks it valid. For example, "0.05" and "abc" show the range
        /// error, while "0.1" passes because the float 0.1 is slightly larger than the double
        /// literal it is compared with.
        /// </summary>
        private void txtStandbyTemp_TextChanged(object sender, EventArgs e)
        {
            _dataSamplingModified = true;
            // Validate (0.1 to 1000) to be validated
            float newSamplingValue;
            // Parsing uses the current culture, matching the culture the constructor used to
            // format the loaded value.
            if (Single.TryParse(((TextBox)sender).Text, out newSamplingValue) && 
                newSamplingValue >= .1 && newSamplingValue <= 1000)
            {
                errorProvider1.Clear();
                _standbyTempValid = true;
            }
            else
            {
                // The error text is the RangeError resource formatted with the limits 0.1 and
                // 1000.
                errorProvider1.SetError((TextBox)sender, string.Format(ThermalResources.Properties.Resources.RangeError, .1, 1000));
                _standbyTempValid = false;
            }
        }

        /// <summary>
        /// Accepts any state. An invalid sampling interval is instead held back in SaveDataChanges
        /// through _standbyTempValid.
        /// </summary>
        public bool Validate()
        {
            return true;
        }

        /// <summary>
        /// Writes back only the settings whose modified flag is set, each straight to its node.
        /// Combo selections are turned back into enums by searching the matching dictionary for the
        /// combo's text.
        /// </summary>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            var success = true;
            //Save the modifications made
            if (_dataSamplingModified && _standbyTempValid)
            {
                // The text is parsed again because only the validity flag was kept, not the parsed
                // number.
                float temp;
                if (float.TryParse(txtStandbyTemp.Text, out temp))
                {
                    _cortex.SamplingInterval = temp;
                }
            }

            if (_exothermModified)
            {
                // rdExoDown decides the direction: checked means Down and unchecked means Up.
                _cortex.ExothermDirection = rdExoDown.Checked
                                                ? InstrumentSupport.MercuryExothermDirectionEnum.
                                                                    ExothermDirectionDown
                                                : InstrumentSupport.MercuryExothermDirectionEnum.
                                                                    ExothermDirectionUp;
            }

            if (_gasTwoSourceModified)
            {
                // If no dictionary value equals the combo text, FirstOrDefault returns a default
                // pair, and the written key is the enum's default value. The same holds for the
                // heat flow and pressure-gas lookups below.
                _gdm.Gas2Type = _gas2SourceDictionary.FirstOrDefault(x => x.Value == cmbGas2.Text).Key;
            }

            if (_heatFlowModified)
            {
                _dscInstrument.DscCortex.HeatFlowType =
                    _heatFlowDictionary.FirstOrDefault(x => x.Value == cmbHeatFlows.Text).Key;
            }

            if (_pressureGasModified)
            {
                _dscInstrument.DscCortex.SelectedPressureCellGasType =
                    _gasSourceDictionary.FirstOrDefault(x => x.Value == pressureGasCombo.Text).Key;
            }

            if (_lidModified)
            {
                // Index 0 is the standard lid; any other index, including -1 for no selection,
                // writes LidHigh.
                _cortex.LidType = cmbLidType.SelectedIndex == 0 ? InstrumentSupport.MercuryLidTypeEnum.LidStandard :
                    InstrumentSupport.MercuryLidTypeEnum.LidHigh;
            }

            if (_stopOnFlowErrorModified)
            {
                _gdm.StopOnFlowRateError = chkStopWhenFlowChanged.Checked;
            }

            // The camera is switched on first and then the autosampler is prepared. If that fails,
            // the camera is switched back off and a warning dialog appears. Unchecking the camera
            // writes false and skips the autosampler entirely.
            if (_cameraModified)
            {
                _dscInstrument.DscCortex.CameraEnabled = cameraEnabledCheckBox.Checked;
                // OpenLidDisableAutoSampler is called only when the camera ends up enabled.
                // Because && short-circuits, disabling the camera never touches the autosampler.
                if (_dscInstrument.DscCortex.CameraEnabled && !OpenLidDisableAutoSampler())
                {
                    _dscInstrument.DscCortex.CameraEnabled = false;
                    MainAppNotify.NotifyDialog(PublicInterfaces.Utils.Enums.NotificationLevel.Warning,
                                                2531,
                                                ThermalResources.Properties.Resources.AutoSamplerFailedCannotEnableCamera,
                                                null,
                                                false,
                                                false,
                                                null);
                }
            }

            if (_pcaModified)
            {
                _pca.IsEnabled = pcaEnabledCheckBox.Checked;
                //This needs to turn off the Autosampler if it is present.  We don't want to kill the communications overhead
                //when the autosampler is not in use.
                if (_pca.IsEnabled && !OpenLidDisableAutoSampler())
                {
                    // Same rollback as the camera branch: PCA goes back off and the user gets the
                    // PCA-specific warning.
                    _pca.IsEnabled = false;
                    MainAppNotify.NotifyDialog(PublicInterfaces.Utils.Enums.NotificationLevel.Warning,
                                               2531,
                                               ThermalResources.Properties.Resources.AutoSamplerFailedCannotEnablePCA,
                                               null,
                                               false,
                                               false,
                                               null);
                }
            }

            if (_pcaThirdPartyModified)
            {
                _pca.UseThirdPartyPCA = thirdPartyPcaChkBx.Checked;
            }

            // Writes the preference only when the radio differs from the stored value. This runs
            // on every save and is not tied to a modified flag.
            if ((bool)MainApp.App.Prefs.GetUserSetting("MultiSampleFileSplitting", true) != fileSplitAutoRadio.Checked)
            {
                MainApp.App.Prefs.SetUserSetting("MultiSampleFileSplitting", fileSplitAutoRadio.Checked);
            }

            // The first pass sets only the checked sensors to true, and the second pass writes all
            // three. As long as one box is checked, the node never sees all three false between
            // writes. For example, going from A-only to B-only first gives A and B, then B.
            if (_sensorSelectionModified)
            {
                //The minimum value the user can select can be 1 three different ways.  We want to preserve the
                //order of priority A, B, C so grab the ones that are checked.
                if (sensorACheckBox.Checked)
                {
                    ((DSCMultiSampleCortexNode)_instrument.TheMercuryInstrument.Cortex).UseSampleA = sensorACheckBox.Checked;
                }
                // Each first-pass assignment writes true, because it runs only when its box is
                // checked.
                if (sensorBCheckBox.Checked)
                {
                    ((DSCMultiSampleCortexNode)_instrument.TheMercuryInstrument.Cortex).UseSampleB = sensorBCheckBox.Checked;
                }
                if (sensorCCheckBox.Checked)
                {
                    ((DSCMultiSampleCortexNode)_instrument.TheMercuryInstrument.Cortex).UseSampleC = sensorCCheckBox.Checked;
                }

                ((DSCMultiSampleCortexNode)_instrument.TheMercuryInstrument.Cortex).UseSampleA = sensorACheckBox.Checked;
                ((DSCMultiSampleCortexNode)_instrument.TheMercuryInstrument.Cortex).UseSampleB = sensorBCheckBox.Checked;
                ((DSCMultiSampleCortexNode)_instrument.TheMercuryInstrument.Cortex).UseSampleC = sensorCCheckBox.Checked;
            }

            // success starts as true and no step above changes it.
            return success;
        }

        /// <summary>
        /// Before the camera or photocalorimeter is turned on, an online and enabled autosampler
        /// must have its lid open and then be disabled. The lid command and the disabling run on a
        /// worker task, and the method waits for it, so a failed lid move returns false.
        /// </summary>
        private bool OpenLidDisableAutoSampler()
        {
            // Stays true when the autosampler is offline or disabled, or when the lid was already
            // open or opened. Only a failed lid command makes it false.
            var ok = true;
            // An offline or disabled autosampler needs no preparation, so the method returns true
            // without touching it.
            if (_autosampler.IsOnline && _autosampler.IsEnabled)
            {
                // The command result is read with .Result inside the task.
                Task.Factory.StartNew(() =>
                    {
                        // The open command is sent only when the lid reports closed. Any other lid
                        // state goes straight to disabling.
                        if (_autosampler.LidStatus == MercuryMoveLidState.MercuryASClose)
                        {
                            var openLid = new InstrumentMercuryTypes.Actions.Commands.AutoSampler.
                                              MercuryCmdASMoveLidAction()
                                          {
                                              MoveLid =
                                                  InstrumentSupport.MercuryMoveLidState.MercuryASOpen
                                          };
                            // The calling thread is blocked twice over: .Result waits for the
                            // command inside the task, and Wait blocks until the task ends. An
                            // exception thrown in the task comes out of Wait as an
                            // AggregateException.
                            var commandResult = _dscInstrument.SendCommand(
                                openLid, null).Result;
                            if (commandResult != MercuryDeviceSupport.InstrumentCommandResult.CommandResultSuccess)
                            {
                                ok = false;
                            }
                        }
                        // The autosampler is disabled only if the lid was already open or opened
                        // successfully. After a failed open it stays enabled, and the caller rolls
                        // back the camera or PCA.
                        if (ok)
                        {
                            _autosampler.IsEnabled = false;
                        }
                    }).Wait();
            }

            // ok is a captured local that the task writes, and it is read only after Wait has
            // returned.
            return ok;
        }
        #endregion

        /// <summary>
        /// InitializeComponent subscribes this to tableLayoutPanel1.Paint. It draws nothing, so the
        /// panel paints normally.
        /// </summary>
        private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {
        }
    }
}
#pragma warning restore 1591
