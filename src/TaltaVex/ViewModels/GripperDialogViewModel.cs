/*
 * Gives the gripper-to-Z alignment dialog its OK, Cancel and Help commands, each forwarding its
 * own name and the parameter's text to the native model through m_pModelProxy. The constructor
 * runs after GripperToZViewModelBase's, builds the three commands and registers one destroyer for
 * each. A destroyer clears its field, raises PropertyChanged with the property name, and then
 * disposes the old command if it is disposable. Dispose(true) sets this class's flag once and
 * always passes on to the base.
 */
using Cnc.Dorriria.MachineDefinition.Configuration.Observable;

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

    public class GripperDialogViewModel : GripperToZViewModelBase, IDisposable
    {
        public unsafe GripperDialogViewModel(IAlignSolidGripperToZManager* model)
            : base(model)
        {
            // The names are passed as given, so executing OKCommand records "OKCommand" with the
            // parameter's ToString(), or null when the parameter is null.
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
                // Null once DestroyOKCommandProperty has run; bindings learn of that through its
                // PropertyChanged.
                return m_OKCommand;
            }
        }

        void DestroyOKCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand val = this.m_OKCommand;
            // Cleared before the event so that reading OKCommand again during the notification
            // returns null.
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

        [HandleProcessCorruptedStateExceptions()]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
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
                    // In a finally block so the base dispose runs even if the flag block throws.
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        /// <summary>
        /// Private to this class; the base classes track disposal on their own.
        /// </summary>
        bool m_IsDisposed = false;

        ICommand m_OKCommand;
        ICommand m_CancelCommand;
        ICommand m_HelpCommand;
        #endregion
    }
}
