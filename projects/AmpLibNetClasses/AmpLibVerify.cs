/*
 * Wraps a native MICR recognition library behind a set-then-run object. Callers set paths,
 * thresholds, an input work image and optional MICR info structures through the amptpSet methods,
 * call amptpRunVerify with a verify mode and image source, then read outcomes through the amptpGet
 * methods. amptpRunVerify copies the instance settings into a tpControl value, creates an output
 * work image, and passes the control by reference to either a full MICR read
 * (nTPVerifyFilenameProt) or a field-by-field check against expected values
 * (nTPFieldVerifyFilenameProt). Those methods write status, strings, confidences, timing and error
 * tallies back into the control, which amptpRunVerify copies into the m_nOp, m_strOp and m_fvOp
 * fields. Helper methods build the engine parameter block, crop and restore the image bottom
 * around each engine call, and prepare, despeckle or normalise data. Instance fields such as
 * m_nIRDMode and m_lCropDist carry state from one step to the next within a run.
 */
using System;
using Microsoft.VisualBasic;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;

namespace AmpLibNetClasses
{
    /// <summary>
    /// Settings live in protected fields with public setters, and the results of the last run live
    /// in the m_nOp, m_strOp and m_fvOp fields. amptpRunVerify accepts only the work-image source
    /// (2), and only four of the six VP_ modes reach an engine call.
    /// </summary>
    public class AmpLibVerify
    {
        /// <summary>
        /// amptpRunVerify returns the literal 2, equal to AMPTPERR_INVARG, when the image source or
        /// the input image is unusable.
        /// </summary>
        public const int AMPTPERR_POOLCREATE = 1;
        public const int AMPTPERR_INVARG = 0x2;
        /// <summary>
        /// Verify modes taken by amptpRunVerify: 0 and 1 run the field check (1 with m_nIRDMode set
        /// to 1), and 2 and 3 run the full MICR read (3 with m_nIRDMode set to 1). Modes 4 and 5
        /// have no case in the dispatch switch.
        /// </summary>
        public const int VP_FIELDVERIFYMODE = 0x0;
        public const int VP_FIELDIRDVERIFYMODE = 0x1;
        public const int VP_MICRVERIFYMODE = 0x2;
        public const int VP_IRDVERIFYMODE = 0x3;
        public const int VP_NSFVERIFYMODE = 0x4;
        public const int VP_READMICRMODE = 0x5;
        /// <summary>
        /// VPSOURCE_WORKIMAGE (2) is the only value amptpRunVerify proceeds with, and the only
        /// source from which the verify methods take an image.
        /// </summary>
        public const int VPSOURCE_FILE = 0x0;
        public const int VPSOURCE_BUFFER = 0x1;
        public const int VPSOURCE_WORKIMAGE = 0x2;

        /// <summary>
        /// Each value is a distinct power of two, so the values can be combined with bitwise OR.
        /// VPOP_GOODEXIT has the value 0x20, and the tally loop in nTPVerifyFilenameProt uses it as
        /// the byte to skip.
        /// </summary>
        public const int VPOP_INITIAL = 0x0;
        public const int VPOP_CONTINUE = 0x1;
        public const int VPOP_WRITEDATA = 0x2;
        public const int VPOP_READDATA = 0x4;
        public const int VPOP_TERMINATE = 0x8;
        public const int VPOP_ERROREXIT = 0x10;
        public const int VPOP_GOODEXIT = 0x20;
        public const int VPOP_PROTOCOLERROR = 0x40;
        public const int VPOP_HOLDREADDATA = 0x80;

        /// <summary>
        /// Numbered status codes 1 to 16. nTPVerifyFilenameProt returns TPVFINALERROR (14) when its
        /// vote call fails, while pmtCtrl.nAmpStat keeps the engine's own code.
        /// </summary>
        public const int TPVUSERCANCEL = 1;
        public const int TPVNOMEMORY = 0x2;
        public const int TPVNOIMAGE = 0x3;
        public const int TPVIMAGEMETRICS1 = 0x4;
        public const int TPVROUTINGNONCHECK = 0x5;
        public const int TPVCREATEWORKIMG1 = 0x6;
        public const int TPVCREATEWORKIMG2 = 0x7;
        public const int TPVLOADIMAGE = 0x8;
        public const int TPVCREATEWORKIMG3 = 0x9;
        public const int TPVMICRPREP = 10;
        public const int TPVIMAGEFILTER = 0xb;
        public const int TPVTIMEOUT = 12;
        public const int TPVREADERROR = 13;
        public const int TPVFINALERROR = 14;
        public const int TPVFINALGOOD = 15;
        public const int TPVEXCEPTIONERROR = 16;

        /// <summary>
        /// Completion states written to tpControl.nCompletionStatus: amptpRunVerify sets TSINITIAL
        /// before dispatch, and each verify method sets TSWORKING on entry.
        /// </summary>
        public const int TSINITIAL = 0x0;
        public const int TSWORKING = 0x1;
        public const int TSCOMPLETE = 0x2;
        /// <summary>
        /// CODEMAX (17) is the number of translator entries copied in nTPSetupMICRParam and equals
        /// the length of m_translator. FILTERTYPEMIN..FILTERTYPEMAX (200..202) is the filter-type
        /// range nTPDespeckleImage accepts. CRLF ends the summary line built by the field check.
        /// </summary>
        protected const int MAXSTRING = 304;
        protected const int CODEMAX = 0x11;
        protected const int FILTERTYPEMIN = 200;
        protected const int FILTERTYPEMAX = 202;
        protected const string CRLF = "\r\n";
        /// <summary>
        /// Field widths. nTPFieldVerifyFilenameProt pads account and amount to 10 digits and the
        /// check field to 15, using literals equal to ACCLENGTH, AMTLENGTH and SNLENGTH.
        /// </summary>
        protected const int RTLENGTH = 8;
        protected const int ACCLENGTH = 10;
        protected const int SNLENGTH = 15;
        protected const int AMTLENGTH = 10;
        /// <summary>
        /// Output-state codes. amptpRunVerify resets m_nLastOutputState to TPCONTINUE at the start
        /// of each run.
        /// </summary>
        protected const int TPCONTINUE = 0x0;
        protected const int TPDATAREADY = 0x1;
        protected const int TPERROREXIT = 0x2;
        protected const int TPOKDONE = 0x3;
        protected const int TPHOLDREADDATA = 0x4;
        protected const int MAXMICRLEN = 120;
        /// <summary>
        /// Starting score for the first pass in nTPVerifyFilenameProt. The second pass's
        /// kept-minus-held tally is compared against this value to choose which pass's result to
        /// report.
        /// </summary>
        protected const int TOTALGOODINIT = -240;
        /// <summary>
        /// Run counters, reset by amptpRunVerify after the version query succeeds.
        /// </summary>
        protected int m_nLastOutputState;
        protected int m_nImageSource;
        protected int m_nVerifyMode;
        protected int m_nPoolSize;
        protected int m_nInputCount;
        protected int m_nTotalCount;
        protected int m_nGoodCount;
        /// <summary>
        /// Pixel count removed by the most recent nTPBottomCrop. nTPBottomUnCrop adds exactly this
        /// amount back and resets it to 0, so the two calls must be paired on the same image with
        /// no other crop in between.
        /// </summary>
        protected int m_lCropDist;
        /// <summary>
        /// Elapsed time of the last run in hundredths of a second, copied from tpControl.dwTime.
        /// </summary>
        protected int m_nElapsedTime;
        protected int m_nThreadTime;
        protected int m_nCompleteThreads;
        protected int m_nWorkingThreads;
        /// <summary>
        /// When -1, nTPVerifyFilenameProt first votes on the unprepared image and can keep that
        /// result. amptpRunVerify resets it to 0 at the start of every run.
        /// </summary>
        protected int m_nCombo;
        protected int m_nComboChars;
        protected int m_nNoRules;
        /// <summary>
        /// Engine options that nTPSetupMICRParam copies into the ampMICRINFO block.
        /// </summary>
        protected int m_nDo180;
        /// <summary>
        /// When nonzero, m_nResolution is passed to both the MICR parameters and the prep block.
        /// When zero, the MICR block gets -1 and the prep block gets 0.
        /// </summary>
        protected int m_nForceResolution;
        protected int m_nResolution;
        protected int m_nNoBlanks;
        protected int m_nMinConf;
        protected int m_nDoRepair;
        protected int m_nDoImageRepair;
        protected int m_nCode;
        protected int m_nRules;
        /// <summary>
        /// Engine time limit in seconds. nTPSetupMICRParam converts it to hundredths, so 2.0
        /// becomes MaxTime 200.
        /// </summary>
        protected double m_dblTimeout;
        /// <summary>
        /// Multiplied by the image's vertical resolution (or by 200 if the image reports 0) to get
        /// the number of pixels cropped from the bottom. A value of 0 disables cropping.
        /// </summary>
        protected double m_dblCropDistance;
        protected int m_nCustomTrans;
        /// <summary>
        /// Passed to the prep block when MICR image prep is enabled.
        /// </summary>
        protected int m_nRotate;
        protected int m_nMICRSubDir;
        protected int m_nInputPage;
        protected int m_nVerifyRoutingSort;
        /// <summary>
        /// Nonzero selects the Retry vote calls and zero selects the Repair vote calls. It is set
        /// through amptpSetVerifyRetry.
        /// </summary>
        protected int m_nVerifyBestOK;
        /// <summary>
        /// Nonzero runs ampPrepMicr into the temporary image before the vote. Zero copies the image
        /// unchanged.
        /// </summary>
        protected int m_nMICRImagePrep;
        protected int m_nBlackEdge;
        /// <summary>
        /// When nonzero, the temporary image is despeckled with m_nMICRFilterType, which must be in
        /// 200..202, and m_nMICRFilterThresh, which must be in 0..9; otherwise the run fails with
        /// ampERR_INVARG. With the default type 0, enabling the filter alone makes the run fail.
        /// </summary>
        protected int m_nMICRFilterEnable;
        protected int m_nMICRFilterType;
        protected int m_nMICRFilterThresh;
        protected int m_nMICRPrescale;
        protected int m_nMICRRoutingSort;
        protected int m_nFilterEnable;
        protected int m_nMICROCRAEnable;
        protected int m_nMICROCRBEnable;
        protected int m_nMICROCRNumeric;
        /// <summary>
        /// Seventeen characters copied, as their character codes, into ampMICRINFO.translator.
        /// UseTranslator is set to 1 only when m_nCustomTrans is nonzero.
        /// </summary>
        protected char[] m_translator = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', ':', ';', '<', '=', ' ', '@', 'g' };
        /// <summary>
        /// Directory in which nTPSetupMICRParam names the engine's storage.dat input file. A
        /// trailing backslash is added if it is missing.
        /// </summary>
        protected string m_strAppDirectory;
        protected string m_strInputFilename;
        protected IntPtr m_lpbyInputBuffer;
        /// <summary>
        /// Input work image handle set by amptpSetInputWorkImage. This class never frees it, and a
        /// clean full read with image update enabled overwrites its contents with the engine
        /// output.
        /// </summary>
        protected IntPtr m_pWInput;
        /// <summary>
        /// Expected field values. amptpRunVerify copies them into the control before a run, and the
        /// field check zero-pads them before it fills the engine structure.
        /// </summary>
        protected string m_strAuxOnUs;
        protected string m_strEPC;
        protected string m_strRoute;
        protected string m_strOnUs;
        protected string m_strAmount;
        /// <summary>
        /// Confidence thresholds for the field check: an overall minimum and one per field, all
        /// defaulting to 94.
        /// </summary>
        protected int m_nFieldMinConf;
        protected int m_nFieldRouteMC;
        protected int m_nFieldAmountMC;
        protected int m_nFieldAccountMC;
        protected int m_nFieldCheckMC;
        /// <summary>
        /// Input thresholds echoed back after a run, copied from the control.
        /// </summary>
        protected int m_nOpInputFieldAccountMC;
        protected int m_nOpInputFieldAmountMC;
        protected int m_nOpInputFieldCheckMC;
        protected int m_nOpInputFieldRouteMC;
        protected string m_strSpareStringA;
        protected string m_strSpareStringB;
        protected string m_strOpSpareStringA;
        protected string m_strOpSpareStringB;
        protected string m_strMICRInput;
        protected string m_strNSFAppend;
        /// <summary>
        /// Set by amptpRunVerify from the verify mode just before dispatch. Both verify methods
        /// read it to choose between the plain engine calls and the Ird calls.
        /// </summary>
        protected int m_nIRDMode;
        protected int m_nCashLetter;
        protected int m_nBundle;
        protected int m_nItem;
        protected int m_nBlobOffset;
        protected int m_nBlobLength;
        protected int m_nBlobBackOffset;
        protected int m_nBlobBackLength;
        /// <summary>
        /// Reset at the start of a run. m_nThreadStatus takes tpControl.nStat afterwards.
        /// </summary>
        protected int m_nActiveThreads;
        protected int m_nThreadStatus;
        /// <summary>
        /// Engine status from the last run. It is also the return value of amptpRunVerify whenever
        /// dispatch was reached.
        /// </summary>
        protected int m_nOpStatus;
        /// <summary>
        /// Results of the last run. The per-field confidences and the total are filled only by the
        /// field check; the full MICR read sets them to 0.
        /// </summary>
        protected int m_nOpMinTotalConf;
        protected int m_nOpFieldMinConf;
        protected int m_nOpFieldRouteMC;
        protected int m_nOpFieldAmountMC;
        protected int m_nOpFieldAccountMC;
        protected int m_nOpFieldCheckMC;
        protected int m_nOpAllVerify;
        protected int m_nOpInputPage;
        protected int m_nOpCount;
        protected int m_nOpCashLetter;
        protected int m_nOpBundle;
        protected int m_nOpItem;
        protected int m_nOpBlobOffset;
        protected int m_nOpBlobLength;
        protected int m_nOpBlobBackOffset;
        protected int m_nOpBlobBackLength;
        /// <summary>
        /// Receives tpCtrl.pW after a run. That is the input handle passed in, not the output
        /// image, which is freed.
        /// </summary>
        protected IntPtr m_pWOpOutput;
        protected int m_nOpEngineLevel;
        /// <summary>
        /// Info structures supplied through the amptpSetVerify...InfoStructure methods and handed
        /// to the engine through the control. The m_fvOp copies hold what the engine left in them
        /// after the run.
        /// </summary>
        protected AmpLibAPI.ampMICRINFO m_fvInfo;
        protected AmpLibAPI.ampMICRINFO m_fvHInfo;
        protected AmpLibAPI.ampMICRINFO m_fvRInfo;
        protected AmpLibAPI.ampMICRINFO m_fvOpInfo;
        protected AmpLibAPI.ampMICRINFO m_fvOpHInfo;
        protected AmpLibAPI.ampMICRINFO m_fvOpRInfo;
        protected string m_strOpInputFilename;
        protected string m_strOpFilename;
        protected string m_strOpDetail;
        protected string m_strOpAuxOnUs;
        protected string m_strOpEPC;
        protected string m_strOpRouting;
        protected string m_strOpOnUs;
        protected string m_strOpAmount;
        protected string m_strOpMICRResults;
        protected string m_strOpCodes;
        protected string m_strItemSeqNumber;
        /// <summary>
        /// Error tallies from the last full MICR read. Cat errors count an empty result or one with
        /// too many unconfident characters; minor errors count a result with one to four
        /// unconfident characters. Any nonzero tally blocks the image update.
        /// </summary>
        protected int m_nCatErrors;
        protected int m_nMinorErrors;
        /// <summary>
        /// When positive, a clean full MICR read copies the engine's output image over the caller's
        /// input image.
        /// </summary>
        protected int m_nDoImageUpdate;

