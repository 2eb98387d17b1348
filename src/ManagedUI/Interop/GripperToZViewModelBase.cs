/*
 * Wraps a native gripper-to-Z manager as a bindable view model. The constructor takes hold of the
 * manager through a GripperToZManagerHandle. It also starts a GripperHandle observer whose
 * callback is this object's RaisePropertyChanged. PropertyChanged and ErrorsChanged each keep
 * their own delegate field, with synchronized add and remove. Derived code can register
 * destroyers, which Dispose runs once before releasing the observer and then the manager handle.
 */
using Cnc.Dorriria.MachineDefinition.Configuration.Observable;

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
        public unsafe GripperToZViewModelBase(IAlignSolidGripperToZManager* model)
        {
            // The manager handle is made before the observer. Dispose releases them in the
            // opposite order, so the observer is released while the manager is still held.
            this.m_spNativeModel = new global::GripperToZManagerHandle(model);
            this.m_pModelProxy = (IObservableModelProxy*)model;
            // Passing this hands the observer RaisePropertyChanged as its callback, so native
            // value changes arrive as PropertyChanged events.
            this.m_spModelObserver = new global::GripperHandle(this.m_pModelProxy, this);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Runs the registered property destroyers once.
        /// </summary>
        void DisposeManaged()
        {
            if (!this.m_IsDisposed)
            {
                // The flag is set before the destroyers run. A destroyer that calls Dispose again
                // therefore finds it set and does not run the list a second time.
                this.m_IsDisposed = true;
                // A local copy is invoked, so the call uses the list as it stood when disposal
                // began.
                System.Action destroyer = this.m_PropertyDestroyer;
                if (destroyer != null)
                {
                    destroyer();
                }
            }
            GC.KeepAlive(this);
        }

        PropertyChangedEventHandler m_PropertyChangedHandler;

        public virtual event PropertyChangedEventHandler PropertyChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Synchronized locks on the instance for add and remove. Delegate.Combine with a
                // null field simply yields value.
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

        protected virtual void raise_PropertyChanged(System.Object sender, PropertyChangedEventArgs e)
        {
            // Copying to a local first means a handler removed on another thread after the null
            // check cannot leave a null to be called.
            PropertyChangedEventHandler handler = this.m_PropertyChangedHandler;
            if (handler != null)
            {
                handler(sender, e);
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

        protected virtual void raise_ErrorsChanged(System.Object sender, DataErrorsChangedEventArgs e)
        {
            // The same local copy guards the ErrorsChanged raise.
            EventHandler<DataErrorsChangedEventArgs> handler = this.m_ErrorsChangedHandler;
            if (handler != null)
            {
                handler(sender, e);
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
                // The pointer is read through the holder on each get, so this relies on
                // m_spNativeModel not yet being disposed.
                IAlignSolidGripperToZManager* model = m_spNativeModel.GetManager();
                GC.KeepAlive(this);
                return model;
            }
        }

        protected readonly global::GripperToZManagerHandle m_spNativeModel;
        protected unsafe IObservableModelProxy* m_pModelProxy;

        protected void RegisterPropertyDestroyer(System.Action destroyer)
        {
            // A destroyer equal to one already registered is skipped. Registering the same method
            // on the same target twice therefore still runs it only once at Dispose.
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
        /// DisposeManaged runs first, then the gripper observer, then the native manager. Each step sits in a
        /// finally, so a failure in one step does not skip the release of the others.
        /// </summary>
        [HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeManaged();
                }
                finally
                {
                    try
                    {
                        m_spModelObserver.Dispose();
                    }
                    finally
                    {
                        m_spNativeModel.Dispose();
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // SuppressFinalize runs only after the release has finished, and KeepAlive keeps the
            // object reachable until Dispose returns.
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
