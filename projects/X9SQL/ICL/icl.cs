using MelsaRia.X9SQL;
using MelsaRia.X9SQL.Import;
using MelsaRia.Tools;
using System.Collections.Generic;

namespace MelsaRia.X9SQL.ICL
{
    #region Enumerations

    /// <summary>
    /// Motorola is big-endian and Intel is little-endian. This is the byte order used to read
    /// binary length fields.
    /// </summary>
    public enum ByteOrderType
    {
        Motorola,
        Intel
    }

    public enum ExtractRecordType
    {
        X937File,
        X937CashLetter,
        X937Bundle,
        X937Item,
        X937ReturnItem
    }

    public enum FileEncodingType
    {
        ASCII,
        EBCDIC
    }

    /// <summary>
    /// Each field enum is an index into that record's values, and Count is always last so it equals
    /// the number of fields. Add new members before Count and never after it.
    /// </summary>
    public enum X937Record01Field
    {
        /// <summary>
        /// The first five fields are metadata about the loaded file, not record content. Record
        /// fields start at RecordType.
        /// </summary>
        FileName,                              // The name of the file (not hardcoded)
        FileURL,                               // The URL or file system location of the file
        Encoding,                              // The encoding type of the file 
        Endian,                                // The byte order type of the file
        LoadDateTime,                          // The date & time the file was loaded into the database
        RecordType,
        StandardLevel,
        TestFileIndicator,
        ImmediateDestinationRoutingNumber,
        ImmediateOriginRoutingNumber,
        FileCreationDate,
        FileCreationTime,
        ResendIndicator,
        ImmediateDestinationName,
        ImmediateOriginName,
        FileIDModifier,
        CountryCode,
        UserField,
        CompanionDocIndicator,
        /// <summary>
        /// FileHash, VendorIndicator and IsIncoming are added after the record fields and are not
        /// read from the record itself.
        /// </summary>
        FileHash,                             // The MD5 hash of the file
        VendorIndicator,                      // The vendor tag parsed from the file name as a string
        IsIncoming,                           // The incoming status code parsed from the file name
        Count
    }

    /// <summary>
    /// FileID is the parent key and sits at index 0, ahead of RecordType. Header, bundle and item
    /// records follow this same parent-key-first layout.
    /// </summary>
    public enum X937Record10Field
    {
        FileID,                                // Inserted automatically by import logic
        RecordType,
        CollectionTypeIndicator,
        DestinationRoutingNumber,
        ECEInstitutionRoutingNumber,
        CashLetterBusinessDate,
        CashLetterCreationDate,
        CashLetterCreationTime,
        CashLetterRecordTypeIndicator,
        CashLetterDocumentationTypeIndicator,
        CashLetterID,
        OriginatorContactName,
        OriginatorContactPhoneNumber,
        FedWorkType,
        ReturnsIndicator,
        UserField,
        Reserved,
        Count
    }

    public enum X937Record20Field
    {
        CashLetterID,
        RecordType,
        CollectionTypeIndicator,
        DestinationRoutingNumber,
        ECEInstitutionRoutingNumber,
        BundleBusinessDate,
        BundleCreationDate,
        BundleID,
        BundleSequenceNumber,
        CycleNumber,
        ReturnLocationRoutingNumber,
        UserField,
        Reserved,
        Count
    }

