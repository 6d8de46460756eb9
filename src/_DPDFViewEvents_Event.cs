/*
 * Gives the control a .NET Click event, and the attribute names the provider class that implements
 * it over the COM event interface.
 */
using System.Runtime.InteropServices;

namespace PDFVIEWLib
{
	[ComEventInterface(typeof(_DPDFViewEvents), typeof(_DPDFViewEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface _DPDFViewEvents_Event
	{
		event _DPDFViewEvents_ClickEventHandler Click;
	}
}
