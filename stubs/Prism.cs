// Plain stand-in for Prism.Core's DelegateCommand<T> (the package is not served here): a command
// that runs a delegate, optionally guarded by another.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
	public class DelegateCommand<T> : ICommand
	{
		private readonly Action<T> _execute;
		private readonly Func<T, bool> _canExecute;

		public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
		{
			_execute = execute;
			_canExecute = canExecute;
		}

		public event EventHandler CanExecuteChanged { add { } remove { } }

		public bool CanExecute(T parameter)
		{
			return _canExecute == null || _canExecute(parameter);
		}

		public void Execute(T parameter)
		{
			_execute(parameter);
		}

		bool ICommand.CanExecute(object parameter)
		{
			return CanExecute((T)parameter);
		}

		void ICommand.Execute(object parameter)
		{
			Execute((T)parameter);
		}
	}
}
