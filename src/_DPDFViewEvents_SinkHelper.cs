/*
 * COM sink for one handler: each Click from the control calls the stored delegate unless it is
 * null; m_dwCookie keeps the Advise cookie.
 */
using System.Runtime.InteropServices;

namespace PDFVIEWLib
{
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _DPDFViewEvents_SinkHelper : _DPDFViewEvents
	{
		public _DPDFViewEvents_ClickEventHandler m_ClickDelegate;

		public int m_dwCookie;

		public void Click()
		{
			if (m_ClickDelegate != null)
			{
				m_ClickDelegate();
			}
		}

		internal _DPDFViewEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_ClickDelegate = null;
		}
	}
}
