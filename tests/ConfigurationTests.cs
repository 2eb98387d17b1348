/*
 * Tests the save, load and tree item view models against native managers and items that are built
 * through the Item helper. The tests check that initial native values and children appear in the
 * view models. Managed edits write through, and commands are logged on the proxy. Native inserts
 * and removals are mirrored in the child collections. Dispose announces each property as null,
 * stops following native changes, and can be called twice.
 */
using System.Collections.Generic;
using Cnc.Dorriria.MachineDefinition.Configuration.Observable;
using ManagedUI.Interop;
using TaltaVex.ViewModels.Configuration;
using Xunit;

namespace MachineDefinition.ViewModels.Tests
{
	public unsafe class ConfigurationTests
	{
		/// <summary>
		/// Each child is inserted at its argument index, so the native order matches the argument
		/// order.
		/// </summary>
		private static ITreeItem* Item(string name, params ITreeItem*[] children)
		{
			ITreeItem* item = ITreeItem.Create();
			item->Proxy.Child("Name")->SetString("Value", name);
			for (int index = 0; index < children.Length; index++)
				item->Children.Items.Insert(index, children[index]);
			return item;
		}

		/// <summary>
		/// Reads the "Value" string of the named child of model.
		/// </summary>
		private static string NativeString(IObservableModelProxy* model, string value)
		{
			return new string(model->Child(value)->GetString("Value"));
		}

		[Fact]
		public void SaveDialogShowsAndEditsTheNativeManagerAndForwardsItsCommands()
		{
			ISaveManager* manager = ISaveManager.Create();
			manager->Proxy.Child("SelectedFile")->SetString("Value", "lathe.xml");
			// The child is inserted before the view model exists, so it has to be picked up at
			// construction.
			manager->Children.Items.Insert(0, Item("Left spindle group"));
			SaveManagerViewModel viewModel = new SaveManagerViewModel(manager);

			Assert.True(viewModel.RawNativeModel == manager);
			Assert.Equal("lathe.xml", viewModel.SelectedFile.Value);
			Assert.Equal("Left spindle group", Assert.Single(viewModel.Children).Name.Value);
			viewModel.MachineName.Value = "Lathe";
			Assert.Equal("Lathe", NativeString(&manager->Proxy, "MachineName"));
			viewModel.SelectFileCommand.Execute("/machines/lathe.xml");
			viewModel.UncheckSelectedItemCommand.Execute(null);
			// Commands are logged as (name, parameter) pairs in the order they ran, including a
			// null parameter.
			Assert.Equal(new[] { ("SelectFileCommand", "/machines/lathe.xml"), ("UncheckSelectedItemCommand", (string)null) }, manager->Proxy.Commands);
		}

		[Fact]
		public void LoadDialogShowsAndEditsTheNativeManagerAndForwardsItsCommands()
		{
			ILoadManager* manager = ILoadManager.Create();
			manager->Proxy.Child("MachineName")->SetString("Value", "Mill");
			manager->Children.Items.Insert(0, Item("Right spindle group"));
			LoadManagerViewModel viewModel = new LoadManagerViewModel(manager);

			Assert.True(viewModel.RawNativeModel == manager);
			Assert.Equal("Mill", viewModel.MachineName.Value);
			Assert.Equal("Right spindle group", Assert.Single(viewModel.Children).Name.Value);
			viewModel.MachineComment.Value = "Five axes";
			Assert.Equal("Five axes", NativeString(&manager->Proxy, "MachineComment"));
			viewModel.CheckSelectedGroupItemsCommand.Execute("group");
			Assert.Equal(new[] { ("CheckSelectedGroupItemsCommand", "group") }, manager->Proxy.Commands);
		}

		[Fact]
		public void TreeItemShowsAndEditsTheNativeItemAndItsChildren()
		{
			ITreeItem* item = Item("Chuck", Item("Chuck jaws"));
			item->Proxy.Child("IsEnabled")->SetBool("Value", true);
			TreeItemViewModel viewModel = new TreeItemViewModel(item);
			List<string> changes = new List<string>();
			// The handler is on the IsChecked child, so IsExpanded and IsSelected writes must not
			// add entries.
			viewModel.IsChecked.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);

