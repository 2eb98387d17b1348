using System;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Windows.Input;

using Cnc.Dorriria.MachineDefinition.Configuration.Observable;
using ManagedUI.Interop;

namespace TaltaVex.ViewModels.Configuration
{
    /// <summary>
    /// Wrapper view model for Load Manager. Delegates all responsibilities to the original native controller and view model.
    /// </summary>
    public class LoadManagerViewModel : LoadManagerViewModel2
    {
        #region "Fields"
        /// <summary>
        /// Indicates whether the object or any of its belongings has been disposed.
        /// </summary>
        private bool m_IsDisposed;
        /// <summary>
        /// Gets the command the user invokes to load the selected file.
        /// </summary>
        private ICommand m_SelectFileCommand;
        /// <summary>
        /// Invoked to mark every item in the loaded content tree as checked.
        /// </summary>
        private ICommand m_CheckAllItemsCommand;
        /// <summary>
        /// Invoked to check the items that belong to the currently selected group.
        /// </summary>
        private ICommand m_CheckSelectedGroupItemsCommand;
        /// <summary>
        /// Invoked to clear the check mark from every item in the content tree.
        /// </summary>
        private ICommand m_UncheckAllItemsCommand;
        /// <summary>
        /// Invoked to uncheck the items that belong to the currently selected group.
        /// </summary>
        private ICommand m_UncheckSelectedGroupItemsCommand;
        /// <summary>
        /// Invoked to check only the currently selected item.
        /// </summary>
        private ICommand m_CheckSelectedItemCommand;
        /// <summary>
        /// Invoked to uncheck only the currently selected item.
        /// </summary>
        private ICommand m_UncheckSelectedItemCommand;
        /// <summary>
        /// Holds the path of the machine definition file; cleared and disposed by its destroyer.
        /// </summary>
        private EditableStringViewModel m_SelectedFile;
        private EditableStringViewModel m_MachineName;
        private EditableStringViewModel m_MachineComment;
        /// <summary>
        /// Managed wrapper over the native item collection; disposed explicitly by
        /// DestroyChildrenProperty.
        /// </summary>
        private TreeItemCollection m_Children;
        #endregion

        #region "Constructors"
        /// <summary>
        /// Wraps the native manager: its commands, editable values and content tree.
        /// </summary>
        /// <param name="model">The native manager.</param>
        public unsafe LoadManagerViewModel(ILoadManager* model)
            : base(model)
        {
            // the commands forward to the native manager under their display names
            m_SelectFileCommand = RelayCommand.Forward(m_pModelProxy, "SelectFileCommand");
            m_CheckAllItemsCommand = RelayCommand.Forward(m_pModelProxy, "CheckAllItemsCommand");
            m_CheckSelectedGroupItemsCommand = RelayCommand.Forward(m_pModelProxy, "CheckSelectedGroupItemsCommand");
            m_UncheckAllItemsCommand = RelayCommand.Forward(m_pModelProxy, "UncheckAllItemsCommand");
            m_UncheckSelectedGroupItemsCommand = RelayCommand.Forward(m_pModelProxy, "UncheckSelectedGroupItemsCommand");
            m_CheckSelectedItemCommand = RelayCommand.Forward(m_pModelProxy, "CheckSelectedItemCommand");
            m_UncheckSelectedItemCommand = RelayCommand.Forward(m_pModelProxy, "UncheckSelectedItemCommand");

            // the editable values and the content tree are the native manager's own
            m_SelectedFile = new EditableStringViewModel(m_pModelProxy->Child("SelectedFile"));
            m_MachineName = new EditableStringViewModel(m_pModelProxy->Child("MachineName"));
            m_MachineComment = new EditableStringViewModel(m_pModelProxy->Child("MachineComment"));
            InitializeCollection(ref m_Children, &model->Children);

            RegisterPropertyDestroyer(DestroySelectFileCommandProperty);
            RegisterPropertyDestroyer(DestroyCheckAllItemsCommandProperty);
            RegisterPropertyDestroyer(DestroyCheckSelectedGroupItemsCommandProperty);
            RegisterPropertyDestroyer(DestroyUncheckAllItemsCommandProperty);
            RegisterPropertyDestroyer(DestroyUncheckSelectedGroupItemsCommandProperty);
            RegisterPropertyDestroyer(DestroyCheckSelectedItemCommandProperty);
            RegisterPropertyDestroyer(DestroyUncheckSelectedItemCommandProperty);
            RegisterPropertyDestroyer(DestroySelectedFileProperty);
            RegisterPropertyDestroyer(DestroyMachineNameProperty);
            RegisterPropertyDestroyer(DestroyMachineCommentProperty);
            RegisterPropertyDestroyer(DestroyChildrenProperty);
        }
        #endregion

