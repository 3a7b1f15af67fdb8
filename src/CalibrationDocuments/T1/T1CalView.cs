using System.Windows.Controls;
using CalroVex.Utils;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.T1
{
	/// <summary>
	/// WPF view of a T1 calibration result; it creates its view model and binds to it.
	/// </summary>
	public class T1CalView : UserControl
	{
		public T1CalView(IAppDoc doc)
		{
			ViewModel = new T1CalViewModel(doc);
			DataContext = ViewModel;
		}

		public T1CalViewModel ViewModel { get; }
	}
}
