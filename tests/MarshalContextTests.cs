/*
 * Tests that marshal_context disposes the disposable entries of its clean-up list in insertion
 * order and skips the others. RecordedString logs its text when it is disposed, so the order
 * becomes visible.
 */
using System.Collections.Generic;
using msclr.interop;
using Xunit;

namespace MachineDefinition.ViewModels.Tests
{
	public unsafe class MarshalContextTests
	{
		private sealed class RecordedString : UnmanagedUnicodeString
		{
			private readonly List<string> m_Disposed;
			private readonly string m_Text;

			public RecordedString(char** to, string text, List<string> disposed)
				: base(to, text)
			{
				m_Text = text;
				m_Disposed = disposed;
			}

			protected override void Dispose(bool disposing)
			{
				m_Disposed.Add(m_Text);
				base.Dispose(disposing);
			}
		}

		[Fact]
		public void DisposeFreesEachStringInInsertionOrderAndSkipsOtherItems()
		{
			List<string> disposed = new List<string>();
			char* first;
			char* second;
			marshal_context context = new marshal_context();
			context._clean_up_list.AddLast(new RecordedString(&first, "first", disposed));
			// This entry has no Dispose, so the context must pass over it.
			context._clean_up_list.AddLast("not disposable");
			context._clean_up_list.AddLast(new RecordedString(&second, "second", disposed));
			Assert.Equal("first", new string(first));

			context.Dispose();

			Assert.Equal(new[] { "first", "second" }, disposed);
		}

		[Fact]
		public void NullStringGivesNullPointerAndDisposesWithoutError()
		{
			// The start value is non-null, so the final check shows that a null string writes a
			// null pointer through text.
			char* text = (char*)1;
			using (marshal_context context = new marshal_context())
				context._clean_up_list.AddLast(new UnmanagedUnicodeString(&text, null));

			Assert.True(text == null);
		}
	}
}
