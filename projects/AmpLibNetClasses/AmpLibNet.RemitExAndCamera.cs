/*
 * Reads a MICR line and remittance fields from the current work image, and runs a camera read over
 * numbered image buffers, both through AmpLibAPI calls. ReadMICRRemitEx builds MICR settings from
 * the m_micr_* fields and derives a prepared image from m_pWorkImage by scaling, prepping, copying
 * or despeckling it. It passes that image to ampReadMicrRemitEx, spreads the returned regions,
 * strings and confidences into class fields, and can replace m_pWorkImage with the prepared image.
 * ReadCamera checks input and output slot numbers against m_pImageArray, recreates output images
 * and calls ampReadCameraEx. Both store the result structure in m_ampMICRInfo and return the
 * status code, with zero treated as success and 1 when there is no work image.
 */
using System;
using Microsoft.VisualBasic;

namespace AmpLibNetClasses
{
	public partial class AmpLibNet
	{
		// stateful extraction function for MICR and remittance items
		/// <summary>
		/// MICR and Remittance Functions
		/// </summary>
		public int ReadMICRRemitEx(int nRetry, ref string pMicr, ref int nMicrCount, ref string pAmount, ref int nAmountCount, ref string pDate, ref int nDateCount, ref string pCheckNumber, ref int nCheckNumberCount)
		{
			int nRC;
			// Receive the remittance region from ampReadMicrRemitEx as an origin plus width and
			// height; they are turned into left, top, right and bottom edges after a successful
			// read.
			int rxroi=0,rtop=0, rdxroi=0, rdyroi=0;
			AmpLibAPI.ampMICRINFO ampMICRInfo = new AmpLibAPI.ampMICRINFO();
			IntPtr pPrepImage = new IntPtr();
			IntPtr pTempImage = (IntPtr)0;
			IntPtr pScaleImage = (IntPtr)0;
			AmpLibAPI.ampPrepInfo sMICRPrepInfo = new AmpLibAPI.ampPrepInfo();
			AmpLibAPI.ampCARINFO sampCARINFO = new AmpLibAPI.ampCARINFO();
			int nImageHeight=0,nImageWidth=0,nDepth=0;
			int nXResolution=0,nYResolution=0;
			int nLeftOffset=0,nTopOffset=0,nMaxWidth=0,nMaxHeight=0,nPixelDepth=0;
			AmpLibAPI.ampMICRINFO workingMICRInfo;
			// Set only when the prepared image has been scaled, prepped or filtered, so that a
			// plain copy is never written back over the work image.
			bool UsePrepImage;
			int nResult;

			sampCARINFO.Initialize();
			nMicrCount = 0;
			nAmountCount = 0;
			nDateCount = 0;
			nCheckNumberCount = 0;

			// setup containers to hold the region results from the remittance
			// initialize the container and parameter values used in the remittance and MICR sections
			m_micr_nRegionLeft = 0;
			// Every region, confidence and string field is cleared before any work, so a failed
			// read leaves no values from an earlier call, and the amount, date and check number
			// outputs then come back empty with counts of zero.
			m_micr_nRegionTop = 0;
			m_micr_nRegionRight = 0;
			m_micr_nRegionBottom = 0;
			m_micr_dblSkew = 0.0;
			m_micr_nDone180 = 0;
			m_micr_nDoneRepair = 0;
			m_micr_nDoneUpdate = 0;
			m_micr_nDoneCombo = 0;
			m_remitAmount_nRegionLeft = 0;
			m_remitAmount_nRegionRight = 0;
			m_remitAmount_nRegionTop = 0;
			m_remitAmount_nRegionBottom = 0;
			m_remitAmount_nConfidence = 0;
			m_remitAmount_szValue = "";
			m_remitAmount_szAltValue = "";
			m_remitDate_nRegionLeft = 0;
			m_remitDate_nRegionRight = 0;
			m_remitDate_nRegionTop = 0;
			m_remitDate_nRegionBottom = 0;
			m_remitDate_nConfidence = 0;
			m_remitDate_szValue = "";
			m_remitDate_szAltValue = "";
			m_remitNumber_nRegionLeft = 0;
			m_remitNumber_nRegionRight = 0;
			m_remitNumber_nRegionTop = 0;
			m_remitNumber_nRegionBottom = 0;
			m_remitNumber_nConfidence = 0;
			m_remitNumber_szValue = "";
			m_remitNumber_szAltValue = "";

			if (m_nDebugTraceEnable != 0)
				DbgPrint("You have called ReadMICRRemitEx!\r\n");

			// setup working structure
			m_ampMICRInfo.ZeroMemory();

			sampCARINFO.ZeroMemory();

			// Storage path: the app directory gets a trailing backslash if it lacks one, and an
			// empty directory falls back to a fixed install folder. Example: "D:\App" becomes
			// "D:\App\storage.dat", and "D:\App\" gives the same result.
			var sStorageFile = m_micr_szAppDirectory;
			var strLength = sStorageFile.Length;
			if (strLength > 0)
			{
				// The last character is compared as a one-character string against a backslash.
				if (Microsoft.VisualBasic.CompilerServices.Conversions.ToString(sStorageFile[strLength - 1]) != @"\")
				{
					sStorageFile += @"\";
				}

			}
			else
			{
				sStorageFile = @"C:\Program Files\MelsaRia\AmpLib\bin\";
			}

			sStorageFile += "storage.dat";

			// This fills the shared m_ampMICRInfo; the structure actually handed to the read is
			// the local ampMICRInfo, which gets the same path further down.
			StringToBytes(sStorageFile, ref m_ampMICRInfo.infile);
			StringToBytes("", ref m_ampMICRInfo.outfile);

			// Copies the first CODEMAX characters of m_micr_szTranslator as character codes; a
			// shorter string throws IndexOutOfRangeException, and the checked cast throws
			// OverflowException for a code outside 0 to 255.
			for (int i = 0; i < CODEMAX; i++)
				m_ampMICRInfo.translator[i] = checked((byte)Strings.Asc(m_micr_szTranslator[i]));
			// Each m_micr_* switch is reduced to 0 or 1, so any positive value turns the option on
			// and zero or a negative value turns it off.
			if (m_micr_nDoRepair > 0)
				m_ampMICRInfo.Dorepair = 1;
			else
				m_ampMICRInfo.Dorepair = 0;
			m_ampMICRInfo.DoImageRepair = 0;

			if (m_micr_nDo180 > 0)
				m_ampMICRInfo.Do180 = 1;
			else
				m_ampMICRInfo.Do180 = 0;
			if (m_micr_nUseTranslator > 0)
				m_ampMICRInfo.UseTranslator = 1;
			else
				m_ampMICRInfo.UseTranslator = 0;
			m_ampMICRInfo.NoBlanks = m_micr_nNoBlanks;
			m_ampMICRInfo.Code = e_ampOCRE13B;
			m_ampMICRInfo.MinCon = m_micr_nMinCon;
			m_ampMICRInfo.NoRules = m_micr_nNoRules;
			m_ampMICRInfo.Rules = 0;
			m_ampMICRInfo.MaxTime = m_micr_lMaxTime;
			m_ampMICRInfo.StartTime = 0;
			// A resolution is forced only when m_micr_nForceResolution is positive; otherwise -1
			// is stored.
			if (m_micr_nForceResolution > 0)
				m_ampMICRInfo.Resolution = m_micr_nResolution;
			else
				m_ampMICRInfo.Resolution = -1;

			pPrepImage = (IntPtr)0;
			// The local structure is filled by nSetupMICRParam just before the read, and it
			// replaces m_ampMICRInfo only when that read succeeds.
			workingMICRInfo = new AmpLibAPI.ampMICRINFO();
			ampMICRInfo = new AmpLibAPI.ampMICRINFO();
			workingMICRInfo.Initialize();
			ampMICRInfo.Initialize();
			workingMICRInfo.ZeroMemory();
			ampMICRInfo.ZeroMemory();
			StringToBytes(sStorageFile, ref ampMICRInfo.infile);
			StringToBytes("", ref ampMICRInfo.outfile);

			// pTempImage only aliases the work image; it is read from but never freed here.
			pTempImage = m_pWorkImage;
			if (m_pWorkImage == (IntPtr)0)
				nRC = 1;
			else
			{
				nRC = 0;
				UsePrepImage = false;
				// Width, height and bit depth of the work image drive the choice of image type and
				// the scale targets below.
				nRC = AmpLibAPI.ampGetGrayImageMetrics(ref pTempImage, ref nImageWidth, ref nImageHeight, ref nLeftOffset, ref nTopOffset, ref nMaxWidth, ref nMaxHeight, ref nDepth);
				if (nRC == 0)
					nRC = AmpLibAPI.ampGetImageResolution(ref pTempImage, ref nXResolution, ref nYResolution);
				if (nRC == 0)
				{
					int xsize=0,ysize=0;
					int csize=0;
					// Depth picks the kind of prepared image: 1 gives a work image, up to 8 a gray
					// work image, anything deeper a color work image; sizes are passed as zero.
					if (nDepth == 1)
					{
						xsize = 0;
						ysize = 0;
						nRC = AmpLibAPI.ampCreateWorkImage(ref pPrepImage, ref xsize, ref ysize);
					}
					else if (nDepth <= 8)
					{
						ysize = 0;
						xsize = 0;
						nRC = AmpLibAPI.ampCreateGrayWorkImage(ref pPrepImage, ref ysize, ref xsize);
					}
					else
					{
						xsize = 0;
						ysize = 0;
						csize = 0;
						nRC = AmpLibAPI.ampCreateColorWorkImage(ref pPrepImage, ref xsize, ref ysize, ref csize);
					}
					if (nRC == 0)
					{
						// The mask is -1 when X resolution is below 151 and 0 otherwise, so
						// scaling happens only when prescale is set and the image is under 151.
						// Example: prescale 1 at 100 gives 1 and -1, which is 1, so it scales; at
						// 200 it gives 1 and 0, which is 0, so it does not.
						if (((m_micr_nMICRPrescale & ((nXResolution<151)?-1:0))!=0))
						{
							UsePrepImage = true;
							// With image prep enabled, the scaled result goes into the extra
							// pScaleImage, ampPrepMicr writes from it into pPrepImage, and
							// pScaleImage is freed after the prep.
							if (m_micr_nMICRImagePrep != 0)
							{
								if (nDepth == 1)
								{
									csize = 0;
									ysize = 0;
									nRC = AmpLibAPI.ampCreateWorkImage(ref pScaleImage, ref csize, ref ysize);
								}
								else if (nDepth <= 8)
								{
									ysize = 0;
									csize = 0;
									nRC = AmpLibAPI.ampCreateGrayWorkImage(ref pScaleImage, ref ysize, ref csize);
								}
								else
								{
									csize = 0;
									ysize = 0;
									xsize = 0;
									nRC = AmpLibAPI.ampCreateColorWorkImage(ref pScaleImage, ref csize, ref ysize, ref xsize);
								}
								if (nRC == 0)
								{
									// Depth 1 images are scaled with ampScaleImage and deeper ones
									// are passed through ampGrayInterpolate.
									if (nDepth == 1)
									{
										xsize = 0;
										// Bi-level scaling passes doubled dimensions, so a 1000 by
										// 400 image gives 2000 and 800; checked arithmetic throws
										// OverflowException on very large sizes.
										ysize = checked(2 * nImageWidth);
										csize = checked(2 * nImageHeight);
										nRC = AmpLibAPI.ampScaleImage(ref pTempImage, ref pScaleImage, ref xsize, ref nImageWidth, ref ysize, ref nImageHeight, ref csize);
									}
									else
										nRC = AmpLibAPI.ampGrayInterpolate(ref pTempImage, ref pScaleImage);
								}
								if (nRC == 0)
								{
									nSetupMICRPrep(ref sMICRPrepInfo);
									nRC = AmpLibAPI.ampPrepMicr(ref pScaleImage, ref pPrepImage, ref sMICRPrepInfo);
									AmpLibAPI.ampFreeImage(ref pScaleImage);
								}
							}
							else
							{
								// Without image prep, the scaled image is written straight into
								// pPrepImage.
								if (nDepth == 1)
								{
									csize = 0;
									ysize = checked(2 * nImageWidth);
									xsize = checked(2 * nImageHeight);
									nRC = AmpLibAPI.ampScaleImage(ref pTempImage, ref pPrepImage, ref csize, ref nImageWidth, ref ysize, ref nImageHeight, ref xsize);
								}
								else
									nRC = AmpLibAPI.ampGrayInterpolate(ref pTempImage, ref pPrepImage);
							}
						}
						else
						{
							// At resolution 151 or more, or with prescale off, the image is either
							// prepped or copied unchanged; only the prep path marks the image as
							// modified.
							if (m_micr_nMICRImagePrep != 0)
							{
								nSetupMICRPrep(ref sMICRPrepInfo);
								nRC = AmpLibAPI.ampPrepMicr(ref pTempImage, ref pPrepImage, ref sMICRPrepInfo);
								UsePrepImage = true;
							}
							else
								nRC = AmpLibAPI.ampCopyImage(ref pTempImage, ref pPrepImage);
						}
						// After any failure in scaling, prep or copy, the prepared image is freed
						// and zeroed, and no further step runs because nRC is nonzero.
						if (nRC != 0)
						{
							AmpLibAPI.ampFreeImage(ref pPrepImage);
							pPrepImage = (IntPtr)0;
						}
						else
						{
							// The despeckle filter works on pPrepImage in place with the
							// configured type and threshold, so it counts as a modification even
							// after a plain copy.
							if (m_micr_nMICRFilterEnable != 0)
							{
								UsePrepImage = true;
								nRC = nDespeckleImage(ref pPrepImage, m_micr_nMICRFilterType, m_micr_nMICRFilterThresh);
								if (nRC != 0)
								{
									AmpLibAPI.ampFreeImage(ref pPrepImage);
									pPrepImage = (IntPtr)0;
								}
							}

							if (nRC == 0)
							{
								// perform MICR extract and search for remittance items
								nSetupMICRParam(ref ampMICRInfo);
								AmpLibAPI.ampForceToChangePoint(pPrepImage);
								// nRetry is passed through unchanged; on success sampCARINFO holds
								// the MICR, amount, date and check number regions, and the ref
								// integers hold the remittance region.
								nRC = AmpLibAPI.ampReadMicrRemitEx(pPrepImage,ref ampMICRInfo,ref sampCARINFO,nRetry, ref rxroi,ref rtop,ref rdxroi, ref rdyroi);
								AmpLibAPI.ampForceToChangePoint(pPrepImage);
								if (nRC == 0)
								{
									// extract remittance regions
									// remit - copy the fractional MICR margins
									m_nRemitRegionLeft = rxroi;
									// Each region is turned from origin plus extent into edges:
									// rxroi 100 with rdxroi 300 gives a right edge of 400. The
									// checked sums throw OverflowException if they pass int range.
									m_nRemitRegionTop = rtop;
									m_nRemitRegionRight = checked(rxroi + rdxroi);
									m_nRemitRegionBottom = checked(rtop + rdyroi);

									// remit - split out the remittance information
									// micr return info
									m_micr_nRegionLeft = sampCARINFO.nMicrXRoi;
									// The MICR region uses the same origin-plus-extent conversion,
									// taken from sampCARINFO.
									m_micr_nRegionTop = sampCARINFO.nMicrYRoi;
									m_micr_nRegionRight = checked(sampCARINFO.nMicrXRoi + sampCARINFO.nMicrDXRoi);
									m_micr_nRegionBottom = checked(sampCARINFO.nMicrYRoi + sampCARINFO.nMicrDYRoi);

									// remit region return info from system
									m_remitAmount_nRegionLeft = sampCARINFO.nCarXRoi;
									// Amount, date and check number each get edges, a confidence,
									// a value string and an alternate string, all following the
									// same pattern.
									m_remitAmount_nRegionRight = checked(sampCARINFO.nCarXRoi + sampCARINFO.nCarDXRoi);
									m_remitAmount_nRegionTop = sampCARINFO.nCarYRoi;
									m_remitAmount_nRegionBottom = checked(sampCARINFO.nCarYRoi + sampCARINFO.nCarDYRoi);
									m_remitAmount_nConfidence = sampCARINFO.nCarConfidence;
									m_remitAmount_szValue = BytesToString(sampCARINFO.szAmount);
									m_remitAmount_szAltValue = BytesToString(sampCARINFO.szAltAmount);
									m_remitDate_nRegionLeft = sampCARINFO.nDateXRoi;
									m_remitDate_nRegionRight = checked(sampCARINFO.nDateXRoi + sampCARINFO.nDateDXRoi);
									m_remitDate_nRegionTop = sampCARINFO.nDateYRoi;
									m_remitDate_nRegionBottom = checked(sampCARINFO.nDateYRoi + sampCARINFO.nDateDYRoi);
									m_remitDate_nConfidence = sampCARINFO.nDateConfidence;
									m_remitDate_szValue = BytesToString(sampCARINFO.szDate);
									m_remitDate_szAltValue = BytesToString(sampCARINFO.szAltDate);
									m_remitNumber_nRegionLeft = sampCARINFO.nCheckNoXRoi;
									m_remitNumber_nRegionRight = checked(sampCARINFO.nCheckNoXRoi + sampCARINFO.nCheckNoDXRoi);
									m_remitNumber_nRegionTop = sampCARINFO.nCheckNoYRoi;
									m_remitNumber_nRegionBottom =checked( sampCARINFO.nCheckNoYRoi + sampCARINFO.nCheckNoDYRoi);
									m_remitNumber_nConfidence = sampCARINFO.nCheckNoConfidence;
									m_remitNumber_szValue = BytesToString(sampCARINFO.szCheckNumber);
									m_remitNumber_szAltValue = BytesToString(sampCARINFO.szAltCheckNumber);

									// Only a successful read replaces m_ampMICRInfo; the skew,
									// flags and MICR text read later all come from it.
									m_ampMICRInfo = ampMICRInfo;
								}
								else
								{
									// On a failed read the prepared image is freed here, and the
									// write-back block below is skipped because the pointer is
									// zero.
									AmpLibAPI.ampFreeImage(ref pPrepImage);
									pPrepImage = (IntPtr)0;
								}

								// if modified then put at position 4 else free the image
								if (pPrepImage != (IntPtr)0)
								{
									// Write-back needs both image update enabled and a modified
									// prepared image. The old work image is freed and a new one is
									// created from the prepared image's depth, then the pixels are
									// copied in.
									if (((m_micr_nDoImageUpdate > 0) & (UsePrepImage == true)))
									{
										// Metrics are read again because scaling can leave the
										// prepared image with a different size and depth from the
										// original.
										nRC = AmpLibAPI.ampGetGrayImageMetrics(ref pPrepImage, ref nImageWidth, ref nImageHeight, ref nLeftOffset, ref nTopOffset, ref nMaxWidth, ref nMaxHeight, ref nDepth);
										if (nRC == 0)
											nRC = AmpLibAPI.ampFreeImage(ref m_pWorkImage);
										if (nRC == 0)
										{
											// Depth below 8 gets a work image, and any depth of 8
											// or more gets a gray work image.
											if (nDepth < 8)
											{
												xsize = 0;
												ysize = 0;
												nRC = AmpLibAPI.ampCreateWorkImage(ref m_pWorkImage, ref xsize, ref ysize);
											}
											else
											{
												ysize = 0;
												xsize = 0;
												nRC = AmpLibAPI.ampCreateGrayWorkImage(ref m_pWorkImage, ref ysize, ref xsize);
											}
										}
										if (nRC == 0)
											nRC = AmpLibAPI.ampCopyImage(ref pPrepImage, ref m_pWorkImage);
										UsePrepImage = false;
										m_micr_nDoneUpdate = 1;
									}
									// do a metric check to update the global metrics
									if (nRC == 0)
									{
										// Runs after any successful read, whether or not the image
										// was replaced, so the m_image* metrics are refreshed from
										// m_pWorkImage and m_micr_nDoneUpdate ends at 1 either
										// way.
										nRC = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage,ref nImageWidth,ref nImageHeight,ref m_imageLeftOffset,ref m_imageTopOffset,ref m_imageMaxWidth,ref m_imageMaxHeight,ref nPixelDepth);
										m_imageWidth = nImageWidth;
										m_imageHeight = nImageHeight;
										m_nPixelBitDepth = nPixelDepth;
										UsePrepImage = false;
										m_micr_nDoneUpdate = 1;
									}
									// The prepared image is always released here, because
									// write-back copies its pixels rather than handing the pointer
									// over.
									AmpLibAPI.ampFreeImage(ref pPrepImage);
									pPrepImage = (IntPtr)0;
								}
							}
						}
					}
				}
			}

			// The status code is kept here and returned to the caller.
			nResult = nRC;
			// extract common area values
			if (nRC == 0)
			{
				// These flags are copied only on success; after a failure they keep the zeros set
				// at the start of the call.
				m_micr_dblSkew = m_ampMICRInfo.Skew;
				m_micr_nDone180 = m_ampMICRInfo.Done180;
				m_micr_nDoneRepair = m_ampMICRInfo.DoneRepair;
			}

			if (m_nDebugTraceEnable != 0)
			{
				DbgPrint("Post ReadMICRRemitEx Parameters\r\n");
				DbgPrint("      MICR Results = " + BytesToString(m_ampMICRInfo.resultchar) + "\r\n");

				DbgPrint("      Amount Results = " + m_remitAmount_szValue + "\r\n");
				DbgPrint("      Amount Confidence = " + m_remitAmount_nConfidence.ToString() + "\r\n");
				DbgPrint("      Date Results = " + m_remitDate_szValue + "\r\n");
				DbgPrint("      Date Confidence = " + m_remitDate_nConfidence.ToString() + "\r\n");
				DbgPrint("      CheckNumber Results = " + m_remitNumber_szValue + "\r\n");
				DbgPrint("      CheckNumber Confidence = " + m_remitNumber_nConfidence.ToString() + "\r\n");
				DbgPrint("      DoneRepair = " + m_ampMICRInfo.DoneRepair.ToString() + "\r\n");
				DbgPrint("      Done180 = " + m_ampMICRInfo.Done180.ToString() + "\r\n");
				DbgPrint("      DoneCombo = " + m_micr_nDoneCombo.ToString() + "\r\n");
				DbgPrint("      DoneImageUpdate = " + m_micr_nDoneUpdate.ToString() + "\r\n");
				DbgPrint("      Skew = " + m_ampMICRInfo.Skew.ToString() + "\r\n");
				DbgPrint("      MICR region margins: " + "\r\n");
				DbgPrint("        Left = " + m_micr_nRegionLeft.ToString() + "\r\n");
				DbgPrint("        Top = " + m_micr_nRegionTop.ToString() + "\r\n");
				DbgPrint("        Right = " + m_micr_nRegionRight.ToString() + "\r\n");
				DbgPrint("        Bottom = " + m_micr_nRegionBottom.ToString() + "\r\n");
				DbgPrint("      Amount region margins: " + "\r\n");
				DbgPrint("        Left = " + m_remitAmount_nRegionLeft.ToString() + "\r\n");
				DbgPrint("        Top = " + m_remitAmount_nRegionTop.ToString() + "\r\n");
				DbgPrint("        Right = " + m_remitAmount_nRegionRight.ToString() + "\r\n");
				DbgPrint("        Bottom = " + m_remitAmount_nRegionBottom.ToString() + "\r\n");
				DbgPrint("      Date region margins: " + "\r\n");
				DbgPrint("        Left = " + m_remitDate_nRegionLeft.ToString() + "\r\n");
				DbgPrint("        Top = " + m_remitDate_nRegionTop.ToString() + "\r\n");
				DbgPrint("        Right = " + m_remitDate_nRegionRight.ToString() + "\r\n");
				DbgPrint("        Bottom = " + m_remitDate_nRegionBottom.ToString() + "\r\n");
				DbgPrint("      Check Number region margins: " + "\r\n");
				DbgPrint("        Left = " + m_remitNumber_nRegionLeft.ToString() + "\r\n");
				DbgPrint("        Top = " + m_remitNumber_nRegionTop.ToString() + "\r\n");
				DbgPrint("        Right = " + m_remitNumber_nRegionRight.ToString() + "\r\n");
				DbgPrint("        Bottom = " + m_remitNumber_nRegionBottom.ToString() + "\r\n");
			}

			// setup output data elements
			pMicr = BytesToString(m_ampMICRInfo.resultchar);
			// The MICR count is the lastchar value from the structure, while the other three
			// counts are the lengths of the stored strings, which are zero after a failed read.
			nMicrCount = m_ampMICRInfo.lastchar;
			pAmount = m_remitAmount_szValue;
			nAmountCount = m_remitAmount_szValue.Length;
			pDate = m_remitDate_szValue;
			nDateCount = m_remitDate_szValue.Length;
			pCheckNumber = m_remitNumber_szValue;
			nCheckNumberCount = m_remitNumber_szValue.Length;

			return nResult;
		}

