/*
 * Declares the managed entry points into the native Ax9Lib.dll, plus kernel32's SetDllDirectory,
 * as static extern methods on a private nested class of X9LibNative. Strings usually go out as
 * temporary ANSI buffers. Structs go by reference so native code can read them and write into
 * them. Most calls return a raw int. Output text comes back through StringBuilder buffers that the
 * caller sizes, or through raw IntPtr buffers the caller owns. A table handle passes between three
 * imports as an opaque UIntPtr. Ax9Lib.dll is located by its bare name and loaded on the first
 * call into it, so any search directory must be set before that call.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace MelsaRia.X9Lib.Native
{
    partial class X9LibNative {
    /// <summary>
    /// Nested classes default to private, so only code inside X9LibNative, across its partial
    /// parts, can call these methods. No import sets EntryPoint, so each method name is the exact
    /// export it binds to. Renaming a method makes its first call throw
    /// EntryPointNotFoundException.
    /// </summary>
    static class Ax9Lib32
    {
        /// <summary>
        /// The bare file name is resolved through the Windows DLL search order the first time any
        /// import using it is called. DllNotFoundException is thrown there if it is not found.
        /// Every import below except SetDllDirectory uses this constant. None of them sets
        /// CallingConvention or SetLastError, so they use the platform default convention, and
        /// Marshal.GetLastWin32Error is not meaningful after them.
        /// </summary>
        const string DLL = "Ax9Lib.dll";

        /// <summary>
        /// CharSet.Auto selects the wide export on Windows, so the path goes out as UTF-16 rather
        /// than ANSI. SetLastError lets the caller read the failure code with
        /// Marshal.GetLastWin32Error after a false return. It only affects loading if it runs
        /// before the first Ax9Lib call, because once the module is loaded the imports stay bound
        /// to it.
        /// </summary>
        [DllImport(@"kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool SetDllDirectory(string lpPathName);


        /// <summary>
        /// A StringBuilder marked LPStr is marshalled as an ANSI buffer sized from its Capacity,
        /// and the native text is copied back into it on return. The caller must create it with
        /// enough capacity first. Each ref int is passed as a pointer, so the native side can write
        /// all four numbers into the caller's variables.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9GetFileVersion
            ([MarshalAs(UnmanagedType.LPStr)] StringBuilder name,
             ref int major1, ref int major2, ref int minor1, ref int minor2);

        /// <summary>
        /// Follows the same buffer and pointer rules as ax9GetFileVersion, with fileVersion as a
        /// fifth int the native side can fill.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9GetAmplibFileVersionInfo
            ([MarshalAs(UnmanagedType.LPStr)] StringBuilder name, ref int fileVersion,
             ref int major1, ref int major2, ref int minor1, ref int minor2);

        /// <summary>
        /// Both arguments are by reference, so writes from native code land in the caller's
        /// variables. NativeLicData must keep a field layout the native side agrees with.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9GetLicenseInfo(ref int nExpdate, ref NativeLicData lic);

        [DllImport(DLL)]
        public static extern int ax9GetAmplibLicenseInfo(ref NativeLicData lic);

        /// <summary>
        /// A string marked LPStr is copied into a temporary null-terminated ANSI buffer that is
        /// freed when the call returns. Native code therefore cannot keep the pointer. Characters
        /// outside the current ANSI code page are replaced during conversion, so such file names
        /// reach native code altered.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9PrintReady
(
    [MarshalAs(UnmanagedType.LPStr)] string inputFileName,
    ref X9Parameters param
);

        /// <summary>
        /// Adds an X9Parameters2 struct after the first. Both structs are in/out, and argument
        /// order must match the native signature because P/Invoke binds by position, not by name.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9PrintReadyEx
(
    [MarshalAs(UnmanagedType.LPStr)] string inputFileName,
    ref X9Parameters param,
    ref X9Parameters2 param2
);

        /// <summary>
        /// messageNumber travels by value. Any result beyond the int return can come back only
        /// through param, the one by-ref argument.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9MessageText
(
    int messageNumber,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9ExchangeReady3
(
    [MarshalAs(UnmanagedType.LPStr)] string inputFileName,
    ref X9Parameters param,
    ref X9Parameters2 param2
);

        /// <summary>
        /// Unlike most imports here, param comes before the file name. Swapping them would still
        /// compile only if the types matched, so the declared order is what keeps the binding
        /// correct. The four counters are written back through pointers, with amount as a double.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9ItemsInFile
(
    ref X9Parameters param,
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref int items,
    ref int cashLetters,
    ref int records,
    ref double amount
);

        /// <summary>
        /// X9Conversions is a third kind of in/out struct. It appears in several imports, always
        /// after X9Parameters.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9ReadNsfSitWrite937
(
    [MarshalAs(UnmanagedType.LPStr)] string inputFileName,
    ref X9Parameters param,
    ref X9Conversions conversions
);

        [DllImport(DLL)]
        public static extern int ax9SetAllEx
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Parameters2 param2
);

        [DllImport(DLL)]
        public static extern int ax9FindPickEx
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Parameters2 param2
);

        [DllImport(DLL)]
        public static extern int ax9ReturnFindList
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Conversions conversions
);

        [DllImport(DLL)]
        public static extern int ax9Read937WriteCsvEx
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Parameters2 param2
);

        [DllImport(DLL)]
        public static extern int ax9Read937WriteFixedLengthText
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Parameters2 param2
);

        [DllImport(DLL)]
        public static extern int ax9Read937WriteNsfBlob
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        /// <summary>
        /// Takes three in/out structs in the fixed order param, param2, conversions, the same order
        /// the MergeCLEx and MergeBUEx imports below use.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9Read937Write937_3
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Parameters2 param2,
    ref X9Conversions conversions
);

        [DllImport(DLL)]
        public static extern int ax9ReadMalWrite937
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9Read937WriteMal
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9Read937Write180
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        /// <summary>
        /// Eight output buffers with no size arguments, so the native side has no way to learn
        /// their capacities. Each StringBuilder must be created large enough beforehand, for
        /// example new StringBuilder(64), and only the text written back up to that capacity
        /// reaches managed code.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9HeaderInFile
(
    ref X9Parameters param,
    [MarshalAs(UnmanagedType.LPStr)] string SourceFileName,
    [MarshalAs(UnmanagedType.LPStr)] StringBuilder testFileIndicator,
    [MarshalAs(UnmanagedType.LPStr)] StringBuilder immediateDestinationRouting,
    [MarshalAs(UnmanagedType.LPStr)] StringBuilder immediateOriginRouting,
    [MarshalAs(UnmanagedType.LPStr)] StringBuilder immediateDestinationName,
    [MarshalAs(UnmanagedType.LPStr)] StringBuilder immediateOriginName,
    [MarshalAs(UnmanagedType.LPStr)] StringBuilder fileCreationDate,
    [MarshalAs(UnmanagedType.LPStr)] StringBuilder fileCreationTime,
    [MarshalAs(UnmanagedType.LPStr)] StringBuilder fileIdModifier
);

        [DllImport(DLL)]
        public static extern int ax9Append937
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9BalanceFileEx
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Parameters2 param2
);

        [DllImport(DLL)]
        public static extern int ax9TestBalanceFileEx
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Parameters2 param2
);

        [DllImport(DLL)]
        public static extern int ax9ReturnList
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Conversions conversions
);

        [DllImport(DLL)]
        public static extern int ax9ReturnItem
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Conversions conversions
);

        [DllImport(DLL)]
        public static extern int ax9ReadCsvWrite937Ex
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Parameters2 param2,
    ref X9Conversions conversions
);

        [DllImport(DLL)]
        public static extern int ax9DeleteList
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9DeleteItem
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9CopyList
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9CopyItem
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9TypeTest
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Conversions conversions
);

        [DllImport(DLL)]
        public static extern int ax9Read937Write937MergeCLEx
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Parameters2 param2,
    ref X9Conversions conversions
);

        [DllImport(DLL)]
        public static extern int ax9Read937Write937MergeBUEx
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Parameters2 param2,
    ref X9Conversions conversions
);

        [DllImport(DLL)]
        public static extern int ax9GetField
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9GetFieldEx
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Parameters2 param2
);

        /// <summary>
        /// This is the first import taking five arguments, with X9EndorseParameters placed between
        /// param2 and conversions. ax9BadCharCorrectionEx below shares this exact shape.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9Read937EndorseEx
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Parameters2 param2,
    ref X9EndorseParameters endorse,
    ref X9Conversions conversions
);

        [DllImport(DLL)]
        public static extern int ax9SetField
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9SetFieldEx
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Parameters2 param2
);

        [DllImport(DLL)]
        public static extern int ax9AppendCsv
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9PrependCsv
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9Prepend937
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9Read937WriteSOP
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9SplitBundle
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9SplitCashLetter
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9Merge
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9Read937WriteNsfSit
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9Read937WriteNsfMit
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9CutterSortEx
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Parameters2 param2
);

        [DllImport(DLL)]
        public static extern int ax9SelectList937
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9SelectItem937
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9SelectItemCsv
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9SelectListCsv
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9Sort
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9SortPayor
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9SortBofd
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9SortBofdAccount
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9GroupAccount
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9SortMicr
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9MicrSortOrder sort
);

        /// <summary>
        /// duplicateCount is written back through a pointer. startItem is passed by value, so any
        /// change the native side makes to it is not seen by the caller. ax9SortDupsWithoutAmount
        /// has an identical signature.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9SortDups
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref int duplicateCount,
    int startItem,
    ref X9ParametersExtra extra
);

        [DllImport(DLL)]
        public static extern int ax9SortDupsWithoutAmount
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref int duplicateCount,
    int startItem,
    ref X9ParametersExtra extra
);

        [DllImport(DLL)]
        public static extern int ax9Read937Write937LimitBU
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Conversions conversions
);

        [DllImport(DLL)]
        public static extern int ax9MergeFiles
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9NotCorrectablePickList
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        /// <summary>
        /// UnmanagedType.Bool marshals the flag as a 4-byte Win32 BOOL, false as 0 and true as
        /// nonzero, and fileName goes out as ANSI.
        /// </summary>
        [DllImport(DLL)]
        public static extern int x9TraceEnable
(
    [MarshalAs(UnmanagedType.Bool)] bool state,
    [MarshalAs(UnmanagedType.LPStr)] string fileName
);

        /// <summary>
        /// Two ANSI file names come first, then the three in/out structs in the usual param,
        /// param2, conversions order.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9TemplateEx
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    [MarshalAs(UnmanagedType.LPStr)] string logFileName,
    ref X9Parameters param,
    ref X9Parameters2 param2,
    ref X9Conversions conversions
);

        /// <summary>
        /// mode and processes are one-way integers passed by value, so only param can carry
        /// anything back.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9Verify937WriteNsfBlob
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    int mode,
    int processes,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9NotCorrectablePickListEx
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    int correctType
);

        /// <summary>
        /// p1 and p2 are unsigned 32-bit values passed by value. The text arguments are converted
        /// to ANSI, unlike the Wc variant below.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9SecurityEnableAppsFile
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    int product,
    [MarshalAs(UnmanagedType.LPStr)] string userDefName,
    uint p1,
    uint p2
);

        /// <summary>
        /// LPWStr sends both strings as UTF-16, so characters outside the ANSI code page reach
        /// native code intact. The non-Wc import above cannot pass them unchanged. The numeric
        /// arguments match that import exactly.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9SecurityEnableAppsFileWc
(
    [MarshalAs(UnmanagedType.LPWStr)] string fileName,
    int product,
    [MarshalAs(UnmanagedType.LPWStr)] string userDefName,
    uint p1,
    uint p2
);
        /// <summary>
        /// Each output buffer is followed by its own size, because the marshaller never passes a
        /// StringBuilder's capacity. These ints are therefore the only limits native code sees, and
        /// each should not exceed its builder's capacity. For example, new StringBuilder(32) pairs
        /// with nSizeOnus = 32.
        /// </summary>
        [DllImport(DLL)]
public static extern int ax9AccountParse
(
    ref X9Parameters param,
    [MarshalAs(UnmanagedType.LPStr)] StringBuilder onusField,
    int nSizeOnus,
    [MarshalAs(UnmanagedType.LPStr)] StringBuilder auxOnusField,
    int nSizeAux,
    [MarshalAs(UnmanagedType.LPStr)] StringBuilder accountField,
    int nSizeAccount,
    [MarshalAs(UnmanagedType.LPStr)] StringBuilder notAccountField,
    int nSizeNotAccount,
    ref int accountType,
    int nSizeAccountType
);
        /// <summary>
        /// infoType is a struct from the licensing namespace passed by reference. info is an ANSI
        /// output buffer that must be given its capacity before the call, since no capacity travels
        /// with it.
        /// </summary>
        [DllImport(DLL)]
public static extern int ax9GetLicenseAvailability(
    int product,
    ref MelsaRia.Licensing.LicAvailability infoType,
    int infoSize,
    [MarshalAs(UnmanagedType.LPStr)] StringBuilder info);

        /// <summary>
        /// Takes two ANSI paths, fileName and histName, followed by param. ax9DupFileTestAdd below
        /// has the same shape.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9DupFileTest
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    [MarshalAs(UnmanagedType.LPStr)] string histName,
    ref X9Parameters param
);

        [DllImport(DLL)]
        public static extern int ax9DupFileTestAdd
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    [MarshalAs(UnmanagedType.LPStr)] string histName,
    ref X9Parameters param
);

        /// <summary>
        /// X9ExchangeParameters joins the two parameter structs as a fourth in/out argument. The
        /// same struct type is used by ax9MicrMatch.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9ExchangeReady4
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Parameters2 param2,
    ref X9ExchangeParameters toughparam
);

        /// <summary>
        /// Overloads the earlier ax9ItemsInFile. C# picks between them by the type of the amount
        /// variable, long here and double there, and both bind to the same exported name.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9ItemsInFile
(
    ref X9Parameters param,
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref int items,
    ref int cashletters,
    ref int records,
    ref long amount
);

        /// <summary>
        /// The message is a one-way ANSI string. x9TraceError below takes the same single argument.
        /// </summary>
        [DllImport(DLL)]
        public static extern int x9TraceMessage
(
     [MarshalAs(UnmanagedType.LPStr)] string traceMessage
);

        [DllImport(DLL)]
        public static extern int x9TraceError
(
    [MarshalAs(UnmanagedType.LPStr)] string traceMessage
);

        [DllImport(DLL)]
        public static extern int ax9Return
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Conversions conversions
);

        /// <summary>
        /// Output fields come back through StringBuilder copy-back, so each builder must be
        /// pre-sized. ax9MicrParse below takes raw pointers instead.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9MicrParseold
(
    [MarshalAs(UnmanagedType.LPStr)] string source,
    [MarshalAs(UnmanagedType.LPStr)] string char_translator,
    [MarshalAs(UnmanagedType.LPStr)] StringBuilder auxOnus,
    [MarshalAs(UnmanagedType.LPStr)] StringBuilder epc,
    [MarshalAs(UnmanagedType.LPStr)] StringBuilder route,
    [MarshalAs(UnmanagedType.LPStr)] StringBuilder onus,
    [MarshalAs(UnmanagedType.LPStr)] StringBuilder amount
);

        /// <summary>
        /// Nothing is marshalled for the five IntPtr arguments. The caller supplies pointers to
        /// writable unmanaged memory, for example from Marshal.AllocHGlobal, and keeps it valid for
        /// the call. The caller reads the text back, for example with Marshal.PtrToStringAnsi, and
        /// frees the memory afterwards.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9MicrParse
(
    [MarshalAs(UnmanagedType.LPStr)] string source,
    [MarshalAs(UnmanagedType.LPStr)] string char_translator,
    IntPtr auxOnus,
    IntPtr epc,
    IntPtr route,
    IntPtr onus,
    IntPtr amount
);

        [DllImport(DLL)]
        public static extern int ax9ReturnToForwardFindList
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Conversions conversions
);

        [DllImport(DLL)]
        public static extern int ax9ReturnToForwardList
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Conversions conversions
);

        [DllImport(DLL)]
        public static extern int ax9ReturnToForwardItem
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Conversions conversions
);

        [DllImport(DLL)]
        public static extern int ax9ReturnToForward
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Conversions conversions
);

        [DllImport(DLL)]
        public static extern int ax9SortItems
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param
);

        /// <summary>
        /// tocCount and hTocData go by value. The pointer-sized UIntPtr is opaque to managed code
        /// and is only carried between calls.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9GetFieldTOCEx
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Parameters2 param2,
    int tocCount,
    UIntPtr hTocData
);

        /// <summary>
        /// This is the only import that writes a tocCount and hTocData back to the caller, since
        /// both are by reference. ax9GetFieldTOCEx and ax9UnLoadTOC take these two values by value.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9LoadTOCEx
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Parameters2 param2,
    ref int tocCount,
    ref UIntPtr hTocData
);


        /// <summary>
        /// The handle is passed by value, so the caller's UIntPtr keeps its old value after the
        /// call. Clearing it is left to managed code.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9UnLoadTOC
(
    UIntPtr hTocData
);

        [DllImport(DLL)]
        public static extern int ax9BadCharCorrectionEx
(
    [MarshalAs(UnmanagedType.LPStr)] string fileName,
    ref X9Parameters param,
    ref X9Parameters2 param2,
    ref X9EndorseParameters endorse,
    ref X9Conversions conversions
);

        /// <summary>
        /// workDir is a one-way ANSI string. Its effect lives on the native side, so it applies to
        /// later calls in the same process.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9SetWorkDir
(
    [MarshalAs(UnmanagedType.LPStr)] string workDir
);

        /// <summary>
        /// With UnmanagedType.Bool on a ref bool, a 4-byte BOOL is passed by pointer and converted
        /// back to bool on return. nAvailable is written back as a plain int.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9RoamingUsersAvailable(
    int nProductCode
    , [MarshalAs(UnmanagedType.Bool)] ref bool bRoamingEnvironment
    , ref int nAvailable);

        [DllImport(DLL)]
        public static extern int x9BaseFormat(int inFormat);

        /// <summary>
        /// A byte[] is blittable, so it is pinned and passed as a pointer to its first element.
        /// nImageLen is the only length native code sees and should not exceed image.Length. The
        /// five new* builders carry no sizes and must be pre-sized, while the four ref ints and
        /// both structs are in/out.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9MicrMatch
        (
            [MarshalAs(UnmanagedType.LPStr)] string auxOnus,
            [MarshalAs(UnmanagedType.LPStr)] string epc,
            [MarshalAs(UnmanagedType.LPStr)] string route,
            [MarshalAs(UnmanagedType.LPStr)] string onus,
            [MarshalAs(UnmanagedType.LPStr)] string amount,
            byte[] image,
            int nImageLen,
            ref X9ExchangeParameters toughParams,
            ref MicrFieldsConfidence conf,
            ref int minConfidenceInput,
            ref int minTotalConfidence,
            ref int nReportAsterisk,
            ref int corrected,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder newAuxOnus,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder newEpc,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder newRoute,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder newOnus,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder newAmount);

        /// <summary>
        /// Uses the same image and length rules as ax9MicrMatch. options is a one-way ANSI string,
        /// micrLine is a pre-sized output buffer, and both structs are in/out.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9ReadCamera
        (
            byte[] image,
            int nImageLen,
            [MarshalAs(UnmanagedType.LPStr)] string options,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder micrLine,
            ref X9CameraRes camera,
            ref X9MicrInfo micr);

        /// <summary>
        /// The image must hold at least nImageLen bytes. Anything read back arrives only in micr
        /// and the int return.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9ReadMicr
        (
            byte[] image,
            int nImageLen,
            ref X9MicrInfo micr
        );

        /// <summary>
        /// Takes two ANSI inputs and fills three StringBuilder outputs with no size arguments, so
        /// each output's capacity must be set before the call.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9AccountCheckTransParse
        (
            [MarshalAs(UnmanagedType.LPStr)] string onusField,
            [MarshalAs(UnmanagedType.LPStr)] string auxOnusField,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder account,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder check,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder transcode);

        /// <summary>
        /// Returns a raw int rather than a bool, so no conversion is applied and the caller
        /// interprets the value. x9BaseFormat above likewise passes only primitives.
        /// </summary>
        [DllImport(DLL)]
        public static extern int X9FormatHasCreditImages(int format);
    }
    }
}
