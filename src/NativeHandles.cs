/*
 * Six sealed holders, each owning one native allocation in pPtr and sharing one lifecycle. Model
 * and collection-observer holders are made with shared_ptr.Make, the two property observers with
 * shared_ptr.Observe and a view model's RaisePropertyChanged callback, and the wrapping holder
 * with WrappingNative.Create. Dispose resets the held object, frees the allocation and suppresses
 * the finalizer; the finalizer only frees. Pointer getters dereference the allocation's first slot
 * to read the held pointer.
 */
using System;
using std;
using ManagedUI.Interop;
using Cnc.Dorriria.MachineDefinition.Configuration.Observable;

public sealed unsafe partial class TreeItemNativeHandle : IDisposable
{
	private TreeItemNative* pPtr;

	public TreeItemNativeHandle(ITreeItem* model)
	{
		pPtr = shared_ptr.Make<TreeItemNative>(model);
	}

	/// <summary>
	/// Resets the holder, then frees it; a second call does nothing.
	/// </summary>
	private void DestroyNative()
	{
		// Reset comes before Free, so the held object is released while the holder's memory is
		// still allocated.
		reset();
		FinalizeNative();
	}

	/// <summary>
	/// Frees the holder's native memory only.
	/// </summary>
	private void FinalizeNative()
	{
		NativeMethods.Free(pPtr);
		// Cleared so the field no longer points at freed memory.
		pPtr = null;
	}

	~TreeItemNativeHandle()
	{
		// Reached only when Dispose was never called, since Dispose suppresses finalization; it
		// frees without the reset step.
		Dispose(false);
	}

	public ITreeItem* GetTreeItemPointer()
	{
		return *(ITreeItem**)pPtr;
	}

	/// <summary>
	/// Returns the same pointer as GetTreeItemPointer.
	/// </summary>
	public ITreeItem* op_MemberSelection()
	{
		return *(ITreeItem**)pPtr;
	}

	public void reset()
	{
		TreeItemNative.Reset(pPtr);
	}

	private void Dispose(bool disposing)
	{
		if (disposing)
			DestroyNative();
		else
			FinalizeNative();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}

public sealed unsafe partial class TreeItemCollectionNativeHandle : IDisposable
{
	private TreeItemCollectionNative* pPtr;

	/// <summary>
	/// Watches the tree item's proxy for the view model, as its model observer.
	/// </summary>
	public TreeItemCollectionNativeHandle(IObservableModelProxy* model, IViewModelBase viewModel)
	{
		// The view model's RaisePropertyChanged, bound to that instance, becomes the native
		// observer's change callback.
		pPtr = shared_ptr.Observe<TreeItemCollectionNative>(model, viewModel.RaisePropertyChanged);
	}

	private void DestroyNative()
	{
		reset();
		FinalizeNative();
	}

	private void FinalizeNative()
	{
		NativeMethods.Free(pPtr);
		pPtr = null;
	}

	~TreeItemCollectionNativeHandle()
	{
		Dispose(false);
	}

	public void reset()
	{
		TreeItemCollectionNative.Reset(pPtr);
	}

	private void Dispose(bool disposing)
	{
		if (disposing)
			DestroyNative();
		else
			FinalizeNative();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}

public sealed unsafe partial class WrappingNativeHandle : IDisposable
{
	private WrappingNative* pPtr;

	private void DestroyNative()
	{
		reset();
		FinalizeNative();
	}

	private void FinalizeNative()
	{
		NativeMethods.Free(pPtr);
		pPtr = null;
	}

	public WrappingNativeHandle(NativeBuffer64* buffer)
	{
		pPtr = WrappingNative.Create(buffer);
	}

	~WrappingNativeHandle()
	{
		Dispose(false);
	}

	public NativeBuffer64* GetWrappedPointer()
	{
		// This buffer pointer is what TreeItemCollection hands to CollectionItemNative.Create.
		return *(NativeBuffer64**)pPtr;
	}

	public void reset()
	{
		WrappingNative.Reset(pPtr);
	}

	private void Dispose(bool disposing)
	{
		if (disposing)
			DestroyNative();
		else
			FinalizeNative();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}

public sealed unsafe partial class CollectionObserverHandle : IDisposable
{
	private CollectionObserverNative* pPtr;

	public CollectionObserverHandle(CollectionItemNative* observer)
	{
		pPtr = shared_ptr.Make<CollectionObserverNative>(observer);
	}

	private void DestroyNative()
	{
		reset();
		FinalizeNative();
	}

	private void FinalizeNative()
	{
		NativeMethods.Free(pPtr);
		pPtr = null;
	}

	~CollectionObserverHandle()
	{
		Dispose(false);
	}

	public CollectionItemNative* GetTargetPointer()
	{
		// TreeItemCollection checks this for null to decide whether to raise collection events.
		return *(CollectionItemNative**)pPtr;
	}

	public CollectionItemNative* op_MemberSelection()
	{
		// Same value as GetTargetPointer; TreeItemCollection passes it to Attach and Detach.
		return *(CollectionItemNative**)pPtr;
	}

	public void reset()
	{
		CollectionObserverNative.Reset(pPtr);
	}

	private void Dispose(bool disposing)
	{
		if (disposing)
			DestroyNative();
		else
			FinalizeNative();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}

public sealed unsafe partial class LoadManagerNativeHandle : IDisposable
{
	private LoadManagerNative* pPtr;

	public LoadManagerNativeHandle(ILoadManager* model)
	{
		// Same Make pattern as TreeItemNativeHandle, for a load-manager model.
		pPtr = shared_ptr.Make<LoadManagerNative>(model);
	}

	private void DestroyNative()
	{
		reset();
		FinalizeNative();
	}

	private void FinalizeNative()
	{
		NativeMethods.Free(pPtr);
		pPtr = null;
	}

	~LoadManagerNativeHandle()
	{
		Dispose(false);
	}

	public ILoadManager* GetLoadManagerPointer()
	{
		// Read by LoadManagerViewModelBase.RawNativeModel.
		return *(ILoadManager**)pPtr;
	}

	public ILoadManager* op_MemberSelection()
	{
		return *(ILoadManager**)pPtr;
	}

	public void reset()
	{
		LoadManagerNative.Reset(pPtr);
	}

	private void Dispose(bool disposing)
	{
		if (disposing)
			DestroyNative();
		else
			FinalizeNative();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}

public sealed unsafe partial class LoadObserverNativeHandle : IDisposable
{
	private LoadObserverNative* pPtr;

	public LoadObserverNativeHandle(IObservableModelProxy* model, IViewModelBase viewModel)
	{
		// Same pattern as the tree item observer; LoadManagerViewModelBase passes itself as the
		// view model.
		pPtr = shared_ptr.Observe<LoadObserverNative>(model, viewModel.RaisePropertyChanged);
	}

	private void DestroyNative()
	{
		reset();
		FinalizeNative();
	}

	private void FinalizeNative()
	{
		NativeMethods.Free(pPtr);
		pPtr = null;
	}

	~LoadObserverNativeHandle()
	{
		Dispose(false);
	}

	public void reset()
	{
		LoadObserverNative.Reset(pPtr);
	}

	private void Dispose(bool disposing)
	{
		if (disposing)
			DestroyNative();
		else
			FinalizeNative();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
