// Plain stand-ins for the host's Windows Forms controls: the captioned border of the options
// pages, the header strip of the result tabs and the printable document tab base.
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Utils;

namespace CalroVex.Utils
{
	/// <summary>A plain captioned border.</summary>
	public class OptionsBorderBox : GroupBox
	{
	}
}

namespace CalroVex.InstrumentGeneralUI
{
	/// <summary>A header strip showing an image and a text.</summary>
	public class TriosHeaderControl : UserControl
	{
		private readonly Label _label = new Label { Dock = DockStyle.Fill, ImageAlign = ContentAlignment.MiddleLeft, TextAlign = ContentAlignment.MiddleCenter };

		public TriosHeaderControl()
		{
			Controls.Add(_label);
		}

		public Image HeaderImage
		{
			set { _label.Image = value; }
		}

		public string HeaderText
		{
			set { _label.Text = value; }
		}
	}
}

namespace CalroVex.Mercury.GeneralUI.TAFileSystemTiller
{
	/// <summary>A document tab whose report is a string.</summary>
	public abstract class PrintableDocTabFromStringBase : UserControl
	{
		protected PrintableDocTabFromStringBase(IAppDoc doc, IAppViewSettings settings)
		{
		}

		public string Title { get; set; }

		protected abstract string PrintString { get; }
	}
}
