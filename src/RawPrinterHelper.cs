using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Evrario.Eldevik.Popular.BarcodePrinting
{
	/// <summary>
	/// Sends printer commands straight to a Windows printer queue as one RAW document, past the
	/// printer driver, through the spooler API of winspool.drv.
	/// </summary>
	public class RawPrinterHelper
	{
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private class DOCINFOA
		{
			[MarshalAs(UnmanagedType.LPStr)] public string pDocName;
			[MarshalAs(UnmanagedType.LPStr)] public string pOutputFile;
			[MarshalAs(UnmanagedType.LPStr)] public string pDataType;
		}

		[DllImport("winspool.drv", EntryPoint = "OpenPrinterA", CharSet = CharSet.Ansi)]
		private static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, IntPtr pd);

		[DllImport("winspool.drv")]
		private static extern bool ClosePrinter(IntPtr hPrinter);

		[DllImport("winspool.drv", EntryPoint = "StartDocPrinterA", CharSet = CharSet.Ansi)]
		private static extern bool StartDocPrinter(IntPtr hPrinter, int level, [In, MarshalAs(UnmanagedType.LPStruct)] DOCINFOA di);

		[DllImport("winspool.drv")]
		private static extern bool EndDocPrinter(IntPtr hPrinter);

		[DllImport("winspool.drv")]
		private static extern bool StartPagePrinter(IntPtr hPrinter);

		[DllImport("winspool.drv")]
		private static extern bool EndPagePrinter(IntPtr hPrinter);

		[DllImport("winspool.drv")]
		private static extern bool WritePrinter(IntPtr hPrinter, IntPtr pBytes, int dwCount, out int dwWritten);

		/// <summary>
		/// Sends the string, in the system's ANSI code page, to the named printer queue. False when
		/// the queue cannot be opened or any step of the document fails.
		/// </summary>
		public static bool SendStringToPrinter(string szPrinterName, string szString)
		{
			byte[] bytes = Encoding.Default.GetBytes(szString);
			IntPtr pBytes = Marshal.AllocCoTaskMem(bytes.Length);
			IntPtr hPrinter;
			int dwWritten = 0;
			bool bSuccess = false;

			Marshal.Copy(bytes, 0, pBytes, bytes.Length);

			if (OpenPrinter(szPrinterName, out hPrinter, IntPtr.Zero))
			{
				DOCINFOA di = new DOCINFOA();
				di.pDocName = "Popular Barcode Labels";
				di.pDataType = "RAW";

				if (StartDocPrinter(hPrinter, 1, di))
				{
					if (StartPagePrinter(hPrinter))
					{
						bSuccess = WritePrinter(hPrinter, pBytes, bytes.Length, out dwWritten) && dwWritten == bytes.Length;
						bSuccess = EndPagePrinter(hPrinter) && bSuccess;
					}
					bSuccess = EndDocPrinter(hPrinter) && bSuccess;
				}
				ClosePrinter(hPrinter);
			}

			Marshal.FreeCoTaskMem(pBytes);
			return bSuccess;
		}
	}
}
