using System;
using System.Runtime.ExceptionServices;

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
