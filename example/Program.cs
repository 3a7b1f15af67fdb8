// The start program: does the host's part for the DSC options pages. It creates the stand-in
// application and DSC instrument plug-in (single-sample, or multi-sample with the argument
// "multi") and shows the options dialog with both pages.
using System;
using System.Linq;
using System.Windows.Forms;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.Mercury.DSCUI.Options;
using CalroVex.Utils;

namespace CalroVex.Mercury.DSCUI.Example
{
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			var instrument = new TriosMercuryDSCInstrument(new DSCInstrument(args.Contains("multi")));
			MainApp.App = new HostApplication { Instrument = instrument };
			Application.EnableVisualStyles();
			Application.Run(new OptionsDialog(new DSCGeneralOptions(instrument), new DSCCoolerOptions(instrument)));
		}
	}

	/// <summary>The host's options dialog: a tab a page, OK saves every page once all validate.</summary>
	public class OptionsDialog : Form
	{
		public OptionsDialog(params IOptionsPanel[] pages)
		{
			Text = "DSC Options";
			ClientSize = new System.Drawing.Size(500, 520);
			var tabs = new TabControl { Dock = DockStyle.Fill };
			foreach (var page in pages)
			{
				var tab = new TabPage(page == pages[0] ? "General" : "Cooler");
				tab.Controls.Add((Control)page);
				page.ParentControl = tab;
				tabs.TabPages.Add(tab);
			}
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			ok.Click += (s, e) =>
			{
				if (pages.All(p => p.Validate()))
				{
					foreach (var page in pages)
					{
						page.SaveDataChanges(true);
					}
					Close();
				}
			};
			cancel.Click += (s, e) => Close();
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			Controls.Add(tabs);
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;
		}
	}
}