    /// <summary>
    /// The fields after ArchiveTypeIndicator are derived during load, not read from the record, so
    /// they sit between the record fields and Count.
    /// </summary>
    public enum X937Record25Field
    {
        BundleID,                              // Inserted automatically by import logic
        RecordType,
        AuxilliaryOnUs,
        ExternalProcessingCode,
        PayorBankRoutingNumber,
        PayorBankRoutingNumberCheckDigit,
        OnUs,
        ItemAmount,
        ECEInstitutionItemSequenceNumber,
        DocumentationTypeIndicator,
        ReturnAcceptanceIndicator,
        MICRValidIndicator,
        BOFDIndicator,
        CheckDetailRecordAddendumCount,
        CorrectionIndicator,
        ArchiveTypeIndicator,
        OnUsField1,                              // On-Us separated into it's individual fields.
        OnUsField2,
        OnUsField3,
        OnUsField4,
        OnUsField5,
        OnUsField6,
        IngestedAsDuplicate,    // Was This Item A Duplicate Upon Loading
        IsMicrDuplicate,            // Internal Duplicate Flag For Routing/Account/Check # Duplicates
        IsImageDuplicate,           // Internal Flag For Front/Back/Exact-Duplicate-Sides
        /// <summary>
        /// The IX fields come from the index file and are kept apart from the record values so the
        /// two sources can be compared.
        /// </summary>
        IXRoutingNum,                       // MICR routing number as parsed from the ixa4 index file and ONLY from the ixa file
        IXOnUs,                                 // On-us as parsed from the ixa4 index file and ONLY from the ixa file  
        IXAuxOnUs,                              // Aux-on-us as parsed from the ixa4 index file and ONLY from the ixa file
        AccountNum,                             // Inserted automatically, joined by on-us, aux onus etc onto item record
        CheckNum,                               // Inserted automatically, joined by on-us, aux onus etc onto item record
        IXAccountNum,                           // Inserted automatically
        IXCheckNum,                             // Inserted automatically
        IsCreditItem,                           // Credit Item Or Debit Item
        Count
    }

    public enum X937Record26Field
    {
        ItemID,                                // Inserted automatically by import logic
        RecordType,
        CheckDetailAddendumARecordNumber,
        BOFDRoutingNumber,
        BOFDBusinessDate,
        BOFDItemSequenceNumber,
        BOFDDepositAccountNumber,
        BOFDDepositBranch,
        PayeeName,
        TruncationIndicator,
        BOFDConversionIndicator,
        BOFDCorrectionIndicator,
        UserField,
        Reserved,
        Count
    }

    public enum X937Record27Field
    {
        ItemID,                                // Inserted automatically by import logic
        RecordType,
        Length,
        VariableSizeRecordIndicator,
        MicrofilmArchiveSequenceNumber,
        LengthOfImageArchiveSequence,
        ImageArchiveSequenceNumberIndex,
        ImageArchiveSequenceNumberHash,
        Description,
        UserField,
        Reserved,
        Count
    }

    public enum X937Record28Field
    {
        ItemID,                                // Inserted automatically by import logic
        RecordType,
        CheckDetailAddendumCRecordNumber,
        EndorsingBankRoutingNumber,
        EndorsingBankEndorsementDate,
        EndorsingBankItemSequenceNumber,
        TruncationIndicator,
        EndorsingBankConversionIndicator,
        EndorsingBankCorrectionIndicator,
        ReturnReason,
        UserField,
        IsInternal,
        Reserved,
        Count
    }
    /// <summary>
    /// Reserved is followed by derived fields here, so the field's place in the record and the enum
    /// order differ from record 25.
    /// </summary>
    public enum X937Record31Field
    {
        BundleID,                                // Inserted automatically by import logic
        RecordType,
        PayorBankRoutingNumber,
        PayorBankRoutingNumberCheckDigit,
        OnUs,
        ItemAmount,
        ReturnReason,
        ReturnRecordAddendumCount,
        ReturnDocumentationType,
        ForwardBundleDate,
        ECEInstitutionItemSequenceNumber,
        ExternalProcessingCode,
        ReturnNotificationIndicator,
        ReturnArchiveTypeIndicator,
        Reserved,
        OnUsField1,                              // On-Us separated into it's individual fields.
        OnUsField2,
        OnUsField3,
        OnUsField4,
        OnUsField5,
        OnUsField6,
        ImageFileID,             // The X9File ID of the return image maintained by banks and the federal reserve (keytime only?)
        AccountNum,                             // Inserted automatically, joined with 31 record, on-us, then parsed using matching 26
        CheckNum,                               // Inserted automatically, joined with 31 record, on-us, then parsed using matching 26
        ItemStatus,                             // Assigned automatically, ref Queue Presented
        IngestedItemStatus,                     // Item Status at File Upload.
        /// <summary>
        /// A vendor identifier such as 17051 refers to file number 17051.
        /// </summary>
        VendorIdentifier,                       // FFCCYYY - i.e. 17051 = File No. 17051
        VendorMatchType,                        // Complete, MatchedWithSeqNum, MatchedWithMicr, MatchedWithImage, UnMatched - ref Queue Presented
        Count
    }

