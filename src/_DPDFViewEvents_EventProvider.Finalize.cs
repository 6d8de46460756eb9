/*
 * Sends Click add and remove through to the provider's add_Click and remove_Click. Finalize tears
 * the provider down while holding a lock on the provider: it unadvises every stored sink by its
 * cookie, then releases the connection point. When no connection point was ever obtained, Finalize
 * does nothing.
 */
using System.Runtime.InteropServices;
using System.Threading;

namespace PDFVIEWLib
{
	internal sealed partial class _DPDFViewEvents_EventProvider
	{
		event _DPDFViewEvents_ClickEventHandler _DPDFViewEvents_Event.Click
		{
			add
			{
				add_Click(value);
			}
			remove
			{
				remove_Click(value);
			}
		}

		public void Finalize()
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint != null)
				{
					foreach (_DPDFViewEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
					{
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
					}
					// This is released only after every cookie has been unadvised, because
					// Unadvise is called on it.
					Marshal.ReleaseComObject(m_ConnectionPoint);
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
	}
}
