using System.Windows.Controls;
using System.Windows.Data;
using CalroVex.Utils;
using GSO = CalroVex.ThermalResources.Properties.Resources;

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

			var description = new TextBlock();
			description.SetBinding(TextBlock.TextProperty, new Binding("T1Summary.Description"));
			var panel = new StackPanel();
			panel.Children.Add(description);
			panel.Children.Add(new Button { Content = GSO.GoTo, Command = ViewModel.GoToCommand });
			panel.Children.Add(new Button { Content = GSO.Apply, Command = ViewModel.ApplyCommand });
			Content = panel;
		}

		public T1CalViewModel ViewModel { get; }
	}
}
