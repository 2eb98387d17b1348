/*
 * Presents a native item collection as a read-only observable list of TreeItemViewModel objects. A
 * wrapping delegate that turns each native proxy into a TreeItemViewModel is placed in a native
 * buffer, and a collection observer is built from the native collection, that buffer and the inner
 * ObservableCollection, then attached. Dispose stops the wrapping, detaches the observer, disposes
 * the items and then frees both holders.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Cnc.Dorriria.MachineDefinition.Configuration.Observable;
using TaltaVex.ViewModels.Configuration;

namespace ManagedUI.Interop
{
	public unsafe partial class TreeItemCollection : ReadOnlyObservableCollection<TreeItemViewModel>, IDisposable
	{
		public delegate TreeItemViewModel ProxyWrapping(IObservableModelProxy* proxy);

		private bool m_IsDisposed;
		private ProxyWrapping m_ProxyWrapping;
		private readonly WrappingNativeHandle m_spWrapping;
		private readonly CollectionObserverHandle m_spCollectionObserver;

		/// <summary>
		/// Wraps the native collection's items, made into view models through the wrapping, and
		/// follows the collection's inserts and removals.
		/// </summary>
		public TreeItemCollection(ItemCollectionNative* collection)
			: base(new ObservableCollection<TreeItemViewModel>())
		{
			// Kept in a field so the delegate stays reachable from managed code for the
			// collection's lifetime.
			m_ProxyWrapping = proxy => new TreeItemViewModel((ITreeItem*)proxy);
			m_spWrapping = new WrappingNativeHandle(std.NativeBuffer64.Create(m_ProxyWrapping));
			m_spCollectionObserver = new CollectionObserverHandle(CollectionItemNative.Create(collection, m_spWrapping.GetWrappedPointer(), ObservableItems));
			CollectionItemNative.Attach(m_spCollectionObserver.op_MemberSelection());
		}

		protected ObservableCollection<TreeItemViewModel> ObservableItems
		{
			// The cast holds because the constructor passes an ObservableCollection to the base
			// class.
			get { return (ObservableCollection<TreeItemViewModel>)Items; }
		}

		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
		{
			// Once the observer holder has no target, change events from the inner list are
			// dropped instead of raised.
			if (m_spCollectionObserver.GetTargetPointer() != null)
				base.OnCollectionChanged(args);
		}

		private void DisposeManaged()
		{
			m_spWrapping.reset();
			m_ProxyWrapping = null;
			CollectionItemNative.Detach(m_spCollectionObserver.op_MemberSelection());
			m_spCollectionObserver.reset();

			foreach (TreeItemViewModel item in ObservableItems)
			{
				item?.Dispose();
			}

			// Set last, so if any step above throws the flag stays false and a later Dispose tries
			// again.
			m_IsDisposed = true;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposing || m_IsDisposed)
				return;

			try
			{
				DisposeManaged();
			}
			finally
			{
				try
				{
					m_spCollectionObserver.Dispose();
				}
				finally
				{
					m_spWrapping.Dispose();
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
