using System.Windows.Controls;
using CalroVex.Utils;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.HeatCapacity
{
	/// <summary>
	/// WPF view of a heat capacity calibration result; it creates its view model and binds to it.
	/// </summary>
	public class HeatCpCalView : UserControl
	{
		public HeatCpCalView(IAppDoc doc)
		{
			ViewModel = new HeatCpCalViewModel(doc);
			DataContext = ViewModel;
		}

		public HeatCpCalViewModel ViewModel { get; }
	}
}
