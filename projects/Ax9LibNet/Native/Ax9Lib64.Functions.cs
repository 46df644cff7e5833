/*
 * Declares the managed entry points into the native Ax9Lib64.dll library as a static class nested
 * in the partial X9LibNative class, plus one kernel32 call that changes where Windows looks for
 * DLLs. No method here has a body or keeps state, so each call goes straight into native code.
 * File names go in as ANSI strings. Option blocks such as X9Parameters go in as pointers to the
 * caller's structs, which the native side can update. Text results come back through StringBuilder
 * buffers that the caller sizes. The runtime loads the library on the first call to any of its
 * imports, so SetDllDirectory must run before that call if the library sits outside the default
 * search path.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using MelsaRia.Licensing;

namespace MelsaRia.X9Lib.Native
{
    partial class X9LibNative {
    /// <summary>
    ///  Wrapper class for Ax9Lib64.dll. Implement all direct calls to the 
    ///  dll in this class.
    /// </summary>
    internal static class Ax9Lib64
    {

        /// <summary>
        /// Every import except SetDllDirectory binds to this file name. No import sets EntryPoint,
        /// so each C# method name is also the exported symbol that is looked up. Renaming a method
        /// or changing this constant compiles fine but makes the first call fail with
        /// EntryPointNotFoundException or DllNotFoundException.
        /// </summary>
        const string DLL = "Ax9Lib64.dll";

        #region dll setup

        /// <summary>
        /// With CharSet.Auto the runtime picks the Unicode SetDllDirectoryW on current Windows, and
        /// SetLastError lets a false result be followed by Marshal.GetLastWin32Error. The path
        /// changes later DLL searches for the whole process, including the lazy load of
        /// Ax9Lib64.dll, so it has no effect on that library once any import below has run. Passing
        /// null restores the default search order.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool SetDllDirectory(string lpPathName);
        #endregion
        #region version/license/platform functions
        /// <summary>
        /// A StringBuilder marked LPStr is an output buffer: the marshaler allocates a native ANSI
        /// buffer sized from the builder's Capacity, copies the current text in, and after the call
        /// copies back the text up to the first null. Give name enough Capacity before calling. The
        /// four version parts come back through the int refs, which are passed as pointers to the
        /// caller's variables.
        /// </summary>
        [DllImport(DLL)]
        public extern static int ax9GetFileVersion([MarshalAs(UnmanagedType.LPStr)]  StringBuilder name, ref int major1, ref int major2, ref int minor1, ref int minor2);

        [DllImport(DLL)]
        public extern static int ax9GetAmplibFileVersionInfo([MarshalAs(UnmanagedType.LPStr)] StringBuilder name, ref int fileVersion, ref int major1, ref int major2, ref int minor1, ref int minor2);

        /// <summary>
        /// NativeLicData is passed by reference, so the native function gets a pointer to it, and
        /// anything it writes there or into nExpdate is visible to the caller after the call.
        /// ax9GetAmplibLicenseInfo fills the same struct type without the expiry int.
        /// </summary>
        [DllImport(DLL)]
        public extern static int ax9GetLicenseInfo(ref int nExpdate, ref NativeLicData lic);

        [DllImport(DLL)]
        public extern static int ax9GetAmplibLicenseInfo(ref NativeLicData lic);

        #endregion

        #region print/process file functions

        /// <summary>
        /// X9Parameters goes by reference into many functions below. Fields the native code changes
        /// in one call stay changed in the caller's struct, so reusing one instance across calls
        /// carries them forward unless the caller resets them.
        /// </summary>
        [DllImport(DLL)]
        public extern static int ax9PrintReady([MarshalAs(UnmanagedType.LPStr)] string inputFileName, ref X9Parameters param);

        /// <summary>
        /// Takes the same inputs as ax9PrintReady plus an X9Parameters2 block, also passed by
        /// reference. The same plain-and-Ex pairing appears again for ax9GetField and ax9SetField
        /// below.
        /// </summary>
        [DllImport(DLL)]
        public extern static int ax9PrintReadyEx([MarshalAs(UnmanagedType.LPStr)] string inputFileName, ref X9Parameters param, ref X9Parameters2 param2);

        /// <summary>
        /// messageNumber is passed by value, so apart from the int result the only channel in this
        /// signature that can carry data back is the X9Parameters struct passed by reference.
        /// </summary>
        [DllImport(DLL)]
        public extern static int ax9MessageText(int messageNumber, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9ExchangeReady3([MarshalAs(UnmanagedType.LPStr)] string inputFileName, ref X9Parameters param, ref X9Parameters2 param2);

        /// <summary>
        /// items, cashLetters, records and amount are passed as pointers to the caller's variables.
        /// A second overload further down binds the same export but takes amount as a long. C#
        /// picks between them by the declared type of the variable passed for amount. The native
        /// code receives only a pointer in either case, so that type must match what it writes
        /// there.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9ItemsInFile(ref X9Parameters param, [MarshalAs(UnmanagedType.LPStr)] string fileName, ref int items, ref int cashLetters, ref int records, ref double amount);

        /// <summary>
        /// X9Conversions is a further by-reference block used by many read, write and list
        /// functions here and below. As with X9Parameters, any field the native code sets is seen
        /// by the caller afterwards.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9ReadNsfSitWrite937([MarshalAs(UnmanagedType.LPStr)] string inputFileName, ref X9Parameters param, ref X9Conversions conversions);

        #endregion


        #region find pick list functions

        [DllImport(DLL)]
        public extern static int ax9SetAllEx([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Parameters2 param2);

        [DllImport(DLL)]
        public extern static int ax9FindPickEx([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Parameters2 param2);

        [DllImport(DLL)]
        public static extern int ax9ReturnFindList([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Conversions conversions);

        #endregion

        #region SetAny functions

        [DllImport(DLL)]
        public extern static int ax9Read937WriteCsvEx([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Parameters2 param2);

        [DllImport(DLL)]
        public static extern int ax9Read937WriteFixedLengthText([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Parameters2 param2);

        [DllImport(DLL)]
        public extern static int ax9Read937WriteNsfBlob([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public extern static int ax9Read937Write937_3([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9Conversions conversions);

        [DllImport(DLL)]
        public static extern int ax9ReadMalWrite937([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9Read937WriteMal([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9Read937Write180([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9HeaderInFile(ref X9Parameters param,
               [MarshalAs(UnmanagedType.LPStr)] string SourceFileName,
               [MarshalAs(UnmanagedType.LPStr)] StringBuilder testFileIndicator,
               [MarshalAs(UnmanagedType.LPStr)] StringBuilder immediateDestinationRouting,
               [MarshalAs(UnmanagedType.LPStr)] StringBuilder immediateOriginRouting,
               [MarshalAs(UnmanagedType.LPStr)] StringBuilder immediateDestinationName,
               [MarshalAs(UnmanagedType.LPStr)] StringBuilder immediateOriginName,
               [MarshalAs(UnmanagedType.LPStr)] StringBuilder fileCreationDate,
               [MarshalAs(UnmanagedType.LPStr)] StringBuilder fileCreationTime,
               [MarshalAs(UnmanagedType.LPStr)] StringBuilder fileIdModifier);

        [DllImport(DLL)]
        public static extern int ax9Append937([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        /// <summary>
        /// Has exactly the same signature as ax9TestBalanceFileEx, so the two differ only in the
        /// exported symbol. Calling one in place of the other compiles without complaint.
        /// </summary>
        [DllImport(DLL)]
        public extern static int ax9BalanceFileEx([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Parameters2 param2);

        [DllImport(DLL)]
        public extern static int ax9TestBalanceFileEx([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Parameters2 param2);

        #endregion



        #region Multifile list functions

        /// <summary>
        /// ax9ReturnList and ax9ReturnItem have identical signatures, as do the
        /// DeleteList/DeleteItem, CopyList/CopyItem, SelectList937/SelectItem937 and
        /// SelectListCsv/SelectItemCsv pairs below. Within each pair only the exported name decides
        /// which native routine runs.
        /// </summary>
        [DllImport(DLL)]
        public extern static int ax9ReturnList([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Conversions conversions);

        [DllImport(DLL)]
        public extern static int ax9ReturnItem([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Conversions conversions);

        [DllImport(DLL)]
        public extern static int ax9ReadCsvWrite937Ex([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9Conversions conversions);

        [DllImport(DLL)]
        public static extern int ax9DeleteList([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9DeleteItem([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9CopyList([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9CopyItem([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9TypeTest([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Conversions conversions);

        /// <summary>
        /// The CL and BU merge variants share one signature with all three shared structs by
        /// reference, so again only the exported name separates them.
        /// </summary>
        [DllImport(DLL)]
        public extern static int ax9Read937Write937MergeCLEx([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9Conversions conversions);

        [DllImport(DLL)]
        public extern static int ax9Read937Write937MergeBUEx([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9Conversions conversions);

        #endregion


        #region GetField/SetField functions

        [DllImport(DLL)]
        public extern static int ax9GetField([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public extern static int ax9GetFieldEx([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Parameters2 param2);

        /// <summary>
        /// Takes the most parameter blocks of the file functions: the three shared structs plus
        /// X9EndorseParameters. ax9BadCharCorrectionEx has this exact signature, with the blocks in
        /// the same order.
        /// </summary>
        [DllImport(DLL)]
        public extern static int ax9Read937EndorseEx([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9EndorseParameters endorse, ref X9Conversions conversions);

        [DllImport(DLL)]
        public extern static int ax9SetField([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public extern static int ax9SetFieldEx([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Parameters2 param2);

        [DllImport(DLL)]
        public static extern int ax9AppendCsv([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9PrependCsv([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9Prepend937([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9Read937WriteSOP([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        #endregion


        #region Add known transaction record functions

        [DllImport(DLL)]
        public static extern int ax9SplitBundle([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9SplitCashLetter([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9Merge([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9Read937WriteNsfSit([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9Read937WriteNsfMit([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        #endregion



        #region Cutter sort functions

        [DllImport(DLL)]
        public extern static int ax9CutterSortEx([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Parameters2 param2);

        [DllImport(DLL)]
        public static extern int ax9SelectList937([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9SelectItem937([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9SelectItemCsv([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9SelectListCsv([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9Sort([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9SortPayor([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9SortBofd([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9SortBofdAccount([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9GroupAccount([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        /// <summary>
        /// The field layout of X9MicrSortOrder must match what the native code reads, since this
        /// declaration passes the struct's memory without converting it.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9SortMicr([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, 
            ref X9MicrSortOrder sort); //address of struct

        /// <summary>
        /// duplicateCount is passed by reference, so the native result reaches the caller.
        /// startItem is passed by value, so any change the native side makes to it is lost.
        /// X9ParametersExtra is used only by this function and ax9SortDupsWithoutAmount, which has
        /// the same signature.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9SortDups([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref Int32 duplicateCount, Int32 startItem, ref X9ParametersExtra extra);

        [DllImport(DLL)]
        public static extern int ax9SortDupsWithoutAmount([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref Int32 duplicateCount, Int32 startItem, ref X9ParametersExtra extra);

        #endregion


        #region Misc functions      
        [DllImport(DLL)]
        public static extern int ax9Read937Write937LimitBU([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Conversions Conversions);

        [DllImport(DLL)]
        public static extern int ax9MergeFiles([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9NotCorrectablePickList([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        /// <summary>
        /// state is marshaled as a four-byte Win32 BOOL and fileName as an ANSI string. Like
        /// x9TraceMessage, x9TraceError and x9BaseFormat, the name starts with x9 rather than ax9,
        /// and because the method name is the export name it must keep that spelling.
        /// </summary>
        [DllImport(DLL)]
        public static extern int x9TraceEnable([MarshalAs(UnmanagedType.Bool)] bool state, [MarshalAs(UnmanagedType.LPStr)] string fileName);

        [DllImport(DLL)]
        public static extern int ax9TemplateEx([MarshalAs(UnmanagedType.LPStr)] string fileName, [MarshalAs(UnmanagedType.LPStr)] string logFileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9Conversions conversions);

        [DllImport(DLL)]
        public static extern int ax9Verify937WriteNsfBlob([MarshalAs(UnmanagedType.LPStr)] string fileName, int mode, int processes, ref X9Parameters param); // param container

        /// <summary>
        /// Adds correctType, passed by value, to the signature of the plain
        /// ax9NotCorrectablePickList.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9NotCorrectablePickListEx([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, int correctType);

        #endregion


        #region Security functions

        /// <summary>
        /// The ANSI form takes the two trailing numbers as UInt64, while the Wc form takes UTF-16
        /// strings and UInt32 numbers. The two are not interchangeable: the same values reach the
        /// native side at different widths, and a value above UInt32.MaxValue fits only this form.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9SecurityEnableAppsFile([MarshalAs(UnmanagedType.LPStr)] string fileName,int product,
                                                            [MarshalAs(UnmanagedType.LPStr)]string userDefName, 
                                                            UInt64 p1, UInt64 p2);

        [DllImport(DLL)]
        public static extern int ax9SecurityEnableAppsFileWc([MarshalAs(UnmanagedType.LPWStr)] string fileName, int product,
                                                            [MarshalAs(UnmanagedType.LPWStr)]string userDefName,
                                                            UInt32 p1, UInt32 p2);
        #endregion


        #region Account/Account+Check/Account+Check+Trancode functions       

        /// <summary>
        /// Each output StringBuilder is followed by an int named as its size. The marshaler sizes
        /// each native buffer from the builder's Capacity, so keep every nSize value no larger than
        /// the Capacity of the builder just before it. accountType comes back through a pointer to
        /// the caller's int.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9AccountParse(ref X9Parameters param,
                                                 [MarshalAs(UnmanagedType.LPStr)] StringBuilder onusField, int nSizeOnus,
                                                 [MarshalAs(UnmanagedType.LPStr)] StringBuilder auxOnusField, int nSizeAux,
                                                 [MarshalAs(UnmanagedType.LPStr)] StringBuilder accountField, int nSizeAccount,
                                                 [MarshalAs(UnmanagedType.LPStr)] StringBuilder notAccountField, int nSizeNotAccount,
                                                 ref int accountType, int nSizeAccountType);

        #endregion
 
        // extended license information functions
        [DllImport(DLL)]
        public static extern int ax9GetLicenseAvailability(int product, ref LicAvailability infoType, int infoSize, [MarshalAs(UnmanagedType.LPStr)] StringBuilder info);

        /// <summary>
        /// ax9DupFileTest and ax9DupFileTestAdd have identical signatures, taking a second ANSI
        /// path, histName, besides fileName. Only the exported symbol differs between them.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9DupFileTest([MarshalAs(UnmanagedType.LPStr)] string fileName , [MarshalAs(UnmanagedType.LPStr)] string histName, ref X9Parameters param);

        [DllImport(DLL)]
        public static extern int ax9DupFileTestAdd([MarshalAs(UnmanagedType.LPStr)] string fileName, [MarshalAs(UnmanagedType.LPStr)] string histName, ref X9Parameters param);     

        /// <summary>
        /// Extends the argument list of ax9ExchangeReady3 with an X9ExchangeParameters block by
        /// reference. ax9MicrMatch takes the same struct type, also by reference.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9ExchangeReady4([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param,
            ref X9Parameters2 param2, ref X9ExchangeParameters toughparam);

        /// <summary>
        /// Binds the same export as the earlier ax9ItemsInFile. Only amount differs, a long here,
        /// so a call that passes a long variable resolves to this overload.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9ItemsInFile(ref X9Parameters param, //input container
            [MarshalAs(UnmanagedType.LPStr)] string fileName, // input
            ref int items, // output
            ref int cashletters, // output
            ref int records, // output
            ref long amount); // output

        [DllImport(DLL)]
        public static extern int x9TraceMessage([MarshalAs(UnmanagedType.LPStr)] string traceMessage);

        [DllImport(DLL)]
        public static extern int x9TraceError([MarshalAs(UnmanagedType.LPStr)] string traceMessage);

        [DllImport(DLL)]
        public static extern int ax9Return([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Conversions Conversions);
        
        /// <summary>
        /// All five outputs are StringBuilder buffers, and each needs its Capacity set before the
        /// call. The marshaler copies each one back separately after the native code returns.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9MicrParseold([MarshalAs(UnmanagedType.LPStr)] string source, [MarshalAs(UnmanagedType.LPStr)] string char_translator, [MarshalAs(UnmanagedType.LPStr)] StringBuilder auxOnus,
                                              [MarshalAs(UnmanagedType.LPStr)]  StringBuilder epc,
                                              [MarshalAs(UnmanagedType.LPStr)] StringBuilder route, [MarshalAs(UnmanagedType.LPStr)] StringBuilder onus, [MarshalAs(UnmanagedType.LPStr)] StringBuilder amount);

        /// <summary>
        /// Same inputs as ax9MicrParseold, but the five outputs are raw pointers. The marshaler
        /// does no allocation or copying for them. The caller must supply native buffers large
        /// enough for each field (for example from Marshal.AllocHGlobal), read them with
        /// Marshal.PtrToStringAnsi after the call, and free them afterwards.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9MicrParse([MarshalAs(UnmanagedType.LPStr)] string source, [MarshalAs(UnmanagedType.LPStr)] string char_translator, IntPtr auxOnus,
                                             IntPtr epc, IntPtr route, IntPtr onus, IntPtr amount);

        /// <summary>
        /// ax9ReturnToForwardFindList, ax9ReturnToForwardList, ax9ReturnToForwardItem and
        /// ax9ReturnToForward all share one signature, so only the exported name chooses the
        /// routine.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9ReturnToForwardFindList([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Conversions conversions);

        [DllImport(DLL)]
        public static extern int ax9ReturnToForwardList([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Conversions conversions);

        [DllImport(DLL)]
        public static extern int ax9ReturnToForwardItem([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Conversions conversions);
        
        [DllImport(DLL)]
        public static extern int ax9ReturnToForward([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Conversions conversions);

        [DllImport(DLL)]
        public static extern int ax9SortItems([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param);

        /// <summary>
        /// tocCount and hTocData are passed by value here. They are the values that ax9LoadTOCEx
        /// writes back through its ref parameters. UIntPtr keeps the handle at native pointer
        /// width.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9GetFieldTOCEx([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Parameters2 param2, Int32 tocCount, UIntPtr hTocData);

        /// <summary>
        /// Writes the count and the handle into the caller's variables. Those two values are then
        /// passed by value to ax9GetFieldTOCEx and ax9UnLoadTOC.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9LoadTOCEx([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref Int32 tocCount, ref UIntPtr hTocData);

        /// <summary>
        /// Takes back the same UIntPtr value that ax9LoadTOCEx wrote. Nothing in this class wraps
        /// that handle or calls this function automatically, so releasing it is the caller's job.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9UnLoadTOC(UIntPtr hTocData);

        [DllImport(DLL)]
        public static extern int ax9BadCharCorrectionEx([MarshalAs(UnmanagedType.LPStr)] string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9EndorseParameters endorse, ref X9Conversions conversions);

        /// <summary>
        /// workDir is passed as an ANSI string by value. String and string are the same type in C#.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9SetWorkDir([MarshalAs(UnmanagedType.LPStr)] String workDir);

        /// <summary>
        /// bRoamingEnvironment is a ref Boolean marshaled as a four-byte BOOL, so after the call
        /// any nonzero native value becomes true. nAvailable comes back through a pointer to the
        /// caller's int.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9RoamingUsersAvailable(Int32 nProductCode, [MarshalAs(UnmanagedType.Bool)] ref Boolean bRoamingEnvironment, ref Int32 nAvailable);

        [DllImport(DLL)]
        public static extern Int32 x9BaseFormat(Int32 inFormat);

        /// <summary>
        /// The five MICR fields go in as ANSI strings. The image array is pinned and passed as a
        /// pointer to its first element for this call only, and nImageLen is passed separately
        /// because the native side gets no array length. The confidence and asterisk ints are
        /// passed by reference, so the native side may change them. The five new* builders are
        /// output buffers that each need Capacity set first.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9MicrMatch([MarshalAs(UnmanagedType.LPStr)] string auxOnus, [MarshalAs(UnmanagedType.LPStr)] string epc,
            [MarshalAs(UnmanagedType.LPStr)] string route, [MarshalAs(UnmanagedType.LPStr)] string onus,
            [MarshalAs(UnmanagedType.LPStr)] string amount, Byte[] image, Int32 nImageLen, ref X9ExchangeParameters toughParams, 
            ref MicrFieldsConfidence conf, ref Int32 minConfidenceInput, ref Int32 minTotalConfidence, ref Int32 nReportAsterisk, 
            ref Int32 corrected, 
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder newAuxOnus, [MarshalAs(UnmanagedType.LPStr)] StringBuilder newEpc,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder newRoute, [MarshalAs(UnmanagedType.LPStr)] StringBuilder newOnus, 
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder newAmount);

        /// <summary>
        /// Uses the same image-and-length pair as ax9MicrMatch. options goes in as ANSI text,
        /// micrLine is an output buffer, and X9CameraRes and X9MicrInfo are passed by reference.
        /// ax9ReadMicr takes the same image pair and the same X9MicrInfo struct.
        /// </summary>
        [DllImport(DLL)]
        public extern static int ax9ReadCamera(Byte[] image, Int32 nImageLen, [MarshalAs(UnmanagedType.LPStr)] string options,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder micrLine, ref X9CameraRes camera, ref X9MicrInfo micr);

        [DllImport(DLL)]
        public extern static int ax9ReadMicr(Byte[] image, Int32 nImageLen, ref X9MicrInfo micr);
        
        /// <summary>
        /// Unlike ax9AccountParse, the three output builders have no size arguments. Their
        /// Capacity, set before the call, is the only buffer size involved.
        /// </summary>
        [DllImport(DLL)]
        public static extern int ax9AccountCheckTransParse([MarshalAs(UnmanagedType.LPStr)] string onusField,
                                                 [MarshalAs(UnmanagedType.LPStr)] string auxOnusField,
                                                 [MarshalAs(UnmanagedType.LPStr)] StringBuilder account, 
                                                 [MarshalAs(UnmanagedType.LPStr)] StringBuilder check,
                                                 [MarshalAs(UnmanagedType.LPStr)] StringBuilder transcode);

        /// <summary>
        /// The name starts with a capital X. It must keep that exact spelling, since the method
        /// name is the export that is looked up.
        /// </summary>
        [DllImport(DLL)]
        public static extern int X9FormatHasCreditImages(int format);
    }


    }
}