		/// <summary>
		/// Hardware Interface Functions
		/// </summary>
		public int ReadCamera(int nFrontInput, int nBackInput, int nFrontOutput, int nBackOutput, string options, ref string pVal, ref int nCount)
		{
			int nRC;
			int lastchar;
			int xsize, ysize;
			IntPtr inFront = (IntPtr)0;
			IntPtr inRear = (IntPtr)0;
			IntPtr outFront = (IntPtr)0;
			IntPtr outRear = (IntPtr)0;
			IntPtr pReserved1 = (IntPtr)0;
			IntPtr pReserved2 = (IntPtr)0;
			string retVal = "";
			AmpLibAPI.ampMICRINFO ampMICRInfo = new AmpLibAPI.ampMICRINFO();

			if (m_nDebugTraceEnable != 0)
				DbgPrint("You have called ReadCamera!\r\n");
			// The shared structure is reset through nInitMicrInfo, and a fresh local structure is
			// used for the call itself.
			nInitMicrInfo(ref m_ampMICRInfo);
			ampMICRInfo.Initialize();
			ampMICRInfo.ZeroMemory();
			m_CameraResult2.ZeroMemory();
			// Here a backslash is always inserted before storage.dat, without the
			// trailing-separator check or empty-directory fallback used in ReadMICRRemitEx, so
			// "D:\App\" gives "D:\App\\storage.dat".
			StringToBytes((m_micr_szAppDirectory + @"\storage.dat"), ref ampMICRInfo.infile);
			StringToBytes("", ref ampMICRInfo.outfile);
			// With no work image nothing else runs, status 1 is returned, and neither buffers nor
			// region fields are touched.
			if (m_pWorkImage == (IntPtr)0)
				nRC = 1;
			else
			{
				nRC = 0;
				// Settings are filled before the buffer checks, so they are in place even though a
				// bad slot number throws.
				nSetupMICRParam(ref ampMICRInfo);
				if (m_nDebugTraceEnable != 0)
				{
					DbgPrint("      Input Buffer images - front: " + nFrontInput.ToString() + ", back: " + nBackInput.ToString() + " \r\n");
					DbgPrint("      Output Buffer images - front: " + nFrontOutput.ToString() + ", back: " + nBackOutput.ToString() + " \r\n");
				}

				// prescreen input
				if (nFrontInput == -1)
					inFront = m_pWorkImage;
				else if ((nFrontInput >= 0) & (nFrontInput <= 9))
					inFront = m_pImageArray[nFrontInput];
				else
				{
					if (m_nDebugTraceEnable != 0)
						DbgPrint("      Error - Illegal front input buffer. \r\n");
					throw new System.Exception("ampImage: ReadCamera - illegal front input buffer.");
				}
				// For the back input, -1 means no rear image is passed, 0 to 9 selects a slot, and
				// any other value throws.
				if (nBackInput == -1)
					inRear = (IntPtr)0;
				else if ((nBackInput >= 0) & (nBackInput <= 9))
					inRear = m_pImageArray[nBackInput];
				else
				{
					if (m_nDebugTraceEnable != 0)
						DbgPrint("      Error - Illegal back input buffer. \r\n");
					throw new System.Exception("ampImage: ReadCamera - illegal back input buffer.");
				}

				// prescreen output
				if (nFrontOutput == -1)
					outFront = (IntPtr)0;
				else if ((nFrontOutput >= 0) & (nFrontOutput <= 9))
				{
					// Any existing image in the output slot is freed and replaced with a new
					// bi-level work image. The slot is cleared once its image is freed and set
					// again only when creation succeeds.
					outFront = m_pImageArray[nFrontOutput];
					// If freeing the old image fails, the slot keeps its old handle and nRC stays
					// nonzero, which skips the back output and the camera call.
					if (outFront != (IntPtr)0)
					{
						nRC = AmpLibAPI.ampFreeImage(ref outFront);
						if (nRC == 0)
						{
							m_pImageArray[nFrontOutput] = (IntPtr)0;
							xsize = 0;
							ysize = 0;
							nRC = AmpLibAPI.ampCreateWorkImage(ref outFront, ref xsize, ref ysize);
						}
						if (nRC == 0)
							m_pImageArray[nFrontOutput] = outFront;
					}
					else if (outFront == (IntPtr)0)
					{
						// An empty slot just gets a new work image, stored only when creation
						// succeeds.
						ysize = 0;
						xsize = 0;
						nRC = AmpLibAPI.ampCreateWorkImage(ref outFront, ref ysize, ref xsize);
						if (nRC == 0)
							m_pImageArray[nFrontOutput] = outFront;
					}
				}
				else
				{
					if (m_nDebugTraceEnable != 0)
						DbgPrint("      Error - Illegal front output buffer. \r\n");
					throw new System.Exception("ampImage: ReadCamera - illegal front output buffer.");
				}
				// The back output is handled only after the front output succeeds, so a bad back
				// slot number throws only in that case.
				if (nRC == 0)
				{
					if (nBackOutput == -1)
						outRear = (IntPtr)0;
					else if ((nBackOutput >= 0) & (nBackOutput <= 9))
					{
						// The back output slot follows the same free, clear, create and store
						// steps as the front one.
						outRear = m_pImageArray[nBackOutput];
						if (outRear != (IntPtr)0)
						{
							nRC = AmpLibAPI.ampFreeImage(ref outRear);
							if (nRC == 0)
							{
								m_pImageArray[nBackOutput] = (IntPtr)0;
								xsize = 0;
								ysize = 0;
								nRC = AmpLibAPI.ampCreateWorkImage(ref outRear, ref xsize, ref ysize);
							}
							if (nRC == 0)
								m_pImageArray[nBackOutput] = outRear;
						}
						else
						{
							ysize = 0;
							xsize = 0;
							nRC = AmpLibAPI.ampCreateWorkImage(ref outRear, ref ysize, ref xsize);
							if (nRC == 0)
								m_pImageArray[nBackOutput] = outRear;
						}
					}
					else
					{
						if (m_nDebugTraceEnable != 0)
							DbgPrint("      Error - Illegal back output buffer. \r\n");
						throw new System.Exception("ampImage: ReadCamera - illegal back output buffer.");
					}
				}

				if (nRC == 0)
				{
					if (m_nDebugTraceEnable != 0)
					{
						DbgPrint("      Input workimages - front: " + inFront.ToString() + ", back: " + inRear.ToString() + " \r\n");
						DbgPrint("      Output workimages - front: " + outFront.ToString() + ", back: " + outRear.ToString() + " \r\n");
					}
					if (m_nDebugTraceEnable != 0)
						DbgPrint("      Input options: " + options + " \r\n");

					// retVal receives a result string, m_CameraResult2 the status flags and
					// resolutions, and outFront and outRear the output images.
					nRC = AmpLibAPI.ampReadCameraEx(ref inFront, ref inRear, options, ref retVal, ref outFront, ref outRear, ref m_CameraResult2, ref ampMICRInfo, ref pReserved1, ref pReserved2);
					if (nRC == 0)
					{
						// Clamps a copy of lastchar into the buffer before writing the terminating
						// zero: with a 64-byte buffer, 70 or -1 becomes 63. The structure's own
						// lastchar is left as it was.
						lastchar = ampMICRInfo.lastchar;
						if ((lastchar < 0) | (lastchar >= ampMICRInfo.resultchar.Length))
							lastchar = checked(ampMICRInfo.resultchar.Length - 1);
						ampMICRInfo.resultchar[lastchar] = 0;
					}

					// remit - split out the remittance information
					// micr return info
					m_micr_nRegionLeft = ampMICRInfo.percent[MICR_XROI_INDEX];
					m_micr_nRegionRight = checked(m_micr_nRegionLeft + ampMICRInfo.percent[MICR_DXROI_INDEX]);
					m_micr_nRegionTop = ampMICRInfo.percent[MICR_YROI_INDEX];
					m_micr_nRegionBottom = checked(m_micr_nRegionTop + ampMICRInfo.percent[MICR_DYROI_INDEX]);

					m_ampMICRInfo = ampMICRInfo;
				}
			}

			int result = nRC;
			// extract common area values
			if (nRC == 0)
			{
				// ReadCamera never clears these fields first, so after a failure they keep the
				// values from the previous call.
				m_micr_dblSkew = m_ampMICRInfo.Skew;
				m_micr_nDone180 = m_ampMICRInfo.Done180;
				m_micr_nDoneRepair = m_ampMICRInfo.DoneRepair;
			}

			if (m_nDebugTraceEnable != 0)
			{
				// retVal appears only in this trace; the returned text comes from the stored
				// structure.
				DbgPrint("Post ReadCamera Parameters\r\n");
				DbgPrint("      Status = " + nRC.ToString() + "\r\n");
				DbgPrint("      MICR Results = " + retVal + "\r\n");
				DbgPrint("      DoneRepair = " + m_ampMICRInfo.DoneRepair.ToString() + "\r\n");
				DbgPrint("      Done180 = " + m_ampMICRInfo.Done180.ToString() + "\r\n");
				DbgPrint("      DoneCombo = " + m_micr_nDoneCombo.ToString() + "\r\n");
				DbgPrint("      DoneImageUpdate = " + m_micr_nDoneUpdate.ToString() + "\r\n");
				DbgPrint("      Skew = " + m_ampMICRInfo.Skew.ToString() + "\r\n");
				DbgPrint("      MicrOK = " + m_CameraResult2.MICROK.ToString() + "\r\n");
				DbgPrint("      MicrConfidence = " + m_CameraResult2.MICRCONF.ToString() + "\r\n");
				DbgPrint("      ImagesOK = " + m_CameraResult2.IMAGESOK.ToString() + "\r\n");
				DbgPrint("      ImageTooDark = " + m_CameraResult2.IMG2DARK.ToString() + "\r\n");
				DbgPrint("      ImageTooLight = " + m_CameraResult2.IMG2LIGHT.ToString() + "\r\n");
				DbgPrint("      ImageNotSize = " + m_CameraResult2.IMGNOTSIZE.ToString() + "\r\n");
				DbgPrint("      RearMissing = " + m_CameraResult2.REARMISSING.ToString() + "\r\n");
				DbgPrint("      FrontMissing = " + m_CameraResult2.FRONTMISSING.ToString() + "\r\n");
				DbgPrint("      Orientation = " + m_CameraResult2.ORIENTATION.ToString() + "\r\n");
				DbgPrint("      nResX = " + m_CameraResult2.nResX.ToString() + "\r\n");
				DbgPrint("      nResY = " + m_CameraResult2.nResY.ToString() + "\r\n");
				DbgPrint("      nSpare4 = " + m_CameraResult2.nSpare4.ToString() + "\r\n");
				DbgPrint("      nSpare5 = " + m_CameraResult2.nSpare5.ToString() + "\r\n");
				DbgPrint("      nSpare6 = " + m_CameraResult2.nSpare6.ToString() + "\r\n");
				DbgPrint("      nSpare7 = " + m_CameraResult2.nSpare7.ToString() + "\r\n");
				DbgPrint("      nSpare8 = " + m_CameraResult2.nSpare8.ToString() + "\r\n");
			}

			// setup output data elements
			pVal = BytesToString(m_ampMICRInfo.resultchar);
			// nCount is the unclamped lastchar, so it can differ from the length of pVal when the
			// count was out of range.
			nCount = m_ampMICRInfo.lastchar;

			return result;
		}
	}
}
