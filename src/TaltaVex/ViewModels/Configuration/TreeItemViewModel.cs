/*
 * Represents one node of a configuration tree. The constructor builds an editable string view
 * model for Name and editable bool view models for IsSelected, IsChecked, IsExpanded and IsEnabled
 * from named children of the native proxy, plus a TreeItemCollection over the node's native
 * Children whose items are again TreeItemViewModel instances, so the view model tree mirrors the
 * native one. Six destroy methods are registered, and base Dispose runs them in registration
 * order.
 */
using Cnc.Dorriria.MachineDefinition.Configuration.Observable;
using ManagedUI.Interop;
using System;

namespace TaltaVex.ViewModels.Configuration
{
	public class TreeItemViewModel : TreeViewModelBase
	{
		/// <summary>
		/// Explicit numbers keep each member's integer value unchanged if members are reordered.
		/// </summary>
		public enum ContextMenuType
		{
			MachineBaseMixed = 0,
			MachineBaseChecked = 1,
			MachineBaseUnchecked = 2,
			GroupMixed = 3,
			GroupChecked = 4,
			GroupUnchecked = 5,
			CheckedItem = 6,
			UncheckedItem = 7,
		}

		public enum TreeItemType
		{
			MachineBase = 0,
			LeftSpindleGroup = 1,
			RightSpindleGroup = 2,
			UpperLeftToolsGroup = 3,
			UpperRightToolsGroup = 4,
			LowerLeftToolsGroup = 5,
			LowerRightToolsGroup = 6,
			TailstockGroup = 7,
			SteadyRestGroup = 8,
			Chuck = 9,
			ChuckJaws = 10,
			ColletChuck = 11,
			Collet = 12,
			ToolComp = 13,
			MTTailstock = 14,
			MTQuill = 15,
			MTStandaloneSteadyRest = 16,
			MTTurretMountedSteadyRest = 17,
			SpindleToolLocator = 18,
			TurretTurningToolLocator = 19,
			TurretMillingToolLocator = 20,
		}

		private bool m_IsDisposed;
		private TreeItemCollection m_Children;
		private EditableStringViewModel m_Name;
		private EditableBoolViewModel m_IsSelected;
		private EditableBoolViewModel m_IsChecked;
		private EditableBoolViewModel m_IsExpanded;
		private EditableBoolViewModel m_IsEnabled;

		public unsafe TreeItemViewModel(ITreeItem* model)
			: base(model)
		{
			m_Name = new EditableStringViewModel(m_pModelProxy->Child("Name"));
			m_IsSelected = new EditableBoolViewModel(m_pModelProxy->Child("IsSelected"));
			m_IsChecked = new EditableBoolViewModel(m_pModelProxy->Child("IsChecked"));
			m_IsExpanded = new EditableBoolViewModel(m_pModelProxy->Child("IsExpanded"));
			m_IsEnabled = new EditableBoolViewModel(m_pModelProxy->Child("IsEnabled"));
			// &model->Children is the address of the collection inside the native item, so the
			// wrapper follows this item's own child list.
			InitializeCollection(ref m_Children, &model->Children);

			// Children is registered first, so on Dispose the whole subtree of child view models
			// is torn down before this node's Name and flags.
			RegisterPropertyDestroyer(DestroyChildrenProperty);
			RegisterPropertyDestroyer(DestroyNameProperty);
			RegisterPropertyDestroyer(DestroyIsSelectedProperty);
			RegisterPropertyDestroyer(DestroyIsCheckedProperty);
			RegisterPropertyDestroyer(DestroyIsExpandedProperty);
			RegisterPropertyDestroyer(DestroyIsEnabledProperty);
		}

		public TreeItemCollection Children
		{
			get { return m_Children; }
		}

		public EditableStringViewModel Name
		{
			get { return m_Name; }
		}

		public EditableBoolViewModel IsSelected
		{
			get { return m_IsSelected; }
		}

		public EditableBoolViewModel IsChecked
		{
			get { return m_IsChecked; }
		}

		public EditableBoolViewModel IsExpanded
		{
			get { return m_IsExpanded; }
		}

		public EditableBoolViewModel IsEnabled
		{
			get { return m_IsEnabled; }
		}

		private void DestroyChildrenProperty()
		{
			// Order: read the field, null it, announce the change, then dispose the old object, so
			// bindings re-reading Children get null and never the disposed collection.
			m_InPropertyDestroyer = true;
			TreeItemCollection children = m_Children;
			m_Children = null;
			RaisePropertyChanged("Children");
			if (children != null)
				children.Dispose();
		}

		private void DestroyNameProperty()
		{
			// Same order as for Children; each flag destroyer below repeats it for its own
			// property.
			m_InPropertyDestroyer = true;
			EditableStringViewModel name = m_Name;
			m_Name = null;
			RaisePropertyChanged("Name");
			if (name != null)
				name.Dispose();
		}

		private void DestroyIsSelectedProperty()
		{
			m_InPropertyDestroyer = true;
			EditableBoolViewModel value = m_IsSelected;
			m_IsSelected = null;
			RaisePropertyChanged("IsSelected");
			if (value != null)
				value.Dispose();
		}

		private void DestroyIsCheckedProperty()
		{
			m_InPropertyDestroyer = true;
			EditableBoolViewModel value = m_IsChecked;
			m_IsChecked = null;
			RaisePropertyChanged("IsChecked");
			if (value != null)
				value.Dispose();
		}

		private void DestroyIsExpandedProperty()
		{
			m_InPropertyDestroyer = true;
			EditableBoolViewModel value = m_IsExpanded;
			m_IsExpanded = null;
			RaisePropertyChanged("IsExpanded");
			if (value != null)
				value.Dispose();
		}

		private void DestroyIsEnabledProperty()
		{
			m_InPropertyDestroyer = true;
			EditableBoolViewModel value = m_IsEnabled;
			m_IsEnabled = null;
			RaisePropertyChanged("IsEnabled");
			if (value != null)
				value.Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				// The flag only records the first disposing call; base.Dispose runs from finally
				// either way, and its own guard keeps the destroyers from running twice.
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
