/*
 * Windows Forms tab that shows heat capacity calibration results by hosting a WPF HeatCpCalView
 * inside an ElementHost beneath a header control. The constructor builds the designer controls
 * first. It then creates the view for the document, copies the view model's title into the header
 * and makes the view the host's child. PrintString reads the text to print back from that hosted
 * view, and CreateDefaultViewSettings supplies the matching HeatCpCalSettings.
 */
using System;
using System.ComponentModel;
using System.Windows;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentGeneralUI;
using CalroVex.Mercury.GeneralUI.TAFileSystemTiller;
using CalroVex.Utils;



namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.HeatCapacity
{
	public class HeatCpCalTab : PrintableDocTabFromStringBase
	{
		private IContainer components;
		private TriosHeaderControl triosHeaderControl1;
		private System.Windows.Forms.Integration.ElementHost elementHost1;

		#region Constructors
		/// <param name="doc"></param>
		/// <param name="settings"></param>
		public HeatCpCalTab(IAppDoc doc, IAppViewSettings settings)
         : base(doc, settings)
		{
			this.Title = CalroVex.ThermalResources.Properties.Resources.CalibrationResultsTabName;
			// InitializeComponent must run before the lines below, because it creates the header
			// control and the host they use.
			InitializeComponent();
			this.VisibleChanged += new System.EventHandler(this.onVisibleChng);
         HeatCpCalView heatCpCalView = new HeatCpCalView(doc);
         this.triosHeaderControl1.HeaderText = heatCpCalView.ViewModel.Title;
         this.elementHost1.Child = heatCpCalView;
		}
		#endregion

		protected override string PrintString
		{
			get
			{
				HeatCpCalView viewer = this.elementHost1.Child as HeatCpCalView;
				if (viewer != null)
				{
					return viewer.ViewModel.PrintString;
				}
				// When the host's child is not a HeatCpCalView, for instance when it is still
				// null, the tab prints an empty string.
				return "";
			}
		}

		private void onVisibleChng(object sender, EventArgs e)
		{
		}

		#region CreateDefaultViewSettings
		public static IAppViewSettings CreateDefaultViewSettings()
		{
			return new HeatCpCalSettings();
		}
		#endregion

		public void SpecialDispose(bool disposing)
		{
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			
			// SpecialDispose runs before the base Dispose, whether or not disposing is true.
			SpecialDispose(disposing);
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HeatCpCalTab));
			this.triosHeaderControl1 = new CalroVex.InstrumentGeneralUI.TriosHeaderControl();
			this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
			this.SuspendLayout();
			// 
			// triosHeaderControl1
			// 
			resources.ApplyResources(this.triosHeaderControl1, "triosHeaderControl1");
			this.triosHeaderControl1.HeaderImage = ((System.Drawing.Image)(resources.GetObject("triosHeaderControl1.HeaderImage")));
			this.triosHeaderControl1.Name = "triosHeaderControl1";
			// 
			// elementHost1
			// 
			resources.ApplyResources(this.elementHost1, "elementHost1");
			this.elementHost1.BackColor = System.Drawing.SystemColors.Window;
			this.elementHost1.Name = "elementHost1";
			this.elementHost1.Child = null;
			// 
			// HeatCpCalTab
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.elementHost1);
			this.Controls.Add(this.triosHeaderControl1);
			this.Name = "HeatCpCalTab";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
