using MelsaRia.Tools;
using System;
using System.Collections.Generic;

namespace MelsaRia.Tools.Sql
{
	#region Constants
	/// <summary>
	/// Values are explicit and non-contiguous, so the number, not the declaration order, is the
	/// identity. Stored values depend on it. Never renumber a member, and pick an unused number
	/// when adding one.
	/// </summary>
	public enum EAuditType
	{
		General		= 0, // General Audit
		Server		= 1, // General Server Action
		FileLoad	= 2, // File Load Audit
		Purge		= 3, // File Purge Action
		Email		= 4, // Email Action
		Export		= 5, // General Export Action
		External    = 80, // UI to UI Insert
		GeneralItem	= 100, // Manually Set An Item's Status (See Item Status Type)
		Routing		= 101, // Manually Set An Item For Return
		UpdateItem	= 300, // Manually Update Item Data
		Navigation	= 150, // ??? (Will be used when item navigation is audited)
		ReserveItem	= 151, // Manually Reserve An Item Detail Record For Editing / Pending
		ReleaseItem	= 152, // Manually Release An Item Detail Record For Editing / Pending (Doesn't Seem To Be Used Anywhere Yet ...)
		/// <summary>
		/// Members are not kept in numeric order: 128 and 129 sit after 152, and 300 sits before
		/// 150. Check for an existing number before adding one, because a duplicate value would
		/// still compile.
		/// </summary>
		UpdateQueue = 128, // Status Change Of An Item Queue (BundleItemQueue.ApprovalStatus)
		UpdateSubQueue = 129, // Status Change Of A Sub-Item Queue (BundleSubItemQueue.ApprovalStatus)
		LetterGen	= 120, // Letter Generate (??? Is This Type Still Used?)
		Adjustment	= 121, // Manual Adjustment (Easy PIT Only)
		Redeposit	= 122, // Manual Redeposit (Easy PIT Only)
		/// <summary>
		/// The 200 range is the manual item actions. The numbers skip 206, 209 and 212-213, so
		/// those values are free only if nothing stored already uses them.
		/// </summary>
		ManualGeneralItem = 200, // ??? (Generally Replaced By GeneralItem, RoutingNum, UpdateItem)
		ManualHold	= 201, // ??? Used When Changing Item Status To EStatusAction.Presented
		ManualResearch = 202, // Set An Item To "In Research"
		ManualFraud = 203, // Set An Item To "Potential Fraud"
		ManualAdjustment = 204, // Set An Item To "Potential Adjustment"
		ManualReassign = 205, // In EasyPIT, Marking An Item To Go To Another Queue
		ManualRedeposit = 207, // Set An Item To "Redeposit"
		ManualRematch = 208, // Do A Live Rematch On An Item
		ManualSkipped = 210, // Never Actually Used?
		ManualException = 211, // Never Actually User?
		ManualClose = 214, // Sets An Item To Closed
		ManualPaperCapture = 215, // Marks Item To Go To Be Captured As Paper
		ManualLateReturns = 216, // Marks Item To Go To Late Return Queue
		/// <summary>
		/// The 300 range is shared with UpdateItem, so a new 30x value must avoid 300, 301 and 302.
		/// </summary>
		ManualLetterGen = 301, // Letter Notification
		ManualIRD = 302, // Notification
	}

	/// <summary>
	/// The explicit values 0-3 are likely stored with each log entry. Appending new kinds at the
	/// end keeps old entries readable.
	/// </summary>
	public enum ELogType
	{
		Information	= 0, // Info / Success
		Warning		= 1, // Non-Critical Warning
		Error		= 2, // Error
		Techy		= 3, // Gory System Stuff Who Knows What
	}

	#endregion
}
namespace MelsaRia.X9SQL
{
    #region Enumerations

    /// <summary>
    /// Values are implicit, so NotDuplicate is 0 and the default for an unset field. Inserting a
    /// member shifts every later value.
    /// </summary>
    public enum DuplicateType
    {
        NotDuplicate, // not a duplicate item
        File,         // item previously loaded by file ID
        Image,        // item loaded, but is a duplicate only in the image
        MICR,         // item loaded, but is a duplicate only in the micr
        ImageAndMICR  // item loaded, but is a duplicate in both the image and MICR
    }

    /// <summary>
    /// The explicit values 0-2 let a stored or passed integer map directly to the key used for
    /// selection.
    /// </summary>
    public enum EByID
    {
        FileID = 0,   // select by File ID
        BundleID = 1, // select by bundle ID
        CLID = 2,     // select by cash letter ID
    }

