/*
 * Holds image-quality limits for check image files and runs the native exchange-readiness test
 * with them. It also converts and repairs single TIFF pages through the imaging library. The Set*
 * methods and properties only store values in private fields. SetToughTIFFParameters reads all of
 * those fields when TestExchangeReadyEx runs, so every setting has to be made before that call.
 * TestExchangeReadyEx wraps the native call between the base class's Start and Finish. TIFFCorrect
 * and TIFFImageCorrect go through ConvertRepairFile, which creates a destination image, fills it
 * with LoadConvertRepairImage and saves it to disk.
 */
using System;
using System.Runtime;
using System.Security;
using System.Security.Permissions;
using System.Text;
using MelsaRia.X9Lib.Native;
using oAmpLib = AmpLibNetClasses.AmpLibAPI;

// 10/23/2014 - Set nUsageMask during TestExchangeReadyEx.
// 11/19/2014 - Added support for IQMs for TIFFCorrect and TIFFImageCorrect.

namespace MelsaRia.X9Lib
{
	// This C# Wrapper class X9qLib operates on Extract X9q code.
	public sealed class X9qLib: X9Lib, IX9qLib
	{
		/// <summary>
		/// Lower and upper compressed-size limits for front and back images, copied one-to-one into
		/// the native block. The defaults set by x9qInit are 414 to 130000 for the front and 414 to
		/// 100000 for the back.
		/// </summary>
		int m_nFrontCompressedMinSize;
		int m_nFrontCompressedMaxSize;
		int m_nBackCompressedMinSize;
		int m_nBackCompressedMaxSize;

		/// <summary>
		/// Confidence minimums are stored as doubles but truncated to int when copied out. OnUs
		/// feeds the account minimum, AuxOnUs feeds the check minimum and Route feeds the routing
		/// minimum.
		/// </summary>
		double m_dblConfMinAuxOnUs;
		double m_dblConfMinRoute;
		double m_dblConfMinOnUs;
		double m_dblConfMinAmount;

		/// <summary>
		/// Darkness ranges per side. The default front range is 21 to 39 and the default back range
		/// is 0 to 39.
		/// </summary>
		double m_dblDarkMinFront;
		double m_dblDarkMaxFront;
		double m_dblDarkMinBack;
		double m_dblDarkMaxBack;

		/// <summary>
		/// Size limits for ordinary items plus the largest allowed front/back difference. The
		/// deltas go to dblFrontBackDiffMaxWidth and dblFrontBackDiffMaxHeight.
		/// </summary>
		double m_dblMinWidth;
		double m_dblMinHeight;
		double m_dblMaxWidth;
		double m_dblMaxHeight;
		double m_dblMaxHeightDelta;
		double m_dblMaxWidthDelta;

		/// <summary>
		/// Size limits for personal-check items. All four default to 0 and are passed as the
		/// *Personal fields.
		/// </summary>
		double m_dblPCMinWidth;
		double m_dblPCMinHeight;
		double m_dblPCMaxWidth;
		double m_dblPCMaxHeight;

		/// <summary>
		/// m_nDepositSlipAsPCSize is kept as 0 or 1 by its property and becomes
		/// nTreatNonABAasPersonal.
		/// </summary>
		int m_nMinMicrConfidence;
		int m_nDepositSlipAsPCSize;

		/// <summary>
		/// Per-corner values for both sides, all defaulting to 1. They are passed through
		/// unchanged.
		/// </summary>
		double m_dblFrontCornerUpperLeft;
		double m_dblFrontCornerLowerLeft;
		double m_dblFrontCornerUpperRight;
		double m_dblFrontCornerLowerRight;
		double m_dblBackCornerUpperLeft;
		double m_dblBackCornerLowerLeft;
		double m_dblBackCornerUpperRight;
		double m_dblBackCornerLowerRight;

		/// <summary>
		/// Skew limits per side, defaulting to 10.
		/// </summary>
		double m_dblFrontSkew;
		double m_dblBackSkew;

		/// <summary>
		/// Spot dimensions and density per side, defaulting to 3 by 3 at 500 per inch.
		/// </summary>
		int m_nFrontSpotSizeWidth;
		int m_nFrontSpotSizeHeight;
		int m_nFrontSpotsPerInch;
		int m_nBackSpotSizeWidth;
		int m_nBackSpotSizeHeight;
		int m_nBackSpotsPerInch;

		/// <summary>
		/// Raw integers that SetToughTIFFParameters casts to X9ByteOrder and X9CharType. They are
		/// not range-checked, so any int reaches the native side as that enum value.
		/// </summary>
		int m_nTypeByteOrder;
        int m_nTypeEncoding;

		/// <summary>
		/// Flag fields passed as ints to the native block. m_nIrdMicrMatchOnly is shared by two
		/// properties. m_nUsageMask and m_nQAUsageMask are overwritten on each TestExchangeReadyEx
		/// call.
		/// </summary>
		int m_nTestAllItems;
		int m_nTestMicrUpsideDown;
		int m_nIrdMicrMatchOnly;
		int m_nUsageMask;
        int m_nQAUsageMask;


		public X9qLib() : base()
		{
			// Sets the defaults after the base constructor has run, so a new instance can be used
			// without calling any setter.
			x9qInit();
		}

		void x9qInit()
		{
			m_nFrontCompressedMinSize = 414;
			m_nFrontCompressedMaxSize = 130000;
			m_nBackCompressedMinSize = 414;
			m_nBackCompressedMaxSize = 100000;

			m_dblConfMinAuxOnUs = 94;
			m_dblConfMinRoute = 94;
			m_dblConfMinOnUs = 94;
			m_dblConfMinAmount = 0;

			m_dblDarkMinFront = 21;
			m_dblDarkMaxFront = 39;
			m_dblDarkMinBack = 0;
			m_dblDarkMaxBack = 39;

			m_dblMinWidth = 4.2; 
			m_dblMinHeight = 2.28; 
			m_dblMaxWidth = 9.4; 
			m_dblMaxHeight = 4.52; 
			m_dblMaxHeightDelta = .6; 
			m_dblMaxWidthDelta = .5; 

			m_dblPCMinWidth = 0; 
			m_dblPCMinHeight = 0; 
			m_dblPCMaxWidth = 0; 
			m_dblPCMaxHeight = 0;

			m_nMinMicrConfidence = 0;
			m_nDepositSlipAsPCSize = 0;

			m_dblFrontCornerUpperLeft = 1;
			m_dblFrontCornerLowerLeft = 1;
			m_dblFrontCornerUpperRight = 1;
			m_dblFrontCornerLowerRight = 1;
			m_dblBackCornerUpperLeft = 1;
			m_dblBackCornerLowerLeft = 1;
			m_dblBackCornerUpperRight = 1;
			m_dblBackCornerLowerRight = 1;

			m_dblFrontSkew = 10;
			m_dblBackSkew = 10;

			m_nFrontSpotSizeWidth = 3;
			m_nFrontSpotSizeHeight = 3;
			m_nFrontSpotsPerInch = 500;
			m_nBackSpotSizeWidth = 3;
			m_nBackSpotSizeHeight = 3;
			m_nBackSpotsPerInch = 500;

			m_nTypeByteOrder = 0;
			m_nTypeEncoding = 0;

			m_nTestAllItems = 0;
			m_nTestMicrUpsideDown = 0;
			m_nIrdMicrMatchOnly = 0;
            m_nUsageMask = 0;
            m_nQAUsageMask = 0;
		}

