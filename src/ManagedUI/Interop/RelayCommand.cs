using System;
using System.Windows.Input;
using Cnc.Dorriria.MachineDefinition.Configuration.Observable;

namespace ManagedUI.Interop
{
	/// <summary>
	/// A command that runs an action with its parameter; it can always execute.
	/// </summary>
	public sealed class RelayCommand : ICommand
	{
		private readonly Action<object> m_Execute;

		public RelayCommand(Action<object> execute)
		{
			m_Execute = execute;
		}

		/// <summary>
		/// A command that asks the native model to run the named command with the parameter.
		/// </summary>
		public static unsafe RelayCommand Forward(IObservableModelProxy* model, string command)
		{
			return new RelayCommand(parameter => model->Execute(command, parameter?.ToString()));
		}

		public event EventHandler CanExecuteChanged
		{
			add { }
			remove { }
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			m_Execute(parameter);
		}
	}
}
