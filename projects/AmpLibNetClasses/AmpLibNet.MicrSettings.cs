/*
 * Verifies a MICR line supplied by hardware or a 937 record against the verify engine held in
 * m_AMPVerify, and stores the many MICR reader settings. VerifyMICRField clears the shared
 * structures m_ampMICRInfo, m_ampMHI and m_ampMRI, splits the input into check, EPC, route,
 * account and amount fields, and writes them into m_ampMHI. It then passes the confidence limits
 * and all three structures to the engine, runs it, and copies the results back into the same
 * structures. getMICRData, getVerifyMICRData and getMICRFields read those structures afterwards,
 * so they reflect the most recent VerifyMICRField call. The remaining setters and properties only
 * store values in m_micr_* fields, apart from SetFieldVerifyMinConf, which also pushes its limits
 * to the engine.
 */
using System;
using System.Runtime;

namespace AmpLibNetClasses
{
  public partial class AmpLibNet
  {
    /// <summary>
    /// Returns an AmpLibAPI status. The four ref outputs are assigned on every path, so on any
    /// failure the caller still gets strings and counts, with both counts forced to 0.
    /// </summary>
    public int VerifyMICRField(int nMode, int nHardwareCount, string pHardwareMICR,
             ref string pReadMICR, ref int nReadCount, ref string pVerifyMICR, ref int nVerifyCount)
    {
      int nStatus;
      int nAccountLen;
      int nRouteLen;
      string strOutput = null;
      string strCheck = "";
      string strEPC = "";
      string strRoute = "";
      string strAccount = "";
      string strAmount = "";
      int nAccountMC, nRouteMC, nCheckMC, nAmountMC;
      int nEngineLevel = 0;
      int nMinTotalConf;

      // These result fields are reset first so that a failed call cannot report values left over
      // from an earlier run. Only skew, Done180 and DoneRepair are refilled later, and only on
      // success; DoneUpdate and DoneCombo stay 0 in this method.
      m_micr_dblSkew = 0.0;
      m_micr_nDone180 = 0;
      m_micr_nDoneRepair = 0;
      m_micr_nDoneUpdate = 0;
      m_micr_nDoneCombo = 0;

      // Initialize the MICR information structure.
      m_ampMICRInfo.ZeroMemory();

      // Initialize the hardware input structure.
      m_ampMHI.ZeroMemory();

      // Initialize the verify read structure.
      m_ampMRI.ZeroMemory();

      // Tracing only; none of these prints change the result.
      if (m_nDebugTraceEnable != 0)
      {
        DbgPrint("You have called VerifyMICRField!\r\n");
        DbgPrint("      Input mode = " + nMode.ToString() + "\r\n");
        DbgPrint("      Hardware Count = " + nHardwareCount.ToString() + "\r\n");
        DbgPrint("      Check Min. Conf. = " + m_nFieldCheckMC.ToString() + "\r\n");
        DbgPrint("      Route Min. Conf. = " + m_nFieldRouteMC.ToString() + "\r\n");
        DbgPrint("      Account Min. Conf. = " + m_nFieldAccountMC.ToString() + "\r\n");
        DbgPrint("      Amount Min. Conf. = " + m_nFieldAmountMC.ToString() + "\r\n");
        DbgPrint("      MICR Read Min. Conf. = " + m_nFieldMinConf.ToString() + "\r\n");
      }

      // Download MICR settings
      nSetupMICRParam(ref m_ampMICRInfo);

      // Initialize AMPVerify
      if (!string.IsNullOrEmpty(m_micr_szAppDirectory))
        m_AMPVerify.amptpSetAppDirectory(m_micr_szAppDirectory);

      // Verify Hardware only if correct mode selected.
      // Right now only MODE_FULL and MODE_IRD are supported.
      if (nMode > 1) // Unsupported mode
      {
        // Only values above 1 are rejected here, for example nMode = 2 gives ampERR_INVARG; every
        // other value goes on to amptpRunVerify unchanged.
        nStatus = AmpLibAPI.ampERR_INVARG;
      }
      else
      {
        // Assume that the hardware sequence only applies to hardware input
        StringToBytes(pHardwareMICR, ref m_ampMHI.resultchar);
        m_ampMHI.lastchar = pHardwareMICR.Length;
        m_ampMHI.resultchar[m_ampMHI.lastchar] = 0;
        
        if (m_nDebugTraceEnable != 0)
        {
          DbgPrint("      Hardware/937 Input = " + pHardwareMICR + "\r\n");
        }

        // Re-format the input as it probably included EPC fields.
        // for off-network banks.
        nStatus = AmpLibAPI.ampFormatMICRFields(pHardwareMICR, 0, null, ref strOutput, ref strCheck, ref strEPC, ref strRoute, ref strAccount, ref strAmount);
        // A parse failure keeps the parser's own status in nStatus, skips verification, and
        // reaches the cleanup branch further down that zeroes the outputs.
        if (nStatus != AmpLibAPI.AMP_OK)
        {
          if (m_nDebugTraceEnable != 0)
          {
            DbgPrint("      Parsing Error - ampFormatMICRFields status = " + nStatus.ToString() + ".\r\n");
          }

          // Parse error. Exit with the parsing status.
        }
        else
        {
          // Input format error if all the fields are empty.
          nAccountLen = strAccount.Length;
          nRouteLen = strRoute.Length;
          // The non-short-circuit & evaluates every test, which is harmless here. EPC is not part
          // of the test, so an input that yields only an EPC field is still rejected with
          // ampERR_INVARG.
          if (nAccountLen == 0 & nRouteLen == 0 & (strCheck.Length == 0 & strAmount.Length == 0))
          {
            if (m_nDebugTraceEnable != 0)
            {
              DbgPrint("      Parsing Error - all input check fields were missing.\r\n");
            }

            // Skip Verify on input error.  Input error returns proper error.
            nStatus = AmpLibAPI.ampERR_INVARG;
          }
          else
          {
            if (m_nDebugTraceEnable != 0)
            {
              DbgPrint("      Parsed check field = " + strCheck + "\r\n");
              DbgPrint("      Parsed epc field = " + strEPC + "\r\n");
              DbgPrint("      Parsed route field = " + strRoute + "\r\n");
              DbgPrint("      Parsed account field = " + strAccount + "\r\n");
              DbgPrint("      Parsed amount field = " + strAmount + "\r\n");
            }
            string input = "";
            string input2 = "";
            string input3 = "";
            string input4 = "";
            string input5 = "";

            // Retrieve the input structures as strings
            input = BytesToString(m_ampMHI.check);
            nNumericStringCopy(ref strCheck, ref input);
            StringToBytes(input, ref m_ampMHI.check);

            input2 = BytesToString(m_ampMHI.epc);
            nNumericStringCopy(ref strEPC, ref input2);
            StringToBytes(input2, ref m_ampMHI.epc);

            input3 = BytesToString(m_ampMHI.route);
            nNumericStringCopy(ref strRoute, ref input3);
            StringToBytes(input3, ref m_ampMHI.route);

            input4 = BytesToString(m_ampMHI.account);
            nNumericStringCopy(ref strAccount, ref input4);
            StringToBytes(input4, ref m_ampMHI.account);

            input5 = BytesToString(m_ampMHI.amount);
            nNumericStringCopy(ref strAmount, ref input5);
            StringToBytes(input5, ref m_ampMHI.amount);

            if (m_nDebugTraceEnable != 0)
            {
              DbgPrint("      Input check field = " + input + "\r\n");
              DbgPrint("      Input epc field = " + input2 + "\r\n");
              DbgPrint("      Input route field = " + input3 + "\r\n");
              DbgPrint("      Input account field = " + input4 + "\r\n");
              DbgPrint("      Input amount field = " + input5 + "\r\n");
            }

            // The limits are reapplied from the m_nField* fields on every run, so values given to
            // SetFieldVerifyMinConf take effect here even if the engine was changed in between.
            m_AMPVerify.amptpSetVerifyRetry(1);
            m_AMPVerify.amptpSetVerifyCheckMinConfidence(m_nFieldMinConf);
            m_AMPVerify.amptpSetVerifyAccountMinConfidence(m_nFieldAccountMC);
            m_AMPVerify.amptpSetVerifyRouteMinConfidence(m_nFieldRouteMC);
            m_AMPVerify.amptpSetVerifyCheckMinConfidence(m_nFieldCheckMC);
            m_AMPVerify.amptpSetVerifyAmountMinConfidence(m_nFieldAmountMC);

            // Resets the status after the parse; from here the engine's return value decides the
            // outcome.
            nStatus = AmpLibAPI.AMP_OK;

            // All three structures are handed to the engine by ref before the run. The engine's
            // updated copies are read back only through the Get calls below, and only when the run
            // returns AMP_OK.
            m_AMPVerify.amptpSetVerifyInfoStructure(ref m_ampMICRInfo);
            m_AMPVerify.amptpSetVerifyReadInfoStructure(ref m_ampMRI);
            m_AMPVerify.amptpSetVerifyHardwareInfoStructure(ref m_ampMHI);
            m_AMPVerify.amptpSetInputWorkImage(m_pWorkImage);
            m_AMPVerify.amptpSetInputFilename("");
            m_AMPVerify.amptpSetVerifyItemSeqNumber("");

            // Only the trace message depends on nMode here; the mode itself goes straight into
            // amptpRunVerify.
            if (m_nDebugTraceEnable != 0)
            {
              if (nMode == AmpLibAPI.MODE_FULL)
              {
                DbgPrint("Performing MICR Field Verify \r\n");
              }
              else if (nMode == AmpLibAPI.MODE_IRD)
              {
                DbgPrint("Performing IRD Field Verify \r\n");
              }
              else
              {
                DbgPrint("Performing Unknown Verify \r\n");
              }
            }

            // nStatus is replaced by the engine's result, and every step below branches on it.
            nStatus = m_AMPVerify.amptpRunVerify(nMode, 2);
            if (m_nDebugTraceEnable != 0)
            {
              DbgPrint("      Verify output status = " + nStatus.ToString() + "\r\n");
            }

            if (nStatus == AmpLibAPI.AMP_OK)
            {
              // Retrieve the results
              m_AMPVerify.amptpGetVerifyOpInfoStructure(ref m_ampMICRInfo);

              if (m_nDebugTraceEnable != 0)
              {
                DbgPrint("      Retrieving verify results ... \r\n");
              }

              // m_ampMRI receives the per-character verify data that getVerifyMICRData and
              // pVerifyMICR read.
              m_AMPVerify.amptpGetVerifyOpReadInfoStructure(ref m_ampMRI);

              if (m_nDebugTraceEnable != 0)
              {
                DbgPrint("      Retrieving hardware input ... \r\n");
              }

              // m_ampMHI is refreshed last, so the trace at the end shows the hardware input as
              // the engine left it.
              m_AMPVerify.amptpGetVerifyOpHardwareInfoStructure(ref m_ampMHI);
            }
          }
        }
      }

      // Return the output structures as strings
      if (nStatus == AmpLibAPI.AMP_OK)
      {
        // Report here subset of the global variables used to track results status.
        m_micr_dblSkew = m_ampMICRInfo.Skew;
        m_micr_nDone180 = m_ampMICRInfo.Done180;
        m_micr_nDoneRepair = m_ampMICRInfo.DoneRepair;
      }

      if (nStatus == AmpLibAPI.AMP_OK)
      {
        // Retrieve the field verify results
        nAccountMC = m_AMPVerify.amptpGetVerifyOpAccountFieldConfidence();
        nRouteMC = m_AMPVerify.amptpGetVerifyOpRouteFieldConfidence();
        nCheckMC = m_AMPVerify.amptpGetVerifyOpCheckFieldConfidence();
        nAmountMC = m_AMPVerify.amptpGetVerifyOpAmountFieldConfidence();

        // Retrieve actual engine and total confidence results if they are needed by
        // the caller
        m_AMPVerify.amptpGetVerifyOpEngineLevel(ref nEngineLevel);
        nMinTotalConf = m_AMPVerify.amptpGetVerifyOpTotalConfidence();
      }
      else
      {
        // On failure every result is zeroed and both result buffers are emptied, with lastchar set
        // to 0. getMICRData and getVerifyMICRData then reject every position because charPos >= 0
        // always fails the bounds test.
        nAccountMC = 0;
        nRouteMC = 0;
        nCheckMC = 0;
        nAmountMC = 0;
        nEngineLevel = 0;
        nMinTotalConf = 0;

        StringToBytes("", ref m_ampMRI.resultchar);
        m_ampMRI.lastchar = 0;

        StringToBytes("", ref m_ampMICRInfo.resultchar);
        m_ampMICRInfo.lastchar = 0;
      }

      // Prints the final state, including the zeroed values on a failed call.
      if (m_nDebugTraceEnable != 0)
      {
        DbgPrint("Post VerifyMICRField Parameters\r\n");
        DbgPrint("      MICR Results = " + BytesToString(m_ampMICRInfo.resultchar) + "\r\n");
        DbgPrint("      Hardware Input = " + BytesToString(m_ampMHI.resultchar) + "\r\n");
        DbgPrint("      Verify Results = " + BytesToString(m_ampMRI.resultchar) + "\r\n");
        DbgPrint("      DoneRepair = " + m_ampMICRInfo.DoneRepair.ToString() + "\r\n");
        DbgPrint("      Done180 = " + m_ampMICRInfo.Done180.ToString() + "\r\n");
        DbgPrint("      DoneCombo = " + m_micr_nDoneCombo.ToString() + "\r\n");
        DbgPrint("      DoneImageUpdate = " + m_micr_nDoneUpdate.ToString() + "\r\n");
        DbgPrint("      Skew = " + m_ampMICRInfo.Skew.ToString() + "\r\n");
        DbgPrint("      Engine Level = " + nEngineLevel.ToString() + "\r\n");
        DbgPrint("      Min. Total Conf. = " + nMinTotalConf.ToString() + "\r\n");
        DbgPrint("      Check Conf. = " + nCheckMC.ToString() + "\r\n");
        DbgPrint("      Route Conf. = " + nRouteMC.ToString() + "\r\n");
        DbgPrint("      Account Conf. = " + nAccountMC.ToString() + "\r\n");
        DbgPrint("      Amount Conf. = " + nAmountMC.ToString() + "\r\n");
      }

      // Return the results
      pReadMICR = BytesToString(m_ampMICRInfo.resultchar);
      nReadCount = m_ampMICRInfo.lastchar;
      pVerifyMICR = BytesToString(m_ampMRI.resultchar);
      nVerifyCount = m_ampMRI.lastchar;

      // Return the status
      return (nStatus);
    }