		/// <summary>
		/// Stores the four limits without checking their order or sign. They take effect at the
		/// next TestExchangeReadyEx.
		/// </summary>
		public X9Result SetQACompressionSizeParams(int nFrontCompressedMinSize, int nFrontCompressedMaxSize,
										   int nBackCompressedMinSize, int nBackCompressedMaxSize)
		{
			m_nFrontCompressedMinSize = nFrontCompressedMinSize;
			m_nFrontCompressedMaxSize = nFrontCompressedMaxSize;
			m_nBackCompressedMinSize = nBackCompressedMinSize;
			m_nBackCompressedMaxSize = nBackCompressedMaxSize;
			return X9Result.Success; // new params cannot fail
		}

		/// <summary>
		/// Doubles are kept here, but fractions are dropped when they are sent to the native side;
		/// for example, 94.9 becomes 94.
		/// </summary>
		public X9Result SetQAConfidenceParams(double dblConfMinAuxOnUs, double dblConfMinRoute,
									  double dblConfMinOnUs, double dblConfMinAmount)
		{
			m_dblConfMinAuxOnUs = dblConfMinAuxOnUs;
			m_dblConfMinRoute = dblConfMinRoute;
			m_dblConfMinOnUs = dblConfMinOnUs;
			m_dblConfMinAmount = dblConfMinAmount;
			return X9Result.Success; // new params cannot fail
		}

		public X9Result SetQADarknessParams(double dblDarkMinFront, double dblDarkMaxFront,
									double dblDarkMinBack, double dblDarkMaxBack)
		{
			m_dblDarkMinFront = dblDarkMinFront;
			m_dblDarkMaxFront = dblDarkMaxFront;
			m_dblDarkMinBack = dblDarkMinBack;
			m_dblDarkMaxBack = dblDarkMaxBack;
			return X9Result.Success; // new params cannot fail
		}

		/// <summary>
		/// Note the argument order: the height delta comes before the width delta, while the fields
		/// they land in are named for width first.
		/// </summary>
		public X9Result SetQADimensionParams(double dblMinWidth, double dblMinHeight,
									 double dblMaxWidth, double dblMaxHeight,
									 double dblMaxHeightDelta, double dblMaxWidthDelta)
		{
			m_dblMinWidth = dblMinWidth;
			m_dblMinHeight = dblMinHeight;
			m_dblMaxWidth = dblMaxWidth;
			m_dblMaxHeight = dblMaxHeight;
			m_dblMaxHeightDelta = dblMaxHeightDelta;
			m_dblMaxWidthDelta = dblMaxWidthDelta;
			return X9Result.Success; // new params cannot fail
		}

		/// <summary>
		/// These feed only the *Personal fields of the exchange block. With the 0 defaults,
		/// personal-check sizes reach the native side as zero.
		/// </summary>
		public X9Result SetQAPCDimensionParams(double dblMinWidth, double dblMinHeight, double dblMaxWidth, double dblMaxHeight)
		{
			m_dblPCMinWidth = dblMinWidth;
			m_dblPCMinHeight = dblMinHeight;
			m_dblPCMaxWidth = dblMaxWidth;
			m_dblPCMaxHeight = dblMaxHeight;
			return X9Result.Success; // new params cannot fail
		}

		public int MinMicrConfidence
		{
			// Copied unchanged into nMinMicrConfidence; no range is enforced here.
			get { return m_nMinMicrConfidence; }
			set { m_nMinMicrConfidence = value; }
		}

		public bool DepositSlipAsPCSize
		{
			// The bool is stored as 1 or 0, and that value decides nTreatNonABAasPersonal.
			get { return m_nDepositSlipAsPCSize != 0; }
			set { if(value) m_nDepositSlipAsPCSize = 1; else m_nDepositSlipAsPCSize = 0; }
		}

		/// <summary>
		/// Arguments go front then back, and within each side upper-left, lower-left, upper-right,
		/// lower-right. This differs from the field declaration order only in name, not in mapping.
		/// </summary>
		public X9Result SetQACornerParams(double dblUpperLeftFront, double dblLowerLeftFront, 
										double dblUpperRightFront, double dblLowerRightFront, 
										double dblUpperLeftBack, double dblLowerLeftBack, 
										double dblUpperRightBack, double dblLowerRightBack)
		{
			m_dblFrontCornerUpperLeft = dblUpperLeftFront;
			m_dblFrontCornerLowerLeft = dblLowerLeftFront;
			m_dblFrontCornerUpperRight = dblUpperRightFront;
			m_dblFrontCornerLowerRight = dblLowerRightFront;
			m_dblBackCornerUpperLeft = dblUpperLeftBack;
			m_dblBackCornerLowerLeft = dblLowerLeftBack;
			m_dblBackCornerUpperRight = dblUpperRightBack;
			m_dblBackCornerLowerRight = dblLowerRightBack;
			return X9Result.Success; // new params cannot fail
		}

		public X9Result SetQASkewParams(double dblFrontSkew, double dblBackSkew)
		{
			m_dblFrontSkew = dblFrontSkew;
			m_dblBackSkew = dblBackSkew;
			return X9Result.Success; // new params cannot fail
		}

		public X9Result SetQASpotParams(int nFrontSpotSizeWidth, int nFrontSpotSizeHeight, int nFrontSpotsPerInch, 
										int nBackSpotSizeWidth, int nBackSpotSizeHeight, int nBackSpotsPerInch)
		{
			m_nFrontSpotSizeWidth = nFrontSpotSizeWidth;
			m_nFrontSpotSizeHeight = nFrontSpotSizeHeight;
			m_nFrontSpotsPerInch = nFrontSpotsPerInch;
			m_nBackSpotSizeWidth = nBackSpotSizeWidth;
			m_nBackSpotSizeHeight = nBackSpotSizeHeight;
			m_nBackSpotsPerInch = nBackSpotsPerInch;
			return X9Result.Success; // new params cannot fail
		}

