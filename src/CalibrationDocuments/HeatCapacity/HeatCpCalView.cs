using System.Windows.Controls;
using System.Windows.Data;
using CalroVex.Utils;
using GSO = CalroVex.ThermalResources.Properties.Resources;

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

			var description = new TextBlock();
			description.SetBinding(TextBlock.TextProperty, new Binding("HeatCpSummary.Description"));
			var panel = new StackPanel();
			panel.Children.Add(description);
			panel.Children.Add(new Button { Content = GSO.Apply, Command = ViewModel.ApplyCommand });
			Content = panel;
		}

		public HeatCpCalViewModel ViewModel { get; }
	}
}
