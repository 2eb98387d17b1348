using System;
using System.Runtime.ExceptionServices;

using Cnc.Dorriria.MachineDefinition.Configuration.Observable;
using ManagedUI.Interop;

namespace TaltaVex.ViewModels.Configuration
{
    /// <summary>
    /// Base view model for the configuration managers.
    /// </summary>
    public class ConfigurationViewModelBase : NativeViewModelBase, IDisposable
    {
        /// <summary>
        /// Indicates whether the object has been disposed.
        /// </summary>
        private bool m_IsDisposed;

        public unsafe ConfigurationViewModelBase(ISaveManager* model)
            : base(model)
        {
        }

        /// <summary>
        /// Marks the object as disposed.
        /// </summary>
        private void DisposeManaged()
        {
            // if the object has not been disposed
            if (!m_IsDisposed)
            {
                // indicate it has been disposed
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Lets corrupted-state exceptions from native code reach this method, so base disposal
        /// still runs.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // Only explicit disposal marks this object; the finalizer path forwards directly.
            if (disposing)
            {
                try
                {
                    DisposeManaged();
                }
                finally
                {
                    // The finally block guarantees the native handles are released even if marking
                    // fails.
                    base.Dispose(true);
                }
            }
            else
            {
                // With false, the base class does nothing, so native memory is freed only by the
                // handles' own finalizers.
                base.Dispose(false);
            }
        }
    }
}