		public X9Result SetQATypeParams(int nByteOrder, int nEncoding)
		{
			m_nTypeByteOrder = nByteOrder;
			m_nTypeEncoding = nEncoding;
			return X9Result.Success; // new params cannot fail
		}

		public bool EnableTestAllItems
		{
			// Stored as 1 or 0 and sent as nTestAllItems.
			get { return m_nTestAllItems != 0; }
			set { if(value) m_nTestAllItems = 1; else m_nTestAllItems = 0; }
		}

		public bool EnableTestMicrUpsideDown
		{
			// Stored as 1 or 0 and sent as nTestMicrUpSideDown.
			get { return m_nTestMicrUpsideDown != 0; }
			set { if(value) m_nTestMicrUpsideDown = 1; else m_nTestMicrUpsideDown = 0; }
		}

		public bool EnableIRDMicrMatch
		{
			// Writes m_nIrdMicrMatchOnly, which NotOriginallyPaperThreshold also writes. Setting
			// true stores 1, so the threshold then reads 1. The getter is true for any nonzero
			// threshold.
			get { return m_nIrdMicrMatchOnly != 0; }
			set { if (value) m_nIrdMicrMatchOnly = 1; else m_nIrdMicrMatchOnly = 0; }
		}

        public int NotOriginallyPaperThreshold
        {
            // Returns the same field as EnableIRDMicrMatch, so it reads 1 after that property was
            // set to true.
            get { return m_nIrdMicrMatchOnly; }
            // Values under 50 collapse to 0. For example, 49 stores 0, which also makes
            // EnableIRDMicrMatch false, while 75 is stored as 75.
            set { if (value >= 50) m_nIrdMicrMatchOnly = value; else m_nIrdMicrMatchOnly = 0; }
        }

		public int ConvertOptions
		{
			// Backs m_nUsageMask, but TestExchangeReadyEx overwrites that field with its
			// nUsageMask argument before using it. A value set here therefore does not reach that
			// call.
			get { return m_nUsageMask; }
			set { m_nUsageMask = value; }
		}

		// 
		// Local functions begin here.
		// 

		void ClearX9Parameters(ref X9Parameters ax9param)
		{
			// Resets every string field to empty, every reference to null and every number or flag
			// to zero or its "none" enum value, so the block starts from a known state.
			ax9param.szDestinationRouting = "";
			ax9param.szCreatorRouting = "";
			ax9param.szCreatorDate = "";
			ax9param.szWorkingDir = "";
			ax9param.szData = "";
			ax9param.szAuxFileName = "";
			ax9param.szDestFileName = "";
			ax9param.szPickFileName = "";
			ax9param.szReportFileName = "";
			ax9param.szCashLetterID = "";
			ax9param.callback = null;
			ax9param.eCsvOn = X9CsvNsfType.NoCsvNoNsf;
			ax9param.nCashLetter = 0;
			ax9param.nBundle = 0;
			ax9param.nItem = 0;
			ax9param.nRecord = 0;
			ax9param.nField = 0;
			ax9param.nDataLength = 0;
			ax9param.nFileSet = 0;
			ax9param.eTiffOutput = X9TiffType.NoTiff;
			ax9param.bRepair = false;
			ax9param.nUp = 0;
			ax9param.nOccurrence = 0;
			ax9param.bLogging = false;
			ax9param.bTiffVerify = false;
			ax9param.bFed = false;
			ax9param.arSequence = null;
			ax9param.nVersion61Sour = 0;
			ax9param.nVersion61Dest = 0;
			ax9param.bConvertImages = false;
			ax9param.arAccount = null;
			ax9param.bNonABAtoCredit = false;
			ax9param.nMaxBundleItems = 0;

			// Extract fields.
			ax9param.bRepairImages = false;
			// The extract-related fields are zeroed along with the rest.
			ax9param.nRepairThreshold = 0;
			ax9param.nMaxImageSize = 0;
		}

		void ClearX9ExchangeParameters(ref X9ExchangeParameters param)
		{
			// Zeroes every limit, mask and name in the exchange block. SetToughTIFFParameters then
			// fills almost all of them; nPickCount is left for the native call to report back.
			param.dblMinWidth = 0;
			param.dblMinHeight = 0;
			param.dblMaxWidth = 0;
			param.dblMaxHeight = 0;
			param.dblFrontBackDiffMaxWidth = 0;
			param.dblFrontBackDiffMaxHeight = 0;
			param.dblFrontMinDark = 0;
			param.dblFrontMaxDark = 0;
			param.dblBackMinDark = 0;
			param.dblBackMaxDark = 0;
			param.nFrontCompressedMinSize = 0;
			param.nFrontCompressedMaxSize = 0;
			param.nBackCompressedMinSize = 0;
			param.nBackCompressedMaxSize = 0;
			param.nRouteMinConfidence = 0;
			param.nAmountMinConfidence = 0;
			param.nAccountMinConfidence = 0;
			param.nCheckMinConfidence = 0;

			param.szAnalysisFileName = "";
			param.nUsageMask = 0;
			param.nUsageMaskIqa = 0;
			param.nPickCount = 0;
			param.nTestDecompression = 0;
			// Unknown is the starting value for both expectations until the stored type settings
			// are cast in.
			param.eShouldBeByte = X9ByteOrder.Unknown;
			param.eShouldBeChar = X9CharType.Unknown;
			param.nFrontSpotSizeWidth = 0;
			param.nFrontSpotSizeHeight = 0;
			param.nFrontSpotsPerInch = 0;
			param.nBackSpotSizeWidth = 0;
			param.nBackSpotSizeHeight = 0;
			param.nBackSpotsPerInch = 0;
			param.dblFrontSkew = 0;
			param.dblBackSkew = 0;

			param.dblFrontCornerUpperLeft = 0;
			param.dblFrontCornerLowerLeft = 0;
			param.dblFrontCornerUpperRight = 0;
			param.dblFrontCornerLowerRight = 0;
			param.dblBackCornerUpperLeft = 0;
			param.dblBackCornerLowerLeft = 0;
			param.dblBackCornerUpperRight = 0;
			param.dblBackCornerLowerRight = 0;

			param.dblMinWidthPersonal = 0;
			param.dblMinHeightPersonal = 0;
			param.dblMaxWidthPersonal = 0;
			param.dblMaxHeightPersonal = 0;

			param.nTreatNonABAasPersonal = 0;
			param.nIrdMicrMatchOnly = 0;
			
			param.nTestAllItems = 0;
			param.nMinMicrConfidence = 0;
			param.nTestMicrUpSideDown = 0;
		}

