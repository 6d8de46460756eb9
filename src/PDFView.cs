/*
 * Lets code create the COM control with new and reach its methods and Click event through one
 * interface.
 */
using System.Runtime.InteropServices;

namespace PDFVIEWLib
{
	[ComImport]
	[Guid("F3DEA6B0-B960-40A2-BA56-3E5C89240B76")]
	[CoClass(typeof(PDFViewClass))]
	public interface PDFView : _DPDFView, _DPDFViewEvents_Event
	{
	}
}
