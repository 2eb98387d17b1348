/*
 * Tests that the editable string and bool view models write their value to the "Value" entry of a
 * native child. They must also raise "Value" when the native side changes, and stop following it
 * after Dispose.
 */
using System.Collections.Generic;
using Cnc.Dorriria.MachineDefinition.Configuration.Observable;
using ManagedUI.Interop;
using Xunit;

namespace MachineDefinition.ViewModels.Tests
{
	public unsafe class EditableValueTests
	{
		[Fact]
		public void EditableStringWritesTheNativeValueAndFollowsItUntilDisposed()
		{
			IObservableModelProxy* value = ITreeItem.Create()->Proxy.Child("Name");
			EditableStringViewModel viewModel = new EditableStringViewModel(value);
			List<string> raised = new List<string>();
			viewModel.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

			viewModel.Value = "Chuck";
			Assert.Equal("Chuck", new string(value->GetString("Value")));
			value->SetString("Value", "Collet");
			Assert.Equal("Collet", viewModel.Value);
			// One "Value" comes from the managed set and one from the native set.
			Assert.Equal(new[] { "Value", "Value" }, raised);

			viewModel.Dispose();
			value->SetString("Value", "Quill");
			// After Dispose, the native write raises nothing, so the count stays at 2.
			Assert.Equal(2, raised.Count);
		}

		[Fact]
		public void EditableBoolWritesTheNativeValueAndFollowsItUntilDisposed()
		{
			IObservableModelProxy* value = ITreeItem.Create()->Proxy.Child("IsChecked");
			EditableBoolViewModel viewModel = new EditableBoolViewModel(value);
			List<string> raised = new List<string>();
			viewModel.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

			viewModel.Value = true;
			Assert.True(value->GetBool("Value"));
			value->SetBool("Value", false);
			Assert.False(viewModel.Value);
			Assert.Equal(new[] { "Value", "Value" }, raised);

			viewModel.Dispose();
			value->SetBool("Value", true);
			Assert.Equal(2, raised.Count);
		}
	}
}
