/*
 * Runs the native MICR reads for camera and scanner images and keeps their results on the object
 * for later queries. ReadCameraEx and ReadScanner turn buffer numbers into image handles in
 * m_pImageArray, where -1 means the work image for a front input and no buffer everywhere else.
 * They then free and recreate each requested output slot, call the native reader, and copy the
 * MICR record, read region, skew and flags into fields. GetReadCameraResults and
 * GetMoreReadCameraResults read m_CameraResult2, and GetReadScannerResults reads m_ScannerResult,
 * so each shows only what its matching read call last wrote. Native failures come back as an
 * integer status, and buffer numbers outside -1..9 throw.
 */
using System;
using ceTe.DynamicPDF.Rasterizer;
using System.Runtime.InteropServices;


namespace AmpLibNetClasses
{
    public partial class AmpLibNet
    {
        /// <summary>
        /// Runs a camera MICR read on up to two input images and can fill up to four output slots,
        /// two colour and two gray. The result string comes back in pVal, and its last index as
        /// reported by the native code comes back in nCount. Returns 0 on success or the first
        /// nonzero status met along the way. Needs m_pWorkImage to be set, and refills
        /// m_CameraResult2 for the two Get...ReadCameraResults calls.
        /// </summary>
        public int ReadCameraEx(int nFrontInput, int nBackInput, int nFrontOutput, int nBackOutput,
            string options, ref string pVal, ref int nCount, int nFrontGrayOutput, int nBackGrayOutput)
        {
            // Holds the status and also acts as the gate for every later stage: once it is
            // nonzero, each remaining buffer stage falls into an empty branch, and that first
            // failure code is the one returned.
            int nRetVal;
            int nIndex;
            // Handles left at zero are passed to the native call as zero, which is how a side with
            // no buffer is expressed.
            System.IntPtr pFrontInput = new IntPtr(0);
            System.IntPtr pBackInput = new IntPtr(0);
            System.IntPtr pFrontOutput = new IntPtr(0);
            System.IntPtr pBackOutput = new IntPtr(0);
            System.IntPtr pFrontGrayOutput = new IntPtr(0);
            System.IntPtr pBackGrayOutput = new IntPtr(0);

            // Filled by the native call and used only in the trace output; callers get the result
            // text from m_ampMICRInfo through pVal instead.
            string strResult = "";
            // Working copy of the MICR record. It replaces m_ampMICRInfo only after the native
            // call has been reached.
            AmpLibAPI.ampMICRINFO MICRinfo = new AmpLibAPI.ampMICRINFO();

            //Start trace if debug is on
            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("You have called ReadCameraEx!\r\n");
            }

            //Check if any of the output buffers are the same
            if ((nFrontOutput != -1) && (nFrontOutput == nFrontGrayOutput
                || nFrontOutput == nBackGrayOutput))
            {
                // A colour output slot may not match either gray output slot. For example,
                // nFrontOutput 3 with nBackGrayOutput 3 ends here. A value of -1 is exempt, so two
                // unused buffers never clash. None of the reset steps below run on this path.
                nRetVal = (int)AmpLibAPI.AmpLibErrors.AMPERR_ILLEGAL_GRAY_BUFFER;
            }
            else if ((nBackOutput != -1) && (nBackOutput == nFrontGrayOutput
                || nBackOutput == nBackGrayOutput))
            {
                nRetVal = (int)AmpLibAPI.AmpLibErrors.AMPERR_ILLEGAL_GRAY_BUFFER;
            }
            else if ((nFrontOutput != -1) && (nFrontOutput == nBackOutput))
            {
                // Front and back colour outputs may not share one slot. This check returns the
                // same gray-buffer error code as the gray checks.
                nRetVal = (int)AmpLibAPI.AmpLibErrors.AMPERR_ILLEGAL_GRAY_BUFFER;
            }
            else if ((nFrontGrayOutput != -1) && (nFrontGrayOutput == nBackGrayOutput))
            {
                // The two gray outputs may not share a slot either. Input numbers are not compared
                // here, so an input may name the same slot as an output.
                nRetVal = (int)AmpLibAPI.AmpLibErrors.AMPERR_ILLEGAL_GRAY_BUFFER;
            }
            else
            {
                
                // The reset starts only after the slot checks pass. m_ampMICRInfo is reset, then
                // the local record is initialised and zeroed.
                nInitMicrInfo(ref m_ampMICRInfo);
                MICRinfo.Initialize();
                MICRinfo.ZeroMemory();

                // Zeroing here means that if the read later fails before the native call,
                // GetReadCameraResults and GetMoreReadCameraResults report zeros rather than the
                // previous read.
                m_CameraResult2.ZeroMemory();
                
                //This is a bit of a hack - but it works
                StringToBytes(m_micr_szAppDirectory + "\\storage.dat", ref MICRinfo.infile);
                StringToBytes("", ref MICRinfo.outfile);
                // With no work image, every buffer and native step is skipped, and the function
                // returns AMPERR_NO_IMAGE with the reset records.
                if (m_pWorkImage == (System.IntPtr)0)
                {
                    nRetVal = (int)AmpLibAPI.AmpLibErrors.AMPERR_NO_IMAGE;
                }
                else
                {
                    nRetVal = 0;
                    // This comes after ZeroMemory; in the other order the zeroing would wipe the
                    // parameters nSetupMICRParam puts into the record.
                    nSetupMICRParam(ref MICRinfo);
                    
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Input Buffer images - front: " + nFrontInput
                            + ", back: " + nBackInput + " \r\n");
                        DbgPrint("      Output Buffer images - front: " + nFrontOutput
                            + ", back: " + nBackOutput + " \r\n");
                        DbgPrint("      Output Gray Buffer images - front: " + nFrontGrayOutput
                            + ", back: " + nBackGrayOutput + " \r\n");
                    }

