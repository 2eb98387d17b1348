/*
 * Supplies the OK, Cancel and Help commands shared by the chuck jaw alignment dialogs, each
 * forwarding its own name and the parameter's text to the native model through
 * RelayCommand.Forward. Its constructor runs before those of AxisDefinitionViewModel and
 * AlignSolidChuckJawManagerViewModel, so these three destroyers are registered first. Each
 * destroyer clears its field, raises PropertyChanged with the property name, and then disposes the
 * old value if it is disposable. CanExecute is always true and never changes, so a bound control
 * is never disabled through these commands.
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

    public class MachineDialogViewModel : NativeModelViewModel, IDisposable
    {
        public unsafe MachineDialogViewModel(IAlignSolidChuckJawManager* model)
            : base(model)
        {
            // m_pModelProxy is read here, after base(model) has returned, and the pointer value is
            // fixed into each command's closure.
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

        void DestroyOKCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand val = this.m_OKCommand;
            this.m_OKCommand = null;
            // Raised after the field is nulled, so the getter already answers null; the old
            // command is disposed only after listeners have been told.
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
                    // A second Dispose(true) finds the flag set but still calls base.Dispose(true)
                    // in the finally block.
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
                // On the finalizer path only the base runs, and m_IsDisposed stays false.
                base.Dispose(false);
            }
        }

        bool m_IsDisposed = false;

        ICommand m_OKCommand;
        ICommand m_CancelCommand;
        ICommand m_HelpCommand;
        #endregion
    }
}
