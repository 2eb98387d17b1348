/*
 * Adds the X-axis direction to the axis definition dialog of a chuck jaw alignment manager: one
 * command turns its string parameter into an AxisDirection, and DefineXAs stores that value as an
 * int under "DefineXAs" in the native model. The constructor runs after those of
 * AxisDefinitionViewModel and MachineDialogViewModel, so this object also carries their commands,
 * and its one destroyer is registered after theirs.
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

    public partial class AlignSolidChuckJawManagerViewModel : AxisDefinitionViewModel
    {
        public unsafe AlignSolidChuckJawManagerViewModel(IAlignSolidChuckJawManager* model)
            : base(model)
        {
            // The cast makes a non-string parameter fail with InvalidCastException before
            // Enum.Parse is reached.
            this.m_EnumDefineXAsCommand = new RelayCommand(parameter => this.OnEnumDefineXAsCommand((string)parameter));
            this.RegisterPropertyDestroyer(new Action(this.DestroyEnumDefineXAsCommandProperty));
            GC.KeepAlive(this);
        }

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
            // Clearing the field before raising PropertyChanged means a listener that reads
            // EnumDefineXAsCommand again gets null, not the command being torn down.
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
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // m_IsDisposed is private to this class, so the axis and dialog base classes
                    // keep their own flags, and a second Dispose(true) still reaches
                    // base.Dispose(true).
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

        ICommand m_EnumDefineXAsCommand;

        void OnEnumDefineXAsCommand(string value)
        {
            // Enum.Parse takes a case-sensitive name or a number: "Opposite" and "1" both become
            // 1, which SetInt stores, and an unknown name throws ArgumentException.
            DefineXAs = (AxisDefinitionViewModel.AxisDirection)Enum.Parse(typeof(AxisDefinitionViewModel.AxisDirection), value);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The X direction, stored in the native manager, which announces its change.
        /// </summary>
        public unsafe AxisDefinitionViewModel.AxisDirection DefineXAs
        {
            get
            {
                // A name never set on the model reads as 0, which is Defined.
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
