using System;
using Cnc.Dorriria.MachineDefinition.Configuration.Observable;

public sealed partial class ChuckJawManagerHandle : IDisposable
{
    /// <summary>
    /// Points to a native holder whose first field is the manager interface pointer; GetManager
    /// reads that field.
    /// </summary>
    unsafe std.NativeChuckJawManager* pPtr;

    public unsafe ChuckJawManagerHandle(IAlignSolidChuckJawManager* model)
    {
        this.pPtr = std.shared_ptr.Make<std.NativeChuckJawManager>(model);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Resets the held manager, then frees the holder; a second call does nothing.
    /// </summary>
    unsafe void ReleaseManaged()
    {
        this.reset();
        this.ReleaseNative();
    }

    /// <summary>
    /// Frees the holder's native memory only.
    /// </summary>
    unsafe void ReleaseNative()
    {
        NativeMethods.Free(this.pPtr);
        this.pPtr = null;
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Dereferences pPtr without a check, so it must not be called after the handle is released or
    /// while pPtr is null.
    /// </summary>
    public unsafe IAlignSolidChuckJawManager*
    GetManager()
    {
        IAlignSolidChuckJawManager* model = *(IAlignSolidChuckJawManager**)pPtr;
        GC.KeepAlive(this);
        return model;
    }

    /// <summary>
    /// Returns the same pointer as GetManager; the name follows the C++ member-access operator for
    /// callers that use the handle like a smart pointer.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialNameAttribute()]
    public unsafe IAlignSolidChuckJawManager* op_MemberSelection()
    {
        IAlignSolidChuckJawManager* model = *(IAlignSolidChuckJawManager**)pPtr;
        GC.KeepAlive(this);
        return model;
    }

    /// <summary>
    /// Hands the held pointer to native code through NativeMethods.ResetChuckJawManager.
    /// </summary>
    public unsafe void reset()
    {
        NativeMethods.ResetChuckJawManager(pPtr);
        GC.KeepAlive(this);
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
    protected void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseManaged();
        }
        else
        {
            ReleaseNative();
        }
    }

    #region IDisposable Members

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    #endregion
}

public sealed partial class ModelObserverHandle : IDisposable
{
    /// <summary>
    /// Native observer that watches the model; NativeModelViewModel releases it before the model
    /// itself.
    /// </summary>
    unsafe std.NativeModelObserver* pPtr;

    public unsafe ModelObserverHandle(IObservableModelProxy* model, ManagedUI.Interop.IViewModelBase viewModel)
    {
        this.pPtr = std.shared_ptr.Observe<std.NativeModelObserver>(model, viewModel.RaisePropertyChanged);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Detaches and frees the observer, then frees the holder; a second call does nothing.
    /// </summary>
    unsafe void ReleaseManaged()
    {
        this.reset();
        this.ReleaseNative();
    }

    /// <summary>
    /// Frees the holder's native memory only.
    /// </summary>
    unsafe void ReleaseNative()
    {
        NativeMethods.Free(this.pPtr);
        this.pPtr = null;
        GC.KeepAlive(this);
    }

    public unsafe void reset()
    {
        NativeMethods.ResetChuckJawObserver(pPtr);
        GC.KeepAlive(this);
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
    protected void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseManaged();
        }
        else
        {
            ReleaseNative();
        }
    }

    #region IDisposable Members

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    #endregion
}

public sealed partial class GripperToZManagerHandle : IDisposable
{
    /// <summary>
    /// Same layout as ChuckJawManagerHandle: the first field of the native holder is the
    /// gripper-to-Z manager pointer.
    /// </summary>
    unsafe std.NativeGripperToZManager* pPtr;

    public unsafe GripperToZManagerHandle(IAlignSolidGripperToZManager* model)
    {
        this.pPtr = std.shared_ptr.Make<std.NativeGripperToZManager>(model);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Resets the held manager, then frees the holder; a second call does nothing.
    /// </summary>
    unsafe void ReleaseManaged()
    {
        this.reset();
        this.ReleaseNative();
    }

    /// <summary>
    /// Frees the holder's native memory only.
    /// </summary>
    unsafe void ReleaseNative()
    {
        NativeMethods.Free(this.pPtr);
        this.pPtr = null;
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Dereferences pPtr without a check, so it is valid only while the handle still owns its
    /// native object.
    /// </summary>
    public unsafe IAlignSolidGripperToZManager*
    GetManager()
    {
        IAlignSolidGripperToZManager* model = *(IAlignSolidGripperToZManager**)pPtr;
        GC.KeepAlive(this);
        return model;
    }

    [System.Runtime.CompilerServices.SpecialNameAttribute()]
    public unsafe IAlignSolidGripperToZManager* op_MemberSelection()
    {
        IAlignSolidGripperToZManager* model = *(IAlignSolidGripperToZManager**)pPtr;
        GC.KeepAlive(this);
        return model;
    }

    public unsafe void reset()
    {
        NativeMethods.ResetGripperToZManager(pPtr);
        GC.KeepAlive(this);
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
    protected void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseManaged();
        }
        else
        {
            ReleaseNative();
        }
    }

    #region IDisposable Members

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    #endregion
}

public sealed partial class GripperHandle : IDisposable
{
    /// <summary>
    /// Used as the model observer of GripperToZViewModelBase (its m_spModelObserver), although the
    /// handle's name does not say so.
    /// </summary>
    unsafe std.NativeGripper* pPtr;

    public unsafe GripperHandle(IObservableModelProxy* model, ManagedUI.Interop.IViewModelBase viewModel)
    {
        this.pPtr = std.shared_ptr.Observe<std.NativeGripper>(model, viewModel.RaisePropertyChanged);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Detaches and frees the observer, then frees the holder; a second call does nothing.
    /// </summary>
    unsafe void ReleaseManaged()
    {
        this.reset();
        this.ReleaseNative();
    }

    /// <summary>
    /// Frees the holder's native memory only.
    /// </summary>
    unsafe void ReleaseNative()
    {
        NativeMethods.Free(this.pPtr);
        this.pPtr = null;
        GC.KeepAlive(this);
    }

    public unsafe void reset()
    {
        NativeMethods.ResetGripperToZObserver(pPtr);
        GC.KeepAlive(this);
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
    protected void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseManaged();
        }
        else
        {
            ReleaseNative();
        }
    }

    #region IDisposable Members

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    #endregion
}