    /// <summary>
    /// Stores the combo flag and the character count. The enableComboMode and comboChars properties
    /// read and write the same two fields.
    /// </summary>
    public void SetComboMode(int nEnableCombo, int nComboChars)
    {
      m_micr_nCombo = nEnableCombo;
      m_micr_nComboChars = nComboChars;
    }

    public void SetNoRules(int nNoRules)
    {
      m_micr_nNoRules = nNoRules;
    }

    /// <summary>
    /// Stored only; VerifyMICRField reports the result flag through done180, not this setting.
    /// </summary>
    public void SetDo180(int nDo180)
    {
      m_micr_nDo180 = nDo180;
    }

    /// <summary>
    /// Stores both values; the forceMICRResolution and resolution properties expose the same
    /// fields.
    /// </summary>
    public void SetResolution(int nForceResolution, int nResolution)
    {
      m_micr_nForceResolution = nForceResolution;
      m_micr_nResolution = nResolution;
    }

    public void SetNoBlanks(int nNoBlanks)
    {
      m_micr_nNoBlanks = nNoBlanks;
    }

    /// <summary>
    /// Writes m_micr_nMinCon, which is separate from m_nFieldMinConf set by SetFieldVerifyMinConf.
    /// </summary>
    public void SetMICRMinConf(int nMinConf)
    {
      m_micr_nMinCon = nMinConf;
    }

