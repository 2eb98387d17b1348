/*
 * Makes a native chuck-jaw manager bindable. Construction takes the manager into a
 * ChuckJawManagerHandle and starts a ModelObserverHandle that reports native changes through this
 * object's RaisePropertyChanged. The two events keep delegate fields guarded by synchronized
 * accessors and are raised from a local copy. Destroyers registered by derived code run once
 * during Dispose, ahead of the release of the observer and the manager handle.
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
    public partial class NativeModelViewModel : IViewModelBase, IDisposable
    {
        /// <summary>
        /// Wraps the native manager; its proxy is the manager's first base, and the observer tells
        /// this view model of each value that changes.
        /// </summary>
        public unsafe NativeModelViewModel(IAlignSolidChuckJawManager* model)
        {
            // The holder is created before the proxy and the observer, which use the same manager
            // pointer.
            this.m_spNativeModel = new global::ChuckJawManagerHandle(model);
            this.m_pModelProxy = (IObservableModelProxy*)model;
            // The observer receives this as its view model, so RaisePropertyChanged becomes the
            // native change callback.
            this.m_spModelObserver = new global::ModelObserverHandle(this.m_pModelProxy, this);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Runs the registered property destroyers once.
        /// </summary>
        void DisposeManaged()
        {
            if (!this.m_IsDisposed)
            {
                // Setting the flag first means a second Dispose, or one re-entered from a
                // destroyer, skips the destroyers.
                this.m_IsDisposed = true;
                System.Action destroyer = this.m_PropertyDestroyer;
                if (destroyer != null)
                {
                    // The destroyers run in registration order, as the invocation list of a
                    // combined Action does.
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
                // The lock is on the instance, so concurrent subscribers cannot lose each other's
                // handlers between read and write.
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
            // Reading the field once means a remove on another thread cannot turn the checked
            // handler into null before the call.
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
                // This follows the same synchronized pattern as PropertyChanged, on a separate
                // field.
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
            EventHandler<DataErrorsChangedEventArgs> handler = this.m_ErrorsChangedHandler;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        public void RaiseErrorsChanged(string propertyName)
        {
            // The event carries only the property name; no error data is stored on this object.
            this.raise_ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
        }

        [Browsable(false)]
        public unsafe IAlignSolidChuckJawManager* RawNativeModel
        {
            get
            {
                // This reads through the holder on every call, so it relies on m_spNativeModel not
                // yet being disposed.
                IAlignSolidChuckJawManager* model = m_spNativeModel.GetManager();
                GC.KeepAlive(this);
                return model;
            }
        }

        protected readonly global::ChuckJawManagerHandle m_spNativeModel;
        protected unsafe IObservableModelProxy* m_pModelProxy;

        protected void RegisterPropertyDestroyer(System.Action destroyer)
        {
            // LastIndexOf compares delegates by target and method. Example: registering the same
            // instance method twice leaves a single entry, which runs once.
            if (m_PropertyDestroyer == null || System.Array.LastIndexOf(m_PropertyDestroyer.GetInvocationList(), destroyer) == -1)
            {
                this.m_PropertyDestroyer = (System.Action)System.Delegate.Combine(this.m_PropertyDestroyer, destroyer);
            }
            GC.KeepAlive(this);
        }

        protected bool m_InPropertyDestroyer = false;
        readonly global::ModelObserverHandle m_spModelObserver;
        bool m_IsDisposed = false;

        #region IDisposable Members

        /// <summary>
        /// Teardown order: DisposeManaged runs first, then the observer is released, then the native model.
        /// The nested finally blocks make each later step run even if an earlier one throws.
        /// Dispose(false) releases nothing.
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
            // Finalization is suppressed only after the release has completed, and KeepAlive keeps
            // the object reachable until then.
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
