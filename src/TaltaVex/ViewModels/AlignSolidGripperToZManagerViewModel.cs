/*
 * Adds only a disposed flag to GripperAxisViewModel for the same model type; Dispose(bool) records
 * the first disposing call and always passes on to base.Dispose in a finally block.
 */
using Cnc.Dorriria.MachineDefinition.Configuration.Observable;

namespace TaltaVex.ViewModels
{
	public class AlignSolidGripperToZManagerViewModel : GripperAxisViewModel
	{
		private bool m_IsDisposed;

		public unsafe AlignSolidGripperToZManagerViewModel(IAlignSolidGripperToZManager* model)
			: base(model)
		{
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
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
