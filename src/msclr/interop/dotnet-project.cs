using System;
using Cnc.Dorriria.MachineDefinition.Configuration.Observable;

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
    /// Owns one native pointer and hands it to Module1.dcq when disposed.
    /// </summary>
    internal class NativePointerHandle : context_node_base, IDisposable
    {
        unsafe sbyte* _ptr;

        /// <summary>
        /// GC.KeepAlive keeps this object reachable until the native call returns, so a finalizer
        /// cannot run while dcq is still using _ptr.
        /// </summary>
        unsafe void ReleasePointer()
        {
            Module1.dcq((void*)_ptr);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Both branches give _ptr to Module1.dcq, so explicit disposal and the finalizer path
        /// release the pointer the same way.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected unsafe virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                Module1.dcq((void*)_ptr);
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
        /// as a 64-bit value. The caller may use that pointer only until this object is disposed,
        /// and must not free it itself.
        /// </summary>
        public unsafe UnmanagedUnicodeString(char** _to_object, string _from_object)
        {
            // A null string gives IntPtr.Zero, so the caller's slot receives a null pointer and
            // FreeString later skips the free.
            IntPtr ip = Marshal.StringToHGlobalUni(_from_object);
            _ip = ip;
            *(long*)_to_object = (long)((IntPtr)_ip).ToPointer();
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
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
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
            IDisposable dispose;
            LinkedList<object>.Enumerator this_0 = _clean_up_list.GetEnumerator();
            if (this_0.MoveNext())
            {
                do
                {
                    dispose = this_0.Current as IDisposable;
                    if (dispose != null)
                    {
                        dispose.Dispose();
                    }
                } while (this_0.MoveNext());
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Only explicit disposal cleans up. Dispose(false) leaves the list untouched, so the
        /// helpers must be released through their own paths.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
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

public sealed partial class ChuckJawManagerHandle : IDisposable
{
    /// <summary>
    /// Points to a native holder whose first field is the manager interface pointer; GetManager
    /// reads that field.
    /// </summary>
    unsafe std.NativeChuckJawManager* pPtr;

    public unsafe ChuckJawManagerHandle(IAlignSolidChuckJawManager* A_0)
    {
        this.pPtr = std.shared_ptr.Make<std.NativeChuckJawManager>(A_0);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Resets the held manager, then frees the holder; a second call does nothing.
    /// </summary>
    unsafe void ddc()
    {
        this.reset();
        this.ddb();
    }

    /// <summary>
    /// Frees the holder's native memory only.
    /// </summary>
    unsafe void ddb()
    {
        Module1.dcq((void*)this.pPtr);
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
        IAlignSolidChuckJawManager* tmp = *(IAlignSolidChuckJawManager**)pPtr;
        GC.KeepAlive(this);
        return tmp;
    }

    /// <summary>
    /// Returns the same pointer as GetManager; the name follows the C++ member-access operator for
    /// callers that use the handle like a smart pointer.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialNameAttribute()]
    public unsafe IAlignSolidChuckJawManager* op_MemberSelection()
    {
        IAlignSolidChuckJawManager* tmp = *(IAlignSolidChuckJawManager**)pPtr;
        GC.KeepAlive(this);
        return tmp;
    }

    /// <summary>
    /// Hands the held pointer to native code through Module1.bso.
    /// </summary>
    public unsafe void reset()
    {
        Module1.bso(pPtr);
        GC.KeepAlive(this);
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
    protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
    {
        if (A_0)
        {
            ddc();
        }
        else
        {
            ddb();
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

    public unsafe ModelObserverHandle(IObservableModelProxy* A_0, ManagedUI.Interop.IViewModelBase A_1)
    {
        this.pPtr = std.shared_ptr.Observe<std.NativeModelObserver>(A_0, A_1.RaisePropertyChanged);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Detaches and frees the observer, then frees the holder; a second call does nothing.
    /// </summary>
    unsafe void dde()
    {
        this.reset();
        this.ddd();
    }

    /// <summary>
    /// Frees the holder's native memory only.
    /// </summary>
    unsafe void ddd()
    {
        Module1.dcq((void*)this.pPtr);
        this.pPtr = null;
        GC.KeepAlive(this);
    }

    public unsafe void reset()
    {
        Module1.bsm(pPtr);
        GC.KeepAlive(this);
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
    protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
    {
        if (A_0)
        {
            dde();
        }
        else
        {
            ddd();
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

namespace ManagedUI.Interop
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public partial class NativeModelViewModel : IViewModelBase, IDisposable
    {
        /// <summary>
        /// Wraps the native manager; its proxy is the manager's first base, and the observer tells
        /// this view model of each value that changes.
        /// </summary>
        public unsafe NativeModelViewModel(IAlignSolidChuckJawManager* A_0)
        {
            this.m_spNativeModel = new global::ChuckJawManagerHandle(A_0);
            this.m_pModelProxy = (IObservableModelProxy*)A_0;
            this.m_spModelObserver = new global::ModelObserverHandle(this.m_pModelProxy, this);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Runs the registered property destroyers once.
        /// </summary>
        void ddh()
        {
            if (!this.m_IsDisposed)
            {
                this.m_IsDisposed = true;
                System.Action destroyer = this.m_PropertyDestroyer;
                if (destroyer != null)
                {
                    destroyer();
                }
            }
            GC.KeepAlive(this);
        }

        PropertyChangedEventHandler m_PropertyChangedHandler;

        /// <summary>
        /// Add and remove lock on this instance, so subscribers on different threads cannot lose
        /// each other's Delegate.Combine or Delegate.Remove.
        /// </summary>
        public virtual event PropertyChangedEventHandler PropertyChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_PropertyChangedHandler = (PropertyChangedEventHandler)Delegate.Combine(this.m_PropertyChangedHandler, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_PropertyChangedHandler = (PropertyChangedEventHandler)Delegate.Remove(this.m_PropertyChangedHandler, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The handler is copied to a local first, so a subscriber that unsubscribes on another
        /// thread cannot null it between the check and the call.
        /// </summary>
        protected virtual void raise_PropertyChanged(System.Object value0, PropertyChangedEventArgs value1)
        {
            PropertyChangedEventHandler handler = this.m_PropertyChangedHandler;
            if (handler != null)
            {
                handler(value0, value1);
            }
        }

        /// <summary>
        /// The sender is always this view model, whatever object calls the method.
        /// </summary>
        public virtual void RaisePropertyChanged(string propertyName)
        {
            this.raise_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        EventHandler<DataErrorsChangedEventArgs> m_ErrorsChangedHandler;

        public virtual event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_ErrorsChangedHandler = (EventHandler<DataErrorsChangedEventArgs>)Delegate.Combine(this.m_ErrorsChangedHandler, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_ErrorsChangedHandler = (EventHandler<DataErrorsChangedEventArgs>)Delegate.Remove(this.m_ErrorsChangedHandler, value);
                GC.KeepAlive(this);
            }
        }

        protected virtual void raise_ErrorsChanged(System.Object value0, DataErrorsChangedEventArgs value1)
        {
            EventHandler<DataErrorsChangedEventArgs> handler = this.m_ErrorsChangedHandler;
            if (handler != null)
            {
                handler(value0, value1);
            }
        }

        public void RaiseErrorsChanged(string propertyName)
        {
            this.raise_ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Hidden from property grids because the value is a raw native pointer. It is valid only
        /// while m_spNativeModel is alive.
        /// </summary>
        [Browsable(false)]
        public unsafe IAlignSolidChuckJawManager* RawNativeModel
        {
            get
            {
                IAlignSolidChuckJawManager* tmp = m_spNativeModel.GetManager();
                GC.KeepAlive(this);
                return tmp;
            }
        }

        protected readonly global::ChuckJawManagerHandle m_spNativeModel;
        protected unsafe IObservableModelProxy* m_pModelProxy;

        /// <summary>
        /// A delegate is added only if an equal one (same target and method) is not already in the
        /// invocation list. Registering the same destroyer twice therefore runs it once.
        /// </summary>
        protected void RegisterPropertyDestroyer(System.Action destroyer)
        {
            if (m_PropertyDestroyer == null || System.Array.LastIndexOf(m_PropertyDestroyer.GetInvocationList(), destroyer) == -1)
            {
                this.m_PropertyDestroyer = (System.Action)System.Delegate.Combine(this.m_PropertyDestroyer, destroyer);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Set by every Destroy*Property method and never cleared there, so after any property is
        /// destroyed it stays true.
        /// </summary>
        protected bool m_InPropertyDestroyer = false;
        readonly global::ModelObserverHandle m_spModelObserver;
        bool m_IsDisposed = false;

        #region IDisposable Members

        /// <summary>
        /// Teardown order: ddh runs first, then the observer is released, then the native model.
        /// The nested finally blocks make each later step run even if an earlier one throws.
        /// Dispose(false) releases nothing.
        /// </summary>
        [HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                try
                {
                    ddh();
                }
                finally
                {
                    // The observer is released before the model it watches, so it is never left
                    // pointing at a model that has been freed.
                    try
                    {
                        ((IDisposable)m_spModelObserver).Dispose();
                    }
                    finally
                    {
                        try
                        {
                            ((IDisposable)m_spNativeModel).Dispose();
                        }
                        finally
                        {
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        Action m_PropertyDestroyer;

        public static string IsInvalidPropertyName;
        public static string ErrorSeverity;
        public static string WarningSeverity;
        public static string InformationSeverity;
        #endregion
    }
}

namespace TaltaVex.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Input;
    using ManagedUI.Interop;

    /// <summary>
    /// Dialog base that adds OK, Cancel and Help commands on top of the chuck-jaw model wrapper.
    /// </summary>
    public class MachineDialogViewModel : NativeModelViewModel, IDisposable
    {
        public unsafe MachineDialogViewModel(IAlignSolidChuckJawManager* A_0)
            : base(A_0)
        {
            this.m_OKCommand = RelayCommand.Forward(this.m_pModelProxy, "OKCommand");
            this.m_CancelCommand = RelayCommand.Forward(this.m_pModelProxy, "CancelCommand");
            this.m_HelpCommand = RelayCommand.Forward(this.m_pModelProxy, "HelpCommand");
            this.RegisterPropertyDestroyer(new Action(this.DestroyOKCommandProperty));
            this.RegisterPropertyDestroyer(new Action(this.DestroyCancelCommandProperty));
            this.RegisterPropertyDestroyer(new Action(this.DestroyHelpCommandProperty));
            GC.KeepAlive(this);
        }

        [DisplayName("OKCommand")]
        public ICommand OKCommand
        {
            get
            {
                return m_OKCommand;
            }
        }

        /// <summary>
        /// The field is cleared and PropertyChanged is raised before the old command is disposed.
        /// Bindings then re-read null instead of a disposed command. A command that is not
        /// IDisposable is simply dropped.
        /// </summary>
        void DestroyOKCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand val = this.m_OKCommand;
            this.m_OKCommand = null;
            this.RaisePropertyChanged("OKCommand");
            IDisposable disposable = val as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            GC.KeepAlive(this);
        }

        [DisplayName("CancelCommand")]
        public ICommand CancelCommand
        {
            get
            {
                return m_CancelCommand;
            }
        }

        void DestroyCancelCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand val = this.m_CancelCommand;
            this.m_CancelCommand = null;
            this.RaisePropertyChanged("CancelCommand");
            IDisposable disposable = val as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            GC.KeepAlive(this);
        }

        [DisplayName("HelpCommand")]
        public ICommand HelpCommand
        {
            get
            {
                return m_HelpCommand;
            }
        }

        void DestroyHelpCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand val = this.m_HelpCommand;
            this.m_HelpCommand = null;
            this.RaisePropertyChanged("HelpCommand");
            IDisposable disposable = val as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            GC.KeepAlive(this);
        }

        #region IDisposable Members

        /// <summary>
        /// m_IsDisposed is only recorded here. base.Dispose runs on every call, so repeated
        /// disposal repeats the native teardown in the base class.
        /// </summary>
        [HandleProcessCorruptedStateExceptions()]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                try
                {
                    if (!m_IsDisposed)
                    {
                        m_IsDisposed = true;
                    }
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        /// <summary>
        /// Private to this class; it hides the base flag of the same name rather than sharing it.
        /// </summary>
        bool m_IsDisposed = false;

        ICommand m_OKCommand;
        ICommand m_CancelCommand;
        ICommand m_HelpCommand;
        #endregion
    }

    public partial class AxisDefinitionViewModel : MachineDialogViewModel
    {
        public unsafe AxisDefinitionViewModel(IAlignSolidChuckJawManager* A_0)
            : base(A_0)
        {
            this.m_ApplyCommand = RelayCommand.Forward(this.m_pModelProxy, "ApplyCommand");
            this.m_SelectBodyToMoveCommand = RelayCommand.Forward(this.m_pModelProxy, "SelectBodyToMoveCommand");
            this.m_EnumDefineZAsCommand = new RelayCommand(parameter => this.OnEnumDefineZAsCommand((string)parameter));
            this.m_BodyToMoveName = new ManagedUI.Interop.EditableStringViewModel(this.m_pModelProxy->Child("BodyToMoveName"));
            this.m_UpdateView = new ManagedUI.Interop.EditableBoolViewModel(this.m_pModelProxy->Child("UpdateView"));
            this.RegisterPropertyDestroyer(new Action(this.DestroyApplyCommandProperty));
            this.RegisterPropertyDestroyer(new Action(this.DestroySelectBodyToMoveCommandProperty));
            this.RegisterPropertyDestroyer(new Action(this.DestroyEnumDefineZAsCommandProperty));
            this.RegisterPropertyDestroyer(new Action(this.DestroyBodyToMoveNameProperty));
            this.RegisterPropertyDestroyer(new Action(this.DestroyUpdateViewProperty));
            GC.KeepAlive(this);
        }

        [DisplayName("ApplyCommand")]
        public ICommand ApplyCommand
        {
            get
            {
                return m_ApplyCommand;
            }
        }

        /// <summary>
        /// Same order as the other destroyers: clear the field, notify, then dispose the old
        /// command.
        /// </summary>
        void DestroyApplyCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand val = this.m_ApplyCommand;
            this.m_ApplyCommand = null;
            this.RaisePropertyChanged("ApplyCommand");
            IDisposable disposable = val as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            GC.KeepAlive(this);
        }

        [DisplayName("SelectBodyToMoveCommand")]
        public ICommand SelectBodyToMoveCommand
        {
            get
            {
                return m_SelectBodyToMoveCommand;
            }
        }

        void DestroySelectBodyToMoveCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand val = this.m_SelectBodyToMoveCommand;
            this.m_SelectBodyToMoveCommand = null;
            this.RaisePropertyChanged("SelectBodyToMoveCommand");
            IDisposable disposable = val as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            GC.KeepAlive(this);
        }

        [DisplayName("EnumDefineZAsCommand")]
        public ICommand EnumDefineZAsCommand
        {
            get
            {
                return m_EnumDefineZAsCommand;
            }
        }

        void DestroyEnumDefineZAsCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand val = this.m_EnumDefineZAsCommand;
            this.m_EnumDefineZAsCommand = null;
            this.RaisePropertyChanged("EnumDefineZAsCommand");
            IDisposable disposable = val as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            GC.KeepAlive(this);
        }

        public ManagedUI.Interop.EditableStringViewModel BodyToMoveName
        {
            get
            {
                return m_BodyToMoveName;
            }
        }

        public ManagedUI.Interop.EditableBoolViewModel UpdateView
        {
            get
            {
                return m_UpdateView;
            }
        }

        /// <summary>
        /// The old view model is disposed only after listeners have been told the property is now
        /// null.
        /// </summary>
        void DestroyBodyToMoveNameProperty()
        {
            m_InPropertyDestroyer = true;
            ManagedUI.Interop.EditableStringViewModel editableStringViewModel = this.m_BodyToMoveName;
            this.m_BodyToMoveName = null;
            this.RaisePropertyChanged("BodyToMoveName");
            if (editableStringViewModel != null)
            {
                ((IDisposable)editableStringViewModel).Dispose();
            }
            GC.KeepAlive(this);
        }

        void DestroyUpdateViewProperty()
        {
            m_InPropertyDestroyer = true;
            ManagedUI.Interop.EditableBoolViewModel editableBoolViewModel = this.m_UpdateView;
            this.m_UpdateView = null;
            this.RaisePropertyChanged("UpdateView");
            if (editableBoolViewModel != null)
            {
                ((IDisposable)editableBoolViewModel).Dispose();
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The numeric values are what Enum.Parse accepts as digit strings: "0" gives Defined and
        /// "1" gives Opposite.
        /// </summary>
        public enum AxisDirection
        {
            Defined = 0,
            Opposite = 1
        }

        #region IDisposable Members

        /// <summary>
        /// Like the base override, this always chains to base.Dispose, so the whole hierarchy is
        /// torn down from the most derived class down.
        /// </summary>
        [HandleProcessCorruptedStateExceptions()]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                try
                {
                    if (!m_IsDisposed)
                    {
                        m_IsDisposed = true;
                    }
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        bool m_IsDisposed = false;

        ICommand m_ApplyCommand;
        ICommand m_SelectBodyToMoveCommand;
        ICommand m_EnumDefineZAsCommand;

        /// <summary>
        /// Enum.Parse is case-sensitive here. "Opposite" gives Opposite. An unknown name throws
        /// ArgumentException and null throws ArgumentNullException. A digit string such as "5"
        /// parses to an AxisDirection value that has no name.
        /// </summary>
        void OnEnumDefineZAsCommand(string value)
        {
            DefineZAs = (AxisDirection)Enum.Parse(((AxisDirection)AxisDirection.Defined).GetType(), value);
            GC.KeepAlive(this);
        }

        ManagedUI.Interop.EditableStringViewModel m_BodyToMoveName;
        ManagedUI.Interop.EditableBoolViewModel m_UpdateView;

        /// <summary>
        /// The Z direction, stored in the native manager, which announces its change.
        /// </summary>
        public unsafe AxisDirection DefineZAs
        {
            get
            {
                return (AxisDirection)this.m_pModelProxy->GetInt("DefineZAs");
            }
            set
            {
                this.m_pModelProxy->SetInt("DefineZAs", (int)value);
            }
        }
        #endregion
    }

    public partial class AlignSolidChuckJawManagerViewModel : AxisDefinitionViewModel
    {
        public unsafe AlignSolidChuckJawManagerViewModel(IAlignSolidChuckJawManager* A_0)
            : base(A_0)
        {
            this.m_EnumDefineXAsCommand = new RelayCommand(parameter => this.OnEnumDefineXAsCommand((string)parameter));
            this.RegisterPropertyDestroyer(new Action(this.DestroyEnumDefineXAsCommandProperty));
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Adds the X-axis counterpart of EnumDefineZAsCommand for the chuck-jaw alignment dialog.
        /// </summary>
        [DisplayName("EnumDefineXAsCommand")]
        public ICommand EnumDefineXAsCommand
        {
            get
            {
                return m_EnumDefineXAsCommand;
            }
        }

        void DestroyEnumDefineXAsCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand val = this.m_EnumDefineXAsCommand;
            this.m_EnumDefineXAsCommand = null;
            this.RaisePropertyChanged("EnumDefineXAsCommand");
            IDisposable disposable = val as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            GC.KeepAlive(this);
        }

        #region IDisposable Members

        [HandleProcessCorruptedStateExceptions()]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                try
                {
                    if (!m_IsDisposed)
                    {
                        m_IsDisposed = true;
                    }
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        bool m_IsDisposed = false;

        ICommand m_EnumDefineXAsCommand;

        /// <summary>
        /// Same parsing rules as OnEnumDefineZAsCommand, but the result is assigned to DefineXAs.
        /// </summary>
        void OnEnumDefineXAsCommand(string value)
        {
            DefineXAs = (AxisDefinitionViewModel.AxisDirection)Enum.Parse(((AxisDefinitionViewModel.AxisDirection)AxisDefinitionViewModel.AxisDirection.Defined).GetType(), value);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The X direction, stored in the native manager, which announces its change.
        /// </summary>
        public unsafe AxisDefinitionViewModel.AxisDirection DefineXAs
        {
            get
            {
                return (AxisDefinitionViewModel.AxisDirection)this.m_pModelProxy->GetInt("DefineXAs");
            }
            set
            {
                this.m_pModelProxy->SetInt("DefineXAs", (int)value);
            }
        }
        #endregion
    }
}

public sealed partial class GripperToZManagerHandle : IDisposable
{
    /// <summary>
    /// Same layout as ChuckJawManagerHandle: the first field of the native holder is the
    /// gripper-to-Z manager pointer.
    /// </summary>
    unsafe std.NativeGripperToZManager* pPtr;

    public unsafe GripperToZManagerHandle(IAlignSolidGripperToZManager* A_0)
    {
        this.pPtr = std.shared_ptr.Make<std.NativeGripperToZManager>(A_0);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Resets the held manager, then frees the holder; a second call does nothing.
    /// </summary>
    unsafe void dgr()
    {
        this.reset();
        this.dgq();
    }

    /// <summary>
    /// Frees the holder's native memory only.
    /// </summary>
    unsafe void dgq()
    {
        Module1.dcq((void*)this.pPtr);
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
        IAlignSolidGripperToZManager* tmp = *(IAlignSolidGripperToZManager**)pPtr;
        GC.KeepAlive(this);
        return tmp;
    }

    [System.Runtime.CompilerServices.SpecialNameAttribute()]
    public unsafe IAlignSolidGripperToZManager* op_MemberSelection()
    {
        IAlignSolidGripperToZManager* tmp = *(IAlignSolidGripperToZManager**)pPtr;
        GC.KeepAlive(this);
        return tmp;
    }

    public unsafe void reset()
    {
        Module1.car(pPtr);
        GC.KeepAlive(this);
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
    protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
    {
        if (A_0)
        {
            dgr();
        }
        else
        {
            dgq();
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
    /// Used as the model observer of GripperToZViewModelBase, even though its field there is named
    /// m_spModelObserver.
    /// </summary>
    unsafe std.NativeGripper* pPtr;

    public unsafe GripperHandle(IObservableModelProxy* A_0, ManagedUI.Interop.IViewModelBase A_1)
    {
        this.pPtr = std.shared_ptr.Observe<std.NativeGripper>(A_0, A_1.RaisePropertyChanged);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Detaches and frees the observer, then frees the holder; a second call does nothing.
    /// </summary>
    unsafe void dgt()
    {
        this.reset();
        this.dgs();
    }

    /// <summary>
    /// Frees the holder's native memory only.
    /// </summary>
    unsafe void dgs()
    {
        Module1.dcq((void*)this.pPtr);
        this.pPtr = null;
        GC.KeepAlive(this);
    }

    public unsafe void reset()
    {
        Module1.cap(pPtr);
        GC.KeepAlive(this);
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
    protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
    {
        if (A_0)
        {
            dgt();
        }
        else
        {
            dgs();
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

namespace ManagedUI.Interop
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public partial class GripperToZViewModelBase : IViewModelBase, IDisposable
    {
        /// <summary>
        /// Wraps the native manager; its proxy is the manager's first base, and the observer tells
        /// this view model of each value that changes.
        /// </summary>
        public unsafe GripperToZViewModelBase(IAlignSolidGripperToZManager* A_0)
        {
            this.m_spNativeModel = new global::GripperToZManagerHandle(A_0);
            this.m_pModelProxy = (IObservableModelProxy*)A_0;
            this.m_spModelObserver = new global::GripperHandle(this.m_pModelProxy, this);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Runs the registered property destroyers once.
        /// </summary>
        void dgw()
        {
            if (!this.m_IsDisposed)
            {
                this.m_IsDisposed = true;
                System.Action destroyer = this.m_PropertyDestroyer;
                if (destroyer != null)
                {
                    destroyer();
                }
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Mirrors NativeModelViewModel for the gripper-to-Z manager, with the same event locking
        /// and disposal order.
        /// </summary>
        PropertyChangedEventHandler m_PropertyChangedHandler;

        public virtual event PropertyChangedEventHandler PropertyChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_PropertyChangedHandler = (PropertyChangedEventHandler)Delegate.Combine(this.m_PropertyChangedHandler, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_PropertyChangedHandler = (PropertyChangedEventHandler)Delegate.Remove(this.m_PropertyChangedHandler, value);
                GC.KeepAlive(this);
            }
        }

        protected virtual void raise_PropertyChanged(System.Object value0, PropertyChangedEventArgs value1)
        {
            PropertyChangedEventHandler handler = this.m_PropertyChangedHandler;
            if (handler != null)
            {
                handler(value0, value1);
            }
        }

        public virtual void RaisePropertyChanged(string propertyName)
        {
            this.raise_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        EventHandler<DataErrorsChangedEventArgs> m_ErrorsChangedHandler;

        public virtual event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_ErrorsChangedHandler = (EventHandler<DataErrorsChangedEventArgs>)Delegate.Combine(this.m_ErrorsChangedHandler, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_ErrorsChangedHandler = (EventHandler<DataErrorsChangedEventArgs>)Delegate.Remove(this.m_ErrorsChangedHandler, value);
                GC.KeepAlive(this);
            }
        }

        protected virtual void raise_ErrorsChanged(System.Object value0, DataErrorsChangedEventArgs value1)
        {
            EventHandler<DataErrorsChangedEventArgs> handler = this.m_ErrorsChangedHandler;
            if (handler != null)
            {
                handler(value0, value1);
            }
        }

        public void RaiseErrorsChanged(string propertyName)
        {
            this.raise_ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
        }

        [Browsable(false)]
        public unsafe IAlignSolidGripperToZManager* RawNativeModel
        {
            get
            {
                IAlignSolidGripperToZManager* tmp = m_spNativeModel.GetManager();
                GC.KeepAlive(this);
                return tmp;
            }
        }

        protected readonly global::GripperToZManagerHandle m_spNativeModel;
        protected unsafe IObservableModelProxy* m_pModelProxy;

        /// <summary>
        /// Skips a destroyer that is already registered, so each property is torn down at most once
        /// per combined call.
        /// </summary>
        protected void RegisterPropertyDestroyer(System.Action destroyer)
        {
            if (m_PropertyDestroyer == null || System.Array.LastIndexOf(m_PropertyDestroyer.GetInvocationList(), destroyer) == -1)
            {
                this.m_PropertyDestroyer = (System.Action)System.Delegate.Combine(this.m_PropertyDestroyer, destroyer);
            }
            GC.KeepAlive(this);
        }

        protected bool m_InPropertyDestroyer = false;
        readonly global::GripperHandle m_spModelObserver;
        bool m_IsDisposed = false;

        #region IDisposable Members

        /// <summary>
        /// dgw runs first, then the gripper observer, then the native manager. Each step sits in a
        /// finally, so a failure in one step does not skip the release of the others.
        /// </summary>
        [HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                try
                {
                    dgw();
                }
                finally
                {
                    try
                    {
                        ((IDisposable)m_spModelObserver).Dispose();
                    }
                    finally
                    {
                        try
                        {
                            ((IDisposable)m_spNativeModel).Dispose();
                        }
                        finally
                        {
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        Action m_PropertyDestroyer;

        public static string IsInvalidPropertyName;
        public static string ErrorSeverity;
        public static string WarningSeverity;
        public static string InformationSeverity;
        #endregion
    }
}

namespace TaltaVex.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Input;
    using ManagedUI.Interop;

    /// <summary>
    /// Gripper dialog base with the same OK, Cancel and Help command lifecycle as
    /// MachineDialogViewModel.
    /// </summary>
    public class GripperDialogViewModel : GripperToZViewModelBase, IDisposable
    {
        public unsafe GripperDialogViewModel(IAlignSolidGripperToZManager* A_0)
            : base(A_0)
        {
            this.m_OKCommand = RelayCommand.Forward(this.m_pModelProxy, "OKCommand");
            this.m_CancelCommand = RelayCommand.Forward(this.m_pModelProxy, "CancelCommand");
            this.m_HelpCommand = RelayCommand.Forward(this.m_pModelProxy, "HelpCommand");
            this.RegisterPropertyDestroyer(new Action(this.DestroyOKCommandProperty));
            this.RegisterPropertyDestroyer(new Action(this.DestroyCancelCommandProperty));
            this.RegisterPropertyDestroyer(new Action(this.DestroyHelpCommandProperty));
            GC.KeepAlive(this);
        }

        [DisplayName("OKCommand")]
        public ICommand OKCommand
        {
            get
            {
                return m_OKCommand;
            }
        }

        /// <summary>
        /// The field is nulled and bindings are notified before the old command is disposed.
        /// </summary>
        void DestroyOKCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand val = this.m_OKCommand;
            this.m_OKCommand = null;
            this.RaisePropertyChanged("OKCommand");
            IDisposable disposable = val as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            GC.KeepAlive(this);
        }

        [DisplayName("CancelCommand")]
        public ICommand CancelCommand
        {
            get
            {
                return m_CancelCommand;
            }
        }

        void DestroyCancelCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand val = this.m_CancelCommand;
            this.m_CancelCommand = null;
            this.RaisePropertyChanged("CancelCommand");
            IDisposable disposable = val as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            GC.KeepAlive(this);
        }

        [DisplayName("HelpCommand")]
        public ICommand HelpCommand
        {
            get
            {
                return m_HelpCommand;
            }
        }

        void DestroyHelpCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand val = this.m_HelpCommand;
            this.m_HelpCommand = null;
            this.RaisePropertyChanged("HelpCommand");
            IDisposable disposable = val as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            GC.KeepAlive(this);
        }

        #region IDisposable Members

        /// <summary>
        /// Always chains to base.Dispose, even on a second call; m_IsDisposed only records that
        /// disposal has happened.
        /// </summary>
        [HandleProcessCorruptedStateExceptions()]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                try
                {
                    if (!m_IsDisposed)
                    {
                        m_IsDisposed = true;
                    }
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        bool m_IsDisposed = false;

        ICommand m_OKCommand;
        ICommand m_CancelCommand;
        ICommand m_HelpCommand;
        #endregion
    }
}
