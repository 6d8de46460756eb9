/*
 * Handler type for Click, hidden from COM; it carries no arguments.
 */
using System.Runtime.InteropServices;

namespace PDFVIEWLib
{
	[ComVisible(false)]
	public delegate void _DPDFViewEvents_ClickEventHandler();
}
