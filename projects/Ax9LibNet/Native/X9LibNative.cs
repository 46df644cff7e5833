/*
 * Wraps a native X9 library for managed callers. Every public method uses Is64, which checks the
 * process pointer size, to pick either the Ax9Lib64 or the Ax9Lib32 binding, then passes its
 * arguments to the native entry of matching shape. Most methods return that entry's integer code,
 * where Success is 0 and Error is 1. Structures such as X9Parameters are passed by ref, so
 * anything the native side writes into them shows up in the caller's copy. Text results come back
 * through StringBuilder buffers prepared by axString.InitStr and copied into the ref strings
 * afterwards; ax9MicrParse instead uses unmanaged blocks that it frees in a finally.
 */
namespace MelsaRia.X9Lib.Native
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using MelsaRia.Tools;
    using MelsaRia.Licensing;


    partial class X9LibNative : IX9LibNative
    {
        /// <summary>
        /// Code the native entries report on success. The two license wrappers compare against it
        /// before they build their output arrays.
        /// </summary>
        public const Int32 Success = 0;
        /// <summary>
        /// Starting value of the result variable in most wrappers. Both branches of the Is64 test
        /// overwrite it with the native result, so it is returned unchanged only from
        /// ax9SetWorkDir, where a thrown exception is swallowed.
        /// </summary>
        public const Int32 Error = 1;

        /// <summary>
        /// Fetches a name and four version parts. The name goes out in a StringBuilder that
        /// axString.InitStr builds from size 128 and the caller's ref string. The four ints are
        /// passed by ref, so the native entry writes them directly into the caller's variables.
        /// </summary>
        public int ax9GetFileVersion(ref string name, ref int major1, ref int major2, ref int minor1, ref int minor2)
        {
            int ret = Error;

            StringBuilder sbName;
            // The native side writes into this buffer, so 128 must stay at least as large as any
            // name the entry can produce.
            axString.InitStr(128, ref name, out sbName);
            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9GetFileVersion(sbName, ref major1, ref major2, ref minor1, ref minor2);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9GetFileVersion(sbName, ref major1, ref major2, ref minor1, ref minor2);
            }
            // The buffer is copied back whatever ret is. On a non-Success code the caller
            // therefore gets whatever the buffer holds, not necessarily its original string.
            name = sbName.ToString();
            return ret;
        }

        /// <summary>
        /// Same shape as ax9GetFileVersion, but it calls the Amplib version entry and clears every
        /// output before the call.
        /// </summary>
        public int ax9GetAmplibFileVersionInfo(ref string name, ref int major1, ref int major2, ref int minor1, ref int minor2)
        {
            int ret = Error;

            // All four parts are zeroed and the name is emptied first. The buffer is therefore
            // built from an empty name, and any part the native side leaves alone reads as 0.
            major1 = 0;
            major2 = 0;
            minor1 = 0;
            minor2 = 0;
            name = "";

            // The native entry gets one more by-ref int, held in a local that is not passed back
            // to the caller.
            StringBuilder sbName;
            int encoded = 0;
            axString.InitStr(128, ref name, out sbName);
            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9GetAmplibFileVersionInfo(sbName, ref encoded, ref major1, ref major2, ref minor1, ref minor2);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9GetAmplibFileVersionInfo(sbName, ref encoded, ref major1, ref major2, ref minor1, ref minor2);
            }
            // The name is read back regardless of ret. Ints the native side did not touch keep the
            // zeros set above.
            name = sbName.ToString();
            return ret;
        }

        /// <summary>
        /// Reads the license record into a NativeLicData structure and, only on Success, flattens
        /// it into a new 32-element int array. On any other code LicData stays null, so callers
        /// must check ret before indexing it. expirationDate is passed by ref and may be updated
        /// even when the call fails.
        /// </summary>
        public int ax9GetLicenseInfo(ref int expirationDate, out int[] LicData)
        {
            Int32 ret = Error;
            // The out parameter must be assigned on every path, so it is set to null up front and
            // replaced only on the success branch.
            LicData = null;

            // Init runs before the structure is passed by ref, and the native entry then fills it
            // in place.
            NativeLicData nativeLicData = new NativeLicData();
            nativeLicData.Init();

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9GetLicenseInfo(ref expirationDate, ref nativeLicData);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9GetLicenseInfo(ref expirationDate, ref nativeLicData);
            }

            // Any non-zero code, including Error, skips the copy, and the method returns with
            // LicData still null.
            if (ret == X9LibNative.Success)
            {
                // The array is allocated with 32 elements before CopyStructToArray fills it
                // through its ref parameter.
                LicData = new int[32];
                nativeLicData.CopyStructToArray(ref LicData);
            }

            return ret;
        }

        /// <summary>
        /// Amplib counterpart of ax9GetLicenseInfo without an expiration date. It follows the same
        /// rules: LicData stays null unless the code is Success, and on success it becomes a
        /// 32-element copy of the structure.
        /// </summary>
        public int ax9GetAmplibLicenseInfo(out int[] LicData)
        {
            Int32 ret = Error;
            LicData = null;

            NativeLicData nativeLicData = new NativeLicData();
            nativeLicData.Init();

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9GetAmplibLicenseInfo(ref nativeLicData);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9GetAmplibLicenseInfo(ref nativeLicData);
            }

            // Same Success gate as in ax9GetLicenseInfo. A failing code returns the native code
            // together with a null array.
            if (ret == X9LibNative.Success)
            {
                LicData = new int[32];
                nativeLicData.CopyStructToArray(ref LicData);
            }

            return ret;
        }

        /// <summary>
        /// The public name drops the Ex suffix of the native entry, ax9PrintReadyEx. Both parameter
        /// blocks go by ref, so both can come back changed.
        /// </summary>
        public int ax9PrintReady(string fileName, ref X9Parameters param, ref X9Parameters2 param2)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9PrintReadyEx(fileName, ref param, ref param2);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9PrintReadyEx(fileName, ref param, ref param2);
            }
            return ret;
        }

        /// <summary>
        /// Passes a message number by value along with the shared parameter block. The block is
        /// passed by ref, so whatever the native entry writes into it reaches the caller.
        /// </summary>
        public int ax9MessageText(int messageNumber, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9MessageText(messageNumber, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9MessageText(messageNumber, ref param);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9ExchangeReady3 entry. ax9ExchangeReadyEx further down calls
        /// ax9ExchangeReady4, which also takes an X9ExchangeParameters block.
        /// </summary>
        public int ax9ExchangeReady(string fileName, ref X9Parameters param, ref X9Parameters2 param2)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9ExchangeReady3(fileName, ref param, ref param2);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9ExchangeReady3(fileName, ref param, ref param2);
            }
            return ret;
        }

        /// <summary>
        /// Overload with a double amount; a second overload below takes a long. Each binding offers
        /// native entries of this name for both types, and the compiler picks the managed overload
        /// and the binding call by the type of the amount variable. param comes before fileName
        /// here, unlike most wrappers, and items, cashLetters, records and amount are all written
        /// in place.
        /// </summary>
        public int ax9ItemsInFile(ref X9Parameters param, string fileName, ref int items, ref int cashLetters, ref int records, ref double amount)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9ItemsInFile(ref param, fileName, ref items, ref cashLetters, ref records, ref amount);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9ItemsInFile(ref param, fileName, ref items, ref cashLetters, ref records, ref amount);
            }
            return ret;
        }

        /// <summary>
        /// Passes the file name by value and the parameter and conversion blocks by ref. The native
        /// side may update either block.
        /// </summary>
        public int ax9ReadNsfSitWrite937(string fileName, ref X9Parameters param, ref X9Conversions conversions)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9ReadNsfSitWrite937(fileName, ref param, ref conversions);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9ReadNsfSitWrite937(fileName, ref param, ref conversions);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9SetAllEx, the variant that also takes the second parameter block.
        /// </summary>
        public int ax9SetAll(string fileName, ref X9Parameters param, ref X9Parameters2 param2)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9SetAllEx(fileName, ref param, ref param2);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9SetAllEx(fileName, ref param, ref param2);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9FindPickEx. param and param2 return with any changes the entry made.
        /// </summary>
        public int ax9FindPick(string fileName, ref X9Parameters param, ref X9Parameters2 param2)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9FindPickEx(fileName, ref param, ref param2);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9FindPickEx(fileName, ref param, ref param2);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9ReturnFindList with the conversions block. ax9ReturnList,
        /// ax9ReturnItem, ax9Return and the ReturnToForward wrappers share the same (fileName,
        /// param, conversions) shape.
        /// </summary>
        public int ax9ReturnFindList(string fileName, ref X9Parameters param, ref X9Conversions conversions)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9ReturnFindList(fileName, ref param, ref conversions);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9ReturnFindList(fileName, ref param, ref conversions);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9Read937WriteCsvEx with both parameter blocks by ref.
        /// </summary>
        public int ax9Read937WriteCsv(string fileName, ref X9Parameters param, ref X9Parameters2 param2)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9Read937WriteCsvEx(fileName, ref param, ref param2);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9Read937WriteCsvEx(fileName, ref param, ref param2);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9Read937WriteFixedLengthText. Unlike the CSV writer, the native name
        /// has no Ex suffix, even though the entry also takes param2.
        /// </summary>
        public int ax9Read937WriteFixedLengthText(string fileName, ref X9Parameters param, ref X9Parameters2 param2)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9Read937WriteFixedLengthText(fileName, ref param, ref param2);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9Read937WriteFixedLengthText(fileName, ref param, ref param2);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9Read937WriteNsfBlob with only the first parameter block.
        /// </summary>
        public int ax9Read937WriteNsfBlob(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9Read937WriteNsfBlob(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9Read937WriteNsfBlob(fileName, ref param);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native entry with the _3 suffix, which takes param, param2 and conversions,
        /// all by ref.
        /// </summary>
        public int ax9Read937Write937(string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9Conversions conversions)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9Read937Write937_3(fileName, ref param, ref param2, ref conversions);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9Read937Write937_3(fileName, ref param, ref param2, ref conversions);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9ReadMalWrite937 with the file name and the first parameter block.
        /// </summary>
        public int ax9ReadMalWrite937(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9ReadMalWrite937(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9ReadMalWrite937(fileName, ref param);
            }
            return ret;
        }

        /// <summary>
        /// The reverse of ax9ReadMalWrite937 in name, with the same (fileName, param) shape,
        /// calling ax9Read937WriteMal.
        /// </summary>
        public int ax9Read937WriteMal(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9Read937WriteMal(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9Read937WriteMal(fileName, ref param);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9Read937Write180 with the file name and the first parameter block.
        /// </summary>
        public int ax9Read937Write180(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9Read937Write180(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9Read937Write180(fileName, ref param);
            }
            return ret;
        }

        /// <summary>
        /// Reads header text fields into eight ref strings. Each field gets its own StringBuilder
        /// of size 128, the native entry fills them, and each is copied back to its string after
        /// the call. As in ax9ItemsInFile, param comes before fileName.
        /// </summary>
        public int ax9HeaderInFile(ref X9Parameters param, string fileName, ref string testFileIndicator, ref string immediateDestinationRouting, ref string immediateOriginRouting, ref string immediateDestinationName,
            ref string immediateOriginName, ref string fileCreationDate, ref string fileCreationTime, ref string fileIdModifier)
        {
            Int32 ret = Error;

            StringBuilder sbTestFileIndicator;
            // Every buffer here uses the same size of 128, so any field the native side writes
            // must fit in it.
            axString.InitStr(128, ref testFileIndicator, out sbTestFileIndicator);
            StringBuilder sbImmediateDestinationRouting;
            axString.InitStr(128, ref immediateDestinationRouting, out sbImmediateDestinationRouting);
            StringBuilder sbImmediateOriginRouting;
            axString.InitStr(128, ref immediateOriginRouting, out sbImmediateOriginRouting);
            StringBuilder sbImmediateDestinationName;
            axString.InitStr(128, ref immediateDestinationName, out sbImmediateDestinationName);
            StringBuilder sbImmediateOriginName;
            axString.InitStr(128, ref immediateOriginName, out sbImmediateOriginName);
            StringBuilder sbFileCreationDate;
            axString.InitStr(128, ref fileCreationDate, out sbFileCreationDate);
            StringBuilder sbFileCreationTime;
            axString.InitStr(128, ref fileCreationTime, out sbFileCreationTime);
            StringBuilder sbFileIdModifier;
            axString.InitStr(128, ref fileIdModifier, out sbFileIdModifier);

            if (Is64())
            {
                // The buffers must follow the native parameter order exactly. Swapping two of them
                // would put one field's text into another field's string without any error.
                ret = X9LibNative.Ax9Lib64.ax9HeaderInFile(ref param, fileName, sbTestFileIndicator, sbImmediateDestinationRouting, sbImmediateOriginRouting, sbImmediateDestinationName, sbImmediateOriginName,
                    sbFileCreationDate, sbFileCreationTime, sbFileIdModifier);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9HeaderInFile(ref param, fileName, sbTestFileIndicator, sbImmediateDestinationRouting, sbImmediateOriginRouting, sbImmediateDestinationName, sbImmediateOriginName,
                    sbFileCreationDate, sbFileCreationTime, sbFileIdModifier);
            }

            // Copy-back runs whatever ret is, so after a failure the strings hold the buffer
            // contents rather than the caller's original values.
            testFileIndicator = sbTestFileIndicator.ToString();
            immediateDestinationRouting = sbImmediateDestinationRouting.ToString();
            immediateOriginRouting = sbImmediateOriginRouting.ToString();
            immediateDestinationName = sbImmediateDestinationName.ToString();
            immediateOriginName = sbImmediateOriginName.ToString();
            fileCreationDate = sbFileCreationDate.ToString();
            fileCreationTime = sbFileCreationTime.ToString();
            fileIdModifier = sbFileIdModifier.ToString();

            return ret;
        }

        /// <summary>
        /// Calls the native ax9Append937 with the file name and param.
        /// </summary>
        public int ax9Append937(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9Append937(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9Append937(fileName, ref param);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9BalanceFileEx. ax9TestBalanceFile below has the same shape and calls
        /// ax9TestBalanceFileEx.
        /// </summary>
        public int ax9BalanceFile(string fileName, ref X9Parameters param, ref X9Parameters2 param2)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9BalanceFileEx(fileName, ref param, ref param2);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9BalanceFileEx(fileName, ref param, ref param2);
            }
            return ret;
        }

        /// <summary>
        /// Test counterpart of ax9BalanceFile. It calls ax9TestBalanceFileEx, and both parameter
        /// blocks go by ref.
        /// </summary>
        public int ax9TestBalanceFile(string fileName, ref X9Parameters param, ref X9Parameters2 param2)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9TestBalanceFileEx(fileName, ref param, ref param2);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9TestBalanceFileEx(fileName, ref param, ref param2);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9ReturnList with the conversions block by ref.
        /// </summary>
        public int ax9ReturnList(string fileName, ref X9Parameters param, ref X9Conversions conversions)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9ReturnList(fileName, ref param, ref conversions);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9ReturnList(fileName, ref param, ref conversions);
            }
            return ret;
        }

        /// <summary>
        /// Item-level sibling of ax9ReturnList. It has the same arguments and calls the native
        /// ax9ReturnItem.
        /// </summary>
        public int ax9ReturnItem(string fileName, ref X9Parameters param, ref X9Conversions conversions)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9ReturnItem(fileName, ref param, ref conversions);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9ReturnItem(fileName, ref param, ref conversions);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9ReadCsvWrite937Ex, one of the wrappers that passes all three blocks:
        /// param, param2 and conversions.
        /// </summary>
        public int ax9ReadCsvWrite937(string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9Conversions conversions)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9ReadCsvWrite937Ex(fileName, ref param, ref param2, ref conversions);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9ReadCsvWrite937Ex(fileName, ref param, ref param2, ref conversions);
            }
            return ret;
        }

        /// <summary>
        /// Returns true for any pointer size other than 4 bytes. An 8-byte process therefore uses
        /// Ax9Lib64 and a 4-byte process uses Ax9Lib32. It is evaluated on every call and keeps no
        /// state.
        /// </summary>
        private bool Is64()
        {
            return (IntPtr.Size != 4);
        }

        /// <summary>
        /// Calls the native ax9SplitBundle with the file name and param.
        /// </summary>
        public int ax9SplitBundle(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;
            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9SplitBundle(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9SplitBundle(fileName, ref param);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9SplitCashLetter with the file name and param.
        /// </summary>
        public int ax9SplitCashLetter(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9SplitCashLetter(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9SplitCashLetter(fileName, ref param);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9Merge. ax9MergeFiles further down is a separate entry with the same
        /// shape.
        /// </summary>
        public int ax9Merge(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9Merge(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9Merge(fileName, ref param);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9Read937WriteNsfSit. ax9Read937WriteNsfMit below has the same shape
        /// and calls its own entry.
        /// </summary>
        public int ax9Read937WriteNsfSit(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9Read937WriteNsfSit(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9Read937WriteNsfSit(fileName, ref param);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9Read937WriteNsfMit with the file name and param.
        /// </summary>
        public int ax9Read937WriteNsfMit(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;
            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9Read937WriteNsfMit(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9Read937WriteNsfMit(fileName, ref param);
            }
            return ret;
        }

        /// <summary>
        /// Here the public name keeps the Ex suffix and matches the native ax9CutterSortEx exactly.
        /// </summary>
        public int ax9CutterSortEx(string fileName, ref X9Parameters param, ref X9Parameters2 param2)
        {
            int ret = Error;
            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9CutterSortEx(fileName, ref param, ref param2);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9CutterSortEx(fileName, ref param, ref param2);
            }

            return ret;
        }

        /// <summary>
        /// Calls the native ax9CopyList. ax9CopyItem, ax9DeleteList and ax9DeleteItem below share
        /// its (fileName, param) shape.
        /// </summary>
        public int ax9CopyList(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9CopyList(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9CopyList(fileName, ref param);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9CopyItem with the file name and param.
        /// </summary>
        public int ax9CopyItem(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9CopyItem(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9CopyItem(fileName, ref param);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9DeleteList with the file name and param.
        /// </summary>
        public int ax9DeleteList(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9DeleteList(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9DeleteList(fileName, ref param);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9DeleteItem with the file name and param.
        /// </summary>
        public int ax9DeleteItem(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9DeleteItem(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9DeleteItem(fileName, ref param);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9Prepend937. The CSV pair below, ax9AppendCsv and ax9PrependCsv, has
        /// the same shape.
        /// </summary>
        public int ax9Prepend937(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9Prepend937(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9Prepend937(fileName, ref param);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9AppendCsv with the file name and param.
        /// </summary>
        public int ax9AppendCsv(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9AppendCsv(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9AppendCsv(fileName, ref param);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9PrependCsv with the file name and param.
        /// </summary>
        public int ax9PrependCsv(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9PrependCsv(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9PrependCsv(fileName, ref param);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9GetFieldEx. Both blocks go by ref, so values the entry reads out
        /// appear in param or param2 afterwards.
        /// </summary>
        public int ax9GetField(string fileName, ref X9Parameters param, ref X9Parameters2 param2)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9GetFieldEx(fileName, ref param, ref param2);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9GetFieldEx(fileName, ref param, ref param2);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9SetFieldEx, the counterpart of ax9GetField with the same arguments.
        /// </summary>
        public int ax9SetField(string fileName, ref X9Parameters param, ref X9Parameters2 param2)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9SetFieldEx(fileName, ref param, ref param2);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9SetFieldEx(fileName, ref param, ref param2);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9SelectList937. The three select wrappers below differ only in which
        /// native entry they call.
        /// </summary>
        public int ax9SelectList937(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9SelectList937(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9SelectList937(fileName, ref param);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9SelectItem937 with the file name and param.
        /// </summary>
        public int ax9SelectItem937(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9SelectItem937(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9SelectItem937(fileName, ref param);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9SelectItemCsv with the file name and param.
        /// </summary>
        public int ax9SelectItemCsv(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9SelectItemCsv(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9SelectItemCsv(fileName, ref param);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9SelectListCsv with the file name and param.
        /// </summary>
        public int ax9SelectListCsv(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9SelectListCsv(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9SelectListCsv(fileName, ref param);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9Sort. The specialised sorts further down each call their own entry.
        /// </summary>
        public int ax9Sort(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9Sort(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9Sort(fileName, ref param);

            }
            return ret;
        }

        /// <summary>
        /// Passes a second file name, histName, by value before param, and calls the native
        /// ax9DupFileTest.
        /// </summary>
        public int ax9DupFileTest(string fileName, string histName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9DupFileTest(fileName, histName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9DupFileTest(fileName, histName, ref param);

            }
            return ret;
        }

        /// <summary>
        /// Same arguments as ax9DupFileTest, but calls the native ax9DupFileTestAdd.
        /// </summary>
        public int ax9DupFileTestAdd(string fileName, string histName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9DupFileTestAdd(fileName, histName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9DupFileTestAdd(fileName, histName, ref param);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9TypeTest with the conversions block by ref.
        /// </summary>
        public int ax9TypeTest(string fileName, ref X9Parameters param, ref X9Conversions conversions)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9TypeTest(fileName, ref param, ref conversions);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9TypeTest(fileName, ref param, ref conversions);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9Read937Write937MergeCLEx with param, param2 and conversions, all by
        /// ref.
        /// </summary>
        public int ax9Read937Write937MergeCL(string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9Conversions conversions)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9Read937Write937MergeCLEx(fileName, ref param, ref param2, ref conversions);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9Read937Write937MergeCLEx(fileName, ref param, ref param2, ref conversions);

            }
            return ret;
        }

        /// <summary>
        /// Same arguments as ax9Read937Write937MergeCL, but calls ax9Read937Write937MergeBUEx.
        /// </summary>
        public int ax9Read937Write937MergeBU(string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9Conversions conversions)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9Read937Write937MergeBUEx(fileName, ref param, ref param2, ref conversions);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9Read937Write937MergeBUEx(fileName, ref param, ref param2, ref conversions);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9Read937EndorseEx. It passes an X9EndorseParameters block by ref
        /// between param2 and conversions, the same order ax9BadCharCorrection uses.
        /// </summary>
        public int ax9Read937Endorse(string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9EndorseParameters endorse, ref X9Conversions conversions)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9Read937EndorseEx(fileName, ref param, ref param2, ref endorse, ref conversions);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9Read937EndorseEx(fileName, ref param, ref param2, ref endorse, ref conversions);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9Read937WriteSOP with the file name and param.
        /// </summary>
        public int ax9Read937WriteSOP(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9Read937WriteSOP(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9Read937WriteSOP(fileName, ref param);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9SortPayor with the file name and param.
        /// </summary>
        public int ax9SortPayor(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9SortPayor(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9SortPayor(fileName, ref param);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9SortBofd. ax9SortBofdAccount below is a separate entry with the same
        /// shape.
        /// </summary>
        public int ax9SortBofd(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9SortBofd(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9SortBofd(fileName, ref param);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9SortBofdAccount with the file name and param.
        /// </summary>
        public int ax9SortBofdAccount(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9SortBofdAccount(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9SortBofdAccount(fileName, ref param);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9GroupAccount with the file name and param.
        /// </summary>
        public int ax9GroupAccount(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9GroupAccount(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9GroupAccount(fileName, ref param);
            }
            return ret;
        }

        /// <summary>
        /// Passes an X9MicrSortOrder block by ref after param and calls the native ax9SortMicr.
        /// </summary>
        public int ax9SortMicr(string fileName, ref X9Parameters param, ref X9MicrSortOrder sort)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9SortMicr(fileName, ref param, ref sort);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9SortMicr(fileName, ref param, ref sort);

            }
            return ret;
        }

        /// <summary>
        /// duplicateCount goes by ref, so the native entry can write its count back; startItem goes
        /// by value. An X9ParametersExtra block follows by ref.
        /// </summary>
        public int ax9SortDups(string fileName, ref X9Parameters param, ref int duplicateCount, int startItem, ref X9ParametersExtra extra)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9SortDups(fileName, ref param, ref duplicateCount, startItem, ref extra);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9SortDups(fileName, ref param, ref duplicateCount, startItem, ref extra);

            }
            return ret;
        }

        /// <summary>
        /// Same arguments as ax9SortDups, but calls ax9SortDupsWithoutAmount.
        /// </summary>
        public int ax9SortDupsWithoutAmount(string fileName, ref X9Parameters param, ref int duplicateCount, int startItem, ref X9ParametersExtra extra)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9SortDupsWithoutAmount(fileName, ref param, ref duplicateCount, startItem, ref extra);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9SortDupsWithoutAmount(fileName, ref param, ref duplicateCount, startItem, ref extra);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9Read937Write937LimitBU with the conversions block by ref.
        /// </summary>
        public int ax9Read937Write937LimitBU(string fileName, ref X9Parameters param, ref X9Conversions conversions)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9Read937Write937LimitBU(fileName, ref param, ref conversions);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9Read937Write937LimitBU(fileName, ref param, ref conversions);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9MergeFiles, which is separate from the ax9Merge entry wrapped above.
        /// </summary>
        public int ax9MergeFiles(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9MergeFiles(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9MergeFiles(fileName, ref param);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9NotCorrectablePickList. ax9NotCorrectablePickListEx further down
        /// adds a correctType value.
        /// </summary>
        public int ax9NotCorrectablePickList(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9NotCorrectablePickList(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9NotCorrectablePickList(fileName, ref param);

            }
            return ret;
        }

        /// <summary>
        /// Forwards a bool state and a file name by value to the native x9TraceEnable and returns
        /// its code.
        /// </summary>
        public int x9TraceEnable(bool state, string fileName)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.x9TraceEnable(state, fileName);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.x9TraceEnable(state, fileName);

            }
            return ret;
        }

        /// <summary>
        /// Passes a second file name, logFileName, by value, and calls the native ax9TemplateEx
        /// with param, param2 and conversions by ref.
        /// </summary>
        public int ax9TemplateEx(string fileName, string logFileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9Conversions conversions)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9TemplateEx(fileName, logFileName, ref param, ref param2, ref conversions);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9TemplateEx(fileName, logFileName, ref param, ref param2, ref conversions);

            }
            return ret;
        }

        /// <summary>
        /// mode and processes go by value before param, and the call goes to the native
        /// ax9Verify937WriteNsfBlob.
        /// </summary>
        public int ax9Verify937WriteNsfBlob(string fileName, int mode, int processes, ref X9Parameters param)
        {
            int ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9Verify937WriteNsfBlob(fileName, mode, processes, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9Verify937WriteNsfBlob(fileName, mode, processes, ref param);
            }
            return ret;
        }

        /// <summary>
        /// Same entry family as ax9NotCorrectablePickList, with correctType passed by value after
        /// param.
        /// </summary>
        public int ax9NotCorrectablePickListEx(string fileName, ref X9Parameters param, int correctType)
        {
            int ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9NotCorrectablePickListEx(fileName, ref param, correctType);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9NotCorrectablePickListEx(fileName, ref param, correctType);
            }
            return ret;
        }

        /// <summary>
        /// p1 and p2 arrive as ulong but are cast to uint for the native entry. In C#'s default
        /// unchecked context the cast keeps only the low 32 bits, so 4294967296 would arrive as 0.
        /// </summary>
        public int ax9SecurityEnableAppsFile(string fileName, int product, string userDefName, ulong p1, ulong p2)
        {
            int ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9SecurityEnableAppsFile(fileName, product, userDefName, (uint)p1, (uint)p2);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9SecurityEnableAppsFile(fileName, product, userDefName, (uint)p1, (uint)p2);
            }
            return ret;
        }

        /// <summary>
        /// Same arguments and the same narrowing of p1 and p2 as ax9SecurityEnableAppsFile, but
        /// calls the Wc entry.
        /// </summary>
        public int ax9SecurityEnableAppsFileWc(string fileName, int product, string userDefName, ulong p1, ulong p2)
        {
            int ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9SecurityEnableAppsFileWc(fileName, product, userDefName, (uint)p1, (uint)p2);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9SecurityEnableAppsFileWc(fileName, product, userDefName, (uint)p1, (uint)p2);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9ExchangeReady4 and passes the extra X9ExchangeParameters block by
        /// ref after param2.
        /// </summary>
        public int ax9ExchangeReadyEx(string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9ExchangeParameters toughparam)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9ExchangeReady4(fileName, ref param, ref param2, ref toughparam);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9ExchangeReady4(fileName, ref param, ref param2, ref toughparam);
            }
            return ret;
        }

        /// <summary>
        /// Overload with a long amount. The compiler selects it over the double overload above when
        /// the caller's amount variable is a long, and it calls the binding's matching long-typed
        /// entry.
        /// </summary>
        public int ax9ItemsInFile(ref X9Parameters param, string fileName, ref int items, ref int cashletters, ref int records, ref long amount)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9ItemsInFile(ref param, fileName, ref items, ref cashletters, ref records, ref amount);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9ItemsInFile(ref param, fileName, ref items, ref cashletters, ref records, ref amount);
            }
            return ret;
        }

        /// <summary>
        /// Forwards a message string to the native x9TraceMessage.
        /// </summary>
        public int x9TraceMessage(string traceMessage)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.x9TraceMessage(traceMessage);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.x9TraceMessage(traceMessage);
            }
            return ret;
        }

        /// <summary>
        /// Same shape as x9TraceMessage, but calls the native x9TraceError.
        /// </summary>
        public int x9TraceError(string traceMessage)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.x9TraceError(traceMessage);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.x9TraceError(traceMessage);
            }
            return ret;
        }

        /// <summary>
        /// Parses on-us data into account and not-account strings. onUs and auxOnUs get buffers of
        /// 128 and 16 through the InitStr overload that also receives their current value, while
        /// account and notAccount get buffers of 128. The same four sizes are passed beside each
        /// buffer in the native call, so a size change must be made in both places.
        /// </summary>
        public int ax9AccountParse(ref X9Parameters param, ref String onUs, ref String auxOnUs, ref String account, ref String notAccount, ref int accountType)
        {
            Int32 ret = Error;

            StringBuilder sbOnUs;
            axString.InitStr(onUs, 128, ref onUs, out sbOnUs);
            StringBuilder sbAuxOnUs;
            axString.InitStr(auxOnUs, 16, ref auxOnUs, out sbAuxOnUs);

            StringBuilder sbAccount;
            axString.InitStr(128, ref account, out sbAccount);
            StringBuilder sbNotAccount;
            axString.InitStr(128, ref notAccount, out sbNotAccount);

            // nDataLength is set to 0 before every parse. Because param is by ref, the caller's
            // structure keeps that 0 after the call unless the native side changes it.
            param.nDataLength = 0;
            if (Is64())
            {
                // Every call requests eParseAllMethods. accountType is written back by ref.
                ret = X9LibNative.Ax9Lib64.ax9AccountParse(ref param, sbOnUs, 128, sbAuxOnUs, 16, sbAccount, 128, sbNotAccount, 128, ref accountType, (int)axAccountParseEnum.eParseAllMethods);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9AccountParse(ref param, sbOnUs, 128, sbAuxOnUs, 16, sbAccount, 128, sbNotAccount, 128, ref accountType, (int)axAccountParseEnum.eParseAllMethods);
            }

            // All four strings are copied back, including the input fields onUs and auxOnUs, so
            // the caller's inputs are replaced by whatever the native side leaves in those
            // buffers.
            onUs = sbOnUs.ToString();
            auxOnUs = sbAuxOnUs.ToString();
            account = sbAccount.ToString();
            notAccount = sbNotAccount.ToString();

            return ret;
        }

        /// <summary>
        /// Fetches license availability text into a buffer of 3072. The same 3072 is passed to the
        /// native entry as the buffer size, so the two must change together. infoType travels by
        /// ref.
        /// </summary>
        public int ax9GetLicenseAvailability(int product, ref LicAvailability infoType, ref string info)
        {
            int ret = Error;
            StringBuilder sbInfo;
            axString.InitStr(3072, ref info, out sbInfo);

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9GetLicenseAvailability(product, ref infoType, 3072, sbInfo);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9GetLicenseAvailability(product, ref infoType, 3072, sbInfo);

            }
            // Copied back whatever ret is.
            info = sbInfo.ToString();
            return ret;
        }

        public int ax9Return(string fileName, ref X9Parameters param, ref X9Conversions conversions)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9Return(fileName, ref param, ref conversions);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9Return(fileName, ref param, ref conversions);

            }
            return ret;
        }

        /// <summary>
        /// Splits a MICR line into five fields, using unmanaged memory instead of StringBuilders.
        /// The outputs are cleared first, then five blocks are allocated, the native entry writes
        /// ANSI text into them, and each block is read with PtrToStringAnsi. The finally block
        /// frees all five on both the normal and the exception path.
        /// </summary>
        public int ax9MicrParse(String source, String char_translator, ref String auxOnus, ref String epc, ref String route, ref String onus, ref String amount)
        {
            int ret = Error;
            onus = "";
            auxOnus = "";
            epc = "";
            route = "";
            amount = "";

            // Each field gets 64 bytes of unmanaged memory, which AllocHGlobal does not clear.
            // Each read below ends at the first zero byte in its block.
            IntPtr hOnus = Marshal.AllocHGlobal(64);
            IntPtr hAuxOnus = Marshal.AllocHGlobal(64);
            IntPtr hEpc = Marshal.AllocHGlobal(64);
            IntPtr hRoute = Marshal.AllocHGlobal(64);
            IntPtr hAmount = Marshal.AllocHGlobal(64);

            try
            {
                if (Is64())
                {
                    // The native argument order is auxOnus, epc, route, onus, amount, which
                    // differs from the allocation order above. The variable names, not the
                    // positions, tie each block to its output.
                    ret = X9LibNative.Ax9Lib64.ax9MicrParse(source, char_translator, hAuxOnus, hEpc, hRoute, hOnus, hAmount);
                }
                else
                {
                    ret = X9LibNative.Ax9Lib32.ax9MicrParse(source, char_translator, hAuxOnus, hEpc, hRoute, hOnus, hAmount);
                }

                // Reads happen only after a call that did not throw, and they happen whatever code
                // ret holds.
                onus = Marshal.PtrToStringAnsi(hOnus);
                auxOnus = Marshal.PtrToStringAnsi(hAuxOnus);
                epc = Marshal.PtrToStringAnsi(hEpc);
                route = Marshal.PtrToStringAnsi(hRoute);
                amount = Marshal.PtrToStringAnsi(hAmount);
            }
            catch
            {
                // On an exception every output is reset to empty before the bare throw rethrows
                // with its original stack. A caller that catches it never sees fields from a
                // partial read.
                onus = "";
                auxOnus = "";
                epc = "";
                route = "";
                amount = "";
                throw;
            }
            finally
            {
                // Runs after the catch's rethrow too, so all five blocks are released whether the
                // call succeeds, returns an error code, or throws. No pointer is used after this
                // point.
                Marshal.FreeHGlobal(hOnus);
                Marshal.FreeHGlobal(hAuxOnus);
                Marshal.FreeHGlobal(hEpc);
                Marshal.FreeHGlobal(hRoute);
                Marshal.FreeHGlobal(hAmount);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9ReturnToForward. The FindList, List and Item variants below use the
        /// same (fileName, param, conversions) shape.
        /// </summary>
        public int ax9ReturnToForward(string fileName, ref X9Parameters param, ref X9Conversions conversions)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9ReturnToForward(fileName, ref param, ref conversions);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9ReturnToForward(fileName, ref param, ref conversions);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9ReturnToForwardFindList with the conversions block by ref.
        /// </summary>
        public int ax9ReturnToForwardFindList(string fileName, ref X9Parameters param, ref X9Conversions conversions)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9ReturnToForwardFindList(fileName, ref param, ref conversions);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9ReturnToForwardFindList(fileName, ref param, ref conversions);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9ReturnToForwardList with the conversions block by ref.
        /// </summary>
        public int ax9ReturnToForwardList(string fileName, ref X9Parameters param, ref X9Conversions conversions)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9ReturnToForwardList(fileName, ref param, ref conversions);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9ReturnToForwardList(fileName, ref param, ref conversions);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9ReturnToForwardItem with the conversions block by ref.
        /// </summary>
        public int ax9ReturnToForwardItem(string fileName, ref X9Parameters param, ref X9Conversions conversions)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9ReturnToForwardItem(fileName, ref param, ref conversions);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9ReturnToForwardItem(fileName, ref param, ref conversions);

            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9SortItems with the file name and param.
        /// </summary>
        public int ax9SortItems(string fileName, ref X9Parameters param)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9SortItems(fileName, ref param);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9SortItems(fileName, ref param);
            }
            return ret;
        }

        /// <summary>
        /// Passes a TOC count and pointer by value to the native ax9GetFieldTOCEx. They have the
        /// same types as the count and pointer that ax9LoadTOC returns by ref.
        /// </summary>
        public int ax9GetFieldTOC(string fileName, ref X9Parameters param, ref X9Parameters2 param2, int tocCount, UIntPtr pTocData)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9GetFieldTOCEx(fileName, ref param, ref param2, tocCount, pTocData);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9GetFieldTOCEx(fileName, ref param, ref param2, tocCount, pTocData);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9LoadTOCEx. tocCount and pTocData come back by ref.
        /// </summary>
        public int ax9LoadTOC(string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref int tocCount, ref UIntPtr pTocData)
        {
            Int32 ret = Error;
            // The pointer is reset to zero before the call, so if the native entry leaves it alone
            // the caller gets a zero pointer rather than the one it passed in.
            pTocData = new UIntPtr(0);

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9LoadTOCEx(fileName, ref param, ref param2, ref tocCount, ref pTocData);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9LoadTOCEx(fileName, ref param, ref param2, ref tocCount, ref pTocData);
            }
            return ret;
        }

        /// <summary>
        /// Passes a TOC pointer by value to the native ax9UnLoadTOC. Its UIntPtr type matches the
        /// pointer ax9LoadTOC returns.
        /// </summary>
        public int ax9UnLoadTOC(UIntPtr hTocData)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9UnLoadTOC(hTocData);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9UnLoadTOC(hTocData);
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9BadCharCorrectionEx, with the endorse block by ref between param2
        /// and conversions as in ax9Read937Endorse.
        /// </summary>
        public int ax9BadCharCorrection(string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9EndorseParameters endorse, ref X9Conversions conversions)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9BadCharCorrectionEx(fileName, ref param, ref param2, ref endorse, ref conversions);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9BadCharCorrectionEx(fileName, ref param, ref param2, ref endorse, ref conversions);
            }
            return ret;
        }

        /// <summary>
        /// The only wrapper that catches exceptions. Anything thrown by the native call is
        /// swallowed, and the method returns Error (1) as its initial value.
        /// </summary>
        public int ax9SetWorkDir(string workingDir)
        {
            Int32 ret = Error;
            try
            {
                if (Is64())
                {
                    ret = X9LibNative.Ax9Lib64.ax9SetWorkDir(workingDir);
                }
                else
                {
                    ret = X9LibNative.Ax9Lib32.ax9SetWorkDir(workingDir);
                }
            }
            catch (Exception)
            {
            }
            return ret;
        }

        /// <summary>
        /// Calls the native ax9RoamingUsersAvailable. The bool and the count are both written back
        /// by ref.
        /// </summary>
        public int ax9RoamingUsersAvailable(int product, ref bool roamingEnvironment, ref int available)
        {
            Int32 ret = Error;

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9RoamingUsersAvailable(product, ref roamingEnvironment, ref available);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9RoamingUsersAvailable(product, ref roamingEnvironment, ref available);
            }
            return ret;
        }

        /// <summary>
        /// Returns a format code, not a status. The value the native x9BaseFormat gives for
        /// inFormat is passed straight through.
        /// </summary>
        public int x9BaseFormat(int inFormat)
        {
            Int32 baseFormat = inFormat;

            if (Is64())
            {
                baseFormat = X9LibNative.Ax9Lib64.x9BaseFormat(inFormat);
            }
            else
            {
                baseFormat = X9LibNative.Ax9Lib32.x9BaseFormat(inFormat);
            }
            return baseFormat;
        }

        /// <summary>
        /// Turns a filled buffer into a string and gives an empty string when the buffer is empty
        /// or starts with '\0'. For example, a buffer holding "\0ABC" gives "" rather than a
        /// four-character string, while "12" stays "12".
        /// </summary>
        private string GetValueFromSB(StringBuilder sb)
        {
            string returnVal = sb.ToString();
            if (String.IsNullOrEmpty(returnVal))
            {
                return "";
            }
            // Catches a buffer that is not empty but whose first character is a zero character,
            // which the IsNullOrEmpty check above lets through.
            if (sb.Length > 0 && sb[0] == '\0')
            {
                return "";
            }
            return returnVal;
        }

        /// <summary>
        /// Checks MICR fields against an image and returns corrected fields. It prepares five
        /// buffers of 50, 9, 50, 50 and 50, with newEpc taking the 9. The native entry fills them
        /// along with the by-ref confidence, threshold and count values.
        /// </summary>
        public int ax9MicrMatch(String auxOnus, String epc, String route, String onus, String amount, byte[] image, int nImageLen, 
            ref X9ExchangeParameters toughParams, ref MicrFieldsConfidence conf, ref int minConfidenceInput,
            ref int minTotalConfidence, ref int nReportAsterisk, ref int corrected, ref string newAuxOnus, ref string newEpc, ref string newRoute, 
            ref string newOnus, ref string newAmount)
        {
            int ret = Error;
            StringBuilder sbNewAuxOnus;
            axString.InitStr(50, ref newAuxOnus, out sbNewAuxOnus);
            StringBuilder sbNewEpc;
            axString.InitStr(9, ref newEpc, out sbNewEpc);
            StringBuilder sbNewRoute;
            axString.InitStr(50, ref newRoute, out sbNewRoute);
            StringBuilder sbNewAmount;
            axString.InitStr(50, ref newAmount, out sbNewAmount);
            StringBuilder sbNewOnus;
            axString.InitStr(50, ref newOnus, out sbNewOnus);
            if (Is64())
            {
                // The buffers go in the order auxOnus, epc, route, onus, amount, which is not the
                // order they were created in above. image is passed together with nImageLen as
                // given.
                ret = Ax9Lib64.ax9MicrMatch(auxOnus, epc, route, onus, amount, image, nImageLen, ref toughParams,
                    ref conf, ref minConfidenceInput, ref minTotalConfidence, ref nReportAsterisk, ref corrected,
                    sbNewAuxOnus, sbNewEpc, sbNewRoute, sbNewOnus, sbNewAmount);
            }
            else
            {
                ret = Ax9Lib32.ax9MicrMatch(auxOnus, epc, route, onus, amount, image, nImageLen, ref toughParams,
                    ref conf, ref minConfidenceInput, ref minTotalConfidence, ref nReportAsterisk, ref corrected,
                    sbNewAuxOnus, sbNewEpc, sbNewRoute, sbNewOnus, sbNewAmount);
            }
            // Each result goes through GetValueFromSB, so a field the native side left starting
            // with '\0' comes back as an empty string.
            newAuxOnus = GetValueFromSB(sbNewAuxOnus);
            newEpc = GetValueFromSB(sbNewEpc);
            newRoute = GetValueFromSB(sbNewRoute);
            newOnus = GetValueFromSB(sbNewOnus);
            newAmount = GetValueFromSB(sbNewAmount);
            return ret;
        }

        /// <summary>
        /// Reads a MICR line from an image into a buffer of 256. options goes by value, and the
        /// camera and micr structures are filled by ref.
        /// </summary>
        public int ax9ReadCamera(byte[] image, int nImageLen, string options, ref string micrLine, ref X9CameraRes camera, ref X9MicrInfo micr)
        {
            int ret = Error;
            StringBuilder sbMicrLine;
            axString.InitStr(256, ref micrLine, out sbMicrLine);
            if (Is64())
            {
                ret = Ax9Lib64.ax9ReadCamera(image, nImageLen, options, sbMicrLine, ref camera, ref micr);
            }
            else
            {
                ret = Ax9Lib32.ax9ReadCamera(image, nImageLen, options, sbMicrLine, ref camera, ref micr);
            }
            // Read back with ToString rather than GetValueFromSB, so this string does not get the
            // leading-'\0' check that ax9MicrMatch applies.
            micrLine = sbMicrLine.ToString();
            return ret;
        }

        /// <summary>
        /// Passes the image bytes and nImageLen as given to the native ax9ReadMicr. The X9MicrInfo
        /// structure is filled by ref.
        /// </summary>
        public int ax9ReadMicr(byte[] image, int nImageLen, ref X9MicrInfo micr)
        {
            int ret = Error;

            if (Is64())
            {
                ret = Ax9Lib64.ax9ReadMicr(image, nImageLen, ref micr);
            }
            else
            {
                ret = Ax9Lib32.ax9ReadMicr(image, nImageLen, ref micr);
            }
            return ret;
        }
        /// <summary>
        /// Splits on-us and aux on-us fields, passed in by value, into account, check number and
        /// transaction code buffers of 21, 20 and 128. All three are copied back after the call
        /// whatever ret is.
        /// </summary>
        public int ax9AccountCheckTransParse(String onusField, String auxOnusField, ref String account, ref String checknum, ref String transcode)
        {
            Int32 ret = Error;

            StringBuilder sbAccount;
            axString.InitStr(21, ref account, out sbAccount);
            StringBuilder sbChecknum;
            axString.InitStr(20, ref checknum, out sbChecknum);
            StringBuilder sbTranscode;
            axString.InitStr(128, ref transcode, out sbTranscode);

            if (Is64())
            {
                ret = X9LibNative.Ax9Lib64.ax9AccountCheckTransParse(onusField, auxOnusField, sbAccount, sbChecknum, sbTranscode);
            }
            else
            {
                ret = X9LibNative.Ax9Lib32.ax9AccountCheckTransParse(onusField, auxOnusField, sbAccount, sbChecknum, sbTranscode);
            }

            account = sbAccount.ToString();
            checknum = sbChecknum.ToString();
            transcode = sbTranscode.ToString();

            return ret;
        }

        /// <summary>
        /// Returns the binding's bool result directly, not a Success or Error code.
        /// </summary>
        public bool SetDllDirectory(string path)
        {
            bool ret = false;
            if (Is64())
            {
                ret = Ax9Lib64.SetDllDirectory(path);
            }
            else
            {
                ret = Ax9Lib32.SetDllDirectory(path);
            }
            return ret;
        }

        /// <summary>
        /// Converts the native int answer to a bool. Only exactly 1 maps to true, so 0, 2 or -1 all
        /// give false.
        /// </summary>
        public bool FormatHasCreditImages(int format)
        {
            bool hasImage = false;
            int iHasImage = 0;
            if (Is64())
            {
                iHasImage = Ax9Lib64.X9FormatHasCreditImages(format);
            }
            else
            {
                iHasImage = Ax9Lib32.X9FormatHasCreditImages(format);
            }
            if (iHasImage == 1)
            {
                hasImage = true;
            }
            return hasImage;
        }
    }
}
