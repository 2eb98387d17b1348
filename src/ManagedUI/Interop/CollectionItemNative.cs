using System.Collections.Generic;
using Cnc.Dorriria.MachineDefinition.Configuration.Observable;
using std;
using TaltaVex.ViewModels.Configuration;

namespace ManagedUI.Interop
{
	/// <summary>
	/// The native observer of an item collection: keeps a list of item view models in step with the
	/// native collection, making each inserted item's view model through the collection's wrapping
	/// and disposing each removed one.
	/// </summary>
	public unsafe struct CollectionItemNative
	{
		private ItemCollectionNative* m_pCollection;
		private NativeBuffer64* m_pObserver;

		public static CollectionItemNative* Create(ItemCollectionNative* collection, NativeBuffer64* wrapping, IList<TreeItemViewModel> items)
		{
			CollectionItemNative* self = NativeMethods.New<CollectionItemNative>();
			self->m_pCollection = collection;
			self->m_pObserver = NativeBuffer64.Create(new ItemCollectionNative.Observer((index, item, inserted) =>
			{
				if (inserted)
				{
					items.Insert(index, ((TreeItemCollection.ProxyWrapping)wrapping->Target)((IObservableModelProxy*)item));
					return;
				}
				TreeItemViewModel removed = items[index];
				items.RemoveAt(index);
				removed?.Dispose();
			}));
			return self;
		}

		/// <summary>
		/// Wraps the items already in the collection, then follows its inserts and removals.
		/// </summary>
		public static void Attach(CollectionItemNative* self)
		{
			ItemCollectionNative.Observer observer = (ItemCollectionNative.Observer)self->m_pObserver->Target;
			for (int index = 0; index < self->m_pCollection->Count; index++)
				observer(index, (*self->m_pCollection)[index], true);
			self->m_pCollection->Attach(self->m_pObserver);
		}

		public static void Detach(CollectionItemNative* self)
		{
			if (self != null)
				self->m_pCollection->Detach(self->m_pObserver);
		}

		/// <summary>
		/// Run when its holder is reset: detaches, then frees the observer and itself.
		/// </summary>
		public static void Destroy(CollectionItemNative* self)
		{
			Detach(self);
			NativeBuffer64.Destroy(self->m_pObserver);
			NativeMethods.Free(self);
		}
	}
}
