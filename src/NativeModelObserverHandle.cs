using System;
using System.Runtime.ExceptionServices;
using Cnc.Dorriria.MachineDefinition.Configuration.Observable;
using ManagedUI.Interop;

/// <summary>
/// Owns a native shared pointer to a model observer.
/// </summary>
public sealed partial class NativeModelObserverHandle : IDisposable
{
    /// <summary>
    /// Points to the native shared pointer that holds the model observer.
    /// </summary>
    private unsafe std.NativeModelObserver2* pPtr;

    /// <summary>
    /// Attaches an observer to model that tells viewModel the name of each value that changes.
    /// </summary>
    public unsafe NativeModelObserverHandle(IObservableModelProxy* model, IViewModelBase viewModel)
    {
        pPtr = std.shared_ptr.Observe<std.NativeModelObserver2>(model, viewModel.RaisePropertyChanged);
    }

    /// <summary>
    /// Detaches and frees the observer, then frees the shared pointer; a second call does nothing.
    /// </summary>
    private unsafe void ReleaseManaged()
    {
        reset();
        ReleaseNative();
    }

    /// <summary>
    /// Frees the shared pointer's native memory only.
    /// </summary>
    private unsafe void ReleaseNative()
    {
        NativeMethods.Free(pPtr);
        pPtr = null;
        GC.KeepAlive(this);
    }

    /// <summary>
    /// The finalizer runs only when Dispose was never called.
    /// </summary>
    ~NativeModelObserverHandle()
    {
        Dispose(false);
    }

    /// <summary>
    /// Releases the held observer.
    /// </summary>
    public unsafe void reset()
    {
        // Drops the observer held by the shared pointer.
        NativeMethods.ResetModelObserver(pPtr);
        GC.KeepAlive(this);
    }

    [HandleProcessCorruptedStateExceptions]
    protected void Dispose(bool disposing)
    {
        // The managed path runs on explicit disposal, the native path from the finalizer.
        if (disposing)
        {
            ReleaseManaged();
        }
        else
        {
            ReleaseNative();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        // Suppression prevents a second release from the finalizer.
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}
