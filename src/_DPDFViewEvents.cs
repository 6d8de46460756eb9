/*
 * Declares the control's event source interface, whose only event, Click, uses the standard OLE
 * click DispId -600 and is received by sink objects.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PDFVIEWLib
{
	[Guid("A25DC389-0D70-4E9F-8D2A-DA6488DB1709")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public interface _DPDFViewEvents
	{
		[DispId(-600)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Click();
	}
}