		int SetToughTIFFParameters(ref X9ExchangeParameters x9ToughParameters)
		{
			// Copies the instance's stored limits into the native exchange block field by field
			// and always returns 0. It relies on m_nUsageMask and m_nQAUsageMask having just been
			// set by the caller.
			x9ToughParameters.dblMinWidth = m_dblMinWidth;
			x9ToughParameters.dblMinHeight = m_dblMinHeight;
			x9ToughParameters.dblMaxWidth = m_dblMaxWidth;
			x9ToughParameters.dblMaxHeight = m_dblMaxHeight;

			x9ToughParameters.dblMinWidthPersonal = m_dblPCMinWidth;
			x9ToughParameters.dblMinHeightPersonal = m_dblPCMinHeight;
			x9ToughParameters.dblMaxWidthPersonal = m_dblPCMaxWidth;
			x9ToughParameters.dblMaxHeightPersonal = m_dblPCMaxHeight;
			// Collapses any nonzero flag to exactly 1 for the native side.
			if (m_nDepositSlipAsPCSize == 0)
				x9ToughParameters.nTreatNonABAasPersonal = 0;
			else
				x9ToughParameters.nTreatNonABAasPersonal = 1;

			x9ToughParameters.nFrontCompressedMinSize = m_nFrontCompressedMinSize;
			x9ToughParameters.nFrontCompressedMaxSize = m_nFrontCompressedMaxSize;
			x9ToughParameters.nBackCompressedMinSize = m_nBackCompressedMinSize;
			x9ToughParameters.nBackCompressedMaxSize = m_nBackCompressedMaxSize;

			x9ToughParameters.dblFrontMinDark = m_dblDarkMinFront;
			x9ToughParameters.dblFrontMaxDark = m_dblDarkMaxFront;
			x9ToughParameters.dblBackMinDark = m_dblDarkMinBack;
			x9ToughParameters.dblBackMaxDark = m_dblDarkMaxBack;
			
			x9ToughParameters.dblFrontBackDiffMaxWidth = m_dblMaxWidthDelta ;
			x9ToughParameters.dblFrontBackDiffMaxHeight = m_dblMaxHeightDelta;

			// Each cast truncates toward zero. Note the name mapping: OnUs becomes the account
			// minimum and AuxOnUs becomes the check minimum.
			x9ToughParameters.nRouteMinConfidence = (int) m_dblConfMinRoute;
			x9ToughParameters.nAmountMinConfidence = (int) m_dblConfMinAmount;
			x9ToughParameters.nAccountMinConfidence = (int) m_dblConfMinOnUs;
			x9ToughParameters.nCheckMinConfidence = (int) m_dblConfMinAuxOnUs;

			// Casts without validation, so an unlisted int is passed through as-is.
			x9ToughParameters.eShouldBeByte = (X9ByteOrder)m_nTypeByteOrder;
			x9ToughParameters.eShouldBeChar = (X9CharType)m_nTypeEncoding;
			
			x9ToughParameters.nIrdMicrMatchOnly = m_nIrdMicrMatchOnly;

			x9ToughParameters.dblFrontCornerUpperLeft = m_dblFrontCornerUpperLeft;
			x9ToughParameters.dblFrontCornerLowerLeft = m_dblFrontCornerLowerLeft;
			x9ToughParameters.dblFrontCornerUpperRight = m_dblFrontCornerUpperRight;
			x9ToughParameters.dblFrontCornerLowerRight = m_dblFrontCornerLowerRight;
			x9ToughParameters.dblBackCornerUpperLeft = m_dblBackCornerUpperLeft;
			x9ToughParameters.dblBackCornerLowerLeft = m_dblBackCornerLowerLeft;
			x9ToughParameters.dblBackCornerUpperRight = m_dblBackCornerUpperRight;
			x9ToughParameters.dblBackCornerLowerRight = m_dblBackCornerLowerRight;

			x9ToughParameters.dblFrontSkew = m_dblFrontSkew;
			x9ToughParameters.dblBackSkew = m_dblBackSkew;

			x9ToughParameters.nFrontSpotSizeWidth = m_nFrontSpotSizeWidth;
			x9ToughParameters.nFrontSpotSizeHeight = m_nFrontSpotSizeHeight;
			x9ToughParameters.nFrontSpotsPerInch = m_nFrontSpotsPerInch;
			x9ToughParameters.nBackSpotSizeWidth = m_nBackSpotSizeWidth;
			x9ToughParameters.nBackSpotSizeHeight = m_nBackSpotSizeHeight;
			x9ToughParameters.nBackSpotsPerInch = m_nBackSpotsPerInch;

			// The analysis file name is copied only when AnalysisFile is non-empty; otherwise the
			// empty string set by ClearX9ExchangeParameters stays.
			if(AnalysisFile.Length > 0) x9ToughParameters.szAnalysisFileName = String.Copy(AnalysisFile);
			x9ToughParameters.nUsageMask = m_nUsageMask;
            x9ToughParameters.nUsageMaskIqa = m_nQAUsageMask;
			x9ToughParameters.nTestDecompression = 0;
			// The decompression test is turned on only when the usage mask has the
			// ax9ExchangeNotDecomp bit set. For example, a mask holding just that bit yields
			// nTestDecompression = 1.
			if( (m_nUsageMask & ax9ExchangeNotDecomp) > 0 ) x9ToughParameters.nTestDecompression = 1;
			// Output field: the native call writes the pick count here, and TestExchangeReadyEx
			// reads it back.
			x9ToughParameters.nPickCount = 0;
			
			x9ToughParameters.nMinMicrConfidence = m_nMinMicrConfidence;
			x9ToughParameters.nTestAllItems = m_nTestAllItems;
			x9ToughParameters.nTestMicrUpSideDown = m_nTestMicrUpsideDown;

			return 0;
		}