    /// <summary>
    /// Calculated is 0, so a default-initialised value reads as already calculated rather than
    /// NotCalculated.
    /// </summary>
    public enum ECalcStatus
    {
        Calculated = 0,
        NotCalculated = 1,
        InProcess = 2,
    }

    /// <summary>
    /// The numbers give a stable index per table, from 0 for DBVersion to 26 for FRB. Keep them
    /// contiguous and unique if they are used as an index.
    /// </summary>
    enum EDbTable
    {
        DBVersion = 0,             // The version history of the database
        FileLoadLog = 1,           // The log of files loaded
        File = 2,                  // The files loaded
        CashLetter = 3,            // The cash letters in the loaded files
        Bundle = 4,                // The bundles in the loaded files
        Item = 5,                  // The items in the loaded files
        AddendumA = 6,             // The check information for items in the loaded files
        AddendumB = 7,             // The endorsing bank information for items in the loaded files
        AddendumC = 8,             // The accounting bank information for items in the loaded files
        ReturnItem = 9,            // The return items in the loaded files
        ReturnAddendumA = 10,      // The check information for return items in the loaded files
        ReturnAddendumB = 11,      // The endorsing bank information for return items in the loaded files
        ReturnAddendumC = 12,      // The payor bank information for return items in the loaded files
        ReturnAddendumD = 13,      // The accounting bank information for return items in the loaded files
        AccountTotal = 14,         // The account totals parsed from the reconcilement file in the X936 file
        NonHitTotal = 15,          // The nonhit totals parsed from the reconcilement file in the X936 file
        ImageViewDetails = 16,     // The image view details loaded from the image view detail file
        ImageViewData = 17,        // The image views loaded from the image view data files
        ImageViewAnalysis = 18,    // The analysis of the front and back images loaded from the image view data files
        BundleControl = 19,        // The Bundle Control record parsed out of the X937 files
        BoxSummaries = 20,         // The Box Summary records parsed out of the X937 files
        RoutingNumSummary = 21,    // The Routing Number Summary records parsed out of the X937 files
        CashLetterControl = 22,    // The Cash Letter Control records parsed out of the X937 files
        FileControl = 23,          // The File Control records parsed out of the X937 files
        BOFD = 24,                 // The BOFD table loaded from the RoutingNum.txt
        Payor = 25,                // Payor Info
        FRB = 26                   // FRB Info
    }

    /// <summary>
    /// Original and Represented both mean the item is the original for a duplicate. Represented
    /// adds that it has also been marked for return.
    /// </summary>
    public enum EDuplicateItemStatus
    {
        Duplicate = 0,         // item is a duplicate of an original (image, MICR, or both)
        Original = 1,          // item is the original for at least one duplicate (image, MICR, or both)
        ReturnedDuplicate = 2, // the duplicate was previously marked for return
        Represented = 3,       // the item is the original for at least one duplicate, but it also has been marked for return
    }

    /// <summary>
    /// Loaded is 0, so a default value reads as loaded. Loading and LoadError are the states to
    /// check before treating a file as usable.
    /// </summary>
    public enum EFileStatus
    {
        Loaded = 0,    // File is loaded ...
        Loading = 1,   // File is being loaded ...
        Exporting = 2, // File is being exported ...
        Exported = 3,  // File has been exported ...
        LoadError = 4, // File failed during loading ...
    }

    public enum EGroupBy
    {
        None = 0,
        ByFile = 1,
        ByBundle = 2,
        ByCashLetter = 3,
        ByVendor = 4,
    }

    /// <summary>
    /// Presented is 0 and is the default for a new item. MarkedForReturned comes before Returned in
    /// the return flow.
    /// </summary>
    public enum EItemStatus
    {
        Presented = 0,
        MarkedForReturned = 1,
        Returned = 2,
        WaitingReview = 3,
        InvalidForReturn = 4,
    }

    public enum EItemType
    {
        All = 0,
        ForwardItem = 1, // retrieve only forward items
        ReturnItem = 2, // retrieve only return items
        CreditItem = 3, // retrieve only credit items
    }

    /// <summary>
    /// IsReturnable is 0, so an unset result reads as returnable. Every other member names the
    /// first check that failed.
    /// </summary>
    public enum EReturnableResult
    {
        IsReturnable,
        NotMarkedForReturn,
        NoReturnReason,
        NoReturnRoutingNum,
        InvalidReturnRoutingNum,
        NotReturnable,
        NoFile,
        NoImage,
        NoVendor,
        NoItemID
    };

