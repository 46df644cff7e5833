using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using MelsaRia.IRDPrint.Formatters;

namespace MelsaRia.IRDPrint
{
    /// <summary>
    /// The field order and types make up the native layout: reordering, adding or removing a field
    /// breaks the call into the library. Strings are marshalled as ANSI.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    internal struct x9Parameters
    {
        // Printer name
        [MarshalAs(UnmanagedType.LPStr)]
        public string szPrinterName;                         

        // ABA Number
        [MarshalAs(UnmanagedType.LPStr)]
        public string szCreatorRouting;

        // Creator Date
        [MarshalAs(UnmanagedType.LPStr)]
        public string szCreatorDate;

        // Number of pages per sheet
        public int nUp;                          

        // Printer type
        public PrinterType printerType;

        // Parse Only (prevent printing )
        public int nParseOnly;

        // Qualified Return?
        public int nQualified;

        // Generate Separator Page If Needed; 1 for yes, 0 for no
        public int nGenerateSeparator;

        // Main printer bin
        public int nMainTray;

        // Separator printer bin
        public int nSeparatorTray;
      
        // Print Front X offset
        public double front_dblXoffset;

        // Print Front Y Offset
        public double front_dblYoffset;

        // Print Front X Max Scale
        public double front_dblXsclae;

        // Print Front Y Max Scale
        public double front_dblYscale;

        // Print Back  X Offset
        public double back_dblXoffset;

        // Print Back  Y Offset
        public double back_dblYoffset;

        // Print Back  X Max Scale
        public double back_dblXsclae;

        // Print Back  Y Max Scale
        public double back_dblYscale;

        // Working Directory for images and in PDF case the directory where PDF files are generated.
        [MarshalAs(UnmanagedType.LPStr)] 
        public string szWorkingDir;      

        // MICR Verification
        public int nMicrVerify;               

        // NOT USED - Print Selective
        public int nPrintSelective;   

        // CSV
        public int nCsvOn;          

         // Reverse front and back pages not rotating
        public int reverseFrontBack; 

        // Not used - Reverse Top_Bottom
        public int reverseTopBottom;  

        /// <summary>
        /// Printer density - normal = 1, two-times = 2, --- = ---
        /// </summary>
        
        public int printDensity;

        // Perform Verify Routing Sort
        public int nVerifyRoutingSort;    

        // 0: IRD, 1: CASH_LETTER_NOB , 2: CASH_LETTER
        public int nVerifyType;              

        // Automatically Insert Fixed IRD
        public int nVerifyAutoInsert;         

        // Verify - BestOK
        public int nVerifyBestOK;        

        // Print to File
        public int nPrintToFile;       

        // Customer OEM ID;   Set to empty string if not available.
        [MarshalAs(UnmanagedType.LPStr)]
        public string szCustomerId;        

        // Compression type
        public int nCompression;           

        // Provide valid info as in your applications.
        public int nOutputDPI;            

        /// <summary>
        /// Progress callback. This parameter is obsolete.
        /// </summary>
        public ProgressCallback fnProgress;

        // This parameter is obsolete; set to NULL or zero.  
        public IntPtr progressContext;        

        /// <summary>
        /// Creation date of this function is Jun 2018. It is set to 1 if caller formatter is x9CRD, 0 otherwise.
        /// </summary>
        public int bCRD;

        /// <summary>
        /// Creation date of this function is Jun 2018. It is set to 1 if caller formatter is x9Images, 0 otherwise.
        /// </summary>
        public int bImagesOnly;

        /// <summary>
        /// Creation date of this function is Jun 2018. It is set to 1 if caller formatter is x9RNL, 0 otherwise.
        /// </summary>
        public int bRNL;

        /// <summary>
        /// Creation date of this function is Jun 2018. It is set to 1 if this is Void return, 0 otherwise.
        /// </summary>
        public int bVOID;

        /// <summary>
        /// Creation date of this function is Dec 2020. Should the library generate semaphore files at the end of successful job. 
        /// </summary>
        public int bGenerateSemaphoreFiles;
    }

    /// <summary>
    /// Start and stop are given for the cash letter, bundle and item levels, and are passed
    /// unchanged from the IRD's ranges.
    /// </summary>
    internal struct x9PrintRange
    {
        public int startCl;
        public int startBu;
        public int startIt;

        public int stopCl;
        public int stopBu;
        public int stopIt;
    };

    /// <summary>
    /// Prints a specific range of an X9 file.
    /// </summary>
    internal interface x9plib_if
    {
        int PrintRange(string source, x9Parameters parameters, x9PrintRange range);
    }
}
