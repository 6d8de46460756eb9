/*
 * Drives the control through its COM interface and checks the return code of each call, and most
 * failures answer -1. A document is loaded from sample.pdf beside the test binaries. The event
 * tests build the event provider by reflection and raise Click through a native export. Tests that
 * set PDFVIEW_DIALOG clear it again before they finish, so that a later dialog call sees it unset.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using PDFVIEWLib;
using Xunit;

namespace PDFVIEWLib.Tests
{
	/// <summary>
	/// Every job runs through new PDFView() against the stand-in in stubs/. One class, because the
	/// dialog tests set PDFVIEW_DIALOG.
	/// </summary>
	public class PDFViewTests
	{
		/// <summary>
		/// Open asserts that SetFileName answers 3 for this file, and Last also lands on 3, so the
		/// page numbers used below assume three pages.
		/// </summary>
		private static readonly string Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.pdf");

		/// <summary>
		/// Bound by name in ole32.dll, this export takes the control's IUnknown and raises Click on
		/// it.
		/// </summary>
		[DllImport("ole32.dll")]
		private static extern void PDFViewStandIn_Click(IntPtr control);

		private static void Click(PDFView pdf)
		{
			// GetIUnknownForObject adds a reference, so it is released once the call returns.
			IntPtr control = Marshal.GetIUnknownForObject(pdf);
			PDFViewStandIn_Click(control);
			Marshal.Release(control);
		}

		/// <summary>
		/// The runtime's part of pdf.Click += handler, which Mono does not do.
		/// </summary>
		private static _DPDFViewEvents_Event Events(PDFView pdf)
		{
			// Takes the provider type from the attribute instead of naming the internal class,
			// then constructs it with the control as its only argument. The index [0] throws if
			// the attribute is missing.
			ComEventInterfaceAttribute source = (ComEventInterfaceAttribute)typeof(_DPDFViewEvents_Event).GetCustomAttributes(typeof(ComEventInterfaceAttribute), false)[0];
			return (_DPDFViewEvents_Event)Activator.CreateInstance(source.EventProvider, pdf);
		}

		private static PDFView Open()
		{
			PDFView pdf = new PDFView();
			// Most tests start from this opened document.
			Assert.Equal(3, pdf.SetFileName(Sample, null, 0));
			return pdf;
		}

		[Fact]
		public void CreatesTheControlByItsClsid()
		{
			PDFView pdf = new PDFView();
			Assert.IsAssignableFrom<PDFViewClass>(pdf);
			// With no document loaded, page navigation answers -1.
			Assert.Equal(-1, pdf.First());
		}

		[Fact]
		public void OpensFromFileUrlMemoryAndDialogAndCloses()
		{
			PDFView pdf = Open();
			// The file URL of the sample opens like its path, and the http URL answers -1.
			Assert.Equal(3, pdf.SetURL(new Uri(Sample).AbsoluteUri, ""));
			Assert.Equal(-1, pdf.SetURL("http://localhost/sample.pdf", null));
			byte[] bytes = File.ReadAllBytes(Sample);
			// OpenMem takes a ref to the first short, so the bytes are packed two per element,
			// rounding up: a 1001-byte file needs 501 shorts, and the last one carries a padding
			// byte.
			short[] buffer = new short[(bytes.Length + 1) / 2];
			Buffer.BlockCopy(bytes, 0, buffer, 0, bytes.Length);
			Assert.Equal(3, pdf.OpenMem(ref buffer[0], bytes.Length, null));
			// Starting at buffer[1] with the length reduced by 2 passes the same data without its
			// first two bytes, and that answers -1.
			Assert.Equal(-1, pdf.OpenMem(ref buffer[1], bytes.Length - 2, null));
			// With PDFVIEW_DIALOG set to the sample, the dialog opens it; once it is cleared, the
			// dialog answers -1.
			Environment.SetEnvironmentVariable("PDFVIEW_DIALOG", Sample);
			Assert.Equal(3, pdf.OpenFileDlg(0));
			Environment.SetEnvironmentVariable("PDFVIEW_DIALOG", null);
			Assert.Equal(-1, pdf.OpenFileDlg(0));
			// The first close answers 0, and a second has nothing left to close.
			Assert.Equal(0, pdf.CloseFile());
			Assert.Equal(-1, pdf.CloseFile());
		}

		[Fact]
		public void TurnsPagesAndStaysAtEitherEnd()
		{
			PDFView pdf = Open();
			// Prev on page 1 stays at 1 and Next after Last stays at 3, so neither end wraps
			// around.
			Assert.Equal(1, pdf.Prev());
			Assert.Equal(2, pdf.Next());
			Assert.Equal(3, pdf.Last());
			Assert.Equal(3, pdf.Next());
			Assert.Equal(1, pdf.First());
		}

		[Fact]
		public void GoesBackAndForwardThroughViews()
		{
			PDFView pdf = Open();
			pdf.Next();
			pdf.Last();
			// The views visited were 1, 2 and 3, so PrevView steps back to 2, then 1, and fails
			// past the first.
			Assert.Equal(2, pdf.PrevView());
			Assert.Equal(1, pdf.PrevView());
			Assert.Equal(-1, pdf.PrevView());
			Assert.Equal(2, pdf.NextView());
			// Moving to a page after stepping back drops the forward views, so NextView fails and
			// PrevView returns to 2.
			pdf.First();
			Assert.Equal(-1, pdf.NextView());
			Assert.Equal(2, pdf.PrevView());
		}

		[Fact]
		public void ChangesTheDisplayOnlyWithADocument()
		{
			PDFView pdf = Open();
			// Each of these calls answers 0, so their sum is expected to be 0.
			Assert.Equal(0, pdf.SetViewType(1) + pdf.FitWidth() + pdf.FitHeight() + pdf.SetZoomMode(2, 1.5f));
			Assert.Equal(0, pdf.ShowOutline(1) + pdf.SetSelectMode(1) + pdf.SetFullscreen(true, 0) + pdf.InvalidateView(1));
			// Rotation is kept in degrees within 0 to 359: left from 0 gives 270, and then right
			// gives 0 and then 90.
			Assert.Equal(270, pdf.RotateLeft());
			Assert.Equal(0, pdf.RotateRight());
			Assert.Equal(90, pdf.RotateRight());
			pdf.CloseFile();
			// Once the file is closed, display calls answer -1.
			Assert.Equal(-1, pdf.FitWidth());
			Assert.Equal(-1, pdf.RotateLeft());
		}

		[Fact]
		public void GivesThePageSizeOfItsOwnPagesOnly()
		{
			PDFView pdf = Open();
			// Pages count from 1, so 3 is accepted and both 0 and 4 are refused.
			Assert.Equal(0, pdf.GetPageSize(3, 0, 0));
			Assert.Equal(-1, pdf.GetPageSize(4, 0, 0));
			Assert.Equal(-1, pdf.GetPageSize(0, 0, 0));
		}

		[Fact]
		public void SearchesAndStepsThroughMatches()
		{
			PDFView pdf = Open();
			// With 1 as the second argument the search answers 0 and SearchNext fails afterwards.
			Assert.Equal(0, pdf.SearchStr("SAMPLE", 1, 1));
			Assert.Equal(-1, pdf.SearchNext());
			// With 0 it answers 3, and the cursor starts at the first match: SearchPrev fails, two
			// SearchNext calls answer 2 and 3, a third fails, and SearchPrev goes back to 2.
			Assert.Equal(3, pdf.SearchStr("SAMPLE", 0, 1));
			Assert.Equal(-1, pdf.SearchPrev());
			Assert.Equal(2, pdf.SearchNext());
			Assert.Equal(3, pdf.SearchNext());
			Assert.Equal(-1, pdf.SearchNext());
			Assert.Equal(2, pdf.SearchPrev());
			Assert.Equal(-1, pdf.SearchStr("", 0, 1));
		}

		[Fact]
		public void PrintsAFileOrARangeOfTheDocument()
		{
			PDFView pdf = Open();
			// PrintPDF answers 3 for the sample and -1 for a path that does not exist.
			Assert.Equal(3, pdf.PrintPDF(Sample, null, 0, 0));
			Assert.Equal(-1, pdf.PrintPDF(Sample + ".missing", null, 0, 0));
			// Here 4 equals the two pages from 2 to 3 times the third number. A range ending past
			// page 3, a third number of 0, or an empty first argument each answers -1.
			Assert.Equal(4, pdf.PrintNoDlg("lp", 2, 3, 2, 0, 0));
			Assert.Equal(-1, pdf.PrintNoDlg("lp", 2, 4, 1, 0, 0));
			Assert.Equal(-1, pdf.PrintNoDlg("lp", 1, 1, 0, 0, 0));
			Assert.Equal(-1, pdf.PrintNoDlg("", 1, 1, 1, 0, 0));
		}

		[Fact]
		public void SavesOnlyWhereAllowed()
		{
			PDFView pdf = Open();
			string path = Path.GetTempFileName();
			// With 0 as the second argument SaveAs refuses, and with 1 it writes a byte-for-byte
			// copy of the sample.
			Assert.Equal(-1, pdf.SaveAs(path, 0));
			Assert.Equal(0, pdf.SaveAs(path, 1));
			Assert.Equal(File.ReadAllBytes(Sample), File.ReadAllBytes(path));
			File.Delete(path);
			// The temporary file was deleted just before, so File.Exists proves that SaveAsDlg
			// wrote to the path given in PDFVIEW_DIALOG.
			Environment.SetEnvironmentVariable("PDFVIEW_DIALOG", path);
			Assert.Equal(0, pdf.SaveAsDlg(0));
			Environment.SetEnvironmentVariable("PDFVIEW_DIALOG", null);
			Assert.Equal(-1, pdf.SaveAsDlg(0));
			Assert.True(File.Exists(path));
			File.Delete(path);
		}

		[Fact]
		public void AddsAndDeletesWatermarks()
		{
			PDFView pdf = Open();
			// AddText answers 0 and AddImage answers 1. With both in place, DeleteWaterMark
			// refuses 2 and answers 1 for 0, while empty text or a missing image answers -1.
			Assert.Equal(0, pdf.AddText("Draft", 10, 10, 50, 0, 0));
			Assert.Equal(1, pdf.AddImage(Sample, 0, 0, 10, 10, 50, 0, 0));
			Assert.Equal(-1, pdf.AddImage(Sample + ".missing", 0, 0, 10, 10, 50, 0, 0));
			Assert.Equal(-1, pdf.AddText("", 10, 10, 50, 0, 0));
			Assert.Equal(-1, pdf.DeleteWaterMark(2, 0));
			Assert.Equal(1, pdf.DeleteWaterMark(0, 0));
		}

		[Fact]
		public void SetsTheResourcesOfTheControl()
		{
			PDFView pdf = new PDFView();
			// None of these calls needs a document. SetRCPath accepts a directory and refuses a
			// file, and SetRCURL refuses an empty URL.
			Assert.Equal(0, pdf.SetRCPath(Path.GetTempPath()));
			Assert.Equal(-1, pdf.SetRCPath(Sample));
			Assert.Equal(0, pdf.SetRCURL("http://localhost/rc", 0));
			Assert.Equal(-1, pdf.SetRCURL("", 0));
		}

		[Fact]
		public void RefusesEveryRegistrationCode()
		{
			Assert.Equal(-1, new PDFView().SetCode("0000-0000"));
		}

		[Fact]
		public void ShowsTheAboutBox()
		{
			PDFView pdf = new PDFView();
			// The CloseFile check afterwards shows that AboutBox left no document open.
			pdf.AboutBox();
			Assert.Equal(-1, pdf.CloseFile());
		}

		[Fact]
		public void ClickReachesAHandlerUntilItIsRemoved()
		{
			PDFView pdf = new PDFView();
			// Handlers are attached to the provider that Events builds, not to pdf itself.
			_DPDFViewEvents_Event events = Events(pdf);
			int clicks = 0;
			_DPDFViewEvents_ClickEventHandler handler = () => clicks++;
			events.Click += handler;
			Click(pdf);
			// Once the only handler is removed, the second click reaches nothing, so clicks ends
			// at 1.
			events.Click -= handler;
			Click(pdf);
			Assert.Equal(1, clicks);
		}

		[Fact]
		public void AHandlerAddedTwiceRunsTwiceAndNeedsTwoRemovals()
		{
			PDFView pdf = new PDFView();
			_DPDFViewEvents_Event events = Events(pdf);
			int clicks = 0;
			_DPDFViewEvents_ClickEventHandler handler = () => clicks++;
			events.Click += handler;
			events.Click += handler;
			// This lambda was never added and is a different delegate from handler, so removing it
			// changes nothing.
			events.Click -= () => clicks += 100;
			// Each add counts on its own, so the click runs handler twice, and each removal takes
			// one run away: 2, then 3, then still 3.
			Click(pdf);
			Assert.Equal(2, clicks);
			events.Click -= handler;
			Click(pdf);
			Assert.Equal(3, clicks);
			events.Click -= handler;
			Click(pdf);
			Assert.Equal(3, clicks);
		}

		[Fact]
		public void AHandlerAddedAfterTheLastWasRemovedIsAdvisedAgain()
		{
			PDFView pdf = new PDFView();
			_DPDFViewEvents_Event events = Events(pdf);
			int clicks = 0;
			_DPDFViewEvents_ClickEventHandler handler = () => clicks++;
			events.Click += handler;
			events.Click -= handler;
			// Adding again after the last removal has to reconnect, or the click would be lost and
			// clicks would stay at 0.
			events.Click += handler;
			Click(pdf);
			Assert.Equal(1, clicks);
		}

		[Fact]
		public void DisposeUnadvisesEverySink()
		{
			PDFView pdf = new PDFView();
			_DPDFViewEvents_Event events = Events(pdf);
			int clicks = 0;
			events.Click += () => clicks++;
			events.Click += () => clicks++;
			((IDisposable)events).Dispose();
			// After Dispose on the provider, the click reaches neither handler.
			Click(pdf);
			Assert.Equal(0, clicks);
		}
	}
}