    /// <summary>
    /// Each limit is stored and also sent to the engine immediately. VerifyMICRField later resends
    /// the stored check, route, account and amount values before each run.
    /// </summary>
    public void SetFieldVerifyMinConf(int nCheck, int nRoute, int nAccount, int nAmount, int nFieldMICRMinConf)
    {
      m_nFieldCheckMC = nCheck;
      m_AMPVerify.amptpSetVerifyCheckMinConfidence(nCheck);
      m_nFieldRouteMC = nRoute;
      m_AMPVerify.amptpSetVerifyRouteMinConfidence(nRoute);
      m_nFieldAccountMC = nAccount;
      m_AMPVerify.amptpSetVerifyAccountMinConfidence(nAccount);
      m_nFieldAmountMC = nAmount;
      m_AMPVerify.amptpSetVerifyAmountMinConfidence(nAmount);
      m_nFieldMinConf = nFieldMICRMinConf;
      m_AMPVerify.amptpSetVerifyFieldMinConfidence(nFieldMICRMinConf);
    }

    /// <summary>
    /// Reads whatever the engine holds from its last run. Nothing here checks that a run happened
    /// or succeeded, while VerifyMICRField only zeroes its own local copies on failure.
    /// </summary>
    public void GetFieldVerifyResultMinConf(ref int pnCheck, ref int pnRoute, ref int pnAccount, ref int pnAmount)
    {
      pnCheck = m_AMPVerify.amptpGetVerifyOpCheckFieldConfidence();
      pnRoute = m_AMPVerify.amptpGetVerifyOpRouteFieldConfidence();
      pnAccount = m_AMPVerify.amptpGetVerifyOpAccountFieldConfidence();
      pnAmount = m_AMPVerify.amptpGetVerifyOpAmountFieldConfidence();
    }