                    //Input Buffers
                    if (nFrontInput == -1)
                    {
                        // Front input -1 reads the current work image directly rather than a
                        // numbered slot.
                        pFrontInput = m_pWorkImage;
                    }
                    else if ((nFrontInput >= 0) && (nFrontInput <= 9))
                    {
                        // The slot value is taken as it stands, with no check for zero, so an
                        // empty slot passes a zero front image to the native call.
                        pFrontInput = m_pImageArray[nFrontInput];
                    }
                    else
                    {
                        if (m_nDebugTraceEnable != 0)
                        {
                            DbgPrint("      Error - Illegal front input buffer. \r\n");
                        }
                        // No slot has been touched yet at this point, so throwing here leaves
                        // m_pImageArray as it was.
                        throw new System.Exception("ampImage: ReadCameraEx - illegal front input buffer.");
                    }

                    if (nBackInput == -1)
                    {
                        // Back input -1 passes no back image, which lets a one-sided read go
                        // ahead.
                        pBackInput = (System.IntPtr)0;
                    }
                    else if ((nBackInput >= 0) && (nBackInput <= 9))
                    {
                        pBackInput = m_pImageArray[nBackInput];
                    }
                    else
                    {
                        if (m_nDebugTraceEnable != 0)
                        {
                            DbgPrint("      Error - Illegal back input buffer. \r\n");
                        }
                        throw new System.Exception("ampImage: ReadCameraEx - illegal back input buffer.");
                    }
                    // Both sizes start at zero before each create call and come back through ref;
                    // this code does not read them afterwards.
                    int nMaxWidth;
                    int nMaxHeight;
                    //Output buffers
                    if (nFrontOutput == -1)
                    {
                        pFrontOutput = (System.IntPtr)0;
                    }
                    else if ((nFrontOutput >= 0) && (nFrontOutput <= 9))
                    {
                        // Output slots are always rebuilt: any image already in the slot is freed,
                        // and a fresh work image is created in its place.
                        pFrontOutput = m_pImageArray[nFrontOutput];

                        //If this output buffer is already there, free it, and create a new one
                        if (pFrontOutput != (System.IntPtr)0)
                        {
                            // If the free fails, the slot keeps its old handle, the status stays
                            // nonzero, and all later stages are skipped.
                            nRetVal = AmpLibAPI.ampFreeImage(ref pFrontOutput);
                            if (nRetVal != 0)
                            {
                                //Get Out of here
                            }
                            else
                            {
                                // The slot is cleared before the create call, so if the create
                                // fails the slot is left at zero instead of holding the freed
                                // handle.
                                m_pImageArray[nFrontOutput] = (System.IntPtr)0;
                                nMaxWidth = 0;
                                nMaxHeight = 0;
                                nRetVal = AmpLibAPI.ampCreateWorkImage(ref pFrontOutput, ref nMaxWidth, ref nMaxHeight);
                                
                                if (nRetVal != 0)
                                {
                                    //Get Out of here
                                }
                                else
                                {
                                    // The slot is written only after a successful create, so
                                    // m_pImageArray always points at a live image or is cleared,
                                    // never at a half-built one.
                                    m_pImageArray[nFrontOutput] = pFrontOutput;
                                }
                            }
                        }
                        else if (pFrontOutput == (System.IntPtr)0)
                        {
                            nMaxHeight = 0;
                            nMaxWidth = 0;
                            // An empty slot just gets a new work image. The slot is updated only
                            // when the create call returns 0.
                            nRetVal = AmpLibAPI.ampCreateWorkImage(ref pFrontOutput, ref nMaxHeight, ref nMaxWidth);
                            if (nRetVal != 0)
                            {
                                //Get Out of here
                            }
                            else
                            {
                                m_pImageArray[nFrontOutput] = pFrontOutput;
                            }
                        }
                    }
                    else
                    {
                        if (m_nDebugTraceEnable != 0)
                        {
                            DbgPrint("      Error - Illegal front output buffer. \r\n");
                        }
                        // Both inputs have been resolved, but no output slot has changed yet.
                        throw new System.Exception("ampImage: ReadCameraEx - illegal front output buffer.");
                    }

                    // Each later stage first tests the status, so a failed free or create in an
                    // earlier stage stops the rest and its code is returned.
                    if (nRetVal != 0)
                    {
                        //Get Out of here
                    }
                    else if (nBackOutput == -1)
                    {
                        pBackOutput = (System.IntPtr)0;
                    }
                    else if ((nBackOutput >= 0) && (nBackOutput <= 9))
                    {
                        // Same free-then-recreate handling as the front output, applied to the
                        // back output slot.
                        pBackOutput = m_pImageArray[nBackOutput];
                        if (pBackOutput != (System.IntPtr)0)
                        {
                            nRetVal = AmpLibAPI.ampFreeImage(ref pBackOutput);
                            if (nRetVal != 0)
                            {
                                //Get Out of here
                            }
                            else
                            {
                                // Cleared between the free and the create for the same reason as
                                // the front output.
                                m_pImageArray[nBackOutput] = (System.IntPtr)0;
                                nMaxWidth = 0;
                                nMaxHeight = 0;
                                nRetVal = AmpLibAPI.ampCreateWorkImage(ref pBackOutput, ref nMaxWidth, ref nMaxHeight);
                                if (nRetVal != 0)
                                {
                                    //Get Out of here
                                }
                                else
                                {
                                    m_pImageArray[nBackOutput] = pBackOutput;
                                }
                            }

                        }
                        else
                        {
                            nMaxHeight = 0;
                            nMaxWidth = 0;
                            // Empty back slot: a new work image is created and stored only when
                            // the call returns 0.
                            nRetVal = AmpLibAPI.ampCreateWorkImage(ref pBackOutput, ref nMaxHeight, ref nMaxWidth);
                            if (nRetVal != 0)
                            {
                                //Get Out of here
                            }
                            else
                            {
                                m_pImageArray[nBackOutput] = pBackOutput;
                            }
                        }
                    }
                    else
                    {
                        if (m_nDebugTraceEnable != 0)
                        {
                            DbgPrint("      Error - Illegal back output buffer. \r\n");
                        }
                        // Throwing here leaves the front output slot already holding its newly
                        // created blank image.
                        throw new System.Exception("ampImage: ReadCameraEx - illegal back output buffer.");
                    }

