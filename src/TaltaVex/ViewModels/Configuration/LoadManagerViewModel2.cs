/*
 * Adds only a disposed flag to LoadManagerViewModelBase; Dispose(bool) records the first disposing
 * call and always runs base.Dispose from a finally block, so the native cleanup still happens.
 */
using Cnc.Dorriria.MachineDefinition.Configuration.Observable;
using ManagedUI.Interop;
using System;

namespace TaltaVex.ViewModels.Configuration
{
	public class LoadManagerViewModel2 : LoadManagerViewModelBase, IDisposable
	{
		private bool m_IsDisposed;

		public unsafe LoadManagerViewModel2(ILoadManager* model)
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