		void DbgToughTIFFParamPrint(string fileName, X9ExchangeParameters px9ToughParam)
		{
			int tempCast = 0;
			// Does nothing unless logging is enabled on the base class. Otherwise it writes one
			// line per exchange field to the log for fileName.
			if (EnableLogging == false) return;
			if((object)px9ToughParam != null)
				LogToFile(fileName, "Tough TIFF Parameters: ");
			else
				LogToFile(fileName, "Tough TIFF Parameters not present. ");
			if((object)px9ToughParam != null)
			{
				LogToFile(fileName, "      dblMinWidth = {0:####0,00}" , px9ToughParam.dblMinWidth);
				LogToFile(fileName, "      dblMinHeight = {0:####0,00}" , px9ToughParam.dblMinHeight);
				LogToFile(fileName, "      dblMaxWidth = {0:####0,00}" , px9ToughParam.dblMaxWidth);
				LogToFile(fileName, "      dblMaxHeight = {0:####0,00}" , px9ToughParam.dblMaxHeight);
				LogToFile(fileName, "      dblFrontBackDiffMaxWidth = {0:####0,00}" , px9ToughParam.dblFrontBackDiffMaxWidth);
				LogToFile(fileName, "      dblFrontBackDiffMaxHeight = {0:####0,00}" , px9ToughParam.dblFrontBackDiffMaxHeight);
				LogToFile(fileName, "      dblFrontMinDark = {0:####0,00}" , px9ToughParam.dblFrontMinDark);
				LogToFile(fileName, "      dblFrontMaxDark = {0:####0,00}" , px9ToughParam.dblFrontMaxDark);
				LogToFile(fileName, "      dblBackMinDark = {0:####0,00}" , px9ToughParam.dblBackMinDark);
				LogToFile(fileName, "      dblBackMaxDark = {0:####0,00}" , px9ToughParam.dblBackMaxDark);
				LogToFile(fileName, "      nFrontCompressedMinSize = {0}" , px9ToughParam.nFrontCompressedMinSize);
				LogToFile(fileName, "      nFrontCompressedMaxSize = {0}" , px9ToughParam.nFrontCompressedMaxSize);
				LogToFile(fileName, "      nBackCompressedMinSize = {0}" , px9ToughParam.nBackCompressedMinSize);
				LogToFile(fileName, "      nBackCompressedMaxSize = {0}" , px9ToughParam.nBackCompressedMaxSize);
				LogToFile(fileName, "      nRouteMinConfidence = {0}" , px9ToughParam.nRouteMinConfidence);
				LogToFile(fileName, "      nAmountMinConfidence = {0}" , px9ToughParam.nAmountMinConfidence);
				LogToFile(fileName, "      nAccountMinConfidence = {0}" , px9ToughParam.nAccountMinConfidence);
				LogToFile(fileName, "      nCheckMinConfidence = {0}" , px9ToughParam.nCheckMinConfidence);
				LogToFile(fileName, "      szAnalysisFileName = {0}" , px9ToughParam.szAnalysisFileName);
				LogToFile(fileName, "      nUsageMask = {0}" , px9ToughParam.nUsageMask);
				LogToFile(fileName, "      nUsageMaskIqa = {0}" , px9ToughParam.nUsageMaskIqa);
				LogToFile(fileName, "      nPickCount = {0}" , px9ToughParam.nPickCount);
				LogToFile(fileName, "      nTestDecompression = {0}" , px9ToughParam.nTestDecompression);
				// Enums are cast to int first, so the log shows their numeric values.
				tempCast = (int) px9ToughParam.eShouldBeByte;
				LogToFile(fileName, "      ShouldBeByte = {0}" , tempCast);
				tempCast = (int) px9ToughParam.eShouldBeChar;
				LogToFile(fileName, "      ShouldBeChar = {0}" , tempCast);
				LogToFile(fileName, "      nFrontSpotSizeWidth = {0}" , px9ToughParam.nFrontSpotSizeWidth);
				LogToFile(fileName, "      nFrontSpotSizeHeight = {0}" , px9ToughParam.nFrontSpotSizeHeight);
				LogToFile(fileName, "      nFrontSpotsPerInch = {0}" , px9ToughParam.nFrontSpotsPerInch);
				LogToFile(fileName, "      nBackSpotSizeWidth = {0}" , px9ToughParam.nBackSpotSizeWidth);
				LogToFile(fileName, "      nBackSpotSizeHeight = {0}" , px9ToughParam.nBackSpotSizeHeight);
				LogToFile(fileName, "      nBackSpotsPerInch = {0}" , px9ToughParam.nBackSpotsPerInch);
				LogToFile(fileName, "      dblFrontSkew = {0:####0,00}" , px9ToughParam.dblFrontSkew);
				LogToFile(fileName, "      dblBackSkew = {0:####0,00}" , px9ToughParam.dblBackSkew);
				
				LogToFile(fileName, "      dblFrontCornerUpperLeft = {0:####0,00}" , px9ToughParam.dblFrontCornerUpperLeft);
				LogToFile(fileName, "      dblFrontCornerLowerLeft = {0:####0,00}" , px9ToughParam.dblFrontCornerLowerLeft);
				LogToFile(fileName, "      dblFrontCornerUpperRight = {0:####0,00}" , px9ToughParam.dblFrontCornerUpperRight);
				LogToFile(fileName, "      dblFrontCornerLowerRight = {0:####0,00}" , px9ToughParam.dblFrontCornerLowerRight);
				LogToFile(fileName, "      dblBackCornerUpperLeft = {0:####0,00}" , px9ToughParam.dblBackCornerUpperLeft);
				LogToFile(fileName, "      dblBackCornerLowerLeft = {0:####0,00}" , px9ToughParam.dblBackCornerLowerLeft);
				LogToFile(fileName, "      dblBackCornerUpperRight = {0:####0,00}" , px9ToughParam.dblBackCornerUpperRight);
				LogToFile(fileName, "      dblBackCornerLowerRight = {0:####0,00}" , px9ToughParam.dblBackCornerLowerRight);
				
				LogToFile(fileName, "      dblMinWidthPersonal = {0:####0,00}" , px9ToughParam.dblMinWidthPersonal);
				LogToFile(fileName, "      dblMinHeightPersonal = {0:####0,00}" , px9ToughParam.dblMinHeightPersonal);
				LogToFile(fileName, "      dblMaxWidthPersonal = {0:####0,00}" , px9ToughParam.dblMaxWidthPersonal);
				LogToFile(fileName, "      dblMaxHeightPersonal = {0:####0,00}" , px9ToughParam.dblMaxHeightPersonal);
				
				LogToFile(fileName, "      nTreatNonABAasPersonal = {0}" , px9ToughParam.nTreatNonABAasPersonal);
				LogToFile(fileName, "      nIrdMicrMatchOnly = {0}" , px9ToughParam.nIrdMicrMatchOnly);
				
				LogToFile(fileName, "      nTestAllItems = {0}" , px9ToughParam.nTestAllItems);
				LogToFile(fileName, "      nMinMicrConfidence = {0}" , px9ToughParam.nMinMicrConfidence);
				LogToFile(fileName, "      nTestMicrUpSideDown = {0}" , px9ToughParam.nTestMicrUpSideDown);
			}
		}

