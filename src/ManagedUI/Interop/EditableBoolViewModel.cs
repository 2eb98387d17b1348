using System;
using System.ComponentModel;
using Cnc.Dorriria.MachineDefinition.Configuration.Observable;

namespace ManagedUI.Interop
{
	/// <summary>
	/// One editable flag of a native object: Value reads and writes the native value, and a native
	/// change raises PropertyChanged("Value") until the view model is disposed.
	/// </summary>
	public unsafe class EditableBoolViewModel : IViewModelBase, IDisposable
	{
		private readonly IObservableModelProxy* m_pValue;
		private readonly NativeModelObserverHandle m_spObserver;

		public EditableBoolViewModel(IObservableModelProxy* value)
		{
			m_pValue = value;
			m_spObserver = new NativeModelObserverHandle(value, this);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public void RaisePropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public bool Value
		{
			get { return m_pValue->GetBool("Value"); }
			set { m_pValue->SetBool("Value", value); }
		}

		public void Dispose()
		{
			m_spObserver.Dispose();
		}
	}
}
