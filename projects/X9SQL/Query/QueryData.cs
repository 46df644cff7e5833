using MelsaRia.X9SQL;
using MelsaRia.X9SQL.ICL;
using MelsaRia.Tools;
using System;

namespace MelsaRia.X9SQL.Query
{
    #region Enumerations

    /// <summary>
    /// Marked serializable because values cross a remoting boundary. Both ends must share the same
    /// member order, since the values are implicit.
    /// </summary>
    [Serializable] // Needed For Remoting
    public enum EItemDetailField
    {
        /// <summary>
        /// FileID is pinned to 0. Every later field's number depends on its position in this list.
        /// </summary>
        FileID = 0, // Input File ID
        CLID,
        BundleID,

        ItemID,
        ReturnItemID,
        ItemStatus,

        BusinessDate,
        SequenceNum,
        RoutingNum,

        OnUs,
        AuxOnUs,
        AccountNum,
        CheckNum,

        ItemAmount,
        BundleAmount,
        CashLetterAmount,
        CashLetterBusinessDate,
        FileAmount,

        PayorRoutingNum,
        PayorBusinessDate,
        PayorSequenceNum,

        FRBRoutingNum,
        FRBBusinessDate,
        FRBSequenceNum,

        BOFDRoutingNum,
        BOFDSequenceNum,
        BOFDDepositAccount,
        BOFDBusinessDate,

        ECERoutingNum,
        ECEInstitutionRoutingNum,

        OriginRoutingNum,

        IngestedAsDuplicate,
        DuplicateItemDetected,
        DuplicateItemMarkedForReturn,
        DuplicateItemReturned,
        ItemMarkedForReturn,
        ItemReturned,
        IsInvalidMarkedForReturn,

        IngestedItemStatus,
        VendorIdentifier,

        IsProcessing,
    }

    [Serializable] // Needed For Remoting
    enum EFieldDataType
    {
        String,
        Bool,
        Date,
        Number,
    }

    [Serializable]
    public enum EFieldOrder
    {
        NoOrder,                 // the order by column is not used
        Ascending,               // the order by is ascending
        Descending               // the order by is descending
    }

    [Serializable]
    public enum EFieldCompareMethod
    {
        /// <summary>
        /// Full compares the whole value, Left and Right compare a leading or trailing part,
        /// Numeric compares as a number, and Between compares with a low and a high value.
        /// </summary>
        Full,
        Left,
        Right,
        Numeric,
        Between,
    }

    public enum ELogEntryField
    {
        LogType,
        LogDateTime,
        Subject,
        UserName,
        Computer,
    }

    /// <summary>
    /// All is 0, so a default query returns every row. ByTop and ByStartEnd need a row limit or
    /// range supplied.
    /// </summary>
    public enum EQueryRows
    {
        All = 0,
        ByTop = 1,
        ByStartEnd = 2,
    }
    #endregion

}
