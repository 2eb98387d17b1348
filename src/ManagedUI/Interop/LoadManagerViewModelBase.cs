/*
 * Wraps a native load-manager model for data binding: the constructor takes shared ownership of
 * the model and subscribes an observer that calls RaisePropertyChanged on each native change.
 * Derived view models build child view models and register a destroy method for each one.
 * Dispose(true) runs those methods once, then releases the observer and then the model holder,
 * each step in a finally so a throw does not skip the later ones.
 */
using System;
using System.ComponentModel;
using Cnc.Dorriria.MachineDefinition.Configuration.Observable;

namespace ManagedUI.Interop
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public unsafe partial class LoadManagerViewModelBase : IViewModelBase, IDisposable
	{
		public static string IsInvalidPropertyName;
		public static string ErrorSeverity;
		public static string WarningSeverity;
		public static string InformationSeverity;

		/// <summary>
		/// Holds the model through a shared holder; RawNativeModel reads the pointer back out of
		/// it.
		/// </summary>
		protected readonly LoadManagerNativeHandle m_spNativeModel;
		protected IObservableModelProxy* m_pModelProxy;
		protected bool m_InPropertyDestroyer;
		private readonly LoadObserverNativeHandle m_spModelObserver;
		private bool m_IsDisposed;
		/// <summary>
		/// Multicast delegate built up by RegisterPropertyDestroyer; null until the first
		/// registration.
		/// </summary>
		private Action m_PropertyDestroyer;

		/// <summary>
		/// Wraps the native object; its proxy is the object's first base, and the observer tells
		/// this view model of each value that changes.
		/// </summary>
		public LoadManagerViewModelBase(ILoadManager* model)
		{
			m_spNativeModel = new LoadManagerNativeHandle(model);
			m_pModelProxy = (IObservableModelProxy*)model;
			m_spModelObserver = new LoadObserverNativeHandle(m_pModelProxy, this);
		}

		/// <summary>
		/// Runs the registered property destroyers once.
		/// </summary>
		private void DisposeManaged()
		{
			if (!m_IsDisposed)
			{
				m_IsDisposed = true;
				// Calls each destroyer in registration order; if one throws, the ones after it are
				// skipped.
				m_PropertyDestroyer?.Invoke();
			}
		}

		public virtual event PropertyChangedEventHandler PropertyChanged;

		public virtual event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

		public virtual void RaisePropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public void RaiseErrorsChanged(string propertyName)
		{
			ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
		}

		[Browsable(false)]
		public ILoadManager* RawNativeModel
		{
			get { return m_spNativeModel.GetLoadManagerPointer(); }
		}

		protected void RegisterPropertyDestroyer(Action destroyer)
		{
			// A destroyer already in the list, compared by target and method, is not added again,
			// so registering the same method twice on one instance still runs it once.
			if (m_PropertyDestroyer == null || Array.LastIndexOf(m_PropertyDestroyer.GetInvocationList(), destroyer) == -1)
				m_PropertyDestroyer = (Action)Delegate.Combine(m_PropertyDestroyer, destroyer);
		}

		protected void InitializeCollection(ref TreeItemCollection field, ITreeItemCollection* collection)
		{
			field = new TreeItemCollection((ItemCollectionNative*)collection);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposing)
				return;

			try
			{
				DisposeManaged();
			}
			finally
			{
				try
				{
					// The observer is released before the model holder it watches.
					m_spModelObserver.Dispose();
				}
				finally
				{
					m_spNativeModel.Dispose();
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