        /// <summary>
        /// Sets the defaults: pool size 1, MinCon 80, field thresholds 94, timeout 2 seconds,
        /// repair on, code 1, page 1, resolution 200 (used only when forced), and a fixed absolute
        /// application directory that amptpSetAppDirectory replaces. m_nComboChars takes the value
        /// 12 from TPVTIMEOUT, and m_nResolution takes 200 from FILTERTYPEMIN.
        /// </summary>
        public AmpLibVerify() : base()
        {
            m_nLastOutputState = 0;
            m_nImageSource = 0;
            m_nVerifyMode = 0;
            m_nPoolSize = 1;
            m_nInputCount = 0;
            m_nTotalCount = 0;
            m_nGoodCount = 0;
            m_lCropDist = 0;
            m_nElapsedTime = 0;
            m_nThreadTime = 0;
            m_nCompleteThreads = 0;
            m_nWorkingThreads = 0;
            m_nCombo = 0;
            m_nComboChars = TPVTIMEOUT;
            m_nNoRules = 0;
            m_nDo180 = 0;
            m_nForceResolution = 0;
            m_nResolution = FILTERTYPEMIN;
            m_nNoBlanks = 0;
            m_nMinConf = 80;
            m_nDoRepair = 1;
            m_nDoImageRepair = 0;
            m_nCode = 1;
            m_nRules = 0;
            m_dblTimeout = 2.0;
            m_dblCropDistance = 0.0;
            m_nCustomTrans = 0;
            m_nRotate = 0;
            m_nMICRSubDir = 0;
            m_nInputPage = 1;
            m_nVerifyRoutingSort = 0;
            m_nVerifyBestOK = 0;
            m_nMICRImagePrep = 0;
            m_nBlackEdge = 0;
            m_nMICRFilterEnable = 0;
            m_nMICRFilterType = 0;
            m_nMICRFilterThresh = 0;
            m_nMICRPrescale = 0;
            m_nMICRRoutingSort = 0;
            m_nFilterEnable = 0;
            m_nMICROCRAEnable = 0;
            m_nMICROCRBEnable = 0;
            m_nMICROCRNumeric = 0;
            m_strAppDirectory = "c:\\Program Files\\MelsaRia\\Amplib\\bin\\";
            m_strInputFilename = "";
            m_lpbyInputBuffer = IntPtr.Zero;
            m_pWInput = IntPtr.Zero;
            m_strAuxOnUs = "";
            m_strEPC = "";
            m_strRoute = "";
            m_strOnUs = "";
            m_strAmount = "";
            m_nFieldMinConf = 94;
            m_nFieldRouteMC = 94;
            m_nFieldAmountMC = 94;
            m_nFieldAccountMC = 94;
            m_nFieldCheckMC = 94;
            m_nOpInputFieldAccountMC = 0;
            m_nOpInputFieldAmountMC = 0;
            m_nOpInputFieldCheckMC = 0;
            m_nOpInputFieldRouteMC = 0;
            m_strSpareStringA = "";
            m_strSpareStringB = "";
            m_strOpSpareStringA = "";
            m_strOpSpareStringB = "";
            m_strMICRInput = "";
            m_strNSFAppend = "";
            m_nIRDMode = 0;
            m_nCashLetter = 0;
            m_nBundle = 0;
            m_nItem = 0;
            m_nBlobOffset = 0;
            m_nBlobLength = 0;
            m_nBlobBackOffset = 0;
            m_nBlobBackLength = 0;
            m_nActiveThreads = 0;
            m_nThreadStatus = 0;
            m_nOpStatus = 0;
            m_nOpMinTotalConf = 0;
            m_nOpFieldMinConf = 0;
            m_nOpFieldRouteMC = 0;
            m_nOpFieldAmountMC = 0;
            m_nOpFieldAccountMC = 0;
            m_nOpFieldCheckMC = 0;
            m_nOpAllVerify = 0;
            m_nOpInputPage = 1;
            m_nOpCount = 0;
            m_nOpCashLetter = 0;
            m_nOpBundle = 0;
            m_nOpItem = 0;
            m_nOpBlobOffset = 0;
            m_nOpBlobLength = 0;
            m_nOpBlobBackOffset = 0;
            m_nOpBlobBackLength = 0;
            m_pWOpOutput = IntPtr.Zero;
            m_nOpEngineLevel = 0;
            m_strOpInputFilename = "";
            m_strOpFilename = "";
            m_strOpDetail = "";
            m_strOpAuxOnUs = "";
            m_strOpEPC = "";
            m_strOpRouting = "";
            m_strOpOnUs = "";
            m_strOpAmount = "";
            m_strOpMICRResults = "";
            m_strOpCodes = "";
            m_strItemSeqNumber = "";
            m_nCatErrors = 0;
            m_nMinorErrors = 0;
            m_nDoImageUpdate = 0;
        }
        /// <summary>
        /// Only stores the value. It is read when nTPSetupMICRParam builds the storage.dat path at
        /// the start of each verification.
        /// </summary>
        public void amptpSetAppDirectory(string pstrAppDirectory)
        {
            m_strAppDirectory = pstrAppDirectory;
        }
        /// <summary>
        /// Only picks the vote variant: nonzero uses ampVoteMICRRetry or ampVoteIrdRetry, and zero
        /// uses the Repair variants.
        /// </summary>
        public void amptpSetVerifyRetry(int nVerifyRetry)
        {
            m_nVerifyBestOK = nVerifyRetry;
        }
        /// <summary>
        /// Only the part after the last '/' is recorded as strImageFile; for example,
        /// 'scans/a/item1.tif' gives 'item1.tif'. A path separated with backslashes stays whole.
        /// The image itself comes from the work image, not from this file.
        /// </summary>
        public void amptpSetInputFilename(string pstrInputFilename)
        {
            m_strInputFilename = pstrInputFilename;
        }
        /// <summary>
        /// Required: amptpRunVerify returns 2 without running while this handle is zero.
        /// </summary>
        public void amptpSetInputWorkImage(IntPtr pWInput)
        {
            m_pWInput = pWInput;
        }
        /// <summary>
        /// Overall minimum confidence for the field check. The run sets the pass flag only when the
        /// engine's returned total reaches this value.
        /// </summary>
        public void amptpSetVerifyFieldMinConfidence(int nFieldMinConf)
        {
            m_nFieldMinConf = nFieldMinConf;
        }
        /// <summary>
        /// Enables copying the output image back into the input image after a full MICR read with
        /// no errors.
        /// </summary>
        public void amptpSetVerifyImageUpdate(int nDoImageUpdate)
        {
            m_nDoImageUpdate = nDoImageUpdate;
        }
        /// <summary>
        /// Per-field thresholds, passed to the field-check engine call through an
        /// ampFIELDCONFIDENCE block.
        /// </summary>
        public void amptpSetVerifyCheckMinConfidence(int nFieldMinConf)
        {
            m_nFieldCheckMC = nFieldMinConf;
        }
        public void amptpSetVerifyRouteMinConfidence(int nFieldMinConf)
        {
            m_nFieldRouteMC = nFieldMinConf;
        }
        public void amptpSetVerifyAccountMinConfidence(int nFieldMinConf)
        {
            m_nFieldAccountMC = nFieldMinConf;
        }
        public void amptpSetVerifyAmountMinConfidence(int nFieldMinConf)
        {
            m_nFieldAmountMC = nFieldMinConf;
        }
        /// <summary>
        /// Carried in the control. Neither verify method reads it.
        /// </summary>
        public void amptpSetVerifyItemSeqNumber(string pstrItem)
        {
            m_strItemSeqNumber = pstrItem;
        }
        /// <summary>
        /// The structure is stored here and later passed by reference to the engine inside the
        /// control. The run's updated version is read back with amptpGetVerifyOpInfoStructure.
        /// </summary>
        public void amptpSetVerifyInfoStructure(ref AmpLibAPI.ampMICRINFO pampInfo)
        {
            m_fvInfo = pampInfo;
        }
        public void amptpSetVerifyHardwareInfoStructure(ref AmpLibAPI.ampMICRINFO pampInfo)
        {
            m_fvHInfo = pampInfo;
        }
        public void amptpSetVerifyReadInfoStructure(ref AmpLibAPI.ampMICRINFO pampInfo)
        {
            m_fvRInfo = pampInfo;
        }
        /// <summary>
        /// Total confidence returned by the field-check engine call on the last run; it is 0 after
        /// a full MICR read.
        /// </summary>
        public int amptpGetVerifyOpTotalConfidence()
        {
            return m_nOpMinTotalConf;
        }
        /// <summary>
        /// Per-field output confidences from the field check's second ampFIELDCONFIDENCE block.
        /// </summary>
        public int amptpGetVerifyOpCheckFieldConfidence()
        {
            return m_nOpFieldCheckMC;
        }
        public int amptpGetVerifyOpRouteFieldConfidence()
        {
            return m_nOpFieldRouteMC;
        }
        public int amptpGetVerifyOpAccountFieldConfidence()
        {
            return m_nOpFieldAccountMC;
        }
        public int amptpGetVerifyOpAmountFieldConfidence()
        {
            return m_nOpFieldAmountMC;
        }
        /// <summary>
        /// Engine flags from the field-check call; the value is 0 after a full MICR read.
        /// </summary>
        public void amptpGetVerifyOpEngineLevel(ref int pnEngineLevel)
        {
            pnEngineLevel = m_nOpEngineLevel;
        }
        /// <summary>
        /// Copies out what the engine left in the info structure during the last run.
        /// </summary>
        public void amptpGetVerifyOpInfoStructure(ref AmpLibAPI.ampMICRINFO pampInfo)
        {
            pampInfo = m_fvOpInfo;
        }
        public void amptpGetVerifyOpHardwareInfoStructure(ref AmpLibAPI.ampMICRINFO pampInfo)
        {
            pampInfo = m_fvOpHInfo;
        }
        public void amptpGetVerifyOpReadInfoStructure(ref AmpLibAPI.ampMICRINFO pampInfo)
        {
            pampInfo = m_fvOpRInfo;
        }

