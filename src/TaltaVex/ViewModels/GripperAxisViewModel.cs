/*
 * Exposes an align-gripper-to-Z manager to the UI on top of GripperDialogViewModel. ApplyCommand
 * and SelectBodyToMoveCommand are forwarded by name to commands on the native proxy, while
 * EnumDefineZAsCommand runs locally: it parses its string parameter as an AxisDirection and writes
 * DefineZAs, which keeps the value as an integer on the proxy. BodyToMoveName and UpdateView wrap
 * named children of the proxy, and each of the five members has a destroy method registered for
 * teardown on Dispose.
 */
using System;
using Cnc.Dorriria.MachineDefinition.Configuration.Observable;
using ManagedUI.Interop;
using System.Windows.Input;
using System.ComponentModel;

namespace TaltaVex.ViewModels
{
    public partial class GripperAxisViewModel : GripperDialogViewModel
    {
        /// <summary>
        /// Held on the proxy as integers: Defined is 0 and Opposite is 1.
        /// </summary>
        public enum AxisDirection { Defined, Opposite }

        private bool m_IsDisposed;
        private ICommand m_ApplyCommand;
        private ICommand m_SelectBodyToMoveCommand;
        private ICommand m_EnumDefineZAsCommand;
        private EditableStringViewModel m_BodyToMoveName;
        private EditableBoolViewModel m_UpdateView;

        public unsafe GripperAxisViewModel(IAlignSolidGripperToZManager* model)
            : base(model)
        {
            m_ApplyCommand = RelayCommand.Forward(m_pModelProxy, "ApplyCommand");
            m_SelectBodyToMoveCommand = RelayCommand.Forward(m_pModelProxy, "SelectBodyToMoveCommand");
            // The parameter is cast to string before parsing, so a non-string parameter throws
            // InvalidCastException and a null one reaches Enum.Parse, which throws
            // ArgumentNullException.
            m_EnumDefineZAsCommand = new RelayCommand(parameter => OnEnumDefineZAsCommand((string)parameter));
            m_BodyToMoveName = new EditableStringViewModel(m_pModelProxy->Child("BodyToMoveName"));
            m_UpdateView = new EditableBoolViewModel(m_pModelProxy->Child("UpdateView"));

            RegisterPropertyDestroyer(DestroyApplyCommandProperty);
            RegisterPropertyDestroyer(DestroySelectBodyToMoveCommandProperty);
            RegisterPropertyDestroyer(DestroyEnumDefineZAsCommandProperty);
            RegisterPropertyDestroyer(DestroyBodyToMoveNameProperty);
            RegisterPropertyDestroyer(DestroyUpdateViewProperty);
        }

        /// <summary>
        /// The Z direction, stored in the native manager, which announces its change.
        /// </summary>
        public unsafe AxisDirection DefineZAs
        {
            // Any integer is cast without a check; 1 reads as Opposite, while 5 gives an
            // AxisDirection with no named member.
            get { return (AxisDirection)m_pModelProxy->GetInt("DefineZAs"); }
            set { m_pModelProxy->SetInt("DefineZAs", (int)value); }
        }

        [DisplayName("ApplyCommand")]
        public ICommand ApplyCommand { get { return m_ApplyCommand; } }

        [DisplayName("SelectBodyToMoveCommand")]
        public ICommand SelectBodyToMoveCommand { get { return m_SelectBodyToMoveCommand; } }

        [DisplayName("EnumDefineZAsCommand")]
        public ICommand EnumDefineZAsCommand { get { return m_EnumDefineZAsCommand; } }

        public EditableStringViewModel BodyToMoveName { get { return m_BodyToMoveName; } }

        public EditableBoolViewModel UpdateView { get { return m_UpdateView; } }

        private void DestroyApplyCommandProperty()
        {
            // Each command destroyer nulls the field and raises PropertyChanged before disposing,
            // and disposes only when the command implements IDisposable; a command that does not
            // is simply dropped.
            m_InPropertyDestroyer = true;
            ICommand command = m_ApplyCommand;
            m_ApplyCommand = null;
            RaisePropertyChanged("ApplyCommand");
            (command as IDisposable)?.Dispose();
        }

        private void DestroySelectBodyToMoveCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand command = m_SelectBodyToMoveCommand;
            m_SelectBodyToMoveCommand = null;
            RaisePropertyChanged("SelectBodyToMoveCommand");
            (command as IDisposable)?.Dispose();
        }

        private void DestroyEnumDefineZAsCommandProperty()
        {
            m_InPropertyDestroyer = true;
            ICommand command = m_EnumDefineZAsCommand;
            m_EnumDefineZAsCommand = null;
            RaisePropertyChanged("EnumDefineZAsCommand");
            (command as IDisposable)?.Dispose();
        }

        private void DestroyBodyToMoveNameProperty()
        {
            // Same null, notify, then dispose order as the command destroyers, with a null check
            // instead of the IDisposable test.
            m_InPropertyDestroyer = true;
            EditableStringViewModel name = m_BodyToMoveName;
            m_BodyToMoveName = null;
            RaisePropertyChanged("BodyToMoveName");
            if (name != null)
                name.Dispose();
        }

        private void DestroyUpdateViewProperty()
        {
            m_InPropertyDestroyer = true;
            EditableBoolViewModel updateView = m_UpdateView;
            m_UpdateView = null;
            RaisePropertyChanged("UpdateView");
            if (updateView != null)
                updateView.Dispose();
        }

        /// <summary>
        /// Enum.Parse is case-sensitive here: "Opposite" gives Opposite, the numeric string "1"
        /// also gives Opposite, "5" gives an unnamed value, and "opposite" throws
        /// ArgumentException.
        /// </summary>
        void OnEnumDefineZAsCommand(string value) { DefineZAs = (AxisDirection)Enum.Parse(typeof(AxisDirection), value); }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag records the first disposing call; base.Dispose always runs from the
                // finally block.
                if (disposing && !m_IsDisposed)
                    m_IsDisposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
