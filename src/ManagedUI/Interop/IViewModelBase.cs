using System.ComponentModel;

namespace ManagedUI.Interop
{
	/// <summary>
	/// A view model over a native object; its native observer calls RaisePropertyChanged with the
	/// name of each value that changes.
	/// </summary>
	public interface IViewModelBase : INotifyPropertyChanged
	{
		void RaisePropertyChanged(string propertyName);
	}
}
