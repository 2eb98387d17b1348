namespace msclr.interop
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Base for objects placed in a marshal_context clean-up list; it holds no state of its own.
    /// </summary>
    internal class context_node_base
    {
        public context_node_base()
        {
        }

        /// <summary>
        /// Shared by all instances, so changing it affects every context node at once.
        /// </summary>
        public static bool _Needs_Context = true;
    }

    /// <summary>
    /// Owns one native pointer and hands it to NativeMethods.Free when disposed.
    /// </summary>
    internal class NativePointerHandle : context_node_base, IDisposable
    {
        unsafe sbyte* _ptr;

        /// <summary>
        /// GC.KeepAlive keeps this object reachable until the native call returns, so a finalizer
        /// cannot run while Free is still using _ptr.
        /// </summary>
        unsafe void ReleasePointer()
        {
            NativeMethods.Free(_ptr);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Both branches give _ptr to NativeMethods.Free, so explicit disposal and the finalizer path
        /// release the pointer the same way.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected unsafe virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                NativeMethods.Free(_ptr);
                GC.KeepAlive(this);
            }
            else
            {
                ReleasePointer();
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Suppressing finalization after Dispose(true) keeps the release from running a second
        /// time through the finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        #endregion
    }

    /// <summary>
    /// Owns an unmanaged UTF-16 copy of a managed string and frees that copy when disposed.
    /// </summary>
    internal class UnmanagedUnicodeString : context_node_base, IDisposable
    {
        IntPtr _ip;

        /// <summary>
        /// The copy comes from StringToHGlobalUni and its address is written into the caller's slot
        /// as a pointer. The caller may use that pointer only until this object is disposed,
        /// and must not free it itself.
        /// </summary>
        public unsafe UnmanagedUnicodeString(char** _to_object, string _from_object)
        {
            // A null string gives IntPtr.Zero, so the caller's slot receives a null pointer and
            // FreeString later skips the free.
            _ip = Marshal.StringToHGlobalUni(_from_object);
            *_to_object = (char*)_ip;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The zero check lets a null source string be disposed without calling FreeHGlobal.
        /// </summary>
        void FreeString()
        {
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_ip);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Both branches free the same block, so disposal behaves the same whether it comes from
        /// Dispose or from the finalizer path.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                FreeString();
            }
            else
            {
                FreeString();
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

    /// <summary>
    /// Collects marshalling helpers and disposes them together, so every native buffer handed out
    /// stays valid until the context is disposed.
    /// </summary>
    internal class marshal_context : IDisposable
    {
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        public marshal_context()
        {
        }

        /// <summary>
        /// Walks the list in insertion order. Items that are not IDisposable are skipped, and an
        /// empty list does nothing.
        /// </summary>
        void CleanUp()
        {
            foreach (object item in _clean_up_list)
            {
                IDisposable dispose = item as IDisposable;
                if (dispose != null)
                {
                    dispose.Dispose();
                }
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Only explicit disposal cleans up. Dispose(false) leaves the list untouched, so the
        /// helpers must be released through their own paths.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();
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
}