                    //Gray Output Buffer
                    if (nRetVal != 0)
                    {
                        //Get Out of here
                    }
                    else if (nFrontGrayOutput == -1)
                    {
                        pFrontGrayOutput = (System.IntPtr)0;
                    }
                    else if ((nFrontGrayOutput >= 0) && (nFrontGrayOutput <= 9))
                    {
                        // Same rebuild rule as the colour outputs, except that gray slots are
                        // filled through ampCreateGrayWorkImage.
                        pFrontGrayOutput = m_pImageArray[nFrontGrayOutput];

                        //If this output buffer is already there, free it, and create a new one
                        if (pFrontGrayOutput != (System.IntPtr)0)
                        {
                            // A failed free leaves the gray slot unchanged and carries the error
                            // code forward.
                            nRetVal = AmpLibAPI.ampFreeImage(ref pFrontGrayOutput);
                            if (nRetVal != 0)
                            {
                                //Get Out of here
                            }
                            else
                            {
                                m_pImageArray[nFrontGrayOutput] = (System.IntPtr)0;
                                nMaxWidth = 0;
                                nMaxHeight = 0;
                                // Recreated as a gray work image once the old handle is freed and
                                // the slot is cleared.
                                nRetVal = AmpLibAPI.ampCreateGrayWorkImage(ref pFrontGrayOutput, ref nMaxWidth, ref nMaxHeight);
                                if (nRetVal != 0)
                                {
                                    //Get Out of here
                                }
                                else
                                {
                                    m_pImageArray[nFrontGrayOutput] = pFrontGrayOutput;
                                }
                            }
                        }
                        else if (pFrontGrayOutput == (System.IntPtr)0)
                        {
                            nMaxHeight = 0;
                            nMaxWidth = 0;
                            // Empty gray slot: a gray work image is created and stored only when
                            // the call succeeds.
                            nRetVal = AmpLibAPI.ampCreateGrayWorkImage(ref pFrontGrayOutput, ref nMaxHeight, ref nMaxWidth);
                            if (nRetVal != 0)
                            {
                                //Get Out of here
                            }
                            else
                            {
                                m_pImageArray[nFrontGrayOutput] = pFrontGrayOutput;
                            }
                        }
                    }
                    else
                    {
                        if (m_nDebugTraceEnable != 0)
                        {
                            DbgPrint("      Error - Illegal front gray output buffer. \r\n");
                        }
                        // Both colour output slots may already have been replaced before this
                        // throw.
                        throw new System.Exception("ampImage: ReadCameraEx - illegal front gray output buffer.");
                    }

                    if (nRetVal != 0)
                    {
                        //Get Out of here
                    }
                    else if (nBackGrayOutput == -1)
                    {
                        pBackGrayOutput = (System.IntPtr)0;
                    }
                    else if ((nBackGrayOutput >= 0) && (nBackGrayOutput <= 9))
                    {
                        // Back gray output follows the same steps as the front gray output.
                        pBackGrayOutput = m_pImageArray[nBackGrayOutput];
                        if (pBackGrayOutput != (System.IntPtr)0)
                        {
                            nRetVal = AmpLibAPI.ampFreeImage(ref pBackGrayOutput);
                            if (nRetVal != 0)
                            {
                                //Get Out of here
                            }
                            else
                            {
                                m_pImageArray[nBackGrayOutput] = (System.IntPtr)0;
                                nMaxWidth = 0;
                                nMaxHeight = 0;
                                // Recreated as a gray image after the slot is cleared, so a failed
                                // create leaves zero in the slot.
                                nRetVal = AmpLibAPI.ampCreateGrayWorkImage(ref pBackGrayOutput, ref nMaxWidth, ref nMaxHeight);
                                if (nRetVal != 0)
                                {
                                    //Get Out of here
                                }
                                else
                                {
                                    m_pImageArray[nBackGrayOutput] = pBackGrayOutput;
                                }
                            }
                        }
                        else 
                        {
                            nMaxHeight = 0;
                            nMaxWidth = 0;
                            // Empty back gray slot: created and stored only on success.
                            nRetVal = AmpLibAPI.ampCreateGrayWorkImage(ref pBackGrayOutput, ref nMaxHeight, ref nMaxWidth);
                            if (nRetVal != 0)
                            {
                                //Get Out of here
                            }
                            else
                            {
                                m_pImageArray[nBackGrayOutput] = pBackGrayOutput;
                            }
                        }
                    }
                    else
                    {
                        if (m_nDebugTraceEnable != 0)
                        {
                            DbgPrint("      Error - Illegal back gray output buffer. \r\n");
                        }
                        // Every colour and front gray output slot requested before this one has
                        // already been rebuilt when this throw happens.
                        throw new System.Exception("ampImage: ReadCameraEx - illegal back gray output buffer.");
                    }