    /// <summary>
    /// Same source as the values VerifyMICRField prints: engine level through a ref call and total
    /// confidence as a return value.
    /// </summary>
    public void GetFieldVerifyResultData(ref int pnEngineLevel, ref int pnMinTotalConf)
    {
      m_AMPVerify.amptpGetVerifyOpEngineLevel(ref pnEngineLevel);
      pnMinTotalConf = m_AMPVerify.amptpGetVerifyOpTotalConfidence();
    }

    /// <summary>
    /// Reads one character of the verify result in m_ampMRI. Example: with lastchar = 10, charPos 9
    /// returns 0 and fills all four outputs, while charPos 10 or -1 returns E_INVALIDARG and leaves
    /// the ref arguments unchanged.
    /// </summary>
    public int getVerifyMICRData(int charPos, ref byte pbyResult, ref byte pbyBestAlternate, ref int nConfidence, ref int nXPos)
    {
      int nStatus;

      // The non-short-circuit | evaluates both comparisons, which is harmless because neither
      // indexes an array.
      if ((charPos < 0) | (charPos >= m_ampMRI.lastchar))
      {
        nStatus = E_INVALIDARG;
      }
      else
      {
        pbyResult = m_ampMRI.resultchar[charPos];
        pbyBestAlternate = m_ampMRI.bestchar[charPos];
        nConfidence = m_ampMRI.percent[charPos];
        nXPos = m_ampMRI.char_x[charPos];
        nStatus = 0;
      }
      return (nStatus);
    }