        /// <summary>
        /// Runs one verification and returns a status. It returns 2 at once unless nImageSource is
        /// 2, returns the version-query status if that query fails, and returns 2 if no input image
        /// is set. Otherwise it builds a tpControl from the instance settings, creates an output
        /// work image, calls the matching verify method, copies the results into the Op fields,
        /// frees the output image and returns tpCtrl.nAmpStat.
        /// </summary>
        public int amptpRunVerify(int nVerifyMode, int nImageSource)
        {
            int nStatus;
            int nVersionRevision = 0;
            string strVersion = "";
            int nVersionMajor = 0;
            int nVersionMinor = -1;
            int nVersionMicro = 0;
            IntPtr pWOutput = IntPtr.Zero;
            IntPtr pWWork = IntPtr.Zero;
            int nThreadNo = 0;
            int nRetStat = 0;
            IntPtr hThread = IntPtr.Zero;
            // Any source other than the work image returns 2 before the version query and before
            // any state changes.
            if ((nImageSource != 2))
            {
                nStatus = 2;
                return nStatus;
            }
            else
            {
                // The version values are discarded. Only a nonzero status matters, and it ends the
                // run before any state is reset.
                nRetStat = AmpLibAPI.ampGetFileVersion(ref strVersion, ref nVersionMajor, ref nVersionMinor, ref nVersionMicro, ref nVersionRevision);
                if ((nRetStat != 0))
                {
                    nStatus = nRetStat;
                    return nStatus;
                }
                m_nImageSource = nImageSource;
                m_nVerifyMode = nVerifyMode;
                m_nLastOutputState = TPCONTINUE;
                m_nInputCount = 0;
                m_nGoodCount = 0;
                m_nTotalCount = 0;
                m_nActiveThreads = 0;
                m_nCompleteThreads = 0;
                m_nWorkingThreads = 0;
                m_nCombo = 0;
                // The control is a local value. Its results reach the instance fields only through
                // the copies made after dispatch.
                tpControl tpCtrl = new tpControl();

                // Initialize and then ZeroMemory leave every field of the control in a known empty
                // state before the settings are copied in.
                tpCtrl.Initialize();
                tpCtrl.ZeroMemory();
                tpCtrl.nCompletionStatus = TSINITIAL;
                tpCtrl.strMICRInput = m_strMICRInput;
                tpCtrl.strNSFAppend = m_strNSFAppend;
                tpCtrl.strInputFilename = m_strInputFilename;
                tpCtrl.strItemSeqNumber = m_strItemSeqNumber;
                tpCtrl.strEPC = m_strEPC;
                tpCtrl.nOpEngineLevel = 0;
                // In the field modes, the expected routing, aux on-us and amount pass through
                // AmpLibNet.nNumericStringCopy before the field check pads them, while on-us is
                // copied as is. Other modes copy all four values unchanged.
                if (((m_nVerifyMode == VP_FIELDVERIFYMODE) | (m_nVerifyMode == VP_FIELDIRDVERIFYMODE)))
                {
                    AmpLibNet.nNumericStringCopy(ref m_strRoute, ref tpCtrl.strRouting);
                    tpCtrl.strOnUs = m_strOnUs;
                    AmpLibNet.nNumericStringCopy(ref m_strAuxOnUs, ref tpCtrl.strAuxOnUs);
                    AmpLibNet.nNumericStringCopy(ref m_strAmount, ref tpCtrl.strAmount);
                }
                else
                {
                    tpCtrl.strRouting = m_strRoute;
                    tpCtrl.strOnUs = m_strOnUs;
                    tpCtrl.strAuxOnUs = m_strAuxOnUs;
                    tpCtrl.strAmount = m_strAmount;
                }
                {
                    tpCtrl.nCashLetter = m_nCashLetter;
                    tpCtrl.nBundle = m_nBundle;
                    tpCtrl.nItem = m_nItem;
                    tpCtrl.nBlobOffset = m_nBlobOffset;
                    tpCtrl.nBlobLength = m_nBlobLength;
                    tpCtrl.nBlobBackOffset = m_nBlobBackOffset;
                    tpCtrl.nBlobBackLength = m_nBlobBackLength;
                    // nPage takes the op input page, not m_nInputPage.
                    tpCtrl.nPage = m_nOpInputPage;
                    // Only the work-image source is handled. A zero handle ends the run with 2
                    // before any image is created.
                    switch (m_nImageSource)
                    {
                        case 2:
                            {
                                tpCtrl.pW = m_pWInput;
                                tpCtrl.lpbyBuffer = IntPtr.Zero;
                                if ((m_pWInput == IntPtr.Zero))
                                {
                                    nStatus = 2;
                                    return nStatus;
                                }
                                break;
                            }
                    }
                    tpCtrl.strNSFAppend = m_strNSFAppend;
                    tpCtrl.strMOC = "";
                    tpCtrl.strCMP = "";
                    tpCtrl.strMICRResults = "";
                    tpCtrl.nIRDMode = m_nIRDMode;
                    tpCtrl.nThreadNumber = nThreadNo;
                    // Thresholds for the field check. They are read back after the run into the
                    // m_nOpInput fields.
                    tpCtrl.nMinConfidenceInput = m_nFieldMinConf;
                    tpCtrl.nFieldAccountMinConf = m_nFieldAccountMC;
                    tpCtrl.nFieldRouteMinConf = m_nFieldRouteMC;
                    tpCtrl.nFieldCheckMinConf = m_nFieldCheckMC;
                    tpCtrl.nFieldAmountMinConf = m_nFieldAmountMC;

                    tpCtrl.strSpareStringA = m_strSpareStringA;
                    tpCtrl.strSpareStringB = m_strSpareStringB;
                    // The caller's info structures travel in the control and are the structures
                    // the engine receives.
                    tpCtrl.fvInfo = m_fvInfo;
                    tpCtrl.fvRInfo = m_fvRInfo;
                    tpCtrl.fvHInfo = m_fvHInfo;

                    // Each handled mode creates a fresh output work image, sets m_nIRDMode for the
                    // called method to read, and dispatches. If image creation fails, the run
                    // returns that status. Modes 4 and 5 match no case, so no engine call runs and
                    // the control keeps the values set above.
                    switch (nVerifyMode)
                    {
                        case VP_FIELDVERIFYMODE:
                            {
                                int tmpInt1;
                                int tmpInt2;
                                m_nIRDMode = 0;
                                tmpInt1 = 0;
                                tmpInt2 = 0;
                                // The output image receives the engine's processed image and is
                                // freed after the results are copied.
                                nRetStat = AmpLibAPI.ampCreateWorkImage(ref pWOutput, ref tmpInt1, ref tmpInt2);
                                if ((nRetStat != 0))
                                {
                                    nStatus = nRetStat;
                                    return nStatus;
                                }
                                tpCtrl.pWOutput = pWOutput;

                                {
                                    {
                                        nRetStat = nTPFieldVerifyFilenameProt(ref tpCtrl);
                                    }
                                }
                                break;
                            }
                        case VP_FIELDIRDVERIFYMODE:
                            {
                                int tmpInt3;
                                int tmpInt4;
                                // IRD variant of the field check: m_nIRDMode 1 makes
                                // nTPFieldVerifyFilenameProt call ampFieldVerifyIrd.
                                m_nIRDMode = 1;
                                tmpInt3 = 0;
                                tmpInt4 = 0;
                                nRetStat = AmpLibAPI.ampCreateWorkImage(ref pWOutput, ref tmpInt3, ref tmpInt4);
                                if ((nRetStat != 0))
                                {
                                    nStatus = nRetStat;
                                    return nStatus;
                                }
                                tpCtrl.pWOutput = pWOutput;

                                {
                                    {
                                        nRetStat = nTPFieldVerifyFilenameProt(ref tpCtrl);
                                    }
                                }
                                break;
                            }
                        case VP_MICRVERIFYMODE:
                            {
                                int tmpInt5;
                                int tmpInt6;
                                tmpInt5 = 0;
                                tmpInt6 = 0;
                                nRetStat = AmpLibAPI.ampCreateWorkImage(ref pWOutput, ref tmpInt5, ref tmpInt6);
                                if ((nRetStat != 0))
                                {
                                    nStatus = nRetStat;
                                    return nStatus;
                                }
                                tpCtrl.pWOutput = pWOutput;
                                // Set before the call because nTPVerifyFilenameProt uses it to
                                // pick the MICR or Ird vote calls.
                                m_nIRDMode = 0;
                                {
                                    {
                                        nRetStat = nTPVerifyFilenameProt(ref tpCtrl);
                                    }
                                }
                                break;
                            }
                        case VP_IRDVERIFYMODE:
                            {
                                int tmpInt7;
                                int tmpInt8;
                                tmpInt7 = 0;
                                tmpInt8 = 0;
                                nRetStat = AmpLibAPI.ampCreateWorkImage(ref pWOutput, ref tmpInt7, ref tmpInt8);
                                if ((nRetStat != 0))
                                {
                                    nStatus = nRetStat;
                                    return nStatus;
                                }
                                tpCtrl.pWOutput = pWOutput;
                                m_nIRDMode = 1;
                                {
                                    {
                                        nRetStat = nTPVerifyFilenameProt(ref tpCtrl);
                                    }
                                }
                                break;
                            }
                    }

                    m_nCatErrors = tpCtrl.nCatErrors;
                    m_nMinorErrors = tpCtrl.nMinorErrors;
                    // The image update applies only to a full MICR read (mode 2 or 3) that
                    // succeeded with no cat or minor errors, with update enabled and both images
                    // present. The output image then overwrites the caller's input image. This
                    // step must run before the output image is freed below.
                    if (((nVerifyMode == VP_MICRVERIFYMODE | nVerifyMode == VP_IRDVERIFYMODE) && tpCtrl.nAmpStat == 0 && m_nCatErrors == 0 && m_nMinorErrors == 0 && m_nDoImageUpdate > 0 && tpCtrl.pWOutput != IntPtr.Zero && m_pWInput != IntPtr.Zero))
                    {
                        AmpLibAPI.ampCopyImage(ref tpCtrl.pWOutput, ref m_pWInput);
                    }

                    // The op input fields echo the thresholds the control carried. The op output
                    // fields hold what the verify method wrote.
                    m_nOpFieldMinConf = tpCtrl.nMinConfidenceInput;
                    m_nOpInputFieldAccountMC = tpCtrl.nFieldAccountMinConf;
                    m_nOpInputFieldAmountMC = tpCtrl.nFieldAmountMinConf;
                    m_nOpInputFieldCheckMC = tpCtrl.nFieldCheckMinConf;
                    m_nOpInputFieldRouteMC = tpCtrl.nFieldRouteMinConf;
                    m_nOpMinTotalConf = tpCtrl.nMinTotalConfidence;
                    m_nOpFieldRouteMC = tpCtrl.nOpFieldRouteMC;
                    m_nOpFieldAmountMC = tpCtrl.nOpFieldAmountMC;
                    m_nOpFieldAccountMC = tpCtrl.nOpFieldAccountMC;
                    m_nOpFieldCheckMC = tpCtrl.nOpFieldCheckMC;
                    // Both times are in hundredths of a second.
                    m_nElapsedTime = tpCtrl.dwTime;
                    m_nThreadTime = tpCtrl.dwThreadTime;

                    switch (m_nImageSource)
                    {
                        case VPSOURCE_WORKIMAGE:
                            {
                                m_pWOpOutput = tpCtrl.pW;
                                break;
                            }
                    }
                }
                // This method creates the output image and frees it here on every path that got
                // past dispatch.
                if (pWOutput != IntPtr.Zero)
                {
                    AmpLibAPI.ampFreeImage(ref pWOutput);
                    pWOutput = IntPtr.Zero;
                }
                // The info structures the engine updated are stored for the
                // amptpGetVerifyOp...InfoStructure methods.
                m_nOpEngineLevel = tpCtrl.nOpEngineLevel;
                m_fvOpInfo = tpCtrl.fvInfo;
                m_fvOpRInfo = tpCtrl.fvRInfo;
                m_fvOpHInfo = tpCtrl.fvHInfo;
                // nRetStat and m_nThreadStatus take tpControl.nStat. The return value is the
                // engine status, tpControl.nAmpStat.
                nRetStat = tpCtrl.nStat;
                m_nThreadStatus = tpCtrl.nStat;
                m_nOpStatus = tpCtrl.nAmpStat;
                nStatus = tpCtrl.nAmpStat;
            }

            return nStatus;
        }
        /// <summary>
        /// Full MICR read of the control's work image. It optionally prepares or despeckles a
        /// temporary copy, votes on it with the engine, classifies how many result characters were
        /// confident, and writes result strings, field strings, status, error tallies and elapsed
        /// time into pmtCtrl. It returns the library status, or TPVFINALERROR when the vote call
        /// fails.
        /// </summary>
        public int nTPVerifyFilenameProt(ref tpControl pmtCtrl)
        {
            int nStatus;
            byte byVal;
            string strTempOut = "";
            int iRetStat = 0;
            int L;
            int lenRead;
            int loopcnt = 0;
            int nTempOutLen = 0;
            int nTempHldOut = 0;
            int nGoodChars;
            int nMaxChars;
            int nChars;
            string strTempA;
            string strHardwareMICR = "";

            IntPtr pW = IntPtr.Zero;
            IntPtr pWTemp = IntPtr.Zero;
            IntPtr pWOutput = IntPtr.Zero;
            AmpLibAPI.ampPrepInfo piInfo;
            piInfo = new AmpLibAPI.ampPrepInfo();
            AmpLibAPI.ampMICRINFO fvInfo;
            fvInfo = new AmpLibAPI.ampMICRINFO();
            AmpLibAPI.ampMICRINFO fvHInfo;
            fvHInfo = new AmpLibAPI.ampMICRINFO();
            AmpLibAPI.ampMICRINFO fvInfoFinal;
            fvInfoFinal = new AmpLibAPI.ampMICRINFO();
            AmpLibAPI.ampMICRINFO fvHInfoFinal;
            fvHInfoFinal = new AmpLibAPI.ampMICRINFO();
            AmpLibAPI.ampMICRINFO fvRInfo;
            fvRInfo = new AmpLibAPI.ampMICRINFO();
            AmpLibAPI.ampMICRINFO fvRInfoFinal;
            fvRInfoFinal = new AmpLibAPI.ampMICRINFO();
            fvInfo.Initialize();
            fvHInfo.Initialize();
            fvInfoFinal.Initialize();
            fvHInfoFinal.Initialize();
            fvRInfo.Initialize();
            fvRInfoFinal.Initialize();

            TimeSpan now;
            now = new TimeSpan();
            long timenow;
            long timenow2;

            string newfilename = "";
            // Start time in hundredths of a second since the Unix epoch. Each exit writes the
            // difference to dwTime; for example, 12345600 at start and 12345723 at exit give 123,
            // or 1.23 s.
            now = DateTime.UtcNow - new DateTime(1970, 1, 1);
            timenow = (long)Math.Round(now.TotalMilliseconds / 10);
            pmtCtrl.nCompletionStatus = TSWORKING;
            nGoodChars = 0;
            nMaxChars = 0;
            // The error tallies start at 0 so that early exits report none.
            pmtCtrl.nCatErrors = nGoodChars;
            pmtCtrl.nMinorErrors = nMaxChars;
            strTempOut = pmtCtrl.strInputFilename;
            // This string is loaded into fvHInfo before each vote, with its length as lastchar.
            strHardwareMICR = pmtCtrl.strMICRInput;
            pWTemp = IntPtr.Zero;
            pW = IntPtr.Zero;

            // Keeps the text after the last '/'. A name without '/' is kept whole.
            string[] result = strTempOut.Split(new char[] { '/' });
            newfilename = result[result.Length - 1];
            pmtCtrl.strImageFile = newfilename;

            // With the work-image source, a zero handle ends the method with status 1 and nAmpStat
            // 1.
            switch (m_nImageSource)
            {
                case VPSOURCE_WORKIMAGE:
                    {
                        pW = pmtCtrl.pW;
                        if ((pmtCtrl.pW == IntPtr.Zero))
                        {
                            now = DateTime.UtcNow - new DateTime(1970, 1, 1);
                            timenow2 = (long)Math.Round(now.TotalMilliseconds / 10) - timenow;
                            pmtCtrl.dwTime = (int)timenow2;
                            pmtCtrl.nAmpStat = 1;
                            nStatus = 1;
                            return nStatus;
                        }
                        break;
                    }
            }

            // This is the image created by amptpRunVerify. The vote writes into it, and
            // amptpRunVerify frees it.
            pWOutput = pmtCtrl.pWOutput;
            int tmpInt1 = 0;
            int tmpInt2 = 0;
            // Scratch image for prep and filtering. Every later exit frees it.
            iRetStat = AmpLibAPI.ampCreateWorkImage(ref pWTemp, ref tmpInt1, ref tmpInt2);
            if ((iRetStat != 0))
            {
                now = DateTime.UtcNow - new DateTime(1970, 1, 1);
                timenow2 = (long)Math.Round(now.TotalMilliseconds / 10) - timenow;
                pmtCtrl.dwTime = (int)timenow2;
                pmtCtrl.nAmpStat = iRetStat;
                nStatus = iRetStat;
                return nStatus;
            }
            else
            {
                int tmppix;
                loopcnt = 1;
                // tmppix holds the first-pass score used when choosing between passes. It starts
                // at TOTALGOODINIT (-240).
                tmppix = TOTALGOODINIT;
                // With m_nCombo at -1, a first vote runs on the unprepared image. If every
                // returned character has a percent code of 1, 2 or 5, or the result is empty,
                // loopcnt becomes 0 and that result is used without the prep pass.
                if (m_nCombo == -1)
                {
                    // The parameters and the hardware MICR string are set up, then the three
                    // structures are taken from pmtCtrl before the vote.
                    nTPSetupMICRParam(ref fvInfoFinal);
                    fvRInfoFinal = fvInfoFinal;
                    fvHInfoFinal = fvInfoFinal;
                    AmpLibNet.StringToBytes(strHardwareMICR, ref fvHInfoFinal.resultchar);
                    fvHInfoFinal.lastchar = strHardwareMICR.Length;
                    fvInfoFinal = pmtCtrl.fvInfo;
                    fvHInfoFinal = pmtCtrl.fvHInfo;
                    fvRInfoFinal = pmtCtrl.fvRInfo;
                    nTPBottomCrop(ref pW);

                    if ((m_nIRDMode == 0))
                    {
                        if ((m_nVerifyBestOK != 0))
                        {
                            iRetStat = AmpLibAPI.ampVoteMICRRetry(pW, pWOutput, ref fvInfoFinal, ref fvHInfoFinal, ref fvRInfoFinal);
                        }
                        else
                        {
                            iRetStat = AmpLibAPI.ampVoteMICRRepair(pW, pWOutput, ref fvInfoFinal, ref fvHInfoFinal, ref fvRInfoFinal);
                        }
                    }
                    else if ((m_nVerifyBestOK != 0))
                    {
                        iRetStat = AmpLibAPI.ampVoteIrdRetry(pW, pWOutput, ref fvInfoFinal, ref fvHInfoFinal, ref fvRInfoFinal);
                    }
                    else
                    {
                        iRetStat = AmpLibAPI.ampVoteIrdRepair(pW, pWOutput, ref fvInfoFinal, ref fvHInfoFinal, ref fvRInfoFinal);
                    }
                    // The crop is undone right after the vote, so pW goes back to the caller at
                    // its original height.
                    nTPBottomUnCrop(ref pW);

                    if (iRetStat == 0)
                    {
                        lenRead = fvRInfoFinal.lastchar;
                        // Clamps lenRead so the terminator write stays inside the array. For a
                        // 64-byte array, a lastchar of 70 or -1 becomes 63.
                        if (lenRead < 0 | lenRead >= fvRInfoFinal.resultchar.Length)
                        {
                            lenRead = fvRInfoFinal.resultchar.Length - 1;
                        }

                        // Writes a 0 byte at lenRead, ending the result at the clamped length.
                        fvRInfoFinal.resultchar[lenRead] = 0;

                        nChars = 0;

                        for (L = 0; L <= (lenRead - 1); L++)
                        {
                            if (fvRInfoFinal.percent[L] == 1
                                | fvRInfoFinal.percent[L] == 5
                                | fvRInfoFinal.percent[L] == 2)
                            {
                                nChars += 1;
                            }
                        }

                        // If all characters scored 1, 2 or 5, or none were returned, the method
                        // stops after one pass.
                        if ((lenRead == nChars))
                        {
                            loopcnt = 0;
                        }
                    }
                }
                // loopcnt 0 means the first vote is kept and the prep pass is skipped. Otherwise
                // the image is prepared into pWTemp and voted on again.
                if ((loopcnt == 0))
                {
                    fvInfo = fvInfoFinal;
                    fvHInfo = fvHInfoFinal;
                    fvRInfo = fvRInfoFinal;
                    iRetStat = 0;
                }
                else
                {
                    // Prep writes into pWTemp, leaving the control's image untouched.
                    if ((m_nMICRImagePrep != 0))
                    {
                        nTPSetupMICRPrep(ref piInfo);
                        iRetStat = AmpLibAPI.ampPrepMicr(ref pW, ref pWTemp, ref piInfo);
                    }
                    else
                    {
                        iRetStat = AmpLibAPI.ampCopyImage(ref pW, ref pWTemp);
                    }
                    // A prep or copy failure frees pWTemp and returns the library status at once,
                    // with nAmpStat set and no result strings written.
                    if ((iRetStat != 0))
                    {
                        AmpLibAPI.ampFreeImage(ref pWTemp);
                        pWTemp = IntPtr.Zero;
                        now = DateTime.UtcNow - new DateTime(1970, 1, 1);
                        timenow2 = (long)Math.Round(now.TotalMilliseconds / 10) - timenow;
                        pmtCtrl.dwTime = (int)timenow2;
                        pmtCtrl.nAmpStat = iRetStat;
                        nStatus = iRetStat;
                        return nStatus;
                    }
                    // Despeckle works in place on pWTemp. See nTPDespeckleImage for the accepted
                    // type and threshold ranges.
                    if ((m_nMICRFilterEnable != 0))
                    {
                        iRetStat = nTPDespeckleImage(ref pWTemp, m_nMICRFilterType, m_nMICRFilterThresh);
                        if ((iRetStat != 0))
                        {
                            AmpLibAPI.ampFreeImage(ref pWTemp);
                            pWTemp = IntPtr.Zero;
                            now = DateTime.UtcNow - new DateTime(1970, 1, 1);
                            timenow2 = (long)Math.Round(now.TotalMilliseconds / 10) - timenow;
                            pmtCtrl.dwTime = (int)timenow2;
                            pmtCtrl.nAmpStat = iRetStat;
                            nStatus = iRetStat;
                            return nStatus;
                        }
                    }
                    // nTPSetupMICRParam fills fvInfo, which is copied to fvRInfo and fvHInfo, and
                    // fvHInfo then gets the hardware MICR string and its length. The three
                    // structures are then assigned from pmtCtrl, so the engine receives the
                    // structures the caller put in the control.
                    nTPSetupMICRParam(ref fvInfo);
                    fvRInfo = fvInfo;
                    fvHInfo = fvInfo;
                    AmpLibNet.StringToBytes(strHardwareMICR, ref fvHInfo.resultchar);
                    fvHInfo.lastchar = strHardwareMICR.Length;
                    fvInfo = pmtCtrl.fvInfo;
                    fvHInfo = pmtCtrl.fvHInfo;
                    fvRInfo = pmtCtrl.fvRInfo;
                    // The bottom crop applies only to the engine's view of pWTemp and is undone
                    // straight after the vote.
                    nTPBottomCrop(ref pWTemp);
                    // Engine choice: m_nIRDMode 0 selects the MICR calls and nonzero selects the
                    // Ird calls; m_nVerifyBestOK nonzero selects Retry and zero selects Repair.
                    if ((m_nIRDMode == 0))
                    {
                        if ((m_nVerifyBestOK != 0))
                        {
                            iRetStat = AmpLibAPI.ampVoteMICRRetry(pWTemp, pWOutput, ref fvInfo, ref fvHInfo, ref fvRInfo);
                        }
                        else
                        {
                            iRetStat = AmpLibAPI.ampVoteMICRRepair(pWTemp, pWOutput, ref fvInfo, ref fvHInfo, ref fvRInfo);
                        }
                    }
                    else if ((m_nVerifyBestOK != 0))
                    {
                        iRetStat = AmpLibAPI.ampVoteIrdRetry(pWTemp, pWOutput, ref fvInfo, ref fvHInfo, ref fvRInfo);
                    }
                    else
                    {
                        iRetStat = AmpLibAPI.ampVoteIrdRepair(pWTemp, pWOutput, ref fvInfo, ref fvHInfo, ref fvRInfo);
                    }
                    nTPBottomUnCrop(ref pWTemp);
                    // The kept and held counters for the tally below start at 0 for this pass.
                    nTempOutLen = 0;
                    nTempHldOut = 0;

                    if (iRetStat == 0)
                    {

                        // Applies the same clamp and terminator as for the read result, this time
                        // to the main result buffer before the tally.
                        lenRead = fvInfo.lastchar;
                        if (lenRead < 0 | lenRead >= fvInfo.resultchar.Length)
                        {
                            lenRead = fvInfo.resultchar.Length - 1;
                        }

                        fvInfo.resultchar[lenRead] = 0;

                        // This loop runs to the clamped lenRead - 1. Bytes
                        // equal to 42 are counted as held, bytes equal to 0x20 are skipped, and
                        // every other byte is counted. The difference between the two counts is
                        // used at the first-pass comparison below.
                        for (L = 0; L <= lenRead - 1; L++)
                        {
                            byVal = fvInfo.resultchar[L];
                            switch (byVal)
                            {
                                case 42:
                                    {
                                        nTempHldOut += 1;
                                        break;
                                    }
                                case VPOP_GOODEXIT:
                                    {
                                        break;
                                    }
                                default:
                                    {
                                        nTempOutLen += 1;
                                        break;
                                    }
                            }
                        }
                    }
                }
                // A failed vote returns TPVFINALERROR (14) and leaves the engine's code in
                // nAmpStat. Result strings and tallies are not written.
                if (iRetStat != 0)
                {
                    if (!(pWTemp == IntPtr.Zero))
                    {
                        AmpLibAPI.ampFreeImage(ref pWTemp);
                        pWTemp = IntPtr.Zero;
                    }
                    now = DateTime.UtcNow - new DateTime(1970, 1, 1);
                    timenow2 = (long)Math.Round(now.TotalMilliseconds / 10) - timenow;
                    pmtCtrl.dwTime = (int)timenow2;
                    pmtCtrl.nAmpStat = iRetStat;
                    nStatus = TPVFINALERROR;
                }
                else
                {
                    // Pass choice: the first-pass result replaces the second only when
                    // TOTALGOODINIT exceeds kept minus held. With 10 kept and 2 held the
                    // difference is 8; -240 is not greater, so the second pass stays.
                    if (((loopcnt > 0) && (m_nCombo == -1)))
                    {
                        var tmppixtemp = nTempOutLen - nTempHldOut;
                        if (tmppix > tmppixtemp)
                        {
                            fvInfo = fvInfoFinal;
                            fvHInfo = fvHInfoFinal;
                            fvRInfo = fvRInfoFinal;
                        }
                    }

                    // The reported string comes from the read-info result. It is clamped and
                    // terminated, then spaces are dropped and a to d are upper-cased.
                    lenRead = fvRInfo.lastchar;
                    if (lenRead < 0 | lenRead >= fvRInfo.resultchar.Length)
                    {
                        lenRead = fvRInfo.resultchar.Length - 1;
                    }

                    fvRInfo.resultchar[lenRead] = 0;
                    strTempA = AmpLibNet.BytesToString(fvRInfo.resultchar);
                    nTPStrcpyNoBlanks(ref pmtCtrl.strMICRResults, ref strTempA);

                    // An empty result counts as one cat error. Otherwise, characters with percent
                    // code 1 count as confident. All confident gives no error; fewer than half
                    // (floored) confident is a cat error; more than four unconfident is also a cat
                    // error; one to four unconfident is a minor error. For 20 characters: 8
                    // confident is cat (8 < 10), 14 confident is cat (6 > 4), and 17 confident is
                    // minor (3).
                    nGoodChars = 0;
                    nMaxChars = 0;
                    nChars = 0;

                    if ((lenRead == 0))
                    {
                        nGoodChars += 1;
                    }
                    else
                    {
                        for (L = 0; L <= lenRead - 1; L++)
                        {
                            if ((fvRInfo.percent[L] == 1))
                            {
                                nChars += 1;
                            }
                        }


                        if ((lenRead != nChars))
                        {
                            if ((nChars < Math.Floor(lenRead / 2.0)))
                            {
                                nGoodChars += 1;
                            }
                            else if (((lenRead - nChars) > 4))
                            {
                                nGoodChars += 1;
                            }
                            else
                            {
                                nMaxChars += 1;
                            }
                        }

                    }

                    // Field strings come from the read-info structure. The field confidences, pass
                    // flag, engine level and total confidence are set to 0, since this path has no
                    // field confidences.
                    pmtCtrl.strAuxOnUs = AmpLibNet.BytesToString(fvRInfo.check);
                    pmtCtrl.strEPC = AmpLibNet.BytesToString(fvRInfo.epc);
                    pmtCtrl.strRouting = AmpLibNet.BytesToString(fvRInfo.route);
                    pmtCtrl.strOnUs = AmpLibNet.BytesToString(fvRInfo.account);
                    pmtCtrl.strAmount = AmpLibNet.BytesToString(fvRInfo.amount);
                    pmtCtrl.nOpFieldRouteMC = 0;
                    pmtCtrl.nOpFieldAmountMC = 0;
                    pmtCtrl.nOpFieldAccountMC = 0;
                    pmtCtrl.nOpFieldCheckMC = 0;
                    pmtCtrl.nOpAllVerify = 0;
                    pmtCtrl.nOpEngineLevel = 0;
                    pmtCtrl.nAmpStat = iRetStat;
                    pmtCtrl.nMinTotalConfidence = 0;
                    pmtCtrl.fvInfo = fvInfo;
                    pmtCtrl.fvRInfo = fvRInfo;
                    pmtCtrl.fvHInfo = fvHInfo;
                    // dwTime is written here and again after the scratch image is freed. The later
                    // value is the one kept.
                    now = DateTime.UtcNow - new DateTime(1970, 1, 1);
                    timenow2 = (long)Math.Round(now.TotalMilliseconds / 10) - timenow;
                    pmtCtrl.dwTime = (int)timenow2;
                    pmtCtrl.nCatErrors = nGoodChars;
                    pmtCtrl.nMinorErrors = nMaxChars;
                    if (!(pWTemp == IntPtr.Zero))
                    {
                        AmpLibAPI.ampFreeImage(ref pWTemp);
                        pWTemp = IntPtr.Zero;
                    }
                    now = DateTime.UtcNow - new DateTime(1970, 1, 1);
                    timenow2 = (long)Math.Round(now.TotalMilliseconds / 10) - timenow;
                    pmtCtrl.dwTime = (int)timenow2;
                    pmtCtrl.nAmpStat = iRetStat;
                    nStatus = iRetStat;
                }
            }
            return nStatus;
        }
        /// <summary>
        /// Field check of the control's work image against the expected routing, on-us, aux on-us
        /// and amount. It builds the parameter block, zero-pads the expected fields, calls
        /// ampFieldVerify or ampFieldVerifyIrd, and sets nOpAllVerify from the returned total
        /// confidence. It then writes field strings, per-field confidences, engine flags and a
        /// one-line summary into pmtCtrl. It returns the engine status, or 2 when the work image is
        /// missing.
        /// </summary>
        protected int nTPFieldVerifyFilenameProt(ref tpControl pmtCtrl)
        {
            int nStatus;
            string outline = "";
            string tempStrVar = "";
            string strTemp = "";
            int iRetStat;
            int nMinTotalConf;
            int iFlags;
            int nCurChar;
            int nCurLen;
            IntPtr pW = IntPtr.Zero;
            AmpLibAPI.ampMICRINFO fvInfo;
            fvInfo = new AmpLibAPI.ampMICRINFO();
            AmpLibAPI.ampMICRINFO fvHInfo;
            fvHInfo = new AmpLibAPI.ampMICRINFO();
            AmpLibAPI.ampMICRINFO fvRInfo;
            fvRInfo = new AmpLibAPI.ampMICRINFO();
            AmpLibAPI.ampFIELDCONFIDENCE fcOut;
            fcOut = new AmpLibAPI.ampFIELDCONFIDENCE();
            AmpLibAPI.ampFIELDCONFIDENCE fcOut2;
            fcOut2 = new AmpLibAPI.ampFIELDCONFIDENCE();
            fvInfo.Initialize();
            fvHInfo.Initialize();
            fvRInfo.Initialize();
            string strRouting = "";
            string strFilename = "";
            TimeSpan now;
            now = new TimeSpan();
            long timenow;
            long timenow2;
            double temp;
            int iGood;
            now = DateTime.UtcNow - new DateTime(1970, 1, 1);
            timenow = (long)Math.Round(now.TotalMilliseconds / 10);
            pmtCtrl.nCompletionStatus = TSWORKING;
            pmtCtrl.dwTime = 0;
            pmtCtrl.nCatErrors = 0;
            pmtCtrl.nMinorErrors = 0;
            // strImageFile gets the part after the last '/', as in the full read.
            strTemp = pmtCtrl.strInputFilename;
            pW = IntPtr.Zero;
            string[] result = strTemp.Split(new char[] { '/' });
            strFilename = result[result.Length - 1];
            pmtCtrl.strImageFile = strFilename;
            // A zero work-image handle returns 2, with nAmpStat set to 1 and dwTime set.
            switch (m_nImageSource)
            {
                case 2:
                    {
                        pW = pmtCtrl.pW;
                        if ((pmtCtrl.pW == IntPtr.Zero))
                        {
                            now = DateTime.UtcNow - new DateTime(1970, 1, 1);
                            timenow2 = (long)Math.Round(now.TotalMilliseconds / 10) - timenow;
                            pmtCtrl.dwTime = (int)timenow2;
                            pmtCtrl.nAmpStat = 1;
                            nStatus = 2;
                            return nStatus;
                        }
                        break;
                    }
            }
            // The block is zeroed, filled from the instance settings and copied to the read and
            // hardware structures before the expected values are written into fvHInfo.
            fvInfo.ZeroMemory();
            nTPSetupMICRParam(ref fvInfo);
            fvRInfo = fvInfo;
            fvHInfo = fvInfo;

            // The hardware MICR string and its length go into fvHInfo's result buffer.
            AmpLibNet.StringToBytes(pmtCtrl.strMICRInput, ref fvHInfo.resultchar);
            fvHInfo.lastchar = pmtCtrl.strMICRInput.Length;


            AmpLibNet.StringToBytes(pmtCtrl.strRouting, ref fvHInfo.route);
            // Account is left-padded with zeros to 10 characters, so '12345' becomes '0000012345'.
            // An empty value stays empty. A value of 10 or more characters gets no padding,
            // because the loop bound nCurChar - 1 is then negative.
            nCurLen = pmtCtrl.strOnUs.Length;
            if ((nCurLen == 0))
            {
                AmpLibNet.StringToBytes("", ref fvHInfo.account);
            }
            else
            {
                nCurChar = 10 - nCurLen;
                tempStrVar = "";
                {
                    int tmpInt2;
                    tmpInt2 = nCurChar - 1;
                    iGood = 0;
                    for (; iGood <= tmpInt2; iGood++)
                    {
                        tempStrVar = tempStrVar + "0";
                    }
                }
                tempStrVar = tempStrVar + pmtCtrl.strOnUs;
                AmpLibNet.StringToBytes(tempStrVar, ref fvHInfo.account);
            }
            // Aux on-us is padded the same way to 15 characters; for example, '987' gets twelve
            // leading zeros.
            nCurLen = pmtCtrl.strAuxOnUs.Length;
            if ((nCurLen == 0))
            {
                AmpLibNet.StringToBytes("", ref fvHInfo.check);
            }
            else
            {
                nCurChar = 15 - nCurLen;
                tempStrVar = "";
                {
                    int tmpInt3;
                    tmpInt3 = nCurChar - 1;
                    iGood = 0;
                    for (; iGood <= tmpInt3; iGood++)
                    {
                        tempStrVar = tempStrVar + "0";
                    }
                }
                tempStrVar = tempStrVar + pmtCtrl.strAuxOnUs;
                AmpLibNet.StringToBytes(tempStrVar, ref fvHInfo.check);
            }
            // Amount is padded to 10 characters in the same way as the account.
            nCurLen = pmtCtrl.strAmount.Length;
            if ((nCurLen == 0))
            {
                AmpLibNet.StringToBytes("", ref fvHInfo.amount);
            }
            else
            {
                nCurChar = 10 - nCurLen;
                tempStrVar = "";
                {
                    int tmpInt4;
                    tmpInt4 = nCurChar - 1;
                    iGood = 0;
                    for (; iGood <= tmpInt4; iGood++)
                    {
                        tempStrVar = tempStrVar + "0";
                    }
                }
                tempStrVar = tempStrVar + pmtCtrl.strAmount;
                AmpLibNet.StringToBytes(tempStrVar, ref fvHInfo.amount);
            }
            // nMinTotalConf goes in as the threshold and is read afterwards as the achieved total.
            // fcOut carries the per-field thresholds in, and fcOut2, zeroed first, receives the
            // per-field results. iFlags receives the engine level.
            nMinTotalConf = pmtCtrl.nMinConfidenceInput;
            fcOut.account = pmtCtrl.nFieldAccountMinConf;
            fcOut.amount = pmtCtrl.nFieldAmountMinConf;
            fcOut.check = pmtCtrl.nFieldCheckMinConf;
            fcOut.route = pmtCtrl.nFieldRouteMinConf;
            fcOut2.account = 0;
            fcOut2.amount = 0;
            fcOut2.check = 0;
            fcOut2.route = 0;
            iFlags = 0;
            // The engine receives the structures carried in pmtCtrl, which are assigned after the
            // local setup above.
            fvInfo = pmtCtrl.fvInfo;
            fvHInfo = pmtCtrl.fvHInfo;
            fvRInfo = pmtCtrl.fvRInfo;
            // m_nIRDMode, set by amptpRunVerify, selects ampFieldVerifyIrd for mode 1.
            if ((m_nIRDMode == 0))
            {
                iRetStat = AmpLibAPI.ampFieldVerify(pW, ref fvInfo, ref fvHInfo, ref fvRInfo, ref fcOut, ref fcOut2, ref iFlags, ref nMinTotalConf);
            }
            else
            {
                iRetStat = AmpLibAPI.ampFieldVerifyIrd(pW, ref fvInfo, ref fvHInfo, ref fvRInfo, ref fcOut, ref fcOut2, ref iFlags, ref nMinTotalConf);
            }
            // Pass flag: 1 when the returned total reaches the input threshold. For example, with
            // threshold 94 a total of 96 gives 1 and a total of 90 gives 0. The flag is set even
            // when the engine status is nonzero.
            if ((nMinTotalConf < pmtCtrl.nMinConfidenceInput))
            {
                iGood = 0;
            }
            else
            {
                iGood = 1;
            }
            // nOpEngineLevel takes the engine's flags value.
            pmtCtrl.nOpAllVerify = iGood;
            pmtCtrl.nOpEngineLevel = iFlags;
            // The result string here is taken unmodified from fvInfo's result buffer, whereas the
            // full read uses the read-info buffer and drops spaces.
            pmtCtrl.strMICRResults = AmpLibNet.BytesToString(fvInfo.resultchar);
            pmtCtrl.strAuxOnUs = AmpLibNet.BytesToString(fvRInfo.check);
            pmtCtrl.strEPC = AmpLibNet.BytesToString(fvRInfo.epc);
            pmtCtrl.strRouting = AmpLibNet.BytesToString(fvRInfo.route);
            pmtCtrl.strOnUs = AmpLibNet.BytesToString(fvRInfo.account);
            pmtCtrl.strAmount = AmpLibNet.BytesToString(fvRInfo.amount);
            pmtCtrl.nOpFieldRouteMC = fcOut2.route;
            pmtCtrl.nOpFieldAmountMC = fcOut2.amount;
            pmtCtrl.nOpFieldAccountMC = fcOut2.account;
            pmtCtrl.nOpFieldCheckMC = fcOut2.check;
            pmtCtrl.nAmpStat = iRetStat;
            pmtCtrl.nMinTotalConfidence = nMinTotalConf;
            pmtCtrl.fvInfo = fvInfo;
            pmtCtrl.fvRInfo = fvRInfo;
            pmtCtrl.fvHInfo = fvHInfo;
            now = DateTime.UtcNow - new DateTime(1970, 1, 1);
            timenow2 = (long)Math.Round(now.TotalMilliseconds / 10) - timenow;
            pmtCtrl.dwTime = (int)timenow2;
            // Converts elapsed hundredths to seconds for the summary: 153 becomes 1.53, printed as
            // '001.53' by the '000.##' format.
            temp = timenow2;
            temp /= 100.0;
            // On failure the summary gives the status and time. On success it gives the total
            // confidence, the four field confidences in check, route, account, amount order, the
            // engine flags and the time. Both forms end with CRLF.
            if ((iRetStat != 0))
            {
                outline = strRouting + ", Status:" + Conversions.ToString(iRetStat) + ", Time:" + temp.ToString("000.##") + CRLF;
            }
            else
            {
                outline = strRouting + ", Min Conf. " + Conversions.ToString(nMinTotalConf) + ", CRAA: " + Conversions.ToString(pmtCtrl.nOpFieldCheckMC) + ", " + Conversions.ToString(pmtCtrl.nOpFieldRouteMC) + ", " + Conversions.ToString(pmtCtrl.nOpFieldAccountMC) + ", " + Conversions.ToString(pmtCtrl.nOpFieldAmountMC) + ", EL: " + Conversions.ToString(iFlags) + ", Time: " + temp.ToString("000.##") + CRLF;
            }
            pmtCtrl.strCMP = outline;
            pmtCtrl.nAmpStat = iRetStat;
            nStatus = iRetStat;
            return nStatus;
        }
        /// <summary>
        /// Builds a fresh ampMICRINFO from the instance settings and assigns it to pampMI,
        /// replacing whatever it held. infile is the application directory with a trailing
        /// backslash, plus storage.dat; outfile is empty. MaxTime is 100 × timeout + 0.5, rounded
        /// by Math.Round's default round-half-to-even: 2.0 gives 200.5, which rounds to 200, and
        /// 1.25 gives 125.5, which rounds to 126.
        /// </summary>
        protected void nTPSetupMICRParam(ref AmpLibAPI.ampMICRINFO pampMI)
        {
            int L;
            AmpLibAPI.ampMICRINFO ampMI;
            ampMI = new AmpLibAPI.ampMICRINFO();
            ampMI.Initialize();
            ampMI.ZeroMemory();
            // The directory passes through the infile byte buffer and back to a string before the
            // slash and file name are added.
            AmpLibNet.StringToBytes(m_strAppDirectory, ref ampMI.infile);

            double temp;
            string temp2 = AmpLibNet.BytesToString(ampMI.infile);
            nTPDirAppendSlash(ref temp2);
            temp2 += "storage.dat";
            AmpLibNet.StringToBytes(temp2, ref ampMI.infile);
            AmpLibNet.StringToBytes("", ref ampMI.outfile);

            L = 0;
            // Copies all 17 translator characters as their character codes. The do-while loop
            // relies on CODEMAX matching the array length.
            do
            {
                ampMI.translator[L] = (byte)Strings.Asc(m_translator[L]);
                L += 1;
            }
            while ((L < CODEMAX));
            // Repair options, the 180-degree flag, filter, blank suppression, code, minimum
            // confidence and rules come straight from the instance fields; StartTime is 0.
            ampMI.Dorepair = m_nDoRepair;
            ampMI.DoImageRepair = m_nDoImageRepair;
            ampMI.Do180 = m_nDo180;
            if ((m_nCustomTrans != 0))
            {
                ampMI.UseTranslator = 1;
            }
            else
            {
                ampMI.UseTranslator = 0;
            }
            ampMI.iFilter = m_nFilterEnable;
            ampMI.NoBlanks = m_nNoBlanks;
            ampMI.Code = m_nCode;
            ampMI.MinCon = m_nMinConf;
            ampMI.NoRules = m_nNoRules;
            ampMI.Rules = m_nRules;
            temp = 100.0;
            temp *= m_dblTimeout;
            temp += 0.5;
            ampMI.MaxTime = (int)Math.Round(temp);
            ampMI.StartTime = 0;
            // Resolution is -1 when not forced, whereas the prep block uses 0 in the same case.
            if ((m_nForceResolution != 0))
            {
                ampMI.Resolution = m_nResolution;
            }
            else
            {
                ampMI.Resolution = -1;
            }
            pampMI = ampMI;
        }
        /// <summary>
        /// Adds a backslash unless the string is empty or already ends with one, so C:\dir becomes
        /// C:\dir\. An empty directory stays empty, so the storage file name becomes a relative
        /// path.
        /// </summary>
        protected void nTPDirAppendSlash(ref string strSrc)
        {
            int nLength;
            nLength = strSrc.Length;
            if ((nLength > 0 && Operators.CompareString(Conversions.ToString(strSrc[nLength - 1]), "\\", false) != 0))
            {
                strSrc = strSrc + "\\";
            }
        }
        /// <summary>
        /// Shrinks the image's reported height to hide its bottom strip and records the amount in
        /// m_lCropDist for nTPBottomUnCrop. The depth is m_dblCropDistance × vertical resolution,
        /// rounded, and is applied only when it is below half the height. Example: resolution 300
        /// and distance 0.5 give 150 pixels; with height 1200 the limit is 600, so the height
        /// becomes 1050. A failed query or a too-large depth leaves m_lCropDist at 0. Returns the
        /// last library status.
        /// </summary>
        protected int nTPBottomCrop(ref IntPtr pWSrc)
        {
            int nCurRet;
            int iWidth = 0;
            int iHeight = 0;
            int iLeft = 0;
            int iTop = 0;
            int iMetric5 = 0;
            int iMetric6 = 0;
            int xRes = 0;
            int yRes = 0;
            double tempVar;
            int nCropDist;
            int nNewHeight;
            // A crop distance of 0 skips every library call and stores 0, so the later uncrop also
            // does nothing.
            if ((m_dblCropDistance == 0))
            {
                m_lCropDist = 0;
                nCurRet = 0;
            }
            else
            {
                nCurRet = AmpLibAPI.ampGetImageMetrics(ref pWSrc, ref iWidth, ref iHeight, ref iLeft, ref iTop, ref iMetric5, ref iMetric6);
                if ((nCurRet != 0))
                {
                    m_lCropDist = 0;
                }
                else
                {
                    nCurRet = AmpLibAPI.ampGetImageResolution(ref pWSrc, ref xRes, ref yRes);
                    if ((nCurRet != 0))
                    {
                        m_lCropDist = 0;
                    }
                    else
                    {
                        // A reported resolution of 0 falls back to 200; for example, distance 0.25
                        // then gives 50 pixels.
                        if ((yRes != 0))
                        {
                            tempVar = yRes;
                            tempVar *= m_dblCropDistance;
                        }
                        else
                        {
                            tempVar = 200.0;
                            tempVar *= m_dblCropDistance;
                        }
                        nCropDist = (int)Math.Round(tempVar);
                        // The metrics are read again after the resolution query, and these are the
                        // values used.
                        nCurRet = AmpLibAPI.ampGetImageMetrics(ref pWSrc, ref iWidth, ref iHeight, ref iLeft, ref iTop, ref iMetric5, ref iMetric6);
                        if ((nCurRet != 0))
                        {
                            m_lCropDist = 0;
                        }
                        else
                        {
                            // The limit is half the height, rounded half to even: height 1001
                            // gives a limit of 500, so a depth of 500 is refused and nothing is
                            // cropped.
                            if ((nCropDist < (int)Math.Round(iHeight / 2.0)))
                            {
                                nNewHeight = iHeight - nCropDist;
                                nCurRet = AmpLibAPI.ampSetImageMetrics(ref pWSrc, ref iWidth, ref nNewHeight, ref iLeft, ref iTop);
                                m_lCropDist = nCropDist;
                            }
                            else
                            {
                                m_lCropDist = 0;
                            }
                            // If setting the metrics failed, m_lCropDist is cleared so the uncrop
                            // step does not add height to an image that was never shrunk.
                            if ((nCurRet != 0))
                            {
                                m_lCropDist = 0;
                            }
                        }
                    }
                }
            }
            return nCurRet;
        }
        /// <summary>
        /// Restores the height removed by nTPBottomCrop: 1050 plus a stored 150 gives 1200. With
        /// nothing stored it does nothing. Otherwise m_lCropDist is cleared whether or not the
        /// metric calls succeed, so a second call adds nothing.
        /// </summary>
        protected int nTPBottomUnCrop(ref IntPtr pWSrc)
        {
            int nCurRet = 0;
            int iWidth = 0;
            int iHeight = 0;
            int iLeft = 0;
            int iTop = 0;
            int iMetric5 = 0;
            int iMetric6 = 0;
            int nNewHeight;
            if ((m_lCropDist == 0))
            {
                nCurRet = 0;
            }
            else
            {
                nCurRet = AmpLibAPI.ampGetImageMetrics(ref pWSrc, ref iWidth, ref iHeight, ref iLeft, ref iTop, ref iMetric5, ref iMetric6);
                if ((nCurRet != 0))
                {
                    m_lCropDist = 0;
                }
                else
                {
                    // Top and left stay unchanged, so only the bottom edge moves back out.
                    nNewHeight = iHeight + m_lCropDist;
                    nCurRet = AmpLibAPI.ampSetImageMetrics(ref pWSrc, ref iWidth, ref nNewHeight, ref iLeft, ref iTop);
                    m_lCropDist = 0;
                }
            }
            return nCurRet;
        }
        /// <summary>
        /// Zeroes the prep block, then sets black-edge handling to 1 or 0, the rotation, a skew of
        /// 0 and the resolution (m_nResolution when forced, otherwise 0).
        /// </summary>
        protected void nTPSetupMICRPrep(ref AmpLibAPI.ampPrepInfo piInfo)
        {
            piInfo.ZeroMemory();
            if ((m_nBlackEdge != 0))
            {
                piInfo.BlackEdges = 1;
            }
            else
            {
                piInfo.BlackEdges = 0;
            }
            piInfo.Rotate = m_nRotate;
            piInfo.SkewDetected = 0.0F;
            if ((m_nForceResolution != 0))
            {
                piInfo.Resolution = m_nResolution;
            }
            else
            {
                piInfo.Resolution = 0;
            }
        }
        /// <summary>
        /// Filters pWSrc in place with the library's 'major' filter. It checks, in order: image
        /// present (ampERR_NOIMAGE), type in 200..202 and threshold in 0..9 (ampERR_INVARG), gray
        /// metrics readable, and PageBits at most 1 (ampERR_IMAGEORG). The filter writes into a
        /// temporary work image, which is copied back only on success and freed once created. The
        /// type is passed as its decimal text, so 201 becomes '201'.
        /// </summary>
        protected int nTPDespeckleImage(ref IntPtr pWSrc, int nType, int nThreshold)
        {
            int nCurRet;
            int ii;
            IntPtr pWTemp = IntPtr.Zero;
            int iScanLineFlags;
            int iWidth = 0;
            int iHeight = 0;
            int iLeft = 0;
            int iTop = 0;
            int PageCount = 0;
            int iMetric6 = 0;
            int PageBits = 0;
            string strType;
            if (pWSrc == IntPtr.Zero)
            {
                nCurRet = AmpLibAPI.ampERR_NOIMAGE;
                return nCurRet;
            }

            if ((nType < FILTERTYPEMIN | nType > FILTERTYPEMAX))
            {
                nCurRet = AmpLibAPI.ampERR_INVARG;
                return nCurRet;
            }

            if ((nThreshold > 9 | nThreshold < 0))
            {
                nCurRet = AmpLibAPI.ampERR_INVARG;
                return nCurRet;
            }

            nCurRet = AmpLibAPI.ampGetGrayImageMetrics(ref pWSrc, ref iWidth, ref iHeight, ref iLeft, ref iTop, ref PageCount, ref iMetric6, ref PageBits);
            if ((nCurRet != 0))
            {
                return nCurRet;
            }

            if ((PageBits > 1))
            {
                nCurRet = AmpLibAPI.ampERR_IMAGEORG;
                return nCurRet;
            }

            ii = 0;
            iScanLineFlags = 0;
            // The temporary image is created only after all checks pass, so early exits have
            // nothing to free.
            nCurRet = AmpLibAPI.ampCreateWorkImage(ref pWTemp, ref iScanLineFlags, ref ii);

            if ((nCurRet != 0))
            {
                return nCurRet;
            }

            strType = nType.ToString();
            string strFilterName = "major";

            nCurRet = AmpLibAPI.ampFilterImage(ref pWSrc, ref pWTemp, ref strFilterName, ref strType, ref nThreshold);

            // The result is copied back only after a successful filter, so a failed filter leaves
            // pWSrc unchanged.
            if ((nCurRet == 0))
            {
                nCurRet = AmpLibAPI.ampCopyImage(ref pWTemp, ref pWSrc);
            }

            AmpLibAPI.ampFreeImage(ref pWTemp);

            return nCurRet;
        }
        /// <summary>
        /// Rebuilds strDest from strSrc, dropping spaces and upper-casing only the lowercase
        /// letters a to d; other characters pass through. For example, '12 a3 b' becomes '12A3B'.
        /// Comparisons are binary, so case matters, and an empty source gives an empty result.
        /// </summary>
        protected void nTPStrcpyNoBlanks(ref string strDest, ref string strSrc)
        {
            int L;
            char cCur;
            strDest = "";
            {
                int tmpInt1;
                tmpInt1 = strSrc.Length - 1;
                L = 0;
                while (L <= tmpInt1)
                {
                    cCur = strSrc[L];
                    if ((Operators.CompareString(Conversions.ToString(cCur), " ", false) != 0))
                    {
                        if ((Operators.CompareString(Conversions.ToString(cCur), "a", false) == 0))
                        {
                            cCur = 'A';
                        }
                        else if ((Operators.CompareString(Conversions.ToString(cCur), "b", false) == 0))
                        {
                            cCur = 'B';
                        }
                        else if ((Operators.CompareString(Conversions.ToString(cCur), "c", false) == 0))
                        {
                            cCur = 'C';
                        }
                        else if ((Operators.CompareString(Conversions.ToString(cCur), "d", false) == 0))
                        {
                            cCur = 'D';
                        }
                        strDest = strDest + Conversions.ToString(cCur);
                    }
                    L += 1;
                }
            }
        }
        /// <summary>
        /// Per-run control block that amptpRunVerify passes by reference to a verify method. Inputs
        /// go in (image handles, expected fields, thresholds, info structures), and status, result
        /// strings, confidences, tallies and times come back in the same instance. Because it is a
        /// struct, it must be passed by ref for those writes to reach the caller.
        /// </summary>
        public struct tpControl
        {
            public AmpLibAPI.ampMICRINFO ampMI;
            public AmpLibAPI.ampMICRINFO fvInfo;
            public AmpLibAPI.ampMICRINFO fvHInfo;
            public AmpLibAPI.ampMICRINFO fvRInfo;
            /// <summary>
            /// pW is the input work image and pWOutput is the output image created by
            /// amptpRunVerify; neither is freed through this struct.
            /// </summary>
            public IntPtr pW;
            public IntPtr pWOutput;
            /// <summary>
            /// strCMP receives the field check's summary line. strMOC is set empty before a run and
            /// is not written by the verify methods.
            /// </summary>
            public string strMOC;
            public string strCMP;
            public string strInputFilename;
            public string strImageFile;
            public string strMICRResults;
            public string strMICRInput;
            public string strNSFAppend;
            public string strSpareStringA;
            public string strSpareStringB;
            public string strAuxOnUs;
            public string strEPC;
            public string strRouting;
            public string strOnUs;
            public string strAmount;
            public string strItemSeqNumber;
            public int nCashLetter;
            public int nBundle;
            public int nItem;
            public int nBlobOffset;
            public int nBlobLength;
            public int nBlobBackOffset;
            public int nBlobBackLength;
            /// <summary>
            /// Tallies written by the full MICR read.
            /// </summary>
            public int nCatErrors;
            public int nMinorErrors;
            /// <summary>
            /// nMinConfidenceInput and the nField...MinConf fields are thresholds going in;
            /// nMinTotalConfidence and the nOpField...MC fields carry the engine's results back.
            /// </summary>
            public int nMinConfidenceInput;
            public int nMinTotalConfidence;
            public int nFieldRouteMinConf;
            public int nFieldAmountMinConf;
            public int nFieldAccountMinConf;
            public int nFieldCheckMinConf;
            public int nOpFieldRouteMC;
            public int nOpFieldAmountMC;
            public int nOpFieldAccountMC;
            public int nOpFieldCheckMC;
            public int nOpAllVerify;
            public IntPtr lpbyBuffer;
            public int nImageCount;
            public int nIRDMode;
            public int nPage;
            public int nStat;
            public int nAmpStat;
            public int nThreadNumber;
            public int nCompletionStatus;
            /// <summary>
            /// Elapsed time in hundredths of a second.
            /// </summary>
            public int dwTime;
            public int dwThreadTime;
            public int nOpEngineLevel;

