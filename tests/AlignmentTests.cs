/*
 * Tests that the chuck jaw and gripper-to-Z alignment view models drive a native manager. They
 * check that the enum commands write a direction as an int on the manager's proxy and that
 * editable children write through to native values. Each command must show up in the proxy's
 * Commands log with its parameter, and Dispose must announce its properties in a fixed order. A
 * theory also checks that unknown or null direction text is rejected without changing the stored
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Cnc.Dorriria.MachineDefinition.Configuration.Observable;
using TaltaVex.ViewModels;
using Xunit;

namespace MachineDefinition.ViewModels.Tests
{
	public unsafe class AlignmentTests
	{
		[Fact]
		public void ChuckJawDialogForwardsItsCommandsAndEditsTheNativeManager()
		{
			IAlignSolidChuckJawManager* manager = IAlignSolidChuckJawManager.Create();
			AlignSolidChuckJawManagerViewModel viewModel = new AlignSolidChuckJawManagerViewModel(manager);
			List<string> raised = new List<string>();
			// Only the view model's own PropertyChanged is recorded, so the Value writes at the
			// next steps land on the child view models and add nothing here until Dispose.
			viewModel.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

			Assert.True(viewModel.RawNativeModel == manager);
			// "Opposite" is stored as 1 here and "Defined" as 0 in the theory below.
			viewModel.EnumDefineXAsCommand.Execute("Opposite");
			Assert.Equal(1, manager->Proxy.GetInt("DefineXAs"));
			Assert.Equal(AxisDefinitionViewModel.AxisDirection.Opposite, viewModel.DefineXAs);
			viewModel.BodyToMoveName.Value = "Chuck jaw 1";
			viewModel.UpdateView.Value = true;
			Assert.Equal("Chuck jaw 1", new string(manager->Proxy.Child("BodyToMoveName")->GetString("Value")));
			Assert.True(manager->Proxy.Child("UpdateView")->GetBool("Value"));
			// Each command runs with a null parameter, which the log keeps as a (name, null) pair.
			foreach (ICommand command in new[] { viewModel.OKCommand, viewModel.CancelCommand, viewModel.HelpCommand, viewModel.ApplyCommand })
				command.Execute(null);
			viewModel.SelectBodyToMoveCommand.Execute("Chuck jaw 1");
			// The log holds the commands in the order they ran, each paired with the parameter it
			// was given.
			Assert.Equal(new[] { ("OKCommand", (string)null), ("CancelCommand", null), ("HelpCommand", null), ("ApplyCommand", null), ("SelectBodyToMoveCommand", "Chuck jaw 1") }, manager->Proxy.Commands);

			viewModel.Dispose();
			// "DefineXAs" comes from the enum command above. The other names are announced by
			// Dispose, with EnumDefineXAsCommand last, after UpdateView.
			Assert.Equal(new[] { "DefineXAs", "OKCommand", "CancelCommand", "HelpCommand", "ApplyCommand", "SelectBodyToMoveCommand", "EnumDefineZAsCommand", "BodyToMoveName", "UpdateView", "EnumDefineXAsCommand" }, raised);
		}

		[Fact]
		public void GripperToZDialogForwardsItsCommandsAndEditsTheNativeManager()
		{
			IAlignSolidGripperToZManager* manager = IAlignSolidGripperToZManager.Create();
			AlignSolidGripperToZManagerViewModel viewModel = new AlignSolidGripperToZManagerViewModel(manager);
			List<string> raised = new List<string>();
			viewModel.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

			Assert.True(viewModel.RawNativeModel == manager);
			viewModel.EnumDefineZAsCommand.Execute("Opposite");
			Assert.Equal(GripperAxisViewModel.AxisDirection.Opposite, viewModel.DefineZAs);
			// A write made on the native side must reach the view model, so the child follows the
			// native value as well as writing it.
			manager->Proxy.Child("BodyToMoveName")->SetString("Value", "Gripper");
			Assert.Equal("Gripper", viewModel.BodyToMoveName.Value);
			viewModel.UpdateView.Value = true;
			Assert.True(manager->Proxy.Child("UpdateView")->GetBool("Value"));
			// Every command runs with "Gripper", but only the command names are compared below.
			foreach (ICommand command in new[] { viewModel.OKCommand, viewModel.CancelCommand, viewModel.HelpCommand, viewModel.ApplyCommand, viewModel.SelectBodyToMoveCommand })
				command.Execute("Gripper");
			Assert.Equal(new[] { "OKCommand", "CancelCommand", "HelpCommand", "ApplyCommand", "SelectBodyToMoveCommand" }, manager->Proxy.Commands.Select(command => command.Command));

			viewModel.Dispose();
			// This list has no EnumDefineXAsCommand entry, unlike the chuck jaw list, because only
			// a Z direction is tested here.
			Assert.Equal(new[] { "DefineZAs", "OKCommand", "CancelCommand", "HelpCommand", "ApplyCommand", "SelectBodyToMoveCommand", "EnumDefineZAsCommand", "BodyToMoveName", "UpdateView" }, raised);
		}

		[Theory]
		[InlineData("chuck jaw", "DefineZAs")]
		[InlineData("chuck jaw", "DefineXAs")]
		[InlineData("gripper", "DefineZAs")]
		public void EnumDefineCommandSetsAKnownDirectionAndRejectsOthersLeavingItAsItWas(string dialog, string direction)
		{
			// manager points at whichever proxy is created, and direction is the int key the
			// chosen command writes.
			IObservableModelProxy* manager;
			ICommand command;
			if (dialog == "gripper")
			{
				IAlignSolidGripperToZManager* gripper = IAlignSolidGripperToZManager.Create();
				manager = &gripper->Proxy;
				command = new AlignSolidGripperToZManagerViewModel(gripper).EnumDefineZAsCommand;
			}
			else
			{
				IAlignSolidChuckJawManager* chuckJaw = IAlignSolidChuckJawManager.Create();
				AlignSolidChuckJawManagerViewModel viewModel = new AlignSolidChuckJawManagerViewModel(chuckJaw);
				manager = &chuckJaw->Proxy;
				// For the chuck jaw dialog, direction selects which of its two enum commands is
				// tested.
				command = direction == "DefineXAs" ? viewModel.EnumDefineXAsCommand : viewModel.EnumDefineZAsCommand;
			}

			command.Execute("Opposite");
			Assert.Equal(1, manager->GetInt(direction));
			// Unknown text throws ArgumentException and null throws ArgumentNullException. The
			// check below shows that neither one overwrites the stored 1.
			Assert.Throws<ArgumentException>(() => command.Execute("Sideways"));
			Assert.Throws<ArgumentNullException>(() => command.Execute(null));
			Assert.Equal(1, manager->GetInt(direction));
			command.Execute("Defined");
			Assert.Equal(0, manager->GetInt(direction));
		}
	}
}