    /// <summary>
    /// Stored only; this member does not apply it to any operation.
    /// </summary>
    public void SetTimeout(double dblTimeout)
    {
      m_micr_dblTimeout = dblTimeout;
    }

    public void SetDoRepair(int nDoRepair)
    {
      m_micr_nDoRepair = nDoRepair;
    }

    public void SetDoImageRepair(int nDoImageRepair)
    {
      m_micr_nDoImageRepair = nDoImageRepair;
    }

    /// <summary>
    /// VerifyMICRField passes this value to the engine on each call, but only when it is neither
    /// null nor empty.
    /// </summary>
    public void SetAppDirectory(string pszAppDirectory)
    {
      m_micr_szAppDirectory = pszAppDirectory;
    }

    public void SetBottomCropDistance(double dblCropDistance)
    {
      m_micr_dblCropDistance = dblCropDistance;
    }

    public void SetMICRCode(int nMICRCode)
    {
      m_micr_nCode = nMICRCode;
    }

    public void SetMICRRules(int nMICRRules)
    {
      m_micr_nRules = nMICRRules;
    }

    public void SetDoSubDirectories(int nSubDir)
    {
      m_micr_nMICRSubDir = nSubDir;
    }

    public void SetDoPrescale(int nPrescale)
    {
      m_micr_nMICRPrescale = nPrescale;
    }

