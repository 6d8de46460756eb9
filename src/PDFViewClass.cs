/*
 * Gives managed code typed calls into a COM control whose members open, page through, search,
 * print and save PDF files. Every member is extern and runtime-implemented, so each call is
 * forwarded to the COM object and dispatched by its DispId, and the int result is passed back as
 * the control returns it. The class implements _DPDFView with the same DispIds, so a member called
 * on the class or through that interface reaches the same control member. Click belongs to
 * _DPDFViewEvents_Event, which the event provider implements by connecting sink helpers to the
 * control.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PDFVIEWLib
{
	/// <summary>
	/// With ComImport and FCanCreate, new PDFViewClass() creates the COM object registered under
	/// this Guid, and fails with a COMException if that class is not registered on the machine. The
	/// doubled \0 ends the list of source interfaces.
	/// </summary>
	[Guid("474C1AB2-EFA5-4A19-9267-BA38B685C74A")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("PDFVIEWLib._DPDFViewEvents\0\0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
	[ComImport]
	public class PDFViewClass : _DPDFView, PDFView, _DPDFViewEvents_Event
	{
		/// <summary>
		/// The navigation calls take no arguments, so they act only on state already held by the
		/// control.
		/// </summary>
		[DispId(4)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int First();

		[DispId(5)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int Last();

		[DispId(6)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int Next();

		[DispId(7)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int Prev();

		/// <summary>
		/// viewType goes across as a plain int; nothing on this side checks its value.
		/// </summary>
		[DispId(8)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int SetViewType(int viewType);

		/// <summary>
		/// Each BStr string is copied into a fresh BSTR for the call, and a null string arrives as
		/// a null BSTR.
		/// </summary>
		[DispId(9)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int SetFileName([MarshalAs(UnmanagedType.BStr)] string filename, [MarshalAs(UnmanagedType.BStr)] string password, int lParams);

		/// <summary>
		/// bClear is an int, not a bool, so it is sent as an integer and any nonzero value stays
		/// exactly as given.
		/// </summary>
		[DispId(10)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int InvalidateView(int bClear);

		[DispId(11)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int SetURL([MarshalAs(UnmanagedType.BStr)] string szFilePath, [MarshalAs(UnmanagedType.BStr)] string szPassword);

		[DispId(12)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int SetRCPath([MarshalAs(UnmanagedType.BStr)] string szRCPath);

		[DispId(13)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int CloseFile();

		/// <summary>
		/// ShowOutline also takes an int flag rather than a bool.
		/// </summary>
		[DispId(14)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int ShowOutline(int bShow);

		[DispId(15)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int GetPageSize(int lPage, int lx, int ly);

		[DispId(16)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int PrintPDF([MarshalAs(UnmanagedType.BStr)] string lpFileName, [MarshalAs(UnmanagedType.BStr)] string lpPassword, int Level, int lParams);

		/// <summary>
		/// pBuf is a ref to one short, so the control receives a pointer to the caller's variable
		/// and any write it makes lands there; len is sent as a separate int.
		/// </summary>
		[DispId(17)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int OpenMem(ref short pBuf, int len, [MarshalAs(UnmanagedType.BStr)] string password);

		[DispId(18)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int OpenFileDlg(int lParam);

		[DispId(19)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int NextView();

		[DispId(20)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int PrevView();

		[DispId(21)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int SearchStr([MarshalAs(UnmanagedType.BStr)] string strKey, int bCaseSensitive, int bAllPages);

		[DispId(22)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int SearchNext();

		[DispId(23)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int SearchPrev();

		[DispId(24)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int FitWidth();

		[DispId(25)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int FitHeight();

		[DispId(26)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int RotateLeft();

		[DispId(27)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int RotateRight();

		/// <summary>
		/// fStep is the only float argument in the class and is sent as a single-precision value.
		/// </summary>
		[DispId(28)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int SetZoomMode(int lZoomMode, float fStep);

		[DispId(29)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int SetSelectMode(int mode);

		[DispId(30)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int SaveAs([MarshalAs(UnmanagedType.BStr)] string szFileName, int bReplace);

		[DispId(31)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int SaveAsDlg(int lParams);

		/// <summary>
		/// Arguments are matched by position, not by name, so these eight parameters must keep the
		/// order the control expects; swapping w and h, for example, would silently swap the size.
		/// </summary>
		[DispId(32)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int AddImage([MarshalAs(UnmanagedType.BStr)] string szImage, int x, int y, int w, int h, int transparency, int rotate, int lParam);

		[DispId(33)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int AddText([MarshalAs(UnmanagedType.BStr)] string szText, int x, int y, int transparency, int rotate, int lParam);

		[DispId(34)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int DeleteWaterMark(int index, int lParam);

		[DispId(35)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int SetRCURL([MarshalAs(UnmanagedType.BStr)] string szURL, int lParam);

		/// <summary>
		/// lFrom, lTo and lCopy are sent unchecked, so zero, negative or reversed ranges reach the
		/// control unchanged.
		/// </summary>
		[DispId(36)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int PrintNoDlg([MarshalAs(UnmanagedType.BStr)] string szPrinter, int lFrom, int lTo, int lCopy, int Level, int lParams);

		[DispId(37)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int SetCode([MarshalAs(UnmanagedType.BStr)] string szCode);

		/// <summary>
		/// Unlike the int flags elsewhere, bFullscreen is a bool and is sent as a COM boolean.
		/// </summary>
		[DispId(38)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int SetFullscreen(bool bFullscreen, int lParams);

		/// <summary>
		/// -552 is the standard OLE DISPID_ABOUTBOX; this is the only member with no result to
		/// check.
		/// </summary>
		[DispId(-552)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void AboutBox();

		/// <summary>
		/// Handlers attached here are delivered through _DPDFViewEvents_Event, whose provider
		/// advises one sink helper per handler on the control's connection point.
		/// </summary>
		public virtual extern event _DPDFViewEvents_ClickEventHandler Click;
	}
}