		// 
		// Public functions begin here.
		// 

		//           EXCHANGE operation is used for the situation in which the input file is TIFF. 
		//	         This operation can accept only TIFF format, as opposed to the ASSURANCE operation which can
		//           accept either TIFF or UniFi image format. 
		public X9Result TestExchangeReadyEx(string fileName, int nStyle, int nUsageMask, int nQAUsageMask, out int pnPickCount, out string textResult, out int lengthResult) 
		{
			// Runs the native exchange-readiness check on a TIFF input. Outputs start empty or
			// zero, so they are defined even when Start fails or an exception occurs.
			X9Result eResult = X9Result.Success;
			textResult = "";
			lengthResult = 0;
			pnPickCount = 0;
			try
			{
				X9Parameters x9param = new X9Parameters();
				ClearX9Parameters(ref x9param);
				X9ExchangeParameters x9ToughParameters = new X9ExchangeParameters();
				ClearX9ExchangeParameters(ref x9ToughParameters);
				StringBuilder dataBuilder;
				X9Parameters2 x9param2;

				// Start supplies both parameter blocks and the data builder. On failure, Finish
				// still runs before returning, mirroring the normal path.
				eResult = Start(out x9param, out x9param2, out dataBuilder);				
				if(eResult != X9Result.Success)
				{
					Finish(fileName, ref eResult);				
					return eResult;
				}
				// The masks are stored on the instance before SetToughTIFFParameters, which reads
				// them from the fields. They stay in place after the call returns.
				m_nUsageMask = nUsageMask;
				m_nQAUsageMask = nQAUsageMask;
				// The parameter dump and the base parameter log are written just before the native
				// call, so they show exactly what was passed.
				this.SetToughTIFFParameters(ref x9ToughParameters);
				DbgToughTIFFParamPrint(fileName, x9ToughParameters);
				this.LogX9Parameters(fileName, x9param, x9param2);
				// All three blocks are passed by ref, so the native side can write results back
				// into them.
				eResult = (X9Result) oNative.ax9ExchangeReadyEx(fileName, ref x9param, ref x9param2, ref x9ToughParameters);
				
				// Reads back what the native call wrote: the pick count from the exchange block,
				// and the text and its length from the base block.
				pnPickCount = x9ToughParameters.nPickCount;
				
				textResult = x9param.szData;
				lengthResult = x9param.nDataLength;
			}
			catch(Exception e) { HandleException(e, ref eResult); }
			// Finish runs on success, native failure and caught exceptions alike. HandleException
			// may have changed eResult first.
			Finish(fileName, ref eResult);
			return eResult;
		}