    /// <summary>
    /// These are values carried beside a record 31 for matching. The suffix names the record type
    /// each value comes from, such as 35, 32 or 52.
    /// </summary>
    public enum X937Record31MiscParm
    {
        MatchWithItems,
        IXRoutinNum31,
        IXAccountNum31,
        IXCheckNum31,
        BankDate35,
        SequenceNum35,
        RoutingNum35,
        BankDate32,
        SequenceNum32,
        RoutingNum32,
        ImageDataHash52,
        IXImageDataHash52,
        Count
    }

    public enum X937Record32Field
    {
        ReturnItemID,                          // Inserted automatically by import logic              
        RecordType,
        ReturnAddendumARecordNumber,
        BOFDRoutingNumber,
        BOFDBusinessDate,
        BOFDItemSequenceNumber,
        BOFDDepositAccountNumber,
        BOFDDepositBranch,
        PayeeName,
        TruncationIndicator,
        BOFDConversionIndicator,
        BOFDCorrectionIndicator,
        UserField,
        Reserved,
        Count
    }

    public enum X937Record33Field
    {
        ReturnItemID,                          // Inserted automatically by import logic
        RecordType,
        PayorBankName,
        AuxilliaryOnUs,
        PayorBankItemSequenceNumber,
        PayorBankBusinessDate,
        PayorAccountName,
        Count
    }

    public enum X937Record34Field
    {
        ReturnItemID,
        RecordType,
        Length,
        VariableSizeRecordIndicator,
        MicrofilmArchiveSequenceNumber,
        LengthOfImageArchiveSequence,
        ImageArchiveSequenceNumberIndex,
        ImageArchiveSequenceNumberHash,
        Description,
        UserField,
        Reserved,
        Count
    }

    public enum X937Record35Field
    {
        ReturnItemID,
        RecordType,
        ReturnAddendumDRecordNumber,
        EndorsingBankRoutingNumber,
        EndorsingBankEndorsementDate,
        EndorsingBankItemSequenceNumber,
        TruncationIndicator,
        EndorsingBankConversionIndicator,
        EndorsingBankCorrectionIndicator,
        ReturnReason,
        UserField,
        Reserved,
        Count
    }

    public enum X937Record40Field
    {
        CashLetterID,
        RecordType,
        DestinationRoutingNumber,
        LowKeyAccount,
        HighKeyAccount,
        TotalItemCount,
        TotalItemAmount,
        UserField,
        Reserved,
        Count
    }

    public enum X937Record41Field
    {
        CashLetterID,
        RecordType,
        DestinationRoutingNumber,
        NonHitIndicator,
        TotalItemCount,
        TotalItemAmount,
        UserField,
        Reserved,
        Count
    }

    /// <summary>
    /// Image records carry both ItemID and ReturnItemID, because an image can belong to either a
    /// forward or a return item.
    /// </summary>
    public enum X937Record50Field
    {
        ItemID,                // Inserted automatically by import logic
        ReturnItemID,      // Inserted automatically by import logic
        RecordType,
        ImageIndicator,
        ImageCreatorRoutingNumber,
        ImageCreatorDate,
        ImageViewFormatIndicator,
        ImageViewCompressionAlgorithmIdentifier,
        ImageViewDataSize,
        ViewSideIndicator,
        ViewDescriptor,
        DigitalSignatureIndicator,
        DigitalSignatureMethod,
        SecurityKeySize,
        StartOfProtectedData,
        LengthOfProtectedData,
        ImageRecreateIndicator,
        UserField,
        Reserve,
        Count
    }