    public void SetRoutingSort(int nRoutingSort)
    {
      m_micr_nMICRRoutingSort = nRoutingSort;
    }

    /// <summary>
    /// Stores both values; the imagePrep and blackEdge properties expose the same fields.
    /// </summary>
    public void SetDoImagePrep(int nImagePrep, int nBlackEdge)
    {
      m_micr_nMICRImagePrep = nImagePrep;
      m_micr_nBlackEdge = nBlackEdge;
    }

    /// <summary>
    /// Same as getVerifyMICRData, but reads the read result in m_ampMICRInfo, bounded by its
    /// lastchar.
    /// </summary>
    public int getMICRData(int charPos, ref byte pbyResult, ref byte pbyBestAlternate, ref int nConfidence, ref int nXPos)
    {
      int nStatus;

      if ((charPos < 0) | (charPos >= m_ampMICRInfo.lastchar))
      {
        nStatus = E_INVALIDARG;
      }
      else
      {
        pbyResult = m_ampMICRInfo.resultchar[charPos];
        pbyBestAlternate = m_ampMICRInfo.bestchar[charPos];
        nConfidence = m_ampMICRInfo.percent[charPos];
        nXPos = m_ampMICRInfo.char_x[charPos];
        nStatus = 0;
      }
      return (nStatus);
    }

    /// <summary>
    /// The bounds come from the four array lengths, not from lastchar, and lastchar is never
    /// changed. A character written at or beyond the current lastchar can therefore be stored but
    /// is not returned by getMICRData or counted in nReadCount.
    /// </summary>
    public int setMICRData(int charPos, ref byte pbyResult, ref byte pbyBestAlternate, ref int nConfidence, ref int nXPos)
    {
      int nStatus;

      // Each array is checked on its own, so an index that fits resultchar but not a shorter
      // percent array is still rejected before anything is written.
      if (charPos < 0)
      {
        nStatus = E_INVALIDARG;
      }
      else if (charPos >= m_ampMICRInfo.resultchar.Length)
      {
        nStatus = E_INVALIDARG;
      }
      else if (charPos >= m_ampMICRInfo.bestchar.Length)
      {
        nStatus = E_INVALIDARG;
      }
      else if (charPos >= m_ampMICRInfo.percent.Length)
      {
        nStatus = E_INVALIDARG;
      }
      else if (charPos >= m_ampMICRInfo.char_x.Length)
      {
        nStatus = E_INVALIDARG;
      }
      else
      {
        // All four writes happen only after every check has passed, so a rejected call never
        // leaves a partially updated position.
        m_ampMICRInfo.resultchar[charPos] = pbyResult;
        m_ampMICRInfo.bestchar[charPos] = pbyBestAlternate;
        m_ampMICRInfo.percent[charPos] = nConfidence;
        m_ampMICRInfo.char_x[charPos] = nXPos;
        nStatus = 0;
      }

      return (nStatus);
    }

    public void SetVerifyRetry(int nVerifyRetry)
    {
      m_micr_nVerifyRetry = nVerifyRetry;
    }

    /// <summary>
    /// Stores all three values; enableImageFilter, imageFilterType and imageFilterThreshold expose
    /// the same fields.
    /// </summary>
    public void SetImageFilter(int nEnable, int nType, int nThreshold)
    {
      m_micr_nMICRFilterEnable = nEnable;
      m_micr_nMICRFilterType = nType;
      m_micr_nMICRFilterThresh = nThreshold;
    }

    /// <summary>
    /// OCR-A and OCR-B share one numeric field, so whichever of SetOCRAEnable or SetOCRBEnable runs
    /// last sets OCRNumeric.
    /// </summary>
    public void SetOCRAEnable(int nEnable, int nNumeric)
    {
      m_micr_nMICROCRAEnable = nEnable;
      m_micr_nMICROCRNumeric = nNumeric;
    }

    public void SetOCRBEnable(int nEnable, int nNumeric)
    {
      m_micr_nMICROCRBEnable = nEnable;
      m_micr_nMICROCRNumeric = nNumeric;
    }

    public void SetCMC7Enable(int nEnable)
    {
      m_micr_nMICRCMC7Enable = nEnable;
    }

