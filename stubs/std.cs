// Stand-in for the C++ standard-library pieces that the interop layer holds native objects with,
// and for the module's native functions (NativeMethods) that reset and free them. Each holder is
// a std::shared_ptr reduced to what the code reads: its first field is the raw pointer it holds.
// An observer holder also keeps the object it watches. NativeBuffer64 is the storage of a
// std::function: here it keeps the GCHandle of the managed delegate it calls.
using System;
using System.Runtime.InteropServices;
using Cnc.Dorriria.MachineDefinition.Configuration.Observable;
using ManagedUI.Interop;

namespace std
{
    public unsafe struct NativeModel { public ISaveManager* _Ptr; }

    public unsafe struct NativeChuckJawManager { public IAlignSolidChuckJawManager* _Ptr; }

    public unsafe struct NativeGripperToZManager { public IAlignSolidGripperToZManager* _Ptr; }

    public unsafe struct LoadManagerNative
    {
        public ILoadManager* _Ptr;

        public static void Reset(LoadManagerNative* holder) { shared_ptr.Reset(holder); }
    }

    public unsafe struct TreeItemNative
    {
        public ITreeItem* _Ptr;

        public static void Reset(TreeItemNative* holder) { shared_ptr.Reset(holder); }
    }

    /// <summary>
    /// The observer holders share this layout: the observer attached to the watched object, then
    /// that object.
    /// </summary>
    public unsafe struct NativeModelObserver2 { public NativeBuffer64* _Ptr; public IObservableModelProxy* _Target; }

    public unsafe struct NativeModelObserver { public NativeBuffer64* _Ptr; public IObservableModelProxy* _Target; }

    public unsafe struct NativeGripper { public NativeBuffer64* _Ptr; public IObservableModelProxy* _Target; }

    public unsafe struct LoadObserverNative
    {
        public NativeBuffer64* _Ptr;
        public IObservableModelProxy* _Target;

        public static void Reset(LoadObserverNative* holder) { shared_ptr.ResetObserver(holder); }
    }

    public unsafe struct TreeItemCollectionNative
    {
        public NativeBuffer64* _Ptr;
        public IObservableModelProxy* _Target;

        public static void Reset(TreeItemCollectionNative* holder) { shared_ptr.ResetObserver(holder); }
    }

    public unsafe struct WrappingNative
    {
        public NativeBuffer64* _Ptr;

        public static WrappingNative* Create(NativeBuffer64* buffer) { return shared_ptr.Make<WrappingNative>(buffer); }

        public static void Reset(WrappingNative* holder)
        {
            if (holder == null)
                return;
            NativeBuffer64.Destroy(holder->_Ptr);
            holder->_Ptr = null;
        }
    }

    public unsafe struct CollectionObserverNative
    {
        public CollectionItemNative* _Ptr;

        public static void Reset(CollectionObserverNative* holder)
        {
            if (holder == null || holder->_Ptr == null)
                return;
            CollectionItemNative.Destroy(holder->_Ptr);
            holder->_Ptr = null;
        }
    }

    public unsafe struct NativeBuffer64
    {
        private IntPtr m_Target;

        public static NativeBuffer64* Create(Delegate target)
        {
            NativeBuffer64* buffer = NativeMethods.New<NativeBuffer64>();
            buffer->m_Target = GCHandle.ToIntPtr(GCHandle.Alloc(target));
            return buffer;
        }

        public Delegate Target { get { return (Delegate)GCHandle.FromIntPtr(m_Target).Target; } }

        public static void Destroy(NativeBuffer64* buffer)
        {
            if (buffer == null)
                return;
            GCHandle.FromIntPtr(buffer->m_Target).Free();
            NativeMethods.Free(buffer);
        }
    }

    public static unsafe class shared_ptr
    {
        /// <summary>
        /// A new holder of type T whose first field holds pointer.
        /// </summary>
        public static T* Make<T>(void* pointer) where T : unmanaged
        {
            T* holder = NativeMethods.New<T>();
            *(void**)holder = pointer;
            return holder;
        }

        /// <summary>
        /// A new observer holder of type T: observer is attached to target until the holder is reset.
        /// </summary>
        public static T* Observe<T>(IObservableModelProxy* target, Action<string> observer) where T : unmanaged
        {
            NativeModelObserver2* holder = (NativeModelObserver2*)Make<T>(NativeBuffer64.Create(observer));
            holder->_Target = target;
            target->Attach(holder->_Ptr);
            return (T*)holder;
        }

        public static void Reset(void* holder)
        {
            if (holder != null)
                *(void**)holder = null;
        }

        public static void ResetObserver(void* holder)
        {
            NativeModelObserver2* observer = (NativeModelObserver2*)holder;
            if (observer == null || observer->_Ptr == null)
                return;
            observer->_Target->Detach(observer->_Ptr);
            NativeBuffer64.Destroy(observer->_Ptr);
            observer->_Ptr = null;
        }
    }
}

public static unsafe class NativeMethods
{
    public static void ResetNativeModel(std.NativeModel* holder) { std.shared_ptr.Reset(holder); }

    public static void ResetModelObserver(std.NativeModelObserver2* holder) { std.shared_ptr.ResetObserver(holder); }

    public static void ResetChuckJawManager(std.NativeChuckJawManager* holder) { std.shared_ptr.Reset(holder); }

    public static void ResetChuckJawObserver(std.NativeModelObserver* holder) { std.shared_ptr.ResetObserver(holder); }

    public static void ResetGripperToZManager(std.NativeGripperToZManager* holder) { std.shared_ptr.Reset(holder); }

    public static void ResetGripperToZObserver(std.NativeGripper* holder) { std.shared_ptr.ResetObserver(holder); }

    /// <summary>
    /// A zeroed block of native memory for one T.
    /// </summary>
    internal static T* New<T>() where T : unmanaged { return (T*)NativeMemory.AllocZeroed((nuint)sizeof(T)); }

    /// <summary>
    /// Frees a block of native memory.
    /// </summary>
    public static void Free(void* block) { NativeMemory.Free(block); }
}
