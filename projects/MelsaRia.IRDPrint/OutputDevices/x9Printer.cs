/*
 * Wraps a Windows printer. On construction, and whenever the printer name changes, Setup opens the
 * printer through the spooler and reads its port. It then fills the tray and paper-form lists from
 * DeviceCapabilities and works out the unprintable left and top margins from a device context.
 * Print packs the document's settings, the output key from the concrete subclass and the cash
 * letter, bundle and item range into a parameter block for the native print library. It turns the
 * library's return code, or any exception, into an x9Result. Port is shared state: Setup sets it,
 * and SupportsDuplex and later queries read it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MelsaRia.IRDPrint.Formatters;
using System.Drawing;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace MelsaRia.IRDPrint.OutputDevices
{
    /// <summary>
    /// Encapsulates all data for various printers that can be print to.
    /// </summary>
    public abstract class x9Printer : x9Device
    {
        /// <summary>
        /// Fixed at construction, and also the fallback printer name.
        /// </summary>
        private string m_description;

        /// <summary>
        /// Gets the description that is displayed in places like print, save dialog boxes.
        /// </summary>
        public override string Description
        {
            get { return m_description; }
        }

        /// <summary>
        /// Starts equal to the description; changing it through PrinterName queries the printer
        /// again.
        /// </summary>
        private string m_printerName;

        /// <summary>
        /// Gets the Windows printer name. If not initialized, then returns Description.
        /// </summary>
        public override string PrinterName
        {
            get
            {
                // A null or empty stored name falls back to the description, so clearing the name
                // targets the printer named by the description.
                if (!String.IsNullOrEmpty(m_printerName))
                    return m_printerName;
                else
                    return m_description;
            }
            set
            {
                // Setup runs only on a real change, so assigning the same name again does not
                // reopen the printer. A change rebuilds trays and forms, and refreshes port and
                // margins when the printer can be opened.
                if (m_printerName != value)
                {
                    m_printerName = value;
                    Setup();
                }
            }
        }

        /// <summary>
        /// Replaced, not cleared, by each Setup, so a list reference taken earlier keeps the old
        /// forms.
        /// </summary>
        private List<x9Form> m_forms;

        /// <summary>
        /// Gets list of all available paper sizes/forms.
        /// </summary>
        public override List<x9Form> Forms
        {
            get { return m_forms; }
        }

        /// <summary>
        /// Inches, from the device's physical offset. Keeps its last value when no device context
        /// can be created.
        /// </summary>
        private float m_leftMargin;

        /// <summary>
        /// Gets the left margin for the printer in inches.
        /// </summary>
        internal float LeftMargin
        {
            get { return m_leftMargin; }
        }

        /// <summary>
        /// Gets the printer port.
        /// </summary>
        private string Port
        {
            // Set by Setup from PRINTER_INFO_5 and passed to every DeviceCapabilities and CreateDC
            // call; null until a GetPrinter call succeeds.
            get;
            set;
        }

        private float m_topMargin;

        /// <summary>
        /// Gets the top margin for the printer in inches.
        /// </summary>
        internal float TopMargin
        {
            get { return m_topMargin; }
        }

        /// <summary>
        /// Like the forms, a fresh list on each Setup; empty when the printer cannot be opened or
        /// reports no bins.
        /// </summary>
        private List<x9Tray> m_trays;

        /// <summary>
        /// List of available print trays.
        /// </summary>
        public List<x9Tray> Trays
        {
            get { return m_trays; }
        }

        /// <summary>
        /// Setup runs inside this constructor and reads the overridable PrinterName, so a subclass
        /// override is called before the subclass constructor body has run.
        /// </summary>
        protected x9Printer(string description)
        {
            m_description = description;
            m_printerName = description;
            // Margins start at zero and stay there if no device context can be created.
            m_leftMargin = 0;
            m_topMargin = 0;
            
            // Setup printer and its capabilities
            Setup();
        }

        /// <summary>
        /// Gets whether the printer supports duplex printing.
        /// </summary>
        /// <returns>True if printer supports duplex printing</returns>
        public bool SupportsDuplex
        {
            get
            {
                // Uses the stored name rather than the PrinterName fallback, together with the
                // Port found by Setup. Any return other than 1, including -1 when the query fails,
                // reads as no duplex.
                return DeviceCapabilities(m_printerName, Port, DeviceCapabilitiesFlags.DC_DUPLEX, IntPtr.Zero, IntPtr.Zero) == 1;
            }
        }

        /// <summary>
        /// Rebuilds capability data in a fixed order: open the printer, learn the port, read bins
        /// and papers (both need the port), read margins, then close. Each query gets its own
        /// unmanaged buffer, which is freed after its contents are copied into managed arrays.
        /// </summary>
        private unsafe void Setup()
        {
            // OpenPrinter - get to printer driver's capabilities.
            IntPtr hPrinter;
            PRINTER_DEFAULTS defaults = new PRINTER_DEFAULTS();
            defaults.pDatatype = IntPtr.Zero;
            defaults.pDevMode = IntPtr.Zero;
            // Use access is enough for GetPrinter and the capability queries; administer rights
            // are not requested.
            defaults.DesiredAccess = PRINTER_ACCESS_USE;

            // The lists are replaced before opening, so a printer that cannot be opened leaves
            // both empty rather than holding stale entries.
            m_trays = new List<x9Tray>();
            m_forms = new List<x9Form>();

            if (OpenPrinter(this.PrinterName, out hPrinter, ref defaults))
            {
                uint pcbNeeded = 0;
                // The first call passes no buffer and only reports the byte size needed for level
                // 5 data; the second call fills a buffer of that size.
                GetPrinter(hPrinter, 5, IntPtr.Zero, 0, ref pcbNeeded);
                if (pcbNeeded > 0)
                {
                    IntPtr pAddr = Marshal.AllocHGlobal((int)pcbNeeded);
                    if (GetPrinter(hPrinter, 5, pAddr, pcbNeeded, ref pcbNeeded))
                    {
                        PRINTER_INFO_5 pi5 = (PRINTER_INFO_5)Marshal.PtrToStructure(pAddr, typeof(PRINTER_INFO_5));
                        // The port is read first because every later capability query and CreateDC
                        // take it.
                        Port = pi5.pPortName;

                        // Get Paper Trays                        
                        int bins = DeviceCapabilities(PrinterName, Port, DeviceCapabilitiesFlags.DC_BINS, System.IntPtr.Zero, System.IntPtr.Zero);
                        // DC_BINS with a null buffer returns the bin count; zero or -1 skips tray
                        // discovery.
                        if (bins > 0)
                        {
                            IntPtr bins_BinIDs = Marshal.AllocHGlobal(bins * Marshal.SizeOf(typeof(short)));
                            // Each bin name has a fixed 24-character slot; with ANSI marshaling a
                            // slot is 24 bytes.
                            IntPtr bins_BinNames = Marshal.AllocHGlobal(bins * 24);
                            DeviceCapabilities(PrinterName, Port, DeviceCapabilitiesFlags.DC_BINS, bins_BinIDs, System.IntPtr.Zero);
                            DeviceCapabilities(PrinterName, Port, DeviceCapabilitiesFlags.DC_BINNAMES, bins_BinNames, System.IntPtr.Zero);

                            byte[] bins_BinNames_array = new byte[bins * 24];
                            Marshal.Copy(bins_BinNames, bins_BinNames_array, 0, bins * 24);

                            short[] binIDs_array = new short[bins];
                            Marshal.Copy(bins_BinIDs, binIDs_array, 0, bins);

                            // Slot index selects bytes index*24 through index*24+23; for example,
                            // bin 2 reads bytes 48 to 71. The name ends at the first NUL, or takes
                            // all 24 characters if there is none.
                            for (int index = 0; index < bins; index++)
                            {
                                char[] chars = new char[Encoding.ASCII.GetCharCount(bins_BinNames_array, index * 24, 24)];
                                Encoding.ASCII.GetChars(bins_BinNames_array, index * 24, 24, chars, 0);

                                int length = 0;
                                for (; length < 24; length++)
                                    if (chars[length] == 0)
                                        break;

                                string name = new string(chars, 0, length);

                                // IDs and names are paired by their position in the two arrays.
                                m_trays.Add(new x9Tray(name, (PaperSource)binIDs_array[index]));
                            }

                            Marshal.FreeHGlobal(bins_BinNames);
                            Marshal.FreeHGlobal(bins_BinIDs);
                        }


                        // Get available paper sizes
                        int papers = DeviceCapabilities(PrinterName, Port, DeviceCapabilitiesFlags.DC_PAPERNAMES, System.IntPtr.Zero, System.IntPtr.Zero);
                        // The count from DC_PAPERNAMES sizes all three buffers, so names, IDs and
                        // sizes are read as lining up one-to-one.
                        if (papers > 0)
                        {
                            // Paper names use 64-character slots, IDs are 16-bit values, and each
                            // size is a pair of 32-bit integers, width then height.
                            IntPtr papers_Names = Marshal.AllocHGlobal(papers * 64);
                            IntPtr papers_Ids = Marshal.AllocHGlobal(papers * Marshal.SizeOf(typeof(short)));
                            IntPtr papers_Dimensions = Marshal.AllocHGlobal(papers * 2 * Marshal.SizeOf(typeof(int)));

                            // Get names
                            DeviceCapabilities(PrinterName, Port, DeviceCapabilitiesFlags.DC_PAPERNAMES, papers_Names, System.IntPtr.Zero);

                            // Get ids
                            DeviceCapabilities(PrinterName, Port, DeviceCapabilitiesFlags.DC_PAPERS, papers_Ids, System.IntPtr.Zero);

                            // Get the dimensions
                            DeviceCapabilities(PrinterName, Port, DeviceCapabilitiesFlags.DC_PAPERSIZE, papers_Dimensions, System.IntPtr.Zero);

                            byte[] papers_Names_array = new byte[papers * 64];
                            Marshal.Copy(papers_Names, papers_Names_array, 0, papers * 64);

                            short[] papers_Ids_array = new short[papers];
                            Marshal.Copy(papers_Ids, papers_Ids_array, 0, papers);

                            int[] papers_Dimensions_array = new int[papers * 2];
                            Marshal.Copy(papers_Dimensions, papers_Dimensions_array, 0, papers * 2);

                            for (int index = 0; index < papers; index++)
                            {
                                char[] chars = new char[Encoding.ASCII.GetCharCount(papers_Names_array, index * 64, 64)];
                                Encoding.ASCII.GetChars(papers_Names_array, index * 64, 64, chars, 0);

                                int length = 0;
                                for (; length < 64; length++)
                                    if (chars[length] == 0)
                                        break;

                                string name = new string(chars, 0, length);

                                short id = papers_Ids_array[index];

                                int mm_width = papers_Dimensions_array[index * 2];
                                int mm_height = papers_Dimensions_array[index * 2 + 1];

                                // Sizes arrive in tenths of a millimeter, so dividing by 254 gives
                                // inches; for example, 2159 x 2794 becomes 8.5 x 11.
                                SizeF mm_size = new SizeF(mm_width / 254.0f, mm_height / 254.0f);
                                m_forms.Add(new x9Form_Implementation((gdiPAPER)id, name, mm_size));
                            }

                            Marshal.FreeHGlobal(papers_Names);
                            Marshal.FreeHGlobal(papers_Ids);
                            Marshal.FreeHGlobal(papers_Dimensions);
                        }
                    }

                    // Freed only after the tray and paper queries, which run inside this block;
                    // skipped when the size probe returned zero.
                    Marshal.FreeHGlobal(pAddr);
                    pAddr = IntPtr.Zero;
                }

                // Get margins (printer related)
                IntPtr hDC = CreateDC("WINSPOOL", PrinterName, Port, (IntPtr)(void*)0);
                if (hDC != IntPtr.Zero)
                {
                    // The physical offset is the unprintable edge in device pixels, and dividing
                    // by dots per inch gives inches; 100 pixels at 600 dpi is about 0.167 inch.
                    // This runs even when GetPrinter failed, using whatever Port holds.
                    int pxOffx = GetDeviceCaps(hDC, (int)DeviceCapsData.PHYSICALOFFSETX);
                    int dpiX = GetDeviceCaps(hDC, (int)DeviceCapsData.LOGPIXELSX);
                    int pxOffy = GetDeviceCaps(hDC, (int)DeviceCapsData.PHYSICALOFFSETY);
                    int dpiY = GetDeviceCaps(hDC, (int)DeviceCapsData.LOGPIXELSY);

                    this.m_leftMargin = (float)pxOffx / (float)dpiX;
                    this.m_topMargin = (float)pxOffy / (float)dpiY;

                    DeleteDC(hDC);
                }

                // Reached whether or not the capability and margin queries succeeded, so the
                // handle opened above is released on this path.
                ClosePrinter(hPrinter);
            }
        }

        /// <summary>
        /// Each concrete device supplies its output object and, through GetOutputKey, the name that
        /// Print passes to the native library as the printer name.
        /// </summary>
        internal abstract MelsaRia.IRDPrint.x9Out.x9Out GetIF(string file);
        internal abstract string GetOutputKey(string file);

        /// <summary>
        /// Prints given X9 file using default settings for this printer.
        /// </summary>
        /// <param name="ird">IRD document to print</param>
        /// <returns>Success or failure code</returns>
        public override x9Result Print(x9IRD ird)
        {
            // This initial value is replaced, either by the library's code or by the error result
            // in the catch.
            x9Result result = new x9Result(x9Result.Code.SUCCESS);
            try
            {
                // Setup and call x9plib.
                x9Parameters parameters = new x9Parameters();
                // The concrete device maps the destination, so the value sent as printer name can
                // be a file key rather than a Windows printer name.
                parameters.szPrinterName = GetOutputKey(ird.OutputToFileDestination); // Printer name
                parameters.nSeparatorTray = (int)ird.SeparatorTray.ID;                     // Separator Printer Bin
                parameters.nMainTray = (int)ird.MainTray.ID;                               // Main Printer Bin
                parameters.printerType = ird.PrinterType;           // Printer Type

                parameters.printDensity = ird.PrintDensity;

                parameters.front_dblXoffset = ird.FrontSideOffsets.X;             // Print Front X Offset
                parameters.front_dblYoffset = ird.FrontSideOffsets.Y;             // Print Front Y Offset
                parameters.front_dblXsclae = ird.FrontSideScaling.X; // Print Front X Max Scale
                parameters.front_dblYscale = ird.FrontSideScaling.Y; // Print Front Y Max Scale
                parameters.back_dblXoffset = ird.BackSideOffsets.X;               // Print Back  X Offset
                parameters.back_dblYoffset = ird.BackSideOffsets.Y;               // Print Back  Y Offset
                parameters.back_dblXsclae = ird.BackSideScaling.X;   // Print Back  X Max Scale
                parameters.back_dblYscale = ird.BackSideScaling.Y;   // Print Back  Y Max Scale

                parameters.szCreatorRouting = ird.CreatorRoutingNumber; // ABA Number
                // Sent as eight digits: four-digit year, then month, then day.
                parameters.szCreatorDate = ird.CreationDate.ToString("yyyyMMdd"); // Creator Date
                parameters.nUp = ird.nUp;                                          // Number of pages per sheet
                // Zero here and in the other constant flags below switches those library features
                // off for every print.
                parameters.nParseOnly = 0;                                           // Parse Only (prevent printing)
                parameters.nQualified = ird.IsQualifiedReturn ? 1 : 0;              // Qualified Return?
                                                                                    // Generate Separator Page If Needed
                parameters.nGenerateSeparator = ird.GenerateSeparatorPages ? 1 : 0; // 1 for yes, 0 for no.
                parameters.szWorkingDir = ird.WorkDirectory;              // Working Directory for images and ir
                parameters.nMicrVerify = 0;                 // MICR Verification
                parameters.nPrintSelective = 0;                 // Print Selective   (currently this function is not supported).
                parameters.nCsvOn = 0;                                                    // CSV
                parameters.reverseFrontBack = ird.ReverseFrontAndBack ? 1 : 0; // Reverse front and back pages not rotating
                parameters.reverseTopBottom = 0;                                          // Reverse Top_Bottom
                parameters.nVerifyRoutingSort = 0;             // Perform Verify Routing Sort
                parameters.nVerifyType = 0;              // 0: IRD 1: CASH_LETTER_NOB, 2: CASH_LETTER
                parameters.nVerifyAutoInsert = 0;                     // Automatically Insert Fixed IRD
                parameters.nVerifyBestOK = 0;                     // Verify - BestOK
                parameters.nPrintToFile = 0;                 // Print to File
                // Registry.GetValue returns null when the key is missing, and the empty default
                // when only the value is missing. A non-string value makes the cast throw, and the
                // catch turns that into a printing error.
                parameters.szCustomerId = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\MelsaRia", "OEM", ""); // Customer OEM ID;   Set to empty string if not available.
                // Compression is fixed to G32D whatever the document asks for.
                parameters.nCompression = (int)CompressionType.G32D;                // Compression

                parameters.nOutputDPI = ird.DPI;

                // A callback that returns false is still supplied, so the field handed to the
                // library is not a null delegate.
                parameters.fnProgress = delegate (IntPtr h)
                {
                    return false;
                };           // This parameter is obsolete; set to NULL or zero. 
                parameters.progressContext = IntPtr.Zero;       // This parameter is obsolete; set to NULL or zero.  

                // These flags follow the runtime type of the document, so a subclass of x9CRD also
                // sets bCRD.
                parameters.bCRD = ird is x9CRD ? 1 : 0;
                parameters.bImagesOnly = ird is x9Images ? 1 : 0;
                parameters.bRNL = ird is x9RNL ? 1 : 0;
                parameters.bVOID = ird.Void ? 1 : 0;

                // Print range (only one cash letter is allowed)
                x9PrintRange range = new x9PrintRange();
                // Begin values of the three ranges form the start position and End values the stop
                // position, at cash letter, bundle and item level.
                range.startCl = ird.CashLetterRange.Begin;
                range.startBu = ird.BundleRange.Begin;
                range.startIt = ird.ItemRange.Begin;

                range.stopCl = ird.CashLetterRange.End;
                range.stopBu = ird.BundleRange.End;
                range.stopIt = ird.ItemRange.End;

                parameters.bGenerateSemaphoreFiles = ird.GenerateSemaphoreFiles ? 1 : 0;

                // The library's integer return code becomes the result directly.
                result = new x9Result(x9plib.PrintRange(ird.File, parameters, range));
            }
            catch (Exception ex)
            {
                // The nested exception message is stored in LastMessage and in the returned
                // result, so callers see failures as a result rather than an exception.
                this.LastMessage = MelsaRia.Tools.Extensions.ExceptionEx.DeepMessage(ex);
                result = new x9Result(x9Result.Code.ERRORPRINTING, this.LastMessage);
            }

            return result;
        }


        /// <summary>
        /// No CharSet is given, so string arguments marshal as ANSI, which matches Setup decoding
        /// bin and paper names at one byte per character. Given a null output buffer it returns a
        /// count; given a buffer, it fills it.
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "DeviceCapabilities", SetLastError = true)]
        private static extern Int32 DeviceCapabilities(String device, String port, DeviceCapabilitiesFlags capability, IntPtr outBuf, IntPtr devMode);

        /// <summary>
        /// Printer default structure
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct PRINTER_DEFAULTS
        {
            /// <summary>
            /// Sequential layout mirrors the native structure; Setup leaves datatype and devmode
            /// null so the printer's defaults apply.
            /// </summary>
            public IntPtr pDatatype;
            public IntPtr pDevMode;
            public int DesiredAccess;
        }

        [DllImport("winspool.Drv", EntryPoint = "OpenPrinter", SetLastError = true)]
        private static extern bool OpenPrinter(string printerName, out IntPtr h, ref PRINTER_DEFAULTS defaults);

        /// <summary>
        /// Auto character set matches the Auto GetPrinter import, so the two name strings are read
        /// in the same width the call wrote them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct PRINTER_INFO_5
        {
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)]
            public string pPrinterName;
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)]
            public string pPortName;
            public uint Attributes;
            public uint DeviceNotSelectedTimeout;
            public uint TransmissionRetryTimeout;
        }
        [DllImport("winspool.Drv", EntryPoint = "GetPrinter", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool GetPrinter(IntPtr h, uint level, IntPtr printer, uint cb, ref uint cbRequired);
        [DllImport("winspool.drv", EntryPoint = "ClosePrinter", SetLastError = true)]
        private static extern int ClosePrinter(IntPtr h);

        [DllImport("gdi32.dll", EntryPoint = "CreateDC")]
        private static extern IntPtr CreateDC(string driver, string name, string port, IntPtr initData);

        /// <summary>
        /// GDI index values for GetDeviceCaps: dots per inch and physical offset on each axis.
        /// </summary>
        private enum DeviceCapsData
        {
            LOGPIXELSX = 88, LOGPIXELSY = 90, PHYSICALOFFSETX = 112, PHYSICALOFFSETY = 113
        }

        [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
        private static extern int GetDeviceCaps(IntPtr hDC, int index);
        [DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
        private static extern bool DeleteDC(IntPtr h);

        /// <summary>
        /// The spooler's use-level access right, requested by Setup through PRINTER_DEFAULTS.
        /// </summary>
        const int PRINTER_ACCESS_USE = 8;
    }
}
