/*
 * Connects managed Click handlers to the control's connection point for _DPDFViewEvents. Each
 * added handler gets its own sink helper, advised separately and kept in a list. Removing a
 * handler unadvises the first helper with an equal delegate and, once the list empties, releases
 * the connection point, which the next add looks up again through Init. Both methods lock the
 * provider so the list and connection point change together.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace PDFVIEWLib
{
	internal sealed partial class _DPDFViewEvents_EventProvider : _DPDFViewEvents_Event, IDisposable
	{
		private IConnectionPointContainer m_ConnectionPointContainer;

		private ArrayList m_aEventSinkHelpers;

		private IConnectionPoint m_ConnectionPoint;

		private void Init()
		{
			Guid iID = typeof(_DPDFViewEvents).GUID;
			m_ConnectionPointContainer.FindConnectionPoint(ref iID, out m_ConnectionPoint);
			m_aEventSinkHelpers = new ArrayList();
		}

		public void add_Click(_DPDFViewEvents_ClickEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DPDFViewEvents_SinkHelper sinkHelper = new _DPDFViewEvents_SinkHelper();
				// Advise throws on failure, so a helper is listed only after the control accepted
				// it; the cookie it returns is what Unadvise needs later.
				m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
				sinkHelper.m_ClickDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void remove_Click(_DPDFViewEvents_ClickEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_DPDFViewEvents_SinkHelper sinkHelper = (_DPDFViewEvents_SinkHelper)m_aEventSinkHelpers[index];
							_DPDFViewEvents_ClickEventHandler clickDelegate = sinkHelper.m_ClickDelegate;
							if (clickDelegate != null && clickDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								// count was read before RemoveAt, so 1 here means the list is now
								// empty.
								if (count <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							if (++index >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public _DPDFViewEvents_EventProvider(object pUnk)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)pUnk;
		}

		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
}