    public void SetRotate(int nRotate)
    {
      m_micr_nRotate = nRotate;
    }

    public int enableComboMode
    {
      get
      {
        return m_micr_nCombo;
      }

      set
      {
        m_micr_nCombo = value;
      }
    }

    public int comboChars
    {
      get
      {
        return m_micr_nComboChars;
      }

      set
      {
        m_micr_nComboChars = value;
      }
    }

    public int forceMICRResolution
    {
      get
      {
        return m_micr_nForceResolution;
      }

      set
      {
        m_micr_nForceResolution = value;
      }
    }

    public int resolution
    {
      get
      {
        return m_micr_nResolution;
      }

      set
      {
        m_micr_nResolution = value;
      }
    }

    public int imagePrep
    {
      get
      {
        return m_micr_nMICRImagePrep;
      }

      set
      {
        m_micr_nMICRImagePrep = value;
      }
    }

    public int blackEdge
    {
      get
      {
        return m_micr_nBlackEdge;
      }

      set
      {
        m_micr_nBlackEdge = value;
      }
    }

    public int enableImageFilter
    {
      get
      {
        return m_micr_nMICRFilterEnable;
      }

      set
      {
        m_micr_nMICRFilterEnable = value;
      }
    }

    /// <summary>
    /// enableFullPage, enableCameraMode and enableScannerMode have no Set method in this class;
    /// these properties are their only accessors here.
    /// </summary>
    public int enableFullPage
    {
      get
      {
        return m_micr_nMICRReadPage;
      }

      set
      {
        m_micr_nMICRReadPage = value;
      }
    }

    public int enableCameraMode
    {
      get
      {
        return m_micr_nMICRCameraMode;
      }

      set
      {
        m_micr_nMICRCameraMode = value;
      }
    }

    public int enableScannerMode
    {
      get
      {
        return m_micr_nMICRScannerMode;
      }

      set
      {
        m_micr_nMICRScannerMode = value;
      }
    }

    public int imageFilterType
    {
      get
      {
        return m_micr_nMICRFilterType;
      }

      set
      {
        m_micr_nMICRFilterType = value;
      }
    }

    public int imageFilterThreshold
    {
      get
      {
        return m_micr_nMICRFilterThresh;
      }

      set
      {
        m_micr_nMICRFilterThresh = value;
      }
    }

    public int OCRAEnable
    {
      get
      {
        return m_micr_nMICROCRAEnable;
      }

      set
      {
        m_micr_nMICROCRAEnable = value;
      }
    }

    public int OCRBEnable
    {
      get
      {
        return m_micr_nMICROCRBEnable;
      }

      set
      {
        m_micr_nMICROCRBEnable = value;
      }
    }

    public int OCRNumeric
    {
      get
      {
        return m_micr_nMICROCRNumeric;
      }

      set
      {
        m_micr_nMICROCRNumeric = value;
      }
    }

    /// <summary>
    /// Setting 0 also clears the OCR-A, OCR-B, CMC7 and numeric flags. Any other value leaves those
    /// flags as they were, so they have to be set separately.
    /// </summary>
    public int OCRCode
    {
      get
      {
        return m_micr_nMICROCRCode;
      }

      set
      {
        m_micr_nMICROCRCode = value;
        if (m_micr_nMICROCRCode == 0)
        {
          m_micr_nMICROCRAEnable =0;
          m_micr_nMICROCRBEnable = 0;
          m_micr_nMICRCMC7Enable = 0;
          m_micr_nMICROCRNumeric = 0;
      }
      }
    }

    public int CMC7Enable
    {
      get
      {
        return m_micr_nMICRCMC7Enable;
      }

      set
      {
        m_micr_nMICRCMC7Enable = value;
      }
    }

    public Double cropDistance
    {
      get
      {
        return m_micr_dblCropDistance;
      }

      set
      {
        m_micr_dblCropDistance = value;
      }
    }

    /// <summary>
    /// Filled by VerifyMICRField on success and reset to 0.0 at the start of each call, so a value
    /// set here lasts only until the next verify.
    /// </summary>
    public Double skew
    {
      get
      {
        return m_micr_dblSkew;
      }

      set
      {
        m_micr_dblSkew = value;
      }
    }

