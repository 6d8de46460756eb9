using System;
using System.Runtime.InteropServices;
using PDFVIEWLib;

namespace Example
{
	internal static class Program
	{
		/// <summary>
		/// From the stand-in in stubs/: a user's click on the control.
		/// </summary>
		[DllImport("ole32.dll")]
		private static extern void PDFViewStandIn_Click(IntPtr control);

		private static void Main(string[] args)
		{
			PDFView pdf = new PDFView();
			// Mono does not hook COM events, so this does the runtime's part of pdf.Click += handler.
			ComEventInterfaceAttribute source = (ComEventInterfaceAttribute)typeof(_DPDFViewEvents_Event).GetCustomAttributes(typeof(ComEventInterfaceAttribute), false)[0];
			_DPDFViewEvents_Event events = (_DPDFViewEvents_Event)Activator.CreateInstance(source.EventProvider, pdf);
			_DPDFViewEvents_ClickEventHandler handler = () => Console.WriteLine("Click reached the handler");
			events.Click += handler;

			int pages = pdf.SetFileName(args[0], null, 0);
			Console.WriteLine("Pages: " + pages);
			int page = pdf.First();
			Console.WriteLine("Page " + page);
			while (page > 0 && page < pages)
			{
				page = pdf.Next();
				Console.WriteLine("Page " + page);
			}
			if (args.Length > 1)
			{
				Console.WriteLine("Matches of \"" + args[1] + "\": " + pdf.SearchStr(args[1], 0, 1));
			}
			IntPtr control = Marshal.GetIUnknownForObject(pdf);
			PDFViewStandIn_Click(control);
			Marshal.Release(control);
			events.Click -= handler;
			Console.WriteLine("CloseFile: " + pdf.CloseFile());
		}
	}
}
