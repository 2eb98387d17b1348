/*
 * Drives four dialog view models against native managers, one after another. Each scenario builds
 * a native manager, fills its proxy children, wraps it in a view model and subscribes console
 * printers to PropertyChanged. It then changes values from both sides and runs commands before
 * disposing the view model. Writes made through a view model are read back natively, and native
 * writes show up as the PropertyChanged lines printed by Watch. PrintCommands lists the command
 * record each manager keeps, showing which commands reached the native side. The scenarios share
 * no state.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Cnc.Dorriria.MachineDefinition.Configuration.Observable;
using ManagedUI.Interop;
using TaltaVex.ViewModels;
using TaltaVex.ViewModels.Configuration;

namespace MachineDefinition.Example
{
	/// <summary>
	/// Plays the native side's part: builds native objects, wraps each in the view model a dialog
	/// binds to, acts as the dialog, changes the native objects, and disposes the view models.
	/// </summary>
	internal static unsafe class Program
	{
		private static void Main()
		{
			// Each dialog runs to completion, including its Dispose, before the next one starts.
			SaveDialog();
			LoadDialog();
			ChuckJawDialog();
			GripperToZDialog();
		}

		private static void SaveDialog()
		{
			Console.WriteLine("== Save configuration dialog");
			ISaveManager* manager = ISaveManager.Create();
			SetString(&manager->Proxy, "SelectedFile", "lathe.xml");
			SetString(&manager->Proxy, "MachineName", "Lathe");
			SetString(&manager->Proxy, "MachineComment", "Two spindles");
			// The item tree is built before the view model exists, so it is already in the native
			// collection when wrapping happens. The children keep the order given, because Item
			// inserts them at indexes 0, 1, 2 and so on.
			manager->Children.Items.Insert(0, Item("Left spindle group", true, Item("Chuck", true, Item("Chuck jaws", true)), Item("Collet chuck", false)));

			SaveManagerViewModel viewModel = new SaveManagerViewModel(manager);
			// Subscriptions are made before any change, so every later PropertyChanged from these
			// objects prints a line tagged with the given source.
			Watch("save", viewModel);
			Watch("save.SelectedFile", viewModel.SelectedFile);
			Watch("save.MachineName", viewModel.MachineName);
			Watch("save.MachineComment", viewModel.MachineComment);
			// WatchTree walks only the items present at this point, so items inserted later, like
			// the tailstock group, get no watcher.
			WatchTree("save", viewModel.Children);
			Console.WriteLine($"File: {viewModel.SelectedFile.Value}, name: {viewModel.MachineName.Value}, comment: {viewModel.MachineComment.Value}");
			PrintTree(viewModel.Children, "  ");

			Console.WriteLine("-- MachineName set through the view model to \"Lathe 2\"");
			viewModel.MachineName.Value = "Lathe 2";
			// Reading the proxy's MachineName child directly shows whether the setter wrote
			// through to the native value. new string treats the char pointer as a zero-terminated
			// string.
			Console.WriteLine("Native MachineName: " + new string(manager->Proxy.Child("MachineName")->GetString("Value")));

			Console.WriteLine("-- Collet chuck checked natively");
			// Item 1 under item 0 is the collet chuck, which was built unchecked. This native
			// write reaches the console only through the watcher on that item's IsChecked view
			// model.
			manager->Children.Items[0]->Children.Items[1]->Proxy.Child("IsChecked")->SetBool("Value", true);

			Console.WriteLine("-- The seven commands run");
			// Only the file selection takes a parameter; the six check and uncheck commands get
			// null.
			viewModel.SelectFileCommand.Execute("/machines/lathe-2.xml");
			foreach (ICommand command in new[] { viewModel.CheckAllItemsCommand, viewModel.CheckSelectedGroupItemsCommand, viewModel.UncheckAllItemsCommand, viewModel.UncheckSelectedGroupItemsCommand, viewModel.CheckSelectedItemCommand, viewModel.UncheckSelectedItemCommand })
				command.Execute(null);
			PrintCommands(&manager->Proxy);

			Console.WriteLine("-- Tailstock group inserted natively");
			// Index 1 places the new group after the left spindle group. PrintTree then reads the
			// view model collection, not the native one, so it shows what the view model side
			// holds after the insert.
			manager->Children.Items.Insert(1, Item("Tailstock group", false));
			PrintTree(viewModel.Children, "  ");

			Console.WriteLine("-- Disposed");
			viewModel.Dispose();
		}

		private static void LoadDialog()
		{
			Console.WriteLine("== Load configuration dialog");
			ILoadManager* manager = ILoadManager.Create();
			SetString(&manager->Proxy, "SelectedFile", "mill.xml");
			SetString(&manager->Proxy, "MachineName", "Mill");
			// MachineComment is left unset here. It is written only after the view model exists,
			// to show a native change reaching it.
			manager->Children.Items.Insert(0, Item("Right spindle group", true));

			LoadManagerViewModel viewModel = new LoadManagerViewModel(manager);
			Watch("load", viewModel);
			Watch("load.MachineComment", viewModel.MachineComment);
			Console.WriteLine($"File: {viewModel.SelectedFile.Value}, name: {viewModel.MachineName.Value}, comment: {viewModel.MachineComment.Value}");
			PrintTree(viewModel.Children, "  ");

			// This is set natively after the watcher is in place, so any notification prints
			// before the next line reads the value through the view model.
			SetString(&manager->Proxy, "MachineComment", "Five axes");
			Console.WriteLine("Comment: " + viewModel.MachineComment.Value);
			viewModel.SelectFileCommand.Execute("/machines/mill.xml");
			viewModel.CheckAllItemsCommand.Execute(null);
			PrintCommands(&manager->Proxy);

			Console.WriteLine("-- Disposed");
			viewModel.Dispose();
		}

		private static void ChuckJawDialog()
		{
			Console.WriteLine("== Align solid chuck-jaw dialog");
			IAlignSolidChuckJawManager* manager = IAlignSolidChuckJawManager.Create();
			// No native values are preset; the manager is wrapped right after creation.
			AlignSolidChuckJawManagerViewModel viewModel = new AlignSolidChuckJawManagerViewModel(manager);
			Watch("chuckJaw", viewModel);
			Watch("chuckJaw.BodyToMoveName", viewModel.BodyToMoveName);
			Watch("chuckJaw.UpdateView", viewModel.UpdateView);

			// Both axis commands are tried here; the gripper dialog tries only DefineZAs.
			Define(&manager->Proxy, viewModel.EnumDefineZAsCommand, "DefineZAs");
			Define(&manager->Proxy, viewModel.EnumDefineXAsCommand, "DefineXAs");
			Edit(&manager->Proxy, viewModel.BodyToMoveName, viewModel.UpdateView, "Chuck jaw 1");
			viewModel.ApplyCommand.Execute(null);
			viewModel.SelectBodyToMoveCommand.Execute("Chuck jaw 1");
			viewModel.OKCommand.Execute(null);
			PrintCommands(&manager->Proxy);

			Console.WriteLine("-- Disposed");
			viewModel.Dispose();
		}

		private static void GripperToZDialog()
		{
			Console.WriteLine("== Align solid gripper-to-Z dialog");
			IAlignSolidGripperToZManager* manager = IAlignSolidGripperToZManager.Create();
			AlignSolidGripperToZManagerViewModel viewModel = new AlignSolidGripperToZManagerViewModel(manager);
			Watch("gripper", viewModel);
			Watch("gripper.BodyToMoveName", viewModel.BodyToMoveName);
			Watch("gripper.UpdateView", viewModel.UpdateView);

			Define(&manager->Proxy, viewModel.EnumDefineZAsCommand, "DefineZAs");
			Edit(&manager->Proxy, viewModel.BodyToMoveName, viewModel.UpdateView, "Gripper");
			viewModel.ApplyCommand.Execute(null);
			viewModel.SelectBodyToMoveCommand.Execute("Gripper");
			viewModel.OKCommand.Execute(null);
			PrintCommands(&manager->Proxy);

			Console.WriteLine("-- Disposed");
			viewModel.Dispose();
		}

		/// <summary>
		/// Runs an axis command twice, first with "Opposite" and then with "Sideways", printing the
		/// manager's integer named by direction after each run. The catch turns an
		/// ArgumentException from an unaccepted name into a printed line. The second read then
		/// shows the native value as it stands after that attempt.
		/// </summary>
		private static void Define(IObservableModelProxy* manager, ICommand command, string direction)
		{
			Console.WriteLine($"-- {direction} \"Opposite\"");
			command.Execute("Opposite");
			Console.WriteLine($"Native {direction}: {manager->GetInt(direction)}");
			Console.WriteLine($"-- {direction} \"Sideways\"");
			try
			{
				command.Execute("Sideways");
			}
			catch (ArgumentException e)
			{
				Console.WriteLine($"{e.GetType().Name}: {e.Message}");
			}
			Console.WriteLine($"Native {direction}: {manager->GetInt(direction)}");
		}

		/// <summary>
		/// Writes the body name, and true for UpdateView, through the two editable view models. It
		/// then reads both back from the manager's children of the same names.
		/// </summary>
		private static void Edit(IObservableModelProxy* manager, EditableStringViewModel bodyToMoveName, EditableBoolViewModel updateView, string body)
		{
			Console.WriteLine($"-- BodyToMoveName \"{body}\" and UpdateView set through the view model");
			bodyToMoveName.Value = body;
			updateView.Value = true;
			Console.WriteLine($"Native BodyToMoveName: {new string(manager->Child("BodyToMoveName")->GetString("Value"))}, UpdateView: {manager->Child("UpdateView")->GetBool("Value")}");
		}

		/// <summary>
		/// Creates a native tree item with its Name and IsChecked values set and the given children
		/// inserted in order. An empty children array leaves the item a leaf.
		/// </summary>
		private static ITreeItem* Item(string name, bool isChecked, params ITreeItem*[] children)
		{
			ITreeItem* item = ITreeItem.Create();
			SetString(&item->Proxy, "Name", name);
			item->Proxy.Child("IsChecked")->SetBool("Value", isChecked);
			for (int index = 0; index < children.Length; index++)
				item->Children.Items.Insert(index, children[index]);
			return item;
		}

		/// <summary>
		/// Writes text into the "Value" entry of the child named by value; value is the child's
		/// name, not the text.
		/// </summary>
		private static void SetString(IObservableModelProxy* model, string value, string text)
		{
			model->Child(value)->SetString("Value", text);
		}

		private static void Watch(string source, INotifyPropertyChanged viewModel)
		{
			// The handler is never removed, so it prints for as long as the object raises the
			// event.
			viewModel.PropertyChanged += (sender, e) => Console.WriteLine($"  PropertyChanged {source}.{e.PropertyName}");
		}

		/// <summary>
		/// Recurses depth first, building sources such as save/Left spindle group/Chuck for each
		/// watcher.
		/// </summary>
		private static void WatchTree(string path, TreeItemCollection items)
		{
			foreach (TreeItemViewModel item in items)
			{
				string name = path + "/" + item.Name.Value;
				Watch(name, item);
				Watch(name + ".IsChecked", item.IsChecked);
				WatchTree(name, item.Children);
			}
		}

		private static void PrintTree(TreeItemCollection items, string indent)
		{
			foreach (TreeItemViewModel item in items)
			{
				Console.WriteLine($"{indent}[{(item.IsChecked.Value ? "x" : " ")}] {item.Name.Value}");
				// Each nesting level adds four spaces; [x] marks a checked item.
				PrintTree(item.Children, indent + "    ");
			}
		}

		private static void PrintCommands(IObservableModelProxy* model)
		{
			Console.WriteLine("Native command record:");
			// Commands is read as command and parameter pairs, printed in the order it yields
			// them.
			foreach ((string command, string parameter) in model->Commands)
				Console.WriteLine($"  {command}({parameter})");
		}
	}
}