		/// <summary>
		/// Read TIFF front image into memory.
		/// </summary>
		/// <param name="pwDest">TIFF Destination scanned image.</param>
		/// <param name="inputfront">Source file name.</param>
		/// <param name="pbyBuffer">Source image buffer.</param>
		/// <param name="nBufferSize">size of image buffer.</param>
		/// <param name="nImageIndex">TIFF page index.</param>
		/// <param name="nConvertRepair">type 2 = Convert and Repair, 3 = Convert and Repair in parallel</param>
		/// <returns>Integer return code: 0 = OK, else is some AMP / imaging error code.</returns>
		private int LoadConvertRepairImage(IntPtr pwDest, string inputfront, IntPtr pbyBuffer, int nBufferSize, int nImageIndex, int nConvertRepair)
		{
			// Four library image handles. Zero means "not allocated", and the finally block frees
			// each one still nonzero. pwDest belongs to the caller and is never freed here.
			IntPtr pwSrc, pwWork, pwGrayScale, pwGray;
			int nReturn;

			int nWidth = 0, nHeight = 0, nXDpi = 0, nYDpi = 0, nBitsPerPixel = 0, nBytesPerPixel = 0, nAmpEnc = 0;
			int nOW = 0, nOH = 0;
			int nInputLength;

			/*
				Business rules to convert, w/Repair, for analysis:

				1) Load TIFF from the file name or from the memory buffer.
				2) Convert to 1bpp.
				3) Repair the converted image when a repair type is requested.
			 */
			// Open handles.
			pwSrc = (System.IntPtr)0;
            pwWork = (System.IntPtr)0;
			pwGray = (System.IntPtr)0;
            pwGrayScale = (System.IntPtr)0;
			// Starts at 10, which is outside the accepted 1 to 9 range checked before repair, so
			// repair always runs with 6.
			int nRepairThreshold = 10;
			int nDoRepair = 0;
            int nRepaired = 0;
			// The gray source handle is created before the inputs are checked. Its error code is
			// tested only after the input check, and the finally block releases it on either early
			// exit.
			nReturn = oAmpLib.ampCreateGrayWorkImage(ref pwSrc, ref nOW, ref nOH);

			try
			{
				// Load TIFF.
				if (inputfront != null)
				{
					nInputLength = inputfront.Length;
					// With a non-null but empty file name and no buffer, there is nothing to load,
					// so the method returns the fixed code 23.
					if (pbyBuffer == (System.IntPtr)0 && nInputLength == 0)
					{
						return 23;
					}
				}
				else
				{
					nInputLength = 0;
				}
				// Reports a failure of the initial gray work image creation only after the input
				// check.
				if (nReturn != 0)
				{
					return nReturn;
				}

				// The flag string is copied because ampLoadImage takes it by ref, while the buffer
				// load uses the original.
				string FirstImageFlag = "G=1";
				string MyFirstImageFlag = FirstImageFlag;
				string memtruct = "";
				try
				{
					if (nInputLength > 0)
					{
						// An index of 0 is loaded as page 1. Any other index is used as given.
						if (nImageIndex == 0)
						{
							int nAbsImage;
							nAbsImage = 1;
							nReturn = oAmpLib.ampLoadImage(ref pwSrc, ref inputfront, ref MyFirstImageFlag, ref memtruct, ref nAbsImage);
						}
						else
						{
							int nAbsImage;
							nAbsImage = nImageIndex;
							nReturn = oAmpLib.ampLoadImage(ref pwSrc, ref inputfront, ref MyFirstImageFlag, ref memtruct, ref nAbsImage);
						}
					}
					else
					{
						// When no file name is usable, the image is read from the caller's buffer
						// using the raw page index.
						nReturn = oAmpLib.ampLoadImageBuffer(ref pwSrc, FirstImageFlag, memtruct, nImageIndex, ref pbyBuffer, nBufferSize);
					}
				}
				catch (Exception)
				{
					oAmpLib.ampFreeImage(ref pwSrc);
					pwSrc = (System.IntPtr)0;
					// Any exception from the load is turned into the fixed code 87 after freeing
					// the source.
					return 87;
				}
				if (nReturn != 0)
				{
					// Free handles.
					oAmpLib.ampFreeImage(ref pwSrc);
					pwSrc = (System.IntPtr)0;
					return nReturn;
				}
				// else have some image.
				// Get the image metrics.
				nReturn = oAmpLib.ampGetGrayImageMetrics(ref pwSrc, ref nWidth, ref nHeight, ref nXDpi, ref nYDpi, ref nBitsPerPixel, ref nBytesPerPixel, ref nAmpEnc);

				// Convert options:
				// 2 or 3 = Convert to 1bpp, then repair.
				// Any other value = Convert only.
				if (nConvertRepair > 3 || nConvertRepair < 2)
				{
					// Convert-only path, taken for every option except 2 and 3. Encoding 1 is
					// copied as is; any other encoding is thresholded at 0.1 into a new bitonal
					// image.
					if (nAmpEnc == 1)
					{
						// Copy the source straight to dest.
						nReturn = oAmpLib.ampCopyImage(ref pwSrc, ref pwDest);
					}
					else
					{
						// Bitonal save.
						nOW = 0;
						nOH = 0;
						nReturn = oAmpLib.ampCreateWorkImage(ref pwWork, ref nOW, ref nOH);
						if (nReturn == 0)
						{
							// Convert src to black and white work file.
							double dblThreshold;
							dblThreshold = 0.1;
							nReturn = oAmpLib.ampDynamicThreshold(pwSrc, pwWork, dblThreshold, 0, 0, 0);
							if (nReturn == 0)
							{
								// Copy the pwWork image to pwDest
								nReturn = oAmpLib.ampCopyImage(ref pwWork, ref pwDest);
							}
						}
					}	// end of bitonal convert
				}
				else if (nConvertRepair == 2 || nConvertRepair == 3)
				{
					// Converting and repairing the image...
					if (nAmpEnc > 1)
					{
						nOW = 0;
						nOH = 0;
						nReturn = oAmpLib.ampCreateGrayWorkImage(ref pwGrayScale, ref nOW, ref nOH);
						if (nReturn != 0)
						{
							return nReturn;
						}
						// Copy source to the new gray scale work image.
						nReturn = oAmpLib.ampCopyImage(ref pwSrc, ref pwGrayScale);
						if (nReturn != 0)
						{
							return nReturn;
						}
						nReturn = oAmpLib.ampGetImageResolution(ref pwSrc, ref nXDpi, ref nYDpi);
						double dblThreshold;
						dblThreshold = 0.1;
						// At exactly 200 or 240 dpi the gray image is thresholded without scaling.
						// Any other horizontal resolution goes through downsampling to 200 dpi.
						if (nXDpi == 200 || nXDpi == 240)
						{
							// For those images that don't need to be down sampled:
							nOW = 0;
							nOH = 0;
							nReturn = oAmpLib.ampCreateWorkImage(ref pwWork, ref nOW, ref nOH);
							if (nReturn != 0)
							{
								return nReturn;
							}

							nReturn = oAmpLib.ampDynamicThreshold(pwGrayScale, pwWork, dblThreshold, 0, 0, 0);
							if (nReturn != 0)
							{
								oAmpLib.ampFreeImage(ref pwWork);
								pwWork = (System.IntPtr)0;
								oAmpLib.ampFreeImage(ref pwSrc);
								pwSrc = (System.IntPtr)0;
								return nReturn;
							}
							// pwSrc is freed and recreated as a bitonal work image holding the
							// thresholded result, so the repair step below always reads from
							// pwSrc.
							nReturn = oAmpLib.ampFreeImage(ref pwSrc);
							if (nReturn == 0)
							{
								pwSrc = (System.IntPtr)0;
								// Create pwSrc where it is the target of ops
								nOW = 0;
								nOH = 0;
								nReturn = oAmpLib.ampCreateWorkImage(ref pwSrc, ref nOW, ref nOH);
								if (nReturn != 0)
								{
									return nReturn;					// Fatal error.
								}
								nReturn = oAmpLib.ampCopyImage(ref pwWork, ref pwSrc);
								if (nReturn != 0)
								{
									return nReturn;
								}
							}
							// Free all workspace.
							oAmpLib.ampFreeImage(ref pwWork);
							pwWork = (System.IntPtr)0;
							oAmpLib.ampFreeImage(ref pwGrayScale);
							pwGrayScale = (System.IntPtr)0;
						}
						else
						{
							int iW = 0;
							int iH = 0;
							int iX = 0;
							int iY = 0;
							int cg = 0;

							int nsW, ntW, ntH;

							// Down sample to a 200 dpi gray scale image.
							nOW = 0;
							nOH = 0;
							nReturn = oAmpLib.ampCreateGrayWorkImage(ref pwGray, ref nOW, ref nOH);
							if (nReturn != 0)
							{
								return nReturn;
							}

							int nTCompression = 0, nTType = 0, nTByteOrder = 0;
							nReturn = oAmpLib.ampGetImageMetricsEx(ref pwSrc, ref iW, ref iH, ref iX, ref iY, ref nTCompression, ref nTType, ref nTByteOrder, ref cg);
							// Pages smaller than 32 pixels in either direction are not converted.
							// The method returns whatever the extended metrics call returned, with
							// pwDest left untouched.
							if (iW < 32 || iH < 32)
							{
								return nReturn;
							}
							// Resolution values may be blank and need to be set manually.
							if (nXDpi <= 0)
								nXDpi = 200;
							if (nYDpi <= 0)
								nYDpi = 200;

							nsW = 0;

							// New image size at 200 dpi.
							ntW = iW * 200 / nXDpi;
							ntH = iH * 200 / nYDpi;

							// Scales the gray copy, not pwSrc, into pwGray. nsW is passed as 0.
							nReturn = oAmpLib.ampScaleImage(ref pwGrayScale, ref pwGray, ref nsW, ref iW, ref ntW, ref iH, ref ntH);
							if (nReturn != 0)
							{
								oAmpLib.ampFreeImage(ref pwGray);
								pwGray = (System.IntPtr)0;
								return nReturn;
							}
							// Bitonal image.
							nOW = 0;
							nOH = 0;
							nReturn = oAmpLib.ampCreateWorkImage(ref pwWork, ref nOW, ref nOH);
							if (nReturn != 0)
							{
								return nReturn;
							}
							// Thresholds the scaled gray image at 0.1 into the bitonal work image.
							nReturn = oAmpLib.ampDynamicThreshold(pwGray, pwWork, dblThreshold, 0, 0, 0);
							if (nReturn != 0)
							{
								return nReturn;
							}
							// As in the unscaled branch, pwSrc is replaced with a bitonal copy of
							// the result before the gray and work images are released.
							nReturn = oAmpLib.ampFreeImage(ref pwSrc);
							if (nReturn == 0)
							{
								pwSrc = (System.IntPtr)0;
								nOW = 0;
								nOH = 0;
								nReturn = oAmpLib.ampCreateWorkImage(ref pwSrc, ref nOW, ref nOH);
								if (nReturn != 0)
								{
									return nReturn;
								}
								// new source is aka old bitonal out.
								nReturn = oAmpLib.ampCopyImage(ref pwWork, ref pwSrc);
								if (nReturn != 0)
								{
									oAmpLib.ampFreeImage(ref pwGray);
									pwGray = (System.IntPtr)0;
									return nReturn;
								}
							}
							// Free the gray and bitonal images.
							oAmpLib.ampFreeImage(ref pwGray);
							pwGray = (System.IntPtr)0;
							oAmpLib.ampFreeImage(ref pwWork);
							pwWork = (System.IntPtr)0;
						}
					} // Else it is already a bitonal image.

					if (nConvertRepair == 2 || nConvertRepair == 3)
					{
						// Repair pwSrc TIFF to pwWork.
						nOW = 0;
						nOH = 0;
						nReturn = oAmpLib.ampCreateWorkImage(ref pwWork, ref nOW, ref nOH);
						if (nReturn == 0)
						{
							// Accepts only 1 through 9; anything else, including the initial 10,
							// becomes 6.
							if (nRepairThreshold <= 0 || nRepairThreshold >= 10)
							{
								nRepairThreshold = 6;
							}
							nDoRepair = 0;

							// Reads pwSrc and writes pwWork. nDoRepair reports whether a repair
							// was applied. In both outcomes, a zero return copies pwWork into
							// pwDest.
							nReturn = oAmpLib.ampDeBackEx(pwSrc, pwWork, nRepairThreshold, 202, ref nDoRepair);
							if (nReturn == 0 && nDoRepair != 0)
							{
								// Copy the repaired image to pwDest.
								nReturn = oAmpLib.ampCopyImage(ref pwWork, ref pwDest);
								nRepaired++;
							}
							else if (nReturn == 0)
							{
								// Copy the work image to pwDest.
								nReturn = oAmpLib.ampCopyImage(ref pwWork, ref pwDest);
							}
						} // Otherwise ampCreateWorkImage (nReturn) error code is left intact.
					}
				}
			}
			finally
			{
				// Free handles.
				if (pwSrc != (System.IntPtr)0)
					oAmpLib.ampFreeImage(ref pwSrc);
				if (pwWork != (System.IntPtr)0)
					oAmpLib.ampFreeImage(ref pwWork);
				if (pwGray != (System.IntPtr)0)
					oAmpLib.ampFreeImage(ref pwGray);
				if (pwGrayScale != (System.IntPtr)0)
					oAmpLib.ampFreeImage(ref pwGrayScale);
			}
			// Returns the last library code. A failure inside the repair step keeps that code, and
			// pwDest then holds no result.
			return nReturn;
		}

