/*
 * Builds the bindable surface of the axis definition dialog over a chuck jaw alignment manager.
 * Apply and SelectBodyToMove forward to the native model by name. EnumDefineZAs parses its string
 * parameter into DefineZAs, which is stored as an int under "DefineZAs". BodyToMoveName and
 * UpdateView wrap the model's child objects of those names. Each member built in the constructor
 * gets a matching destroyer that clears the field, raises PropertyChanged and then disposes the
 * old value. OK, Cancel and Help come from the MachineDialogViewModel base, whose constructor runs
 * first.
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

    public partial class AxisDefinitionViewModel : MachineDialogViewModel
    {
        public unsafe AxisDefinitionViewModel(IAlignSolidChuckJawManager* model)
            : base(model)
        {
            // Forward keeps the proxy pointer itself, so these commands act on the native object
            // captured here; each Execute records the command name with parameter?.ToString().
            this.m_ApplyCommand = RelayCommand.Forward(this.m_pModelProxy, "ApplyCommand");
            this.m_SelectBodyToMoveCommand = RelayCommand.Forward(this.m_pModelProxy, "SelectBodyToMoveCommand");
            this.m_EnumDefineZAsCommand = new RelayCommand(parameter => this.OnEnumDefineZAsCommand((string)parameter));
            // Child makes the named child on first request and returns the same pointer
            // afterwards, so these wrappers share state with any other user of those children.
            this.m_BodyToMoveName = new ManagedUI.Interop.EditableStringViewModel(this.m_pModelProxy->Child("BodyToMoveName"));
            this.m_UpdateView = new ManagedUI.Interop.EditableBoolViewModel(this.m_pModelProxy->Child("UpdateView"));
            // Registered after the base class's three destroyers, since the base constructor has
            // already run.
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

        void DestroyApplyCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand val = this.m_ApplyCommand;
            this.m_ApplyCommand = null;
            // Listeners told of the change read the getter and get null, so nothing bound still
            // holds the command when it is disposed below.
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

        void DestroyBodyToMoveNameProperty()
        {
            m_InPropertyDestroyer = true;
            ManagedUI.Interop.EditableStringViewModel editableStringViewModel = this.m_BodyToMoveName;
            this.m_BodyToMoveName = null;
            this.RaisePropertyChanged("BodyToMoveName");
            // Null when this destroyer has already run, so a second call only raises
            // PropertyChanged again.
            if (editableStringViewModel != null)
            {
                editableStringViewModel.Dispose();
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
                editableBoolViewModel.Dispose();
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Stored as its int value in the native model; 0, Defined, is what an unset name reads as.
        /// </summary>
        public enum AxisDirection
        {
            Defined = 0,
            Opposite = 1
        }

        #region IDisposable Members

        [HandleProcessCorruptedStateExceptions()]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Only this class's own flag: the base dispose runs in finally on every
                    // Dispose(true) call, and Dispose(false) leaves the flag alone.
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
                base.Dispose(false);
            }
        }

        bool m_IsDisposed = false;

        ICommand m_ApplyCommand;
        ICommand m_SelectBodyToMoveCommand;
        ICommand m_EnumDefineZAsCommand;

        void OnEnumDefineZAsCommand(string value)
        {
            // "Defined" stores 0 and "Opposite" 1; a null parameter throws ArgumentNullException,
            // and a number outside the enum, such as "7", is stored as 7.
            DefineZAs = (AxisDirection)Enum.Parse(typeof(AxisDirection), value);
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
                // Read from the model each time with nothing cached here, so a value set on the
                // native side shows at once.
                return (AxisDirection)this.m_pModelProxy->GetInt("DefineZAs");
            }
            set
            {
                this.m_pModelProxy->SetInt("DefineZAs", (int)value);
            }
        }
        #endregion
    }
}