    public enum X937Record52Field
    {
        ImgDetailID,            // Inserted automatically by import logic
        RecordType,
        Length,
        ECEInstitutionRoutingNumber,
        BundleBusinessDate,
        CycleNumber,
        ECEInstitutionItemSequenceNumber,
        SecurityOriginatorName,
        SecurityAuthenticatorName,
        SecurityKeyName,
        ClippingOrigin,
        ClippingCoordinateh1,
        ClippingCoordinateh2,
        ClippingCoordinatev1,
        ClippingCoordinatev2,
        ImageReferenceKeyLength,
        ImageReferenceKeyIndex,
        ImageReferenceHash,
        DigitalSignatureLength,
        DigitalSignatureIndex,
        DigitalSignatureHash,
        ImageDataLength,
        ImageDataIndex,
        ImageDataHash,
        /// <summary>
        /// IXImageDataHash is computed from the image bytes. It is compared against ImageDataHash,
        /// which is read from the record.
        /// </summary>
        IXImageDataHash,        // The hash as computed from the actual image data
        Count
    }

    public enum X937Record54Field
    {
        ImgDetailID,             // Inserted automatically by import logic
        RecordType,
        GlobalImageQuality,
        GlobalImageUsability,
        ImageBankSpecificTest,
        PartialImage,
        ExcessiveImageSlew,
        PiggybackImage,
        TooLightOrTooDark,
        StreaksOrBands,
        BelowMinimumImageSize,
        ExceedsMaximumImageSize,
        Reserved1,
        Reserved2,
        Reserved3,
        Reserved4,
        Reserved5,
        Reserved6,
        Reserved7,
        Reserved8,
        Reserved9,
        Reserved10,
        Reserved11,
        Reserved12,
        Reserved13,
        ImageEnabledPOD,
        SourceDocumentBad,
        DateUsability,
        PayeeUsability,
        ConvenienceAmountUsability,
        AmountInWordsUsability,
        SignatureUsability,
        PayorNameAndAddressUsability,
        MICRLineUsability,
        MemoLineUsability,
        PayorBankNameAndAddressUsability,
        PayeeEndorsementUsability,
        BOFDEndorsementUsability,
        TransitEndorsementUsability,
        Reserved14,
        Reserved15,
        Reserved16,
        Reserved17,
        Reserved18,
        Reserved19,
        UserField,
        Reserved20,
        Count
    }

    public enum X937Record70Field
    {
        BundleID,                              // Inserted automatically by import logic
        RecordType,
        ItemsWithinBundleCount,
        BundleTotalAmount,
        MICRValidTotalAmount,
        ImagesWithinBundleCount,
        UserField,
        Reserved,
        Count
    }

    public enum X937Record75Field
    {
        CashLetterID,
        RecordType,
        DestinationRoutingNumber,
        BoxSequenceNumber,
        BoxBundleCount,
        BoxNumberID,
        BoxTotalAmount,
        Reserved,
        Count
    }
    public enum X937Record85Field
    {
        CashLetterID,
        RecordType,
        RoutingNumberWithinCashLetter,
        RoutingNumberTotalAmount,
        RoutingNumberItemCount,
        UserField,
        Reserved,
        Count
    }
    public enum X937Record90Field
    {
        CashLetterID,
        RecordType,
        BundleCount,
        ItemsWithinCashLetterCount,
        CashLetterTotalAmount,
        ImagesWithinCashLetterCount,
        ECEInstitutionName,
        SettlementDate,
        Reserved,
        Count
    }

    public enum X937Record99Field
    {
        FileID,                // Inserted automatically by import logic
        RecordType,
        CashLetterCount,
        TotalRecordCount,
        TotalItemCount,
        FileTotalAmount,
        ImmediateOriginContactName,
        ImmediateOriginContactPhoneNumber,
        Reserved,
        Count
    }

    /// <summary>
    /// The order follows record numbers except Record66, which has no X937 prefix. Members are
    /// implicit, so inserting one shifts later values.
    /// </summary>
    public enum X937RecordType
    {
        X937Record01,
        X937Record10,
        X937Record20,
        X937Record25,
        X937Record26,
        X937Record27,
        X937Record28,
        X937Record31,
        X937Record32,
        X937Record33,
        X937Record34,
        X937Record35,
        X937Record40,
        X937Record41,
        X937Record50,
        X937Record52,
        X937Record54,
        Record66,
        X937Record70,
        X937Record75,
        X937Record85,
        X937Record90,
        X937Record99
    }
    #endregion

}
