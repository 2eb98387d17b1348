/*
 * Binds a native tree item to the UI: the constructor takes shared ownership of the item and hooks
 * a watcher that reports each native change through RaisePropertyChanged. Subclasses create their
 * child view models and register one destroy method per property. On Dispose(true) those methods
 * run once, then the watcher handle and the item holder are released in that order, nested in
 * finally blocks so an earlier failure does not skip a later step.
 */
using System;
using System.ComponentModel;
using Cnc.Dorriria.MachineDefinition.Configuration.Observable;

namespace ManagedUI.Interop
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public unsafe partial class TreeViewModelBase : IViewModelBase, IDisposable
	{
		public static string IsInvalidPropertyName;
		public static string ErrorSeverity;
		public static string WarningSeverity;
		public static string InformationSeverity;

		protected readonly TreeItemNativeHandle m_spNativeModel;
		protected IObservableModelProxy* m_pModelProxy;
		protected bool m_InPropertyDestroyer;
		/// <summary>
		/// Built with shared_ptr.Observe; its callback is this object's RaisePropertyChanged.
		/// </summary>
		private readonly TreeItemCollectionNativeHandle m_spModelObserver;
		private bool m_IsDisposed;
		private Action m_PropertyDestroyer;

		/// <summary>
		/// Wraps the native object; its proxy is the object's first base, and the observer tells
		/// this view model of each value that changes.
		/// </summary>
		public TreeViewModelBase(ITreeItem* model)
		{
			m_spNativeModel = new TreeItemNativeHandle(model);
			m_pModelProxy = (IObservableModelProxy*)model;
			m_spModelObserver = new TreeItemCollectionNativeHandle(m_pModelProxy, this);
		}

		/// <summary>
		/// Runs the registered property destroyers once.
		/// </summary>
		private void DisposeManaged()
		{
			if (!m_IsDisposed)
			{
				// The flag is set before the destroyers run, so a Dispose reached again from
				// inside one of them does nothing.
				m_IsDisposed = true;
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
		public ITreeItem* RawNativeModel
		{
			get { return m_spNativeModel.GetTreeItemPointer(); }
		}

		protected void RegisterPropertyDestroyer(Action destroyer)
		{
			// Example: registering DestroyNameProperty twice on the same instance finds the first
			// in the invocation list and adds nothing; Delegate.Combine with a null list just
			// returns the new destroyer.
			if (m_PropertyDestroyer == null || Array.LastIndexOf(m_PropertyDestroyer.GetInvocationList(), destroyer) == -1)
				m_PropertyDestroyer = (Action)Delegate.Combine(m_PropertyDestroyer, destroyer);
		}

		protected void InitializeCollection(ref TreeItemCollection field, ITreeItemCollection* collection)
		{
			// The field is assigned through the reference, so the caller's own field holds the new
			// collection.
			field = new TreeItemCollection((ItemCollectionNative*)collection);
		}

		protected virtual void Dispose(bool disposing)
		{
			// A finalizer-driven call does nothing here; each native handle frees its own memory
			// from its own finalizer.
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
