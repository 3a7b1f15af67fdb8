/*
 * Windows Forms tab that hosts a T1CalView for the document in an ElementHost beneath a header
 * control. It prints whatever text the view's model builds. The constructor does not set the
 * header text, so the header shows only what the designer resources give it.
 * CreateDefaultViewSettings returns the T1CalSettings used for this tab.
 */
using System;
using System.ComponentModel;
using System.Windows;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentGeneralUI;
using CalroVex.Mercury.GeneralUI.TAFileSystemTiller;
using CalroVex.Utils;



namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.T1
{
	public class T1CalTab : PrintableDocTabFromStringBase
	{
		private IContainer components;
		private TriosHeaderControl triosHeaderControl1;
		private System.Windows.Forms.Integration.ElementHost elementHost1;

		#region Constructors
		/// <param name="doc"></param>
		/// <param name="settings"></param>
		public T1CalTab(IAppDoc doc, IAppViewSettings settings)
			: base(doc, settings)
		{
			this.Title = CalroVex.ThermalResources.Properties.Resources.CalibrationResultsTabName;
			// Controls must exist before the host's child is set below.
			InitializeComponent();
			this.VisibleChanged += new System.EventHandler(this.onVisibleChng);
			this.elementHost1.Child = new T1CalView(doc);
		}
		#endregion

		protected override string PrintString
		{
			get
			{
				T1CalView viewer = this.elementHost1.Child as T1CalView;
				if (viewer != null)
				{
					return viewer.ViewModel.PrintString;
				}
				// Without a T1CalView in the host, for instance when the child is null, the
				// printed text is empty.
				return "";
			}
		}

		private void onVisibleChng(object sender, EventArgs e)
		{
		}

		#region CreateDefaultViewSettings
		public static IAppViewSettings CreateDefaultViewSettings()
		{
			return new T1CalSettings();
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
			
			// SpecialDispose is called on both the disposing and the finalizer path, before the
			// base class disposes.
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
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(T1CalTab));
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
			// T1CalTab
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.elementHost1);
			this.Controls.Add(this.triosHeaderControl1);
			this.Name = "T1CalTab";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