			Assert.True(viewModel.RawNativeModel == item);
			Assert.Equal("Chuck", viewModel.Name.Value);
			Assert.True(viewModel.IsEnabled.Value);
			Assert.Equal("Chuck jaws", Assert.Single(viewModel.Children).Name.Value);
			viewModel.IsExpanded.Value = true;
			viewModel.IsSelected.Value = true;
			Assert.True(item->Proxy.Child("IsExpanded")->GetBool("Value") && item->Proxy.Child("IsSelected")->GetBool("Value"));
			item->Proxy.Child("IsChecked")->SetBool("Value", true);
			Assert.True(viewModel.IsChecked.Value);
			// The single "Value" comes from the native IsChecked write above.
			Assert.Equal(new[] { "Value" }, changes);
		}

		[Fact]
		public void DisposeAnnouncesEachPropertyAsNullBeforeDisposingItsOldValue()
		{
			ISaveManager* manager = ISaveManager.Create();
			SaveManagerViewModel viewModel = new SaveManagerViewModel(manager);
			EditableStringViewModel machineName = viewModel.MachineName;
			int nameChanges = 0;
			machineName.PropertyChanged += (sender, e) => nameChanges++;
			List<string> announced = new List<string>();
			// Each property must already read null, found by reflection, when it is announced. The
			// MachineName write during its announcement reaches the old child, making nameChanges
			// 1. The write after Dispose must not reach it, so the count stays 1.
			viewModel.PropertyChanged += (sender, e) =>
			{
				announced.Add(e.PropertyName);
				Assert.Null(typeof(SaveManagerViewModel).GetProperty(e.PropertyName).GetValue(viewModel));
				if (e.PropertyName == "MachineName")
					manager->Proxy.Child("MachineName")->SetString("Value", "still followed");
			};

			viewModel.Dispose();
			manager->Proxy.Child("MachineName")->SetString("Value", "no longer followed");

			// Commands are announced first, then the editable values, then Children.
			Assert.Equal(new[] { "SelectFileCommand", "CheckAllItemsCommand", "CheckSelectedGroupItemsCommand", "UncheckAllItemsCommand", "UncheckSelectedGroupItemsCommand", "CheckSelectedItemCommand", "UncheckSelectedItemCommand", "SelectedFile", "MachineName", "MachineComment", "Children" }, announced);
			Assert.Equal(1, nameChanges);
		}

		[Fact]
		public void AfterDisposeNativeChangesRaiseNothingAndASecondDisposeDoesNoHarm()
		{
			ILoadManager* manager = ILoadManager.Create();
			LoadManagerViewModel viewModel = new LoadManagerViewModel(manager);
			List<string> raised = new List<string>();
			viewModel.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);
			// A flag set directly on the manager's proxy is raised by name on the view model.
			manager->Proxy.SetBool("IsBusy", true);
			Assert.Equal(new[] { "IsBusy" }, raised);

			viewModel.Dispose();
			raised.Clear();
			manager->Proxy.SetBool("IsBusy", false);
			// The second Dispose must neither throw nor raise anything, so raised stays empty.
			viewModel.Dispose();

			Assert.Empty(raised);
		}

		[Fact]
		public void TreeFollowsNativeInsertAndRemovalAndDisposesTheRemovedItem()
		{
			ITreeItem* group = Item("Left spindle group", Item("Chuck"));
			TreeItemViewModel viewModel = new TreeItemViewModel(group);
			// The original child view model is kept so the test can show it is disposed once its
			// native item is removed.
			TreeItemViewModel chuck = viewModel.Children[0];

			// Inserting at 0 shifts Chuck to index 1. Removing index 1 then drops Chuck, whose
			// disposed view model reads a null Name.
			group->Children.Items.Insert(0, Item("Collet chuck"));
			Assert.Equal(new[] { "Collet chuck", "Chuck" }, new[] { viewModel.Children[0].Name.Value, viewModel.Children[1].Name.Value });
			group->Children.Items.RemoveAt(1);

			Assert.Equal("Collet chuck", Assert.Single(viewModel.Children).Name.Value);
			Assert.Null(chuck.Name);
		}

		[Fact]
		public void DisposingACollectionTwiceDisposesItsItemsAndUnhooksItFromTheNativeCollection()
		{
			ITreeItem* group = Item("Left spindle group", Item("Chuck"));
			// The collection wraps the group's native Items list directly rather than going
			// through a tree item view model.
			TreeItemCollection children = new TreeItemCollection(&group->Children.Items);
			TreeItemViewModel chuck = children[0];

			children.Dispose();
			children.Dispose();
			// After Dispose, the native insert must not reach the collection, which still holds
			// its one original entry.
			group->Children.Items.Insert(1, Item("Collet chuck"));

			Assert.Null(chuck.Name);
			Assert.Single(children);
		}
	}
}