        #region "Methods"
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
        /// Destroys the SelectFileCommand property.
        /// </summary>
        private void DestroySelectFileCommandProperty()
        {
            // indicate this call came from the property destroyer
            m_InPropertyDestroyer = true;

            // copy value
            ICommand value = m_SelectFileCommand;

            // invalidate property
            m_SelectFileCommand = default;

            // notify property has changed
            RaisePropertyChanged("SelectFileCommand");

            // calling finalizer early
            if (value is IDisposable disposable)
                // dispose the object
                disposable.Dispose();
            
            // Keeps this instance reachable until the destroyer finishes, so the finalizer cannot
            // run while the native-backed value is still being released.
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Destroys the CheckAllItemsCommand property; the field is cleared before listeners are
        /// notified so bindings read null, then the old value is disposed.
        /// </summary>
        private void DestroyCheckAllItemsCommandProperty()
        {
            // indicate this call came from the property destroyer
            m_InPropertyDestroyer = true;
            // Copy the value first, because the field is reset before disposal and the old
            // instance must still be reachable.
            var value = m_CheckAllItemsCommand;

            // invalidate property
            m_CheckAllItemsCommand = default;
            // Notify bindings before disposal, so no binding re-reads a command that has already
            // been disposed.
            RaisePropertyChanged("CheckAllItemsCommand");

            // calling finalizer early
            if (value is IDisposable disposable)
                // dispose the object
                disposable.Dispose();

            // Keeps this instance alive until the command has been disposed.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Destroys the CheckSelectedGroupItemsCommand property in the same order: flag, copy,
        /// clear, notify, dispose.
        /// </summary>
        private void DestroyCheckSelectedGroupItemsCommandProperty()
        {
            // indicate this call came from the property destroyer
            m_InPropertyDestroyer = true;

            // copy value
            ICommand value = m_CheckSelectedGroupItemsCommand;

            // invalidate property
            m_CheckSelectedGroupItemsCommand = default;

            // notify property has changed
            RaisePropertyChanged("CheckSelectedGroupItemsCommand");

            // calling finalizer early
            if (value is IDisposable disposable)
                // dispose the object
                disposable.Dispose();

            // Keeps this instance alive until the command has been disposed.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Destroys the UncheckAllItemsCommand property, following the same clear, notify, then
        /// dispose order.
        /// </summary>
        private void DestroyUncheckAllItemsCommandProperty()
        {
            // indicate this call came from the property destroyer
            m_InPropertyDestroyer = true;

            // copy value
            ICommand value = m_UncheckAllItemsCommand;

            // invalidate property
            m_UncheckAllItemsCommand = default;

            // notify property has changed
            RaisePropertyChanged("UncheckAllItemsCommand");

            // calling finalizer early
            if (value is IDisposable disposable)
                // dispose the object
                disposable.Dispose();

            // Keeps this instance alive until the command has been disposed.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Destroys the UncheckSelectedGroupItemsCommand property, following the same clear,
        /// notify, then dispose order.
        /// </summary>
        private void DestroyUncheckSelectedGroupItemsCommandProperty()
        {
            // indicate this call came from the property destroyer
            m_InPropertyDestroyer = true;

            // copy value
            ICommand value = m_UncheckSelectedGroupItemsCommand;

            // invalidate property
            m_UncheckSelectedGroupItemsCommand = default;

            // notify property has changed
            RaisePropertyChanged("UncheckSelectedGroupItemsCommand");

            // calling finalizer early
            if (value is IDisposable disposable)
                // dispose the object
                disposable.Dispose();

            // Keeps this instance alive until the command has been disposed.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Destroys the CheckSelectedItemCommand property, following the same clear, notify, then
        /// dispose order.
        /// </summary>
        private void DestroyCheckSelectedItemCommandProperty()
        {
            // indicate this call came from the property destroyer
            m_InPropertyDestroyer = true;

            // copy value
            ICommand value = m_CheckSelectedItemCommand;

            // invalidate property
            m_CheckSelectedItemCommand = default;

            // notify property has changed
            RaisePropertyChanged("CheckSelectedItemCommand");

            // calling finalizer early
            if (value is IDisposable disposable)
                // dispose the object
                disposable.Dispose();

            // Keeps this instance alive until the command has been disposed.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Destroys the UncheckSelectedItemCommand property, following the same clear, notify, then
        /// dispose order.
        /// </summary>
        private void DestroyUncheckSelectedItemCommandProperty()
        {
            // indicate this call came from the property destroyer
            m_InPropertyDestroyer = true;

            // copy value
            ICommand value = m_UncheckSelectedItemCommand;

            // invalidate property
            m_UncheckSelectedItemCommand = default;

            // notify property has changed
            RaisePropertyChanged("UncheckSelectedItemCommand");

            // calling finalizer early
            if (value is IDisposable disposable)
                // dispose the object
                disposable.Dispose();

            // Keeps this instance alive until the command has been disposed.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Destroys the SelectedFile property.
        /// </summary>
        private void DestroySelectedFileProperty()
        {
            // indicate this call came from the property destroyer
            m_InPropertyDestroyer = true;

            // copy value
            EditableStringViewModel value = m_SelectedFile;

            // invalidate property
            m_SelectedFile = default;

            // notify property has changed
            RaisePropertyChanged("SelectedFile");

            // calling finalizer early
            if (value is IDisposable disposable)
                // dispose the object
                disposable.Dispose();

            // Keeps this instance alive until the file view model has been disposed.
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Destroys the MachineName property; a null value skips disposal because the pattern test
        /// fails on null.
        /// </summary>
        private void DestroyMachineNameProperty()
        {
            // indicate this call came from the property destroyer
            m_InPropertyDestroyer = true;

            // copy value
            EditableStringViewModel value = m_MachineName;

            // invalidate property
            m_MachineName = default;

            // notify property has changed
            RaisePropertyChanged("MachineName");

            // calling finalizer early
            if (value is IDisposable disposable)
                // dispose the object
                disposable.Dispose();

            // Keeps this instance alive until the name view model has been disposed.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Destroys the MachineComment property; a null value skips disposal because the pattern
        /// test fails on null.
        /// </summary>
        private void DestroyMachineCommentProperty()
        {
            // indicate this call came from the property destroyer
            m_InPropertyDestroyer = true;

            // copy value
            EditableStringViewModel value = m_MachineComment;

            // invalidate property
            m_MachineComment = default;

            // notify property has changed
            RaisePropertyChanged("MachineComment");

            // calling finalizer early
            if (value is IDisposable disposable)
                // dispose the object
                disposable.Dispose();

            // Keeps this instance alive until the comment view model has been disposed.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Destroys the Children property; the collection is cast to IDisposable, so this relies on
        /// TreeItemCollection implementing it.
        /// </summary>
        private void DestroyChildrenProperty()
        {
            // indicate this call came from the property destroyer
            m_InPropertyDestroyer = true;

            // copy value
            TreeItemCollection value = m_Children;

            // invalidate property
            m_Children = default;

            // notify property has changed
            RaisePropertyChanged("Children");

            // verify the collection isn't 'null'
            if (value != null)
                // dispose the collection
                value.Dispose();

            // Keeps this instance alive until the collection has been disposed.
            GC.KeepAlive(this);
        }
        #endregion
        #region Properties

        /// <summary>
        /// Gets the command the user invokes to load the selected file.
        /// </summary>
        /// <value>The select file command.</value>
        [DisplayName("SelectFileCommand")]
        public ICommand SelectFileCommand => m_SelectFileCommand;

        /// <summary>
        /// Returns null once DestroyCheckAllItemsCommandProperty has run.
        /// </summary>
        [DisplayName("CheckAllItemsCommand")]
        public ICommand CheckAllItemsCommand => m_CheckAllItemsCommand;

        /// <summary>
        /// Returns null once its destroyer has run.
        /// </summary>
        [DisplayName("CheckSelectedGroupItemsCommand")]
        public ICommand CheckSelectedGroupItemsCommand => m_CheckSelectedGroupItemsCommand;

        /// <summary>
        /// Returns null once its destroyer has run.
        /// </summary>
        [DisplayName("UncheckAllItemsCommand")]
        public ICommand UncheckAllItemsCommand => m_UncheckAllItemsCommand;

        /// <summary>
        /// Returns null once its destroyer has run.
        /// </summary>
        [DisplayName("UncheckSelectedGroupItemsCommand")]
        public ICommand UncheckSelectedGroupItemsCommand => m_UncheckSelectedGroupItemsCommand;
        /// <summary>
        /// Returns null once its destroyer has run.
        /// </summary>
        [DisplayName("CheckSelectedItemCommand")]
        public ICommand CheckSelectedItemCommand => m_CheckSelectedItemCommand;
        /// <summary>
        /// Returns null once its destroyer has run.
        /// </summary>
        [DisplayName("UncheckSelectedItemCommand")]
        public ICommand UncheckSelectedItemCommand => m_UncheckSelectedItemCommand;

        /// <summary>
        /// Gets the represented machine definition file.
        /// </summary>
        /// <value>The selected file.</value>
        public EditableStringViewModel SelectedFile => m_SelectedFile;
        /// <summary>
        /// Gets the view model the user can use to configure a machine name.
        /// </summary>
        /// <value>The machine name.</value>
        public EditableStringViewModel MachineName => m_MachineName;

        /// <summary>
        /// Gets the view model the user can use to configure a machine comment.
        /// </summary>
        /// <value>The machine comment.</value>
        public EditableStringViewModel MachineComment => m_MachineComment;

        /// <summary>
        /// Gets the represented machine definition file's content.
        /// </summary>
        /// <value>The children.</value>
        public TreeItemCollection Children => m_Children;
        #endregion
        #region IDisposable

        /// <summary>
        /// Lets disposal observe corrupted-state exceptions raised by native code, so the finally
        /// block still releases the base resources.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // Managed state is touched only on explicit disposal; on the finalizer path other
            // managed objects may already be finalized.
            if (disposing)
                try
                {
                    DisposeManaged();
                }
                finally
                {
                    // The base class is always disposed, even if marking this object fails.
                    base.Dispose(disposing);
                }
            else
                // The finalizer path does no local work and only forwards to the base class.
                base.Dispose(disposing);
        }
        #endregion
    }
}
