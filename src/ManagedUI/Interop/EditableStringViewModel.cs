using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Cnc.Dorriria.MachineDefinition.Configuration.Observable;
using msclr.interop;

namespace ManagedUI.Interop
{
	/// <summary>
	/// One editable string of a native object: Value reads and writes the native value, and a
	/// native change raises PropertyChanged("Value") until the view model is disposed.
	/// </summary>
	public unsafe class EditableStringViewModel : IViewModelBase, IDisposable
	{
		private readonly IObservableModelProxy* m_pValue;
		private readonly NativeModelObserverHandle m_spObserver;

		public EditableStringViewModel(IObservableModelProxy* value)
		{
			m_pValue = value;
			m_spObserver = new NativeModelObserverHandle(value, this);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public void RaisePropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public string Value
		{
			get { return Marshal.PtrToStringUni((IntPtr)m_pValue->GetString("Value")); }
			set
			{
				using (marshal_context context = new marshal_context())
				{
					char* text;
					context._clean_up_list.AddLast(new UnmanagedUnicodeString(&text, value));
					m_pValue->SetString("Value", text);
				}
			}
		}

		public void Dispose()
		{
			m_spObserver.Dispose();
		}
	}
}
