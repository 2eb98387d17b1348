using System;
using System.Runtime.ExceptionServices;

using Cnc.Dorriria.MachineDefinition.Configuration.Observable;

/// <summary>
/// Owns a native shared pointer to the save manager model.
/// </summary>
public sealed partial class NativeModelHandle : IDisposable
{
    /// <summary>
    /// Points to a native shared pointer whose first field holds the ISaveManager pointer.
    /// </summary>
    private unsafe std.NativeModel* pPtr;

    public unsafe NativeModelHandle(ISaveManager* model)
    {
        pPtr = std.shared_ptr.Make<std.NativeModel>(model);
    }

    /// <summary>
    /// Resets the held model, then frees the shared pointer; a second call does nothing.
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
    /// The finalizer runs only when Dispose was never called, because Dispose suppresses it.
    /// </summary>
    ~NativeModelHandle()
    {
        Dispose(false);
    }

    /// <summary>
    /// Gets the raw pointer held by the shared pointer.
    /// </summary>
    public unsafe ISaveManager* GetSaveManager()
    {
        // Reads the raw pointer held by the shared pointer; ownership stays with this handle.
        ISaveManager* model = *(ISaveManager**)pPtr;
        GC.KeepAlive(this);
        return model;
    }

    /// <summary>
    /// The same read as GetSaveManager, used as the -&gt; operator.
    /// </summary>
    public unsafe ISaveManager* op_MemberSelection()
    {
        ISaveManager* model = *(ISaveManager**)pPtr;
        GC.KeepAlive(this);
        return model;
    }

    /// <summary>
    /// Releases the held model.
    /// </summary>
    public unsafe void reset()
    {
        // Drops the held model; afterwards, reading the pointer yields whatever the native reset
        // leaves behind.
        NativeMethods.ResetNativeModel(pPtr);
        GC.KeepAlive(this);
    }

    [HandleProcessCorruptedStateExceptions]
    protected void Dispose(bool disposing)
    {
        // Explicit disposal releases through the managed path; the finalizer releases only native
        // memory.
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