            /// <summary>
            /// Initializes only the four info structures. The other fields are set by ZeroMemory,
            /// which amptpRunVerify calls right after.
            /// </summary>
            public void Initialize()
            {
                ampMI.Initialize();
                fvInfo.Initialize();
                fvHInfo.Initialize();
                fvRInfo.Initialize();
            }
            /// <summary>
            /// Clears every field: info structures are zeroed, handles set to zero, strings emptied
            /// and numbers set to 0. A nCompletionStatus of 0 equals TSINITIAL.
            /// </summary>
            public void ZeroMemory()
            {
                ampMI.ZeroMemory();
                fvInfo.ZeroMemory();
                fvHInfo.ZeroMemory();
                fvRInfo.ZeroMemory();
                pW = IntPtr.Zero;
                pWOutput = IntPtr.Zero;
                strMOC = "";
                strCMP = "";
                strInputFilename = "";
                strImageFile = "";
                strMICRResults = "";
                strMICRInput = "";
                strNSFAppend = "";
                strSpareStringA = "";
                strSpareStringB = "";
                strAuxOnUs = "";
                strEPC = "";
                strRouting = "";
                strOnUs = "";
                strAmount = "";
                strItemSeqNumber = "";
                nCashLetter = 0;
                nBundle = 0;
                nItem = 0;
                nBlobOffset = 0;
                nBlobLength = 0;
                nBlobBackOffset = 0;
                nBlobBackLength = 0;
                nCatErrors = 0;
                nMinorErrors = 0;
                nMinConfidenceInput = 0;
                nMinTotalConfidence = 0;
                nFieldRouteMinConf = 0;
                nFieldAmountMinConf = 0;
                nFieldAccountMinConf = 0;
                nFieldCheckMinConf = 0;
                nOpFieldRouteMC = 0;
                nOpFieldAmountMC = 0;
                nOpFieldAccountMC = 0;
                nOpFieldCheckMC = 0;
                nOpAllVerify = 0;
                lpbyBuffer = IntPtr.Zero;
                nImageCount = 0;
                nIRDMode = 0;
                nPage = 0;
                nStat = 0;
                nAmpStat = 0;
                nThreadNumber = 0;
                nCompletionStatus = 0;
                dwTime = 0;
                dwThreadTime = 0;
                nOpEngineLevel = 0;
            }
        }
    }
}