                    // The native read is reached only when every buffer was resolved and every
                    // free and create call returned 0.
                    if (nRetVal == 0)
                    {
                        if (m_nDebugTraceEnable != 0)
                        {
                            DbgPrint("      Input workimages - front: " + pFrontInput + ", back: " + pBackInput + " \r\n");
                            DbgPrint("      Output workimages - front: " + pFrontOutput + ", back: " + pBackOutput + " \r\n");
                            DbgPrint("      Output gray workimages - front: " + pFrontGrayOutput + ", back: " + pBackGrayOutput + " \r\n");
                        }

                        if (m_nDebugTraceEnable != 0)
                        {
                            DbgPrint("      Input options: " + options + " \r\n");
                        }
                        // Passes all six handles, the options text and the MICR record by ref. The
                        // native code fills strResult, m_CameraResult2 and MICRinfo, and its
                        // status becomes the return value.
                        nRetVal = AmpLibAPI.ampReadCameraEx(ref pFrontInput, ref pBackInput, options, ref strResult, ref pFrontOutput, ref pBackOutput,
                            ref m_CameraResult2, ref MICRinfo, ref pFrontGrayOutput, ref pBackGrayOutput);
                        if (nRetVal == 0)
                        {
                            // lastchar from the native record is used as the index of the
                            // terminating zero, clamped into the array. For example, with a
                            // 64-byte array, lastchar 70 or -1 becomes 63.
                            nIndex = MICRinfo.lastchar;
                            if ((nIndex < 0) || (nIndex >= MICRinfo.resultchar.Length))
                            {
                                nIndex = MICRinfo.resultchar.Length - 1;
                            }
                            //This is very subtle.  Make sure the last character of the results is a zero
                            MICRinfo.resultchar[nIndex] = 0;
                        }

                        // The read region is rebuilt from the percent array as left and top plus
                        // width and height. For example, a left of 10 with a width of 50 gives a
                        // right edge of 60.
                        m_micr_nRegionLeft = MICRinfo.percent[MICR_XROI_INDEX];
                        m_micr_nRegionRight = m_micr_nRegionLeft + MICRinfo.percent[MICR_DXROI_INDEX];
                        m_micr_nRegionTop = MICRinfo.percent[MICR_YROI_INDEX];
                        m_micr_nRegionBottom = m_micr_nRegionTop + MICRinfo.percent[MICR_DYROI_INDEX];

                        // This runs whether or not the native read succeeded, so the region fields
                        // and m_ampMICRInfo always reflect whatever the native call left in
                        // MICRinfo.
                        m_ampMICRInfo = MICRinfo;
                    }
                }
            }
            // The status is captured here so the tracing below cannot change what the caller gets
            // back.
            int nResult = nRetVal;
            if (nRetVal == 0)
            {
                // Skew and the 180 and repair flags are updated only after a successful read; on
                // failure they keep the values from the previous call.
                m_micr_dblSkew = m_ampMICRInfo.Skew;
                m_micr_nDone180 = m_ampMICRInfo.Done180;
                m_micr_nDoneRepair = m_ampMICRInfo.DoneRepair;
            }
            // Lists the results of the read. DoneCombo and DoneImageUpdate are printed from fields
            // that this method does not set.
            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("Post ReadCameraEx Parameters\r\n");
                DbgPrint("      Status = " + nRetVal + "\r\n");
                DbgPrint("      MICR Results = " + strResult + "\r\n");
                DbgPrint("      DoneRepair = " + m_ampMICRInfo.DoneRepair + "\r\n");
                DbgPrint("      Done180 = " + m_ampMICRInfo.Done180 + "\r\n");
                DbgPrint("      DoneCombo = " + m_micr_nDoneCombo + "\r\n");
                DbgPrint("      DoneImageUpdate = " + m_micr_nDoneUpdate + "\r\n");
                DbgPrint("      Skew = " + m_ampMICRInfo.Skew + "\r\n");
                DbgPrint("      MicrOK = " + m_CameraResult2.MICROK + "\r\n");
                DbgPrint("      MicrConfidence = " + m_CameraResult2.MICRCONF + "\r\n");
                DbgPrint("      ImagesOK = " + m_CameraResult2.IMAGESOK + "\r\n");
                DbgPrint("      ImageTooDark = " + m_CameraResult2.IMG2DARK + "\r\n");
                DbgPrint("      ImageTooLight = " + m_CameraResult2.IMG2LIGHT + "\r\n");
                DbgPrint("      ImageNotSize = " + m_CameraResult2.IMGNOTSIZE + "\r\n");
                DbgPrint("      RearMissing = " + m_CameraResult2.REARMISSING + "\r\n");
                DbgPrint("      FrontMissing = " + m_CameraResult2.FRONTMISSING + "\r\n");
                
                DbgPrint("      Orientation = " + m_CameraResult2.ORIENTATION + "\r\n");
                DbgPrint("      nResX = " + m_CameraResult2.nResX + "\r\n");
                DbgPrint("      nResY = " + m_CameraResult2.nResY + "\r\n");
                DbgPrint("      nSpare4 = " + m_CameraResult2.nSpare4 + "\r\n");
                DbgPrint("      nSpare5 = " + m_CameraResult2.nSpare5 + "\r\n");
                DbgPrint("      nSpare6 = " + m_CameraResult2.nSpare6 + "\r\n");
                DbgPrint("      nSpare7 = " + m_CameraResult2.nSpare7 + "\r\n");
                DbgPrint("      nSpare8 = " + m_CameraResult2.nSpare8 + "\r\n");
            }

            // Always filled, even on failure. If the native call was not reached, this is the
            // record reset by nInitMicrInfo, and on a slot conflict it is the record left by the
            // previous call.
            pVal = BytesToString(m_ampMICRInfo.resultchar);
            // nCount is the raw lastchar, not the clamped index used above, so it can fall outside
            // the array range.
            nCount = m_ampMICRInfo.lastchar;

            return nResult;
        }

        //So, we have over maxed the number of parameter allowed in this call.  I know.  I feel bad about it
        public int GetReadCameraResults(ref string strAuxOnUs, ref string strRoute, ref string strOnUs, ref int pnMicrOK,
            ref int pnMicrConf, ref int pnImagesOK, ref int pnImagesTooDark, ref int pnImagesTooLight,
            ref int pnImgNotSize, ref int pnRearMissing, ref int pnFrontMissing)
        {
            // Nothing in this method changes this value, so the call always returns 0.
            int nRetVal = 0;
            string strRetAuxOnUs = "";
            string strRetRoute = "";
            string strRetOnUs = "";

            int nRetMicrOK = 0;
            int nRetMicrConf = 0;
            int nRetImagesOK = 0;
            int nRetImagesTooDark = 0;
            int nRetImagesTooLight = 0;
            int nRetImgNotSize = 0;
            int nRetRearMissing = 0;
            int nRetFrontMissing = 0;

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("ReadCamera Results: \r\n");
            }

            // These values are copied from m_CameraResult2 as the last ReadCameraEx left it. They
            // are zero if that call failed after its reset and before the native read.
            nRetMicrOK = m_CameraResult2.MICROK;
            nRetMicrConf = m_CameraResult2.MICRCONF;
            nRetImagesOK = m_CameraResult2.IMAGESOK;
            nRetImagesTooDark = m_CameraResult2.IMG2DARK;
            nRetImagesTooLight = m_CameraResult2.IMG2LIGHT;
            nRetImgNotSize = m_CameraResult2.IMGNOTSIZE;
            nRetRearMissing = m_CameraResult2.REARMISSING;
            nRetFrontMissing = m_CameraResult2.FRONTMISSING;

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("      MicrOK = " + nRetMicrOK + "\r\n");
                DbgPrint("      MicrConfidence = " + nRetMicrConf + "\r\n");
                DbgPrint("      ImagesOK = " + nRetImagesOK + "\r\n");
                DbgPrint("      ImageTooDark = " + nRetImagesTooDark + "\r\n");
                DbgPrint("      ImageTooLight = " + nRetImagesTooLight + "\r\n");
                DbgPrint("      ImageNotSize = " + nRetImgNotSize + "\r\n");
                DbgPrint("      RearMissing = " + nRetRearMissing + "\r\n");
                DbgPrint("      FrontMissing = " + nRetFrontMissing + "\r\n");
            }

            // The ref parameters are written only after the trace, all from the copied locals.
            pnMicrOK = nRetMicrOK;
            pnMicrConf = nRetMicrConf;
            pnImagesOK = nRetImagesOK;
            pnImagesTooDark = nRetImagesTooDark;
            pnImagesTooLight = nRetImagesTooLight;
            pnImgNotSize = nRetImgNotSize;
            pnRearMissing = nRetRearMissing;
            pnFrontMissing = nRetFrontMissing;

            //Now the strings
            strRetAuxOnUs = BytesToString(m_CameraResult2.AUXONUS);
            // The three MICR field byte arrays from the camera result are turned into strings with
            // the same helper that produces pVal.
            strRetRoute = BytesToString(m_CameraResult2.ROUTE);
            strRetOnUs = BytesToString(m_CameraResult2.ONUS);

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("AuxOnus: " + strRetAuxOnUs + " \r\n");
                DbgPrint("Route: " + strRetRoute + " \r\n");
                DbgPrint("OnUs: " + strRetOnUs + " \r\n");
            }

            // The caller's strings are replaced together at the end.
            strAuxOnUs = strRetAuxOnUs;
            strRoute = strRetRoute;
            strOnUs = strRetOnUs;

            return nRetVal;
        }

        /// <summary>
        /// Get second set of register
        /// </summary>
        public int GetMoreReadCameraResults(ref int pnOrientation, ref int pnOriginX, ref int pnOriginY,
            ref int pnCheckWidth, ref int pnCheckHeight, ref int pnResX, ref int pnResY,
            ref int pnSpare4, ref int pnSpare5, ref int pnSpare6, ref int pnSpare7, ref int pnSpare8)
        {
            // Never changed below, so this method always returns 0.
            int nRetVal = 0;

            int nRetOrientation = 0;
            int nRetOriginX = 0;
            int nRetOriginY = 0;
            int nRetCheckWidth = 0;
            int nRetCheckHeight = 0;
            int nRetResX = 0;
            int nRetResY = 0;
            int nRetSpare4 = 0;
            int nRetSpare5 = 0;
            int nRetSpare6 = 0;
            int nRetSpare7 = 0;
            int nRetSpare8 = 0;

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("More ReadCamera Results: \r\n");
            }

            // Reads the orientation, origin, check size and resolution group of m_CameraResult2.
            // ReadCameraEx does not trace the origin or check size values.
            nRetOrientation = m_CameraResult2.ORIENTATION;
            nRetOriginX = m_CameraResult2.ORIGINX;
            nRetOriginY = m_CameraResult2.ORIGINY;
            nRetCheckWidth = m_CameraResult2.CHECKWIDTH;
            nRetCheckHeight = m_CameraResult2.CHECKHEIGHT;
            nRetResX = m_CameraResult2.nResX;
            nRetResY = m_CameraResult2.nResY;
            nRetSpare4 = m_CameraResult2.nSpare4;
            nRetSpare5 = m_CameraResult2.nSpare5;
            nRetSpare6 = m_CameraResult2.nSpare6;
            nRetSpare7 = m_CameraResult2.nSpare7;
            nRetSpare8 = m_CameraResult2.nSpare8;

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("      Orientation = " + nRetOrientation + "\r\n");
                DbgPrint("      OriginX = " + nRetOriginX + "\r\n");
                DbgPrint("      OriginY = " + nRetOriginY + "\r\n");
                DbgPrint("      CheckWidth = " + nRetCheckWidth + "\r\n");
                DbgPrint("      CheckHeight = " + nRetCheckHeight + "\r\n");
                DbgPrint("      nResX = " + nRetResX + "\r\n");
                DbgPrint("      nResY = " + nRetResY + "\r\n");
                DbgPrint("      Spare4 = " + nRetSpare4 + "\r\n");
                DbgPrint("      Spare5 = " + nRetSpare5 + "\r\n");
                DbgPrint("      Spare6 = " + nRetSpare6 + "\r\n");
                DbgPrint("      Spare7 = " + nRetSpare7 + "\r\n");
                DbgPrint("      Spare8 = " + nRetSpare8 + "\r\n");
            }

            // All twelve outputs are copied straight from the locals read above.
            pnOrientation = nRetOrientation;
            pnOriginX = nRetOriginX;
            pnOriginY = nRetOriginY;
            pnCheckWidth = nRetCheckWidth;
            pnCheckHeight = nRetCheckHeight;
            pnResX = nRetResX;
            pnResY = nRetResY;
            pnSpare4 = nRetSpare4;
            pnSpare5 = nRetSpare5;
            pnSpare6 = nRetSpare6;
            pnSpare7 = nRetSpare7;
            pnSpare8 = nRetSpare8;

            return nRetVal;
        }

        //ReadScanner
        public int ReadScanner(int nFrontInput, int nBackInput, int nFrontOutput, int nBackOutput,
            string options, ref string pVal, ref int nCount)
        {
            // Scanner form of ReadCameraEx. It takes two inputs and two colour outputs, has no
            // gray outputs, and fills m_ScannerResult through ampReadScannerForChecks. No pairwise
            // comparison of output numbers runs before the buffers are prepared.
            int nRetVal;
            int nIndex;
            System.IntPtr pFrontInput = new IntPtr(0);
            System.IntPtr pBackInput = new IntPtr(0);
            System.IntPtr pFrontOutput = new IntPtr(0);
            System.IntPtr pBackOutput = new IntPtr(0);

            string strResult = "";
            AmpLibAPI.ampMICRINFO MICRinfo = new AmpLibAPI.ampMICRINFO();

            //Start trace if debug is on
            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("You have called ReadScanner!\r\n");
            }

            // Unlike ReadCameraEx, these resets run on every call, before any check.
            nInitMicrInfo(ref m_ampMICRInfo);
            MICRinfo.Initialize();
            MICRinfo.ZeroMemory();
            
            // Zeroed so that GetReadScannerResults reports zeros if this call fails before the
            // native read.
            m_ScannerResult.ZeroMemory();

            //This is a bit of a hack - but it works
            StringToBytes(m_micr_szAppDirectory + "\\storage.dat", ref MICRinfo.infile);
            StringToBytes("", ref MICRinfo.outfile);
            // Without a work image the method returns AMPERR_NO_IMAGE and leaves every slot
            // unchanged.
            if (m_pWorkImage == (System.IntPtr)0)
            {
                nRetVal = (int)AmpLibAPI.AmpLibErrors.AMPERR_NO_IMAGE;
            }
            else
            {
                nRetVal = 0;
                // Parameters are set up after zeroing so the zeroing cannot wipe them.
                nSetupMICRParam(ref MICRinfo);
                if (m_nDebugTraceEnable != 0)
                {
                    DbgPrint("      Input Buffer images - front: " + nFrontInput
                        + ", back: " + nBackInput + " \r\n");
                    DbgPrint("      Output Buffer images - front: " + nFrontOutput
                        + ", back: " + nBackOutput + " \r\n");
                }

                //Input Buffers
                if (nFrontInput == -1)
                {
                    // -1 selects the work image as the front input.
                    pFrontInput = m_pWorkImage;
                }
                else if ((nFrontInput >= 0) && (nFrontInput <= 9))
                {
                    // Taken from the slot without checking for zero.
                    pFrontInput = m_pImageArray[nFrontInput];
                }
                else
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Error - Illegal front input buffer. \r\n");
                    }
                    throw new System.Exception("ampImage: ReadScanner - illegal front input buffer.");
                }

                if (nBackInput == -1)
                {
                    // -1 means no back image is passed.
                    pBackInput = (System.IntPtr)0;
                }
                else if ((nBackInput >= 0) && (nBackInput <= 9))
                {
                    pBackInput = m_pImageArray[nBackInput];
                }
                else
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Error - Illegal back input buffer. \r\n");
                    }
                    throw new System.Exception("ampImage: ReadScanner - illegal back input buffer.");
                }
                int nMaxWidth;
                int nMaxHeight;
                //Output buffers
                if (nFrontOutput == -1)
                {
                    pFrontOutput = (System.IntPtr)0;
                }
                else if ((nFrontOutput >= 0) && (nFrontOutput <= 9))
                {
                    // An existing image in the slot is freed and replaced by a new work image.
                    pFrontOutput = m_pImageArray[nFrontOutput];

                    //If this output buffer is already there, free it, and create a new one
                    if (pFrontOutput != (System.IntPtr)0)
                    {
                        // A failed free keeps the old handle in the slot and stops the later
                        // stages.
                        nRetVal = AmpLibAPI.ampFreeImage(ref pFrontOutput);
                        if (nRetVal != 0)
                        {
                            //Get Out of here
                        }
                        else
                        {
                            // Cleared first, so a failed create leaves zero rather than the freed
                            // handle.
                            m_pImageArray[nFrontOutput] = (System.IntPtr)0;
                            nMaxWidth = 0;
                            nMaxHeight = 0;
                            nRetVal = AmpLibAPI.ampCreateWorkImage(ref pFrontOutput, ref nMaxWidth, ref nMaxHeight);
                            if (nRetVal != 0)
                            {
                                //Get Out of here
                            }
                            else
                            {
                                m_pImageArray[nFrontOutput] = pFrontOutput;
                            }
                        }
                    }
                    else if (pFrontOutput == (System.IntPtr)0)
                    {
                        nMaxHeight = 0;
                        nMaxWidth = 0;
                        // An empty slot gets a new work image, stored only on success.
                        nRetVal = AmpLibAPI.ampCreateWorkImage(ref pFrontOutput, ref nMaxHeight, ref nMaxWidth);
                        if (nRetVal != 0)
                        {
                            //Get Out of here
                        }
                        else
                        {
                            m_pImageArray[nFrontOutput] = pFrontOutput;
                        }
                    }
                }
                else
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Error - Illegal front output buffer. \r\n");
                    }
                    // Only the inputs have been resolved at this point, so no slot has changed.
                    throw new System.Exception("ampImage: ReadScanner - illegal front output buffer.");
                }

                // Skipped when the front output stage failed, so its error code is what gets
                // returned.
                if (nRetVal != 0)
                {
                    //Get Out of here
                }
                else if (nBackOutput == -1)
                {
                    pBackOutput = (System.IntPtr)0;
                }
                else if ((nBackOutput >= 0) && (nBackOutput <= 9))
                {
                    // Back output follows the same free-then-recreate steps as the front output.
                    pBackOutput = m_pImageArray[nBackOutput];
                    if (pBackOutput != (System.IntPtr)0)
                    {
                        nRetVal = AmpLibAPI.ampFreeImage(ref pBackOutput);
                        if (nRetVal != 0)
                        {
                            //Get Out of here
                        }
                        else
                        {
                            // Slot cleared between the free and the create.
                            m_pImageArray[nBackOutput] = (System.IntPtr)0;
                            nMaxWidth = 0;
                            nMaxHeight = 0;
                            nRetVal = AmpLibAPI.ampCreateWorkImage(ref pBackOutput, ref nMaxWidth, ref nMaxHeight);

                            if (nRetVal != 0)
                            {
                                //Get Out of here
                            }
                            else
                            {
                                m_pImageArray[nBackOutput] = pBackOutput;
                            }
                        }
                    }
                    else
                    {
                        nMaxHeight = 0;
                        nMaxWidth = 0;
                        // An empty back slot gets a new work image, stored only on success.
                        nRetVal = AmpLibAPI.ampCreateWorkImage(ref pBackOutput, ref nMaxHeight, ref nMaxWidth);
                        if (nRetVal != 0)
                        {
                            //Get Out of here
                        }
                        else
                        {
                            m_pImageArray[nBackOutput] = pBackOutput;
                        }
                    }
                }
                else
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Error - Illegal back output buffer. \r\n");
                    }
                    // By this point the front output slot may already hold its new image.
                    throw new System.Exception("ampImage: ReadScanner - illegal back output buffer.");
                }

                // The native read runs only when every free and create call returned 0.
                if (nRetVal == 0)
                {
                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Input workimages - front: " + pFrontInput + ", back: " + pBackInput + " \r\n");
                        DbgPrint("      Output workimages - front: " + pFrontOutput + ", back: " + pBackOutput + " \r\n");
                    }

                    if (m_nDebugTraceEnable != 0)
                    {
                        DbgPrint("      Input options: " + options + " \r\n");
                    }
                    // The native code fills strResult, m_ScannerResult and MICRinfo, and its
                    // status becomes the return value.
                    nRetVal = AmpLibAPI.ampReadScannerForChecks(ref pFrontInput, ref pBackInput, options, ref strResult,
                                ref  pFrontOutput, ref pBackOutput, ref m_ScannerResult, ref MICRinfo);
                    if (nRetVal == 0)
                    {
                        // The last-character index is clamped into the array before the zero is
                        // written. For example, with a 64-byte array, 70 becomes 63.
                        nIndex = MICRinfo.lastchar;
                        if ((nIndex < 0) || (nIndex >= MICRinfo.resultchar.Length))
                        {
                            nIndex = MICRinfo.resultchar.Length - 1;
                        }
                        //This is very subtle.  Make sure the last character of the results is a zero
                        MICRinfo.resultchar[nIndex] = (byte)0;
                    }
                    
                    // Right and bottom are start plus extent from the percent array, the same as
                    // in ReadCameraEx.
                    m_micr_nRegionLeft = MICRinfo.percent[MICR_XROI_INDEX];
                    m_micr_nRegionRight = m_micr_nRegionLeft + MICRinfo.percent[MICR_DXROI_INDEX];
                    m_micr_nRegionTop = MICRinfo.percent[MICR_YROI_INDEX];
                    m_micr_nRegionBottom = m_micr_nRegionTop + MICRinfo.percent[MICR_DYROI_INDEX];

                    // Copied even if the native read failed, so it holds whatever that call left
                    // in the record.
                    m_ampMICRInfo = MICRinfo;
                }
            }
            // Kept apart so the trace below cannot change the return value.
            int nResult = nRetVal;
            if (nRetVal == 0)
            {
                // Only a successful read updates skew and the 180 and repair flags.
                m_micr_dblSkew = m_ampMICRInfo.Skew;
                m_micr_nDone180 = m_ampMICRInfo.Done180;
                m_micr_nDoneRepair = m_ampMICRInfo.DoneRepair;
            }
            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("Post ReadScanner Parameters\r\n");
                DbgPrint("      Status = " + nRetVal + "\r\n");
                DbgPrint("      MICR Results = " + strResult + "\r\n");
                DbgPrint("      DoneRepair = " + m_ampMICRInfo.DoneRepair + "\r\n");
                DbgPrint("      Done180 = " + m_ampMICRInfo.Done180 + "\r\n");
                DbgPrint("      DoneCombo = " + m_micr_nDoneCombo + "\r\n");
                DbgPrint("      DoneImageUpdate = " + m_micr_nDoneUpdate + "\r\n");
                DbgPrint("      Skew = " + m_ampMICRInfo.Skew + "\r\n");
                DbgPrint("      MicrOK = " + m_ScannerResult.MICROK + "\r\n");
                DbgPrint("      MicrConfidence = " + m_ScannerResult.MICRCONF + "\r\n");
                DbgPrint("      ImagesOK = " + m_ScannerResult.IMAGESOK + "\r\n");
                DbgPrint("      ImageTooDark = " + m_ScannerResult.IMG2DARK + "\r\n");
                DbgPrint("      ImageTooLight = " + m_ScannerResult.IMG2LIGHT + "\r\n");
                DbgPrint("      ImageNotSize = " + m_ScannerResult.IMGNOTSIZE + "\r\n");
                DbgPrint("      RearMissing = " + m_ScannerResult.REARMISSING + "\r\n");
                DbgPrint("      FrontMissing = " + m_ScannerResult.FRONTMISSING + "\r\n");
            }

            // On a failure before the native read, this is the record as reset by nInitMicrInfo at
            // the top of the method.
            pVal = BytesToString(m_ampMICRInfo.resultchar);
            // The raw lastchar is returned, not the clamped index.
            nCount = m_ampMICRInfo.lastchar;

            return nResult;
        }

        //So, we have over maxed the number of parameter allowed in this call.  I know.  I feel bad about it
        public int GetReadScannerResults(ref string strAuxOnUs, ref string strRoute, ref string strOnUs, 
            ref int pnMicrOK, ref int pnMicrConf, ref int pnImagesOK, ref int pnImagesTooDark, 
            ref int pnImagesTooLight, ref int pnImgNotSize, ref int pnRearMissing, ref int pnFrontMissing)
        {
            // Never reassigned, so this always returns 0.
            int nRetVal = 0;
            string strRetAuxOnUs = "";
            string strRetRoute = "";
            string strRetOnUs = "";

            int nRetMicrOK = 0;
            int nRetMicrConf = 0;
            int nRetImagesOK = 0;
            int nRetImagesTooDark = 0;
            int nRetImagesTooLight = 0;
            int nRetImgNotSize = 0;
            int nRetRearMissing = 0;
            int nRetFrontMissing = 0;

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("ReadScanner Results: \r\n");
            }

            // Copies the status fields that ReadScanner last left in m_ScannerResult, or zeros
            // after a failure that reached its reset.
            nRetMicrOK = m_ScannerResult.MICROK;
            nRetMicrConf = m_ScannerResult.MICRCONF;
            nRetImagesOK = m_ScannerResult.IMAGESOK;
            nRetImagesTooDark = m_ScannerResult.IMG2DARK;
            nRetImagesTooLight = m_ScannerResult.IMG2LIGHT;
            nRetImgNotSize = m_ScannerResult.IMGNOTSIZE;
            nRetRearMissing = m_ScannerResult.REARMISSING;
            nRetFrontMissing = m_ScannerResult.FRONTMISSING;

            if (m_nDebugTraceEnable != 0)
            {
                // The trace reads the fields directly rather than the locals, but the values
                // printed are the same.
                DbgPrint("      MicrOK = " + m_ScannerResult.MICROK + "\r\n");
                DbgPrint("      MicrConfidence = " + m_ScannerResult.MICRCONF + "\r\n");
                DbgPrint("      ImagesOK = " + m_ScannerResult.IMAGESOK + "\r\n");
                DbgPrint("      ImageTooDark = " + m_ScannerResult.IMG2DARK + "\r\n");
                DbgPrint("      ImageTooLight = " + m_ScannerResult.IMG2LIGHT + "\r\n");
                DbgPrint("      ImageNotSize = " + m_ScannerResult.IMGNOTSIZE + "\r\n");
                DbgPrint("      RearMissing = " + m_ScannerResult.REARMISSING + "\r\n");
                DbgPrint("      FrontMissing = " + m_ScannerResult.FRONTMISSING + "\r\n");
            }
            
            // The ref outputs are set from the locals only after the trace.
            pnMicrOK = nRetMicrOK;
            pnMicrConf = nRetMicrConf;
            pnImagesOK = nRetImagesOK;
            pnImagesTooDark = nRetImagesTooDark;
            pnImagesTooLight = nRetImagesTooLight;
            pnImgNotSize = nRetImgNotSize;
            pnRearMissing = nRetRearMissing;
            pnFrontMissing = nRetFrontMissing;

            //Now the strings
            strRetAuxOnUs = BytesToString(m_ScannerResult.AUXONUS);
            // Route and on-us byte fields are turned into strings the same way as the camera
            // results.
            strRetRoute = BytesToString(m_ScannerResult.ROUTE);
            strRetOnUs = BytesToString(m_ScannerResult.ONUS);

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("AuxOnus: " + strRetAuxOnUs + " \r\n");
                DbgPrint("Route: " + strRetRoute + " \r\n");
                DbgPrint("OnUs: " + strRetOnUs + " \r\n");
            }

            // All three strings are handed to the caller together at the end.
            strAuxOnUs = strRetAuxOnUs;
            strRoute = strRetRoute;
            strOnUs = strRetOnUs;

            return nRetVal;
        }

    }
}
