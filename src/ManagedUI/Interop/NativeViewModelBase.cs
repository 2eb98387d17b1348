using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

using Cnc.Dorriria.MachineDefinition.Configuration.Observable;

namespace ManagedUI.Interop
{
    /// <summary>
    /// Base view model wrapping a native observable model.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public partial class NativeViewModelBase : IViewModelBase, IDisposable
    {
        /// <summary>
        /// Shared strings with no initializer here; they stay null until assigned elsewhere.
        /// </summary>
        public static string IsInvalidPropertyName;
        public static string ErrorSeverity;
        public static string WarningSeverity;
        public static string InformationSeverity;

        /// <summary>
        /// Backing delegate for PropertyChanged; written only under the synchronized accessors.
        /// </summary>
        private PropertyChangedEventHandler m_PropertyChanged;
        private EventHandler<DataErrorsChangedEventArgs> m_ErrorsChanged;

        /// <summary>
        /// The wrapped native model.
        /// </summary>
        protected readonly NativeModelHandle m_spNativeModel;
        /// <summary>
        /// Raw pointer to the native proxy; it is not released by the Dispose shown here.
        /// </summary>
        protected unsafe IObservableModelProxy* m_pModelProxy;

        /// <summary>
        /// Indicates whether the current call came from a property destroyer.
        /// </summary>
        protected bool m_InPropertyDestroyer;
        /// <summary>
        /// Owns the native observer; it is disposed before the model it observes.
        /// </summary>
        private readonly NativeModelObserverHandle m_spModelObserver;
        private bool m_IsDisposed;
        /// <summary>
        /// Multicast chain of property destroyers; each destroyer is added at most once.
        /// </summary>
        private Action m_PropertyDestroyer;

        /// <summary>
        /// Wraps the native save manager; its proxy is the manager's first base, and the observer
        /// tells this view model of each value that changes.
        /// </summary>
        public unsafe NativeViewModelBase(ISaveManager* model)
        {
            m_spNativeModel = new NativeModelHandle(model);
            m_pModelProxy = (IObservableModelProxy*)model;
            m_spModelObserver = new NativeModelObserverHandle(m_pModelProxy, this);
        }

        /// <summary>
        /// Runs the registered property destroyers once.
        /// </summary>
        private void ReleaseResources()
        {
            if (!m_IsDisposed)
            {
                m_IsDisposed = true;
                m_PropertyDestroyer?.Invoke();
            }
        }

        /// <summary>
        /// Synchronized accessors lock the instance, so concurrent subscribers cannot lose each
        /// other's handlers.
        /// </summary>
        public virtual event PropertyChangedEventHandler PropertyChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_PropertyChanged = (PropertyChangedEventHandler)Delegate.Combine(m_PropertyChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_PropertyChanged = (PropertyChangedEventHandler)Delegate.Remove(m_PropertyChanged, value);
            }
        }

        protected virtual void raise_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Copy to a local so that an unsubscribe between the null test and the call cannot
            // cause a null call.
            PropertyChangedEventHandler handler = m_PropertyChanged;
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Notifies listeners that the specified property has changed.
        /// </summary>
        public virtual void RaisePropertyChanged(string propertyName)
        {
            raise_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Has no setter here, so it keeps its default false.
        /// </summary>
        public virtual bool HasErrors { get; }

        public virtual event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_ErrorsChanged = (EventHandler<DataErrorsChangedEventArgs>)Delegate.Combine(m_ErrorsChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_ErrorsChanged = (EventHandler<DataErrorsChangedEventArgs>)Delegate.Remove(m_ErrorsChanged, value);
            }
        }

        protected virtual void raise_ErrorsChanged(object sender, DataErrorsChangedEventArgs e)
        {
            // Copy to a local for the same reason as raise_PropertyChanged.
            EventHandler<DataErrorsChangedEventArgs> handler = m_ErrorsChanged;
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Notifies listeners that the errors of the specified property have changed.
        /// </summary>
        public void RaiseErrorsChanged(string propertyName)
        {
            raise_ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Has no setter here, so it keeps its default false.
        /// </summary>
        public bool IsInvalid { get; }

        /// <summary>
        /// Gets the raw pointer to the wrapped native model.
        /// </summary>
        [Browsable(false)]
        public unsafe ISaveManager* RawNativeModel
        {
            get
            {
                // The pointer is not owned by the caller; it is valid only while m_spNativeModel
                // has not been disposed.
                ISaveManager* model = m_spNativeModel.GetSaveManager();
                // Keeps the handle's owner alive until the pointer has been read.
                GC.KeepAlive(this);
                return model;
            }
        }

        /// <summary>
        /// Registers a method that destroys a property, unless it is already registered.
        /// </summary>
        protected void RegisterPropertyDestroyer(Action destroyer)
        {
            // A destroyer already in the chain is skipped, so it runs only once; for example,
            // registering the same one twice leaves the chain length at 1.
            if (m_PropertyDestroyer == null || Array.LastIndexOf(m_PropertyDestroyer.GetInvocationList(), destroyer) == -1)
            {
                m_PropertyDestroyer = (Action)Delegate.Combine(m_PropertyDestroyer, destroyer);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Wraps the specified native collection in a managed collection.
        /// </summary>
        protected unsafe void AttachChildCollection(ref TreeItemCollection field, ITreeItemCollection* collection)
        {
            // The previous field value is overwritten without being disposed.
            field = new TreeItemCollection((ItemCollectionNative*)collection);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // Native handles are disposed only on explicit disposal; on the finalizer path each
            // handle releases itself through its own finalizer.
            if (disposing)
            {
                try
                {
                    // Nested finally blocks guarantee the observer and then the model are released
                    // even if an earlier step throws.
                    ReleaseResources();
                }
                finally
                {
                    try
                    {
                        // The observer is released before the model, so it never outlives what it
                        // watches.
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
            // Finalization is suppressed only after disposal completes; if Dispose throws, the
            // finalizer can still run.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