    public int done180
    {
      get
      {
        return m_micr_nDone180;
      }

      set
      {
        m_micr_nDone180 = value;
      }
    }

    public int doneRepair
    {
      get
      {
        return m_micr_nDoneRepair;
      }

      set
      {
        m_micr_nDoneRepair = value;
      }
    }

    /// <summary>
    /// VerifyMICRField resets this to 0 and never refills it, so any nonzero value comes only from
    /// this setter.
    /// </summary>
    public int doneImageUpdate
    {
      get
      {
        return m_micr_nDoneUpdate;
      }

      set
      {
        m_micr_nDoneUpdate = value;
      }
    }

    /// <summary>
    /// Like doneImageUpdate, this is reset to 0 by VerifyMICRField and otherwise changed only
    /// through this setter.
    /// </summary>
    public int doneCombo
    {
      get
      {
        return m_micr_nDoneCombo;
      }

      set
      {
        m_micr_nDoneCombo = value;
      }
    }

    public void SetDoImageUpdate(int nDoImageUpdate)
    {
      m_micr_nDoImageUpdate = nDoImageUpdate;
    }

    // Public method FormatMICRFields()
     public int FormatMICRFields(string strSource, int nFilter, string strTranslate, ref string pszOutput, ref string pszAuxOnUs, ref string pszEPC, ref string pszRoute, ref string pszOnUs, ref string pszAmount)
    {
      int nStatus;

      // A null strTranslate throws at .Length. Otherwise both branches call ampFormatMICRFields
      // with the same arguments and return its status unchanged.
      if (strTranslate.Length == 0)
      {
        nStatus = AmpLibAPI.ampFormatMICRFields(strSource, nFilter, "", ref pszOutput, ref pszAuxOnUs, ref pszEPC, ref pszRoute, ref pszOnUs, ref pszAmount);
      }
      else
      {
        nStatus = AmpLibAPI.ampFormatMICRFields(strSource, nFilter, strTranslate, ref pszOutput, ref pszAuxOnUs, ref pszEPC, ref pszRoute, ref pszOnUs, ref pszAmount);
      }

      return (nStatus);
    }

    // Public method AssembleMICR()
     public int AssembleMICR(string strAuxOnUs, string strEPC, string strRoute, string strOnUs, string strAmount, string strTranslation, ref string pstrOutputMICR)
     {
       // Passes the five field strings and the translation to ampAssembleMICR. That call sets
       // pstrOutputMICR, and its status is returned as is.
       return(AmpLibAPI.ampAssembleMICR(strAuxOnUs, strEPC, strRoute, strOnUs, strAmount, strTranslation, ref pstrOutputMICR));
     }

    public int getMICRFields(ref string pszAll, ref string pszAccount, ref string pszEPC, ref string pszRoute, ref string pszCheck, ref string pszAmount)
    {
      int nStatus;
      // A fresh local structure receives the parsed fields, so m_ampMICRInfo itself is only read,
      // apart from being passed by ref.
      AmpLibAPI.ampMICRINFO localpMICRInfo = new AmpLibAPI.ampMICRINFO();
      int ampStatus = AmpLibAPI.AMP_OK;

      // Initialize
      localpMICRInfo.Initialize();

      // Call the native method to parse the results
      ampStatus = AmpLibAPI.ampParseMicr(ref m_ampMICRInfo, ref localpMICRInfo);
      if (ampStatus != AmpLibAPI.AMP_OK)
      {
        // On a parse error the ref outputs are left untouched and the parser's status is returned.
        nStatus = ampStatus;
      }
      else
      {
        // pszAll is the full read line taken from m_ampMICRInfo, while the other outputs come from
        // the parsed local structure.
        pszAll = BytesToString(m_ampMICRInfo.resultchar);
        pszAccount = BytesToString(localpMICRInfo.account);
        pszEPC = BytesToString(localpMICRInfo.epc);
        pszRoute = BytesToString(localpMICRInfo.route);
        pszCheck = BytesToString(localpMICRInfo.check);
        pszAmount = BytesToString(localpMICRInfo.amount);
        nStatus = ampStatus;
      }
      return (nStatus);
    }
  }
}
