/*
 * Base for devices that render an IRD file through the x9plib library. Print validates the job and
 * lets the subclass force its settings. It then builds a parameter block with fixed scales, the
 * job's flags and an item range, and runs x9plib.PrintRange under a static lock. Afterwards, log
 * files move from the work folder to the log folder and, if asked, the work folder is purged.
 * Subclasses supply the output key, the output interface and the forced settings.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MelsaRia.IRDPrint.Formatters;
using MelsaRia.IRDPrint.x9Out;
using MelsaRia.Tools.Extensions;

namespace MelsaRia.IRDPrint.OutputDevices {
    public abstract class x9File : x9Device {
        /// <summary>
        /// Subclasses turn a file path into the output interface and into the key passed as the
        /// printer name.
        /// </summary>
        internal abstract x9Out.x9Out GetIF(string file);

        internal abstract string GetOutputKey(String file);

        internal abstract void ForcePrintSettings(x9IRD ird);

        /// <summary>
        /// A new list is built on every get, so a caller that changes it affects no other caller.
        /// </summary>
        public override List<x9Form> Forms {
            get {
                return new List<x9Form>() {
                   new x9Form_Implementation(ampPAPER.PAPER_LASER)
                  ,new x9Form_Implementation(ampPAPER.PAPER_LASERLETTER)
                  ,new x9Form_Implementation(ampPAPER.PAPER_LASER_PORT)
                  ,new x9Form_Implementation(ampPAPER.PAPER_LASER_LAND)
                  ,new x9Form_Implementation(ampPAPER.PAPER_INK)
                  ,new x9Form_Implementation(ampPAPER.PAPER_ucqs_use_1up_IRD_80char_neg)
                  ,new x9Form_Implementation(ampPAPER.PAPER_ucqs_use_2up_IRD_80char_neg)
                  ,new x9Form_Implementation(ampPAPER.PAPER_ucqs_use_2up_xtra_80char_neg)
                  ,new x9Form_Implementation(ampPAPER.PAPER_ucqs_use_3up_CRD_80char_neg)
                  ,new x9Form_Implementation(ampPAPER.PAPER_ucqs_use_4up_xtra_80char_neg)
                  ,new x9Form_Implementation(ampPAPER.PAPER_sta_8up_IRD_with_CRD_neg)
                  ,new x9Form_Implementation(ampPAPER.PAPER_sta_8up_Plus_Separator_neg)
                  ,new x9Form_Implementation(ampPAPER.PAPER_sta_8up_IRD_with_CRD_MICR)
                  ,new x9Form_Implementation(ampPAPER.PAPER_Check21_Zipform_1_neg)
                  ,new x9Form_Implementation(ampPAPER.PAPER_Ametek_sta_8up_IRD_with_CRD_neg)
                  ,new x9Form_Implementation(ampPAPER.PAPER_Ametek_Check21_Zipform_1_neg)
                  ,new x9Form_Implementation(ampPAPER.PAPER_Redactron_legacy_2up)
                  ,new x9Form_Implementation(ampPAPER.PAPER_NonQualified_3up_11inch_AtTop) // 1000
                  ,new x9Form_Implementation(ampPAPER.PAPER_NonQualified_1up_11inch_AtTop) // 1001
                  ,new x9Form_Implementation(ampPAPER.PAPER_NonQualified_1up_11inch_AtMiddle) // 1002
                  ,new x9Form_Implementation(ampPAPER.PAPER_NonQualified_1up_11inch_AtBottom) // 1003
                };
            }
        }

        public override x9Result Print(x9IRD ird) {
            var returnValue = new x9Result(x9Result.Code.SUCCESS);

            try {
                ird.Validate();

                // Runs before any job setting is read, so the subclass can change them first.
                this.ForcePrintSettings(ird);

                x9Parameters printOptions = new x9Parameters();
                // With no destination, the input file's folder and name without extension are
                // used, e.g. C:\in\batch.x9 gives C:\in\batch.
                if(string.IsNullOrEmpty(ird.OutputToFileDestination)) {
                    ird.OutputToFileDestination = Path.Combine(
                        Path.GetDirectoryName(ird.File)
                      , Path.GetFileNameWithoutExtension(ird.File)
                      );
                }
                printOptions.szPrinterName = this.GetOutputKey(ird.OutputToFileDestination); // produces "GDI file://C:\Path\Output.gdi"
                printOptions.printerType = PrinterType.Image;
                // Zero offsets and unit scales make the library draw images unshifted and
                // unscaled.
                printOptions.front_dblXoffset = 0d;
                printOptions.front_dblYoffset = 0d;
                printOptions.front_dblXsclae = 1d;
                printOptions.front_dblYscale = 1d;
                printOptions.back_dblXoffset = 0d;
                printOptions.back_dblYoffset = 0d;
                printOptions.back_dblXsclae = 1d;
                printOptions.back_dblYscale = 1d;
                printOptions.szCreatorRouting = ird.CreatorRoutingNumber;
                // The creation date is passed as eight digits: year, month, day.
                printOptions.szCreatorDate = ird.CreationDate.ToString("yyyyMMdd");
                printOptions.nUp = ird.nUp;
                printOptions.nParseOnly = 0;

                // The library takes flags as ints, 1 for true and 0 for false.
                printOptions.nQualified = (ird.IsQualifiedReturn) ? 1 : 0; //true:1,false:0
                printOptions.nGenerateSeparator = (ird.GenerateSeparatorPages) ? 1 : 0; //true:1,false:0
                printOptions.szWorkingDir = ird.WorkDirectory;
                printOptions.nMicrVerify = 0; //legacy - no longer used.
                printOptions.nPrintSelective = 0; //legacy - no longer used.
                printOptions.nCsvOn = 0; //legacy - no longer used.

                printOptions.reverseFrontBack = (ird.ReverseFrontAndBack) ? 1 : 0; //booleans are represented as 0(false) or 1(true).
                printOptions.reverseTopBottom = 0; //necessary legacy, not used.
                printOptions.nVerifyRoutingSort = 0; //legacy - no longer used.
                printOptions.nVerifyType = 0; //legacy - no longer used.
                printOptions.nVerifyAutoInsert = 0; //legacy - no longer used.
                printOptions.nVerifyBestOK = 0; //legacy - no longer used.
                printOptions.nPrintToFile = 0; //legacy - no longer used.
                // The customer id comes from the OEM value under the machine's MelsaRia key, and a
                // missing value gives the empty default.
                printOptions.szCustomerId = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\MelsaRia", "OEM", "");
                printOptions.nCompression = (int)CompressionType.G32D;
                printOptions.nOutputDPI = ird.DPI;

                // panel function
                printOptions.fnProgress = new ProgressCallback(delegate (IntPtr context) { return false; });
                printOptions.progressContext = IntPtr.Zero;

                // Job-type flags come from the runtime type of ird: x9CRD sets bCRD, and x9Images
                // sets bImagesOnly.
                printOptions.bCRD = (ird is x9CRD) ? 1 : 0;
                printOptions.bImagesOnly = (ird is x9Images) ? 1 : 0;
                printOptions.bRNL = (ird.IsRNL) ? 1 : 0; //true:1,false:0
                printOptions.bVOID = (ird.Void) ? 1 : 0; //true:1,false:0
                x9PrintRange range = new x9PrintRange();
                // Range bounds are copied from the job's cash letter, bundle and item ranges.
                range.startCl = ird.CashLetterRange.Begin;
                range.startBu = ird.BundleRange.Begin;
                range.startIt = ird.ItemRange.Begin;
                range.stopCl = ird.CashLetterRange.End;
                range.stopBu = ird.BundleRange.End;
                range.stopIt = ird.ItemRange.End;

                printOptions.bGenerateSemaphoreFiles = (ird.GenerateSemaphoreFiles) ? 1 : 0;

                int result = 0;
                // The global image and PDF resets and the library call run together under one
                // static lock, so callers sharing it cannot interleave a reset with another print.
                lock(x9Device.s_deviceSyncLock) {
                    x9Out.x9Image.GlobalReset();
                    x9PDF.GlobalReset();
                    result = x9plib.PrintRange(ird.File, printOptions, range);
                }

                // Log files written to the work folder are moved to the log folder before a purge
                // can remove them.
                x9Device.MoveFiles(ird.WorkDirectory, ird.LogDirectory, ".log");

                if(ird.AutoCleanUp) { Purge(ird.WorkDirectory); }

                // The library's int result becomes the returned code.
                returnValue = new x9Result(result);
            } catch(Exception ex) {
                // Any exception, including a failed Validate, becomes ERRORPRINTING with the
                // flattened message, which is also kept in LastMessage.
                LastMessage = ex.DeepMessage();
                returnValue = new x9Result(x9Result.Code.ERRORPRINTING, LastMessage);
            }

            return returnValue;
        }
    } //*** end class x9File
} //*** end namespace x9Printers.**********