		/// <summary>
		/// Repairing, Converting a TIFF file.
		/// </summary>
		/// <param name="szSource">Source TIFF image file.</param>
		/// <param name="szDest">Destination TIFF image file.</param>
		/// <param name="nPage">TIFF source page index; 0 reads the first page.</param>
		/// <param name="nConvertRepair">Type: 2 = Convert/Repair, 3 = Convert and Repair images in parallel.</param>
		/// <returns>Integer return code: 0 = OK, else is some AMP / imaging error code.</returns>
		private int ConvertRepairFile(string szSource, string szDest, int nPage, int nConvertRepair)
		{
			// Handles one page: it creates the destination image, converts or repairs into it, and
			// saves it. The destination is freed whether or not those steps succeed.
			IntPtr pwDest;
			int nReturn, nPageIndex;
			nPageIndex = nPage;
			// A page of 0 is mapped to 1, matching the first-page rule in LoadConvertRepairImage.
			if (nPage == 0)
			{
				nPageIndex = 1;
			}
			int nOW, nOH;
			nOW = 0;
			nOH = 0;
			pwDest = (System.IntPtr)0;
			nReturn = oAmpLib.ampCreateWorkImage(ref pwDest, ref nOW, ref nOH);
			if (nReturn == 0)
			{
				// Passes the file name with a zero buffer, so the image always loads from the
				// file.
				nReturn = LoadConvertRepairImage(pwDest, szSource, (System.IntPtr)0, 0, nPageIndex, nConvertRepair);
				if (nReturn == 0)
				{
					// Write the image to disk.
					string szSaveOptions = "TB";
					string MyOut_Format = "G4";
					int iCompression;
					iCompression = 0;
					// The save runs only when loading and conversion returned 0. It uses the "TB"
					// options and the "G4" format string with compression argument 0.
					nReturn = oAmpLib.ampSaveImage(ref pwDest, ref szDest, ref szSaveOptions, ref MyOut_Format, ref iCompression);
				}
			}
			if (pwDest != (System.IntPtr)0)
				oAmpLib.ampFreeImage(ref pwDest);
			return nReturn;
		}

        public X9Result TIFFCorrect(string SourceFile, string DestFile, int nPage)
        {
            X9Result eResult = X9Result.Success;
            try
            {
                // Option 1 takes the convert-only path, so the page is made bitonal without
                // repair. The library's integer code is cast directly to X9Result.
                eResult = (X9Result)this.ConvertRepairFile(SourceFile, DestFile, nPage, 1);
            }
            catch (Exception e) { HandleException(e, ref eResult); }
            return eResult;
        }

        public X9Result TIFFImageCorrect(string SourceFile, string DestFile, int nPage)
        {
            X9Result eResult = X9Result.Success;
            try
            {
                // Option 2 converts and then repairs the page. As in TIFFCorrect, the raw library
                // code is returned as an X9Result, and exceptions go to HandleException.
                eResult = (X9Result)this.ConvertRepairFile(SourceFile, DestFile, nPage, 2);
            }
            catch (Exception e) { HandleException(e, ref eResult); }
            return eResult;
        }

	}
}
