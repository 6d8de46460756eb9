/*
 * Defines the control's dispatch interface, which PDFViewClass implements with the same members
 * and DispIds. Because it is an IDispatch interface, each call is late-bound: the runtime packs
 * the arguments into VARIANTs, calls IDispatch.Invoke with the member's DispId and hands back the
 * control's int result. A DispId that differs from the class, or from the control, would send the
 * call to another member or fail at run time.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PDFVIEWLib
{
	/// <summary>
	/// FHidden keeps the interface out of type-browser listings. Since calls go only through
	/// Invoke, the order of members here does not matter, but every DispId and every parameter list
	/// does.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden)]
	[Guid("F3DEA6B0-B960-40A2-BA56-3E5C89240B76")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[ComImport]
	public interface _DPDFView
	{
		/// <summary>
		/// Even with no arguments the call still goes through Invoke, with an empty argument list.
		/// </summary>
		[DispId(4)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int First();

		[DispId(5)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int Last();

		[DispId(6)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int Next();

		[DispId(7)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int Prev();

		[DispId(8)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int SetViewType(int viewType);

		/// <summary>
		/// Callers pass arguments in declared order; the runtime stores them reversed in
		/// DISPPARAMS, as IDispatch requires, so the control still receives them by position as
		/// declared.
		/// </summary>
		[DispId(9)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int SetFileName([MarshalAs(UnmanagedType.BStr)] string filename, [MarshalAs(UnmanagedType.BStr)] string password, int lParams);

		[DispId(10)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int InvalidateView(int bClear);

		[DispId(11)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int SetURL([MarshalAs(UnmanagedType.BStr)] string szFilePath, [MarshalAs(UnmanagedType.BStr)] string szPassword);

		[DispId(12)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int SetRCPath([MarshalAs(UnmanagedType.BStr)] string szRCPath);

		[DispId(13)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int CloseFile();

		[DispId(14)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int ShowOutline(int bShow);

		[DispId(15)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int GetPageSize(int lPage, int lx, int ly);

		/// <summary>
		/// Level and lParams are plain ints whose meaning only the control decides; no value is
		/// validated here.
		/// </summary>
		[DispId(16)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int PrintPDF([MarshalAs(UnmanagedType.BStr)] string lpFileName, [MarshalAs(UnmanagedType.BStr)] string lpPassword, int Level, int lParams);

		/// <summary>
		/// Only a pointer to one short crosses for pBuf; len travels separately and nothing in the
		/// declaration ties the two together.
		/// </summary>
		[DispId(17)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int OpenMem(ref short pBuf, int len, [MarshalAs(UnmanagedType.BStr)] string password);

		[DispId(18)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int OpenFileDlg(int lParam);

		[DispId(19)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int NextView();

		[DispId(20)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int PrevView();

		/// <summary>
		/// strKey becomes a BSTR that the marshaler frees after the call, so the control has to
		/// copy it if it keeps the key.
		/// </summary>
		[DispId(21)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int SearchStr([MarshalAs(UnmanagedType.BStr)] string strKey, int bCaseSensitive, int bAllPages);

		[DispId(22)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int SearchNext();

		[DispId(23)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int SearchPrev();

		[DispId(24)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int FitWidth();

		[DispId(25)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int FitHeight();

		[DispId(26)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int RotateLeft();

		[DispId(27)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int RotateRight();

		/// <summary>
		/// lZoomMode is sent as a 4-byte integer and fStep as a 4-byte float.
		/// </summary>
		[DispId(28)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int SetZoomMode(int lZoomMode, float fStep);

		[DispId(29)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int SetSelectMode(int mode);

		[DispId(30)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int SaveAs([MarshalAs(UnmanagedType.BStr)] string szFileName, int bReplace);

		[DispId(31)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int SaveAsDlg(int lParams);

		/// <summary>
		/// With eight positional int arguments, the order of x, y, w and h here is the only thing
		/// mapping each value to its meaning on the control side; a reorder would be caught neither
		/// at compile time nor at run time.
		/// </summary>
		[DispId(32)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int AddImage([MarshalAs(UnmanagedType.BStr)] string szImage, int x, int y, int w, int h, int transparency, int rotate, int lParam);

		[DispId(33)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int AddText([MarshalAs(UnmanagedType.BStr)] string szText, int x, int y, int transparency, int rotate, int lParam);

		[DispId(34)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int DeleteWaterMark(int index, int lParam);

		/// <summary>
		/// szURL is a BStr like the other path arguments; lParam is an int sent as given.
		/// </summary>
		[DispId(35)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int SetRCURL([MarshalAs(UnmanagedType.BStr)] string szURL, int lParam);

		/// <summary>
		/// Nothing here checks lFrom against lTo or lCopy against zero; for example, lFrom 5 and
		/// lTo 2 reach the control exactly as 5 and 2.
		/// </summary>
		[DispId(36)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int PrintNoDlg([MarshalAs(UnmanagedType.BStr)] string szPrinter, int lFrom, int lTo, int lCopy, int Level, int lParams);

		[DispId(37)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int SetCode([MarshalAs(UnmanagedType.BStr)] string szCode);

		/// <summary>
		/// bool is sent as a VARIANT_BOOL, so true arrives as -1 and false as 0, not as 1 and 0.
		/// </summary>
		[DispId(38)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int SetFullscreen(bool bFullscreen, int lParams);

		/// <summary>
		/// -552 is the standard DISPID_ABOUTBOX; the void return means no status comes back.
		/// </summary>
		[DispId(-552)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void AboutBox();
	}
}