    /// <summary>
    /// Lower numbers are stronger matches, from 1 for Complete down to 6 for UnMatched. 60 is a
    /// BOFD-only variant of 2, so an ordering test such as "value &lt;= 2" would miss it.
    /// </summary>
    public enum EVendorMatchType
    {
        Complete = 1,              // 1  == matched all criteria with seqnum (matched the correct item in the file)
        MatchedWithSeqNum = 2,     // 2  == matched all but the check-digit (found the correct item, but routing number was wrong)
        MatchedWithFullMicr = 3,   // 3  == matched full micr only (found the correct image row but not the correct item in the file)
        MatchedWithParitalMicr = 4,// 4  == matched partial micr only (used the wildcard to find a matching micr)
        MatchedWithImage = 5,      // 5  == matched image only (no match for any micr)
        UnMatched = 6,             // 6  == no match for the item
        MatchedWithSeqNumBOFD = 60 // 60 == matched all but the check-digit (found the correct item, but routing number was wrong) BOFD ONLY
    };

    public enum ImageFormatType
    {
        GIF = 0,
        JPEG = 1,
        PNG = 2,
        TIF = 3,
    }

    //***********************************************************
    //
    // ResultCode
    //
    // This enumeration contains all of the available result
    // codes in the software. Each code represents a unique error.
    // 
    // While many errors can occur during operations in this tookit,
    // only one error will be returned at any given time. So if a 
    // function returns ResultCode.UnrecognizedFileFormat, that means
    // that file format is unrecognized. The previous error, specifically
    // ResultCode.Success has been replaced with a new error code.
    //
    //***********************************************************
    public enum ResultCode
    {
        /// <summary>
        /// Empty is 0, so a result that was never assigned can be told apart from Success, which is
        /// 1.
        /// </summary>
        Empty,                    // Return value has not been set
        Success,                  // Operation succeeded without error
        UnrecognizedFileFormat,   // File format was not recognized
        NullObjectError,          // Object was null
        InvalidExtractConfiguration, // Extraction configuration was not correct
        DirectoryDoesNotExist,    // Directory does not exist
        FileDoesNotExist,         // File does not exist
        DuplicateFileError,       // File with the same file ID exists
        ParsingError,             // Parsing error occurred
        FileIOError,              // Could not access a required file (or could not write to the current directory)
        MissingLicense,           // No License Exists
        InvalidLicense,           // License is improperly formatted
        NoRecordsPresent,         // Parse operation failed because there are no records
        DBLoadingError,           // Error occurred while loading database
        DBRetrieveError,          // Error occured while querying database
        X937FileGenerateError,    // Error occured while generating x937 file
        MissingFileID,            // File ID does not exist
        DirectoryLoadingError,    // Error occurred while loading directory of images
        X937FromSelectionError,   // Error occurred while produce X937 from a selection of checks
        InvalidDBConnectionString,// Connection string was invalid
        UnknownError,             // Did not expect this error to occur, but it did
        ErrorCreatingReturnFile,  // Error while creating return file  
        TooManyDuplicates,        // Too many items found that are duplicate 
        DatabaseBusy,             // Database is busy
        MissingVendor,            // Vendor record does not exist
        MissingChannel,           // Channel record does not exist
        ItemNotFound,             // Item Not Found
        BundleNotFound,           // Bundle Not Found
        NoReservation,            // Failed Updating Because Record Not Reserved
        MissingItemID,            // Item ID Not Found
        SuspectExists,            // Suspect Exists For Item Not Yet Finalized By Easy PIT
        ItemNotReserved,          // Failed Updating Because Record Not Reserved
        ItemAlreadyReserved,      // Failed Reserving Because Record Already Reserved
        TooManyItemsUpdated,      // Too many items were updated for the given item id (something is really wrong)
        ItemNotReleased,          // Item not released (something may be wrong)
        TooManyItemsReleased,     // Number of items released were out of range (something is really wrong)

        /// <summary>
        /// Values are implicit, so inserting a code anywhere shifts every code after it. Append new
        /// codes at the end if the numbers are stored or passed on.
        /// </summary>
        NoDatabaseServer,         // Couldn't connect to database
        NoDatabase,               // Couldn't connect to database

        // Accounting Errors
        AccountingSystemIsDown,
        ItemAdjustError,
        PostingError,
        AccountingSystemError,

        /// <summary>
        /// Added after the accounting group, so it takes the next value in sequence.
        /// </summary>
        NoImages,             // Item has no images
    }
    #endregion
}
