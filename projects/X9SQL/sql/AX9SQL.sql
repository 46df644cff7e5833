-- ===========================================================================
-- AX9SQL: the X9SQL library's database (SQL Server 2008 T-SQL).
--
-- Run it once in an empty database named AX9SQL, e.g.
--     sqlcmd -S <server> -Q "CREATE DATABASE AX9SQL"
--     sqlcmd -S <server> -d AX9SQL -i AX9SQL.sql
-- (the SQL Server stand-in in stubs/SqlServerStandIn runs it with --init).
--
-- Every object is worked out from its callers in the library (018), the
-- service (017), the web app and X9ToOracle (008): the LINQ [Table]/[Column]/
-- [Function] mappings, the records' X9SQLField lists, the SQL strings and the
-- stored-procedure calls with their parameters.
-- ===========================================================================

-- ---------------------------------------------------------------------------
-- Settings and logs
-- ---------------------------------------------------------------------------

-- One row: GlobalSettings.Connection reads it (SingleOrDefault); Vendors and
-- CreditItemCriteria are written back when their XML files are loaded.
CREATE TABLE dbo.[_DBVersion] (
    [Version] VarChar(18) NOT NULL,
    [TraceSQL] Bit NOT NULL,
    [ReturnReasonCodes] Xml NULL,
    [IfAuxIsNullUseRTandOnUsOnly] Bit NOT NULL,
    [Vendors] Xml NULL,
    [CreditItemCriteria] Xml NULL
);
GO

-- Return reason codes (GlobalSettings.ReturnCodePath reloads them); ID keeps
-- the order the summary query sorts by.
CREATE TABLE dbo.[_ReturnCodes] (
    [ID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Code] Char(1) NOT NULL,
    [ShortDescription] VarChar(50) NULL,
    [Description] VarChar(255) NOT NULL
);
GO

CREATE TABLE dbo.[_DBLog] (
    [LogID] BigInt IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [FileID] Int NULL,
    [LogType] SmallInt NOT NULL,
    [LogDateTime] DateTime NOT NULL,
    [Source] VarChar(50) NULL,
    [Subject] VarChar(256) NULL,
    [Message] VarChar(1024) NULL,
    [Benchmark] VarChar(1024) NULL,
    [TechyInfo] VarChar(6144) NULL,
    [UserName] VarChar(50) NULL,
    [Computer] VarChar(50) NULL
);
GO

CREATE TABLE dbo.[_FileLoadLog] (
    [ID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [FileID] Int NOT NULL,
    [FileName] VarChar(400) NOT NULL,
    [StartDttm] DateTime NOT NULL,
    [EndDttm] DateTime NOT NULL,
    [OverallDuration] Int NULL,
    [ParseDuration] Int NULL,
    [SaveDuration] Int NULL,
    [FileRecordCount] Int NULL,
    [RecordsSaved] Int NULL,
    [RecordsSavedPerSecond] Int NULL,
    [ItemsSaved] Int NULL,
    [ItemsSavedPerSecond] Int NULL,
    [NumOpsThisInstance] Int NULL,
    [DupImageCount] Int NULL,
    [Result] VarChar(50) NULL,
    [ErrorMessage] VarChar(2500) NULL,
    [DuplicateCount] Int NOT NULL
);
GO

-- Pre-calculated summaries, written by X9Maintain through LINQ.
CREATE TABLE dbo.[_ItemSummary] (
    [SummaryID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [FileID] Int NOT NULL,
    [GroupBy] SmallInt NOT NULL,
    [GroupID] Int NOT NULL,
    [GroupAltID] VarChar(20) NULL,
    [NumItems] Int NOT NULL,
    [NumBundles] Int NOT NULL,
    [NumCashLetters] Int NOT NULL,
    [NumFiles] Int NOT NULL,
    [NumItemsMarkedForReturn] Int NOT NULL,
    [NumItemsReturned] Int NOT NULL,
    [NumDuplicateitemsDetected] Int NOT NULL,
    [NumDuplicateItemsMarkedForReturn] Int NOT NULL,
    [NumDuplicateItemsReturned] Int NOT NULL,
    [TotalItemAmount] Money NOT NULL,
    [TotalReturnedItemAmount] Money NOT NULL,
    [TotalMarkedForReturnItemAmount] Money NOT NULL,
    [TotalDuplicateItemAmount] Money NOT NULL,
    [CalcStatus] SmallInt NOT NULL,
    [CalcDttm] SmallDateTime NOT NULL,
    [IsReturnFile] Bit NOT NULL,
    [NumItemsWaitingReview] Int NOT NULL,
    [NumItemsVendorIncomplete] Int NOT NULL,
    [TotalVendorIncompleteItemAmount] Money NOT NULL,
    [NumItemsVendorUnmatched] Int NOT NULL,
    [TotalVendorUnmatchedItemAmount] Money NOT NULL,
    [TotalWaitingReviewItemAmount] Money NOT NULL,
    [NumItemsVendorComplete] Int NOT NULL,
    [TotalVendorCompleteItemAmount] Money NOT NULL,
    [NumItemsVendorMatchedWithFullMicr] Int NOT NULL,
    [NumItemsVendorMatchedWithPartialMicr] Int NOT NULL,
    [NumItemsVendorMatchedWithImage] Int NOT NULL,
    [NumItemsVendorMatchedWithSeqNum] Int NOT NULL,
    [TotalVendorMatchedWithSeqNumItemAmount] Money NOT NULL,
    [TotalVendorMatchedWithFullMicrItemAmount] Money NOT NULL,
    [TotalVendorMatchedWithPartialMicrItemAmount] Money NOT NULL,
    [TotalVendorMatchedWithImageItemAmount] Money NOT NULL,
    [NumItemsVendorMatchedWithSeqNumBOFD] Int NOT NULL,
    [TotalVendorMatchedWithSeqNumBOFDItemAmount] Money NOT NULL
);
GO

-- The task queue (_TaskSend/_TaskReceive). On SQL Server it was a Service
-- Broker queue; a plain table is its plainest working form: first in, first out.
CREATE TABLE dbo.[_TaskQueue] (
    [TaskID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MessageXML] Xml NOT NULL,
    [QueuedDttm] DateTime NOT NULL
);
GO

-- Requests of the X9ToOracle procedure (stand-in: the Oracle archive through
-- SSIS can't be had here, so the request is recorded).
CREATE TABLE dbo.[_X9ToOracleRequest] (
    [RequestID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [FileIDList] VarChar(8000) NULL,
    [RequestDttm] DateTime NOT NULL
);
GO

-- ---------------------------------------------------------------------------
-- Record tables: one per X9.37 record type; the columns are the record's fields
-- (its X9SQLField list) with the LINQ mappings' types, the key first.
-- ---------------------------------------------------------------------------
CREATE TABLE dbo.[_X937_01_File] (
    [FileID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [FileName] VarChar(400),
    [FileURL] VarChar(500),
    [Encoding] VarChar(100),
    [Endian] VarChar(100),
    [StandardLevel] VarChar(2),
    [TestFileIndicator] VarChar(1),
    [DestRoutingNum] VarChar(9),
    [OriginRoutingNum] VarChar(9),
    [FileCreationDt] SmallDateTime,
    [FileCreationTime] Int,
    [ResendIndicator] VarChar(1),
    [DestName] VarChar(18),
    [OriginName] VarChar(18),
    [FileIDModify] VarChar(1),
    [CountryCode] VarChar(2),
    [UserField] VarChar(4),
    [CompanionDocIndicator] VarChar(1),
    [FileHash] VarChar(100),
    [VendorIdentifier] VarChar(100),
    [IsIncoming] Bit NOT NULL,
    [RecdDttm] SmallDateTime,
    [FileExists] Bit NULL DEFAULT 1,
    [LastUpdatedDttm] DateTime NULL DEFAULT GETDATE(),
    [IsProcessing] Bit NOT NULL DEFAULT 0,
    [FileExported] Bit,
    [ExportFileName] VarChar(1024),
    [ExportDttm] DateTime,
    [ImagesExported] Bit,
    [ImageExportDttm] DateTime,
    [FlagForDeletion] Bit NOT NULL DEFAULT 0
);
GO
CREATE TABLE dbo.[_X937_10_CashLetter] (
    [CLID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [FileID] Int NOT NULL,
    [CollectionTypeIndicator] VarChar(2),
    [DestRoutingNum] VarChar(9),
    [ECERoutingNum] VarChar(9),
    [BusinessDt] SmallDateTime,
    [CreationDttm] SmallDateTime,
    [CreationTime] Int,
    [RecordTypeIndicator] VarChar(1),
    [DocTypIndicator] VarChar(1),
    [CashLetterID] VarChar(8),
    [ContactName] VarChar(14),
    [ContactPhoneNum] VarChar(10),
    [FedWorkType] VarChar(1),
    [ReturnsIndicator] VarChar(1),
    [UserField] VarChar(1),
    [Reserved] VarChar(1)
);
GO
CREATE TABLE dbo.[_X937_20_Bundle] (
    [BundleID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CLID] Int NOT NULL,
    [CollectionTypeIndicator] VarChar(2),
    [DestRoutingNum] VarChar(9),
    [InstRoutingNum] VarChar(9),
    [BusinessDt] SmallDateTime,
    [CreationDt] SmallDateTime,
    [X937BundleID] VarChar(10),
    [SequenceNum] VarChar(4),
    [CycleNum] VarChar(2),
    [ReturnRoutingNum] VarChar(9),
    [UserField] VarChar(5),
    [Reserved] VarChar(12)
);
GO
CREATE TABLE dbo.[_X937_25_Item] (
    [ItemID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [BundleID] Int NOT NULL,
    [AuxOnUs] VarChar(15),
    [EPC] VarChar(1),
    [RoutingNum] VarChar(8),
    [CheckDigit] VarChar(1),
    [OnUs] VarChar(20),
    [ItemAmt] Money,
    [SequenceNum] VarChar(15),
    [DocTypeIndicator] VarChar(1),
    [ReturnAcceptIndicator] VarChar(1),
    [MICRValidIndicator] VarChar(1),
    [BOFDIndicator] VarChar(1),
    [RecAddendumCount] TinyInt,
    [CorrectionIndicator] VarChar(1),
    [ArchiveTypeIndicator] VarChar(1),
    [OnUsField1] VarChar(100),
    [OnUsField2] VarChar(100),
    [OnUsField3] VarChar(100),
    [OnUsField4] VarChar(100),
    [OnUsField5] VarChar(100),
    [OnUsField6] VarChar(100),
    [IngestedAsDuplicate] Bit,
    [IsMicrDuplicate] Bit,
    [IsImageDuplicate] Bit,
    [IXRoutingNum] BigInt,
    [IXOnUs] BigInt,
    [IXAuxOnUs] BigInt,
    [AccountNum] VarChar(100),
    [CheckNum] VarChar(100),
    [IXAccountNum] BigInt,
    [IXCheckNum] BigInt,
    [IsCreditItem] Bit,
    [ItemStatus] TinyInt NOT NULL DEFAULT 0,
    [MarkedForReturnReason] VarChar(1),
    [ManualReturnRoutingNum] VarChar(9),
    [ReturnError] TinyInt,
    [IXSequenceNum] BigInt,
    [IngestedItemStatus] TinyInt
);
GO
CREATE TABLE dbo.[_X937_26_AddendumA] (
    [AddendAID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ItemID] Int NOT NULL,
    [AddendRecordNum] TinyInt,
    [BOFDRoutingNum] VarChar(9),
    [BOFDBusinessDt] SmallDateTime,
    [BOFDSeqNum] VarChar(15),
    [BOFDDepAccntNum] VarChar(18),
    [BOFDBranch] VarChar(5),
    [PayeeName] VarChar(15),
    [TruncationIndicator] VarChar(1),
    [BOFDConversionIndicator] VarChar(1),
    [BOFDCorrectionIndicator] VarChar(1),
    [UserField] VarChar(1),
    [Reserved] VarChar(3)
);
GO
CREATE TABLE dbo.[_X937_27_AddendumB] (
    [AddendBID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ItemID] Int,
    [Length] Int,
    [VariableRecIndicator] VarChar(1),
    [MicrofileArchiveSeqNum] VarChar(15),
    [ImageArchiveSeqNumLength] Int,
    [ImageArchiveSeqNumIndex] BigInt,
    [ImageArchiveSeqNumHash] VarChar(100),
    [Description] VarChar(15),
    [UserField] VarChar(4),
    [Reserved] VarChar(5)
);
GO
CREATE TABLE dbo.[_X937_28_AddendumC] (
    [AddendCID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ItemID] Int NOT NULL,
    [AddendRecordNum] TinyInt,
    [EndorsingRoutingNum] VarChar(9),
    [EndorsingBankDt] SmallDateTime,
    [EndorsingSeqNum] VarChar(15),
    [TruncationIndicator] VarChar(1),
    [EndorsingConversionIndicator] VarChar(1),
    [EndorsingCorrectionIndicator] VarChar(1),
    [ReturnReason] VarChar(1),
    [UserField] VarChar(15),
    [IsInternal] Bit NOT NULL,
    [Reserved] VarChar(25)
);
GO
CREATE TABLE dbo.[_X937_31_ReturnItem] (
    [ReturnItemID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [BundleID] Int,
    [RoutingNum] VarChar(8),
    [CheckDigit] VarChar(1),
    [OnUs] VarChar(20),
    [ItemAmt] Money,
    [ReturnReason] VarChar(1),
    [AddendumCount] TinyInt,
    [DocTypeIndicator] VarChar(1),
    [ForwardBundleDate] SmallDateTime,
    [SequenceNum] VarChar(15),
    [EPC] VarChar(1),
    [NotifyIndicator] VarChar(1),
    [ArchiveTypeIndicator] VarChar(1),
    [Reserved] VarChar(9),
    [OnUsField1] VarChar(100),
    [OnUsField2] VarChar(100),
    [OnUsField3] VarChar(100),
    [OnUsField4] VarChar(100),
    [OnUsField5] VarChar(100),
    [OnUsField6] VarChar(100),
    [ImageFileID] Int,
    [AccountNum] VarChar(100),
    [CheckNum] VarChar(100),
    [ItemStatus] TinyInt,
    [IngestedItemStatus] TinyInt,
    [VendorIdentifier] VarChar(100),
    [VendorMatchType] TinyInt
);
GO
CREATE TABLE dbo.[_X937_32_ReturnAddendumA] (
    [RetAddendAID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ReturnItemID] Int NOT NULL,
    [RetAddendARecordNum] TinyInt,
    [BOFDRoutingNum] VarChar(9),
    [BOFDBusinessDate] VarChar(8),
    [BOFDSequenceNum] VarChar(15),
    [BOFDDepAccountNum] VarChar(18),
    [BOFDDepBranch] VarChar(5),
    [PayeeName] VarChar(15),
    [TruncationIndicator] VarChar(1),
    [BOFDConversionIndicator] VarChar(1),
    [BOFDCorrectionIndicator] VarChar(1),
    [UserField] VarChar(1),
    [Reserved] VarChar(3)
);
GO
CREATE TABLE dbo.[_X937_33_ReturnAddendumB] (
    [RetAddendBID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ReturnItemID] Int,
    [PayorBankName] VarChar(18),
    [AuxOnUs] VarChar(15),
    [PayorSequenceNum] VarChar(15),
    [PayorBusinessDate] SmallDateTime,
    [PayorAccountName] VarChar(22)
);
GO
CREATE TABLE dbo.[_X937_34_ReturnAddendumC] (
    [RetAddendCID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ReturnItemID] Int,
    [Length] Int,
    [VariableRecIndicator] VarChar(1),
    [MicrofileArchiveSeqNum] VarChar(15),
    [ImageArchiveSeqNumLength] Int,
    [ImageArchiveSeqNumIndex] BigInt,
    [ImageArchiveSeqNumHash] VarChar(100),
    [Description] VarChar(15),
    [UserField] VarChar(4),
    [Reserved] VarChar(5)
);
GO
CREATE TABLE dbo.[_X937_35_ReturnAddendumD] (
    [RetAddendDID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ReturnItemID] Int NOT NULL,
    [RetAddendDRecNum] TinyInt,
    [EndorsingRoutingNum] VarChar(9),
    [EndorsingBankDt] SmallDateTime,
    [EndorsingSeqNum] VarChar(15),
    [TruncationIndicator] VarChar(1),
    [EndorsingConversionIndicator] VarChar(1),
    [EndorsingCorrectionIndicator] VarChar(1),
    [ReturnReason] VarChar(1),
    [UserField] VarChar(19),
    [Reserved] VarChar(21)
);
GO
CREATE TABLE dbo.[_X937_40_AccountTotal] (
    [AccountTotalID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CLID] Int,
    [DestRoutingNum] VarChar(9),
    [LowAccount] VarChar(18),
    [HighAccount] VarChar(18),
    [TotalItemCount] Int,
    [TotalItemAmt] Money,
    [UserField] VarChar(4),
    [Reserved] VarChar(3)
);
GO
CREATE TABLE dbo.[_X937_41_NonHitTotal] (
    [NonHitTotalID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CLID] Int,
    [DestRoutingNum] VarChar(9),
    [NonHitIndicator] VarChar(1),
    [TotalItemCount] Int,
    [TotalItemAmt] Money,
    [UserField] VarChar(12),
    [Reserved] VarChar(30)
);
GO
CREATE TABLE dbo.[_X937_50_ImageViewDetails] (
    [ImgDetailID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ItemID] Int,
    [ReturnItemID] Int,
    [ImageIndicator] Int,
    [CreatorRoutingNum] VarChar(9),
    [ImageCreateDt] SmallDateTime,
    [FormatIndicator] VarChar(2),
    [CompressionIndicator] VarChar(2),
    [DataSize] Int,
    [ViewSideIndicator] VarChar(1),
    [ViewDescriptor] VarChar(2),
    [DigitalSignatureIndicator] VarChar(1),
    [DigitalSignatureMethod] VarChar(2),
    [SecurityKeySize] Int,
    [ProtectedDataStart] Int,
    [ProtectedDataLength] Int,
    [ImageRecreateIndicator] VarChar(1),
    [UserField] VarChar(8),
    [Reserved] VarChar(15)
);
GO
CREATE TABLE dbo.[_X937_52_ImageViewData] (
    [ImgDataID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ImgDetailID] Int,
    [Length] Int,
    [RoutingNum] VarChar(9),
    [BundleBusinessDt] SmallDateTime,
    [CycleNum] VarChar(2),
    [SeqNum] VarChar(15),
    [OriginatorName] VarChar(16),
    [AuthenticatorName] VarChar(16),
    [KeyName] VarChar(16),
    [ClippingOrigin] VarChar(1),
    [CoordinateH1] Int,
    [CorrdinateH2] Int,
    [CoordinateV1] Int,
    [CoordinateV2] Int,
    [ImageKeyLength] Int,
    [ImageKeyIndex] BigInt,
    [ImageKeyHash] VarChar(100),
    [DigitalSigLength] Int,
    [DigitalSigIndex] BigInt,
    [DigitalSigHash] VarChar(100),
    [ImageDataLength] Int,
    [ImageDataIndex] BigInt,
    [ImageDataHash] VarChar(100),
    [IXImageDataHash] BigInt
);
GO
CREATE TABLE dbo.[_X937_54_ImageViewAnalysis] (
    [ImgAnalysisID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ImgDetailID] Int,
    [GlobalImageQuality] TinyInt,
    [GlobalImageUsability] TinyInt,
    [ImageBankSpecificTest] TinyInt,
    [PartialImage] TinyInt,
    [ExcessiveImageSkew] TinyInt,
    [PiggyBackImage] TinyInt,
    [TooLightTooDark] TinyInt,
    [StreaksBands] TinyInt,
    [BelowMinImageSize] TinyInt,
    [ExceedsMaxImageSize] TinyInt,
    [Reserved12] TinyInt,
    [Reserved13] TinyInt,
    [Reserved14] TinyInt,
    [Reserved15] TinyInt,
    [Reserved16] TinyInt,
    [Reserved17] TinyInt,
    [Reserved18] TinyInt,
    [Reserved19] TinyInt,
    [Reserved20] TinyInt,
    [Reserved21] TinyInt,
    [Reserved22] TinyInt,
    [Reserved23] TinyInt,
    [Reserved24] TinyInt,
    [ImageEnabledPOD] TinyInt,
    [SourceDocumentBad] TinyInt,
    [DateUsability] TinyInt,
    [PayeeUsability] TinyInt,
    [CARUsability] TinyInt,
    [LARUsability] TinyInt,
    [SignatureUsability] TinyInt,
    [PayorNameAddressUsability] TinyInt,
    [MICRLineUsability] TinyInt,
    [MemoLineUsability] TinyInt,
    [PayorBankNameAddressUsability] TinyInt,
    [PayeeEndorsementUsability] TinyInt,
    [BOFDEndorsementUsability] TinyInt,
    [TransitEndorsementUsability] TinyInt,
    [Reserved39] TinyInt,
    [Reserved40] TinyInt,
    [Reserved41] TinyInt,
    [Reserved42] TinyInt,
    [Reserved43] TinyInt,
    [Reserved44] TinyInt,
    [UserField] VarChar(20),
    [Reserved] VarChar(15)
);
GO
CREATE TABLE dbo.[_X937_70_BundleControl] (
    [BundleControlID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [BundleID] Int,
    [ItemCount] Int,
    [TotalAmt] Money,
    [MICRValidTotalAmt] Money,
    [ImageCount] Int,
    [UserField] VarChar(20),
    [Reserved] VarChar(25)
);
GO
CREATE TABLE dbo.[_X937_75_BoxSummaries] (
    [BoxSummaryID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CLID] Int,
    [DestRoutingNum] VarChar(9),
    [BoxSequenceNum] VarChar(3),
    [BoxBundleCount] Int,
    [BoxNumberID] Int,
    [BoxAmt] Money,
    [Reserved] VarChar(40)
);
GO
CREATE TABLE dbo.[_X937_85_RoutingNumSummary] (
    [RoutingNumSummaryID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CLID] Int,
    [RtNumCLCount] Int,
    [RtNumAmt] Money,
    [RtNumItemCount] Int,
    [UserField] VarChar(24),
    [Reserved] VarChar(25)
);
GO
CREATE TABLE dbo.[_X937_90_CashLetterControl] (
    [CashLetterControlID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CLID] Int,
    [BundleCount] SmallInt,
    [ItemCount] Int,
    [TotalAmt] Money,
    [ImageCount] Int,
    [InstitutionName] VarChar(18),
    [SettlementDate] SmallDateTime,
    [Reserved] VarChar(15)
);
GO
CREATE TABLE dbo.[_X937_99_FileControl] (
    [FileControlID] Int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [FileID] Int,
    [CashLetterCount] Int,
    [TotalRecordCount] Int,
    [TotalItemCount] Int,
    [FileTotalAmt] Money,
    [OriginContactName] VarChar(14),
    [OriginContactPhone] VarChar(10),
    [Reserved] VarChar(16)
);
GO
CREATE INDEX [IX_X937_01_File_FileHash] ON dbo.[_X937_01_File] ([FileHash]);
CREATE INDEX [IX_X937_10_CashLetter_FileID] ON dbo.[_X937_10_CashLetter] ([FileID]);
CREATE INDEX [IX_X937_20_Bundle_CLID] ON dbo.[_X937_20_Bundle] ([CLID]);
CREATE INDEX [IX_X937_25_Item_BundleID] ON dbo.[_X937_25_Item] ([BundleID]);
CREATE INDEX [IX_X937_25_Item_MICR] ON dbo.[_X937_25_Item] ([IXRoutingNum], [IXOnUs], [IXAuxOnUs]);
CREATE INDEX [IX_X937_26_AddendumA_ItemID] ON dbo.[_X937_26_AddendumA] ([ItemID]);
CREATE INDEX [IX_X937_27_AddendumB_ItemID] ON dbo.[_X937_27_AddendumB] ([ItemID]);
CREATE INDEX [IX_X937_28_AddendumC_ItemID] ON dbo.[_X937_28_AddendumC] ([ItemID]);
CREATE INDEX [IX_X937_31_ReturnItem_BundleID] ON dbo.[_X937_31_ReturnItem] ([BundleID]);
CREATE INDEX [IX_X937_50_ImageViewDetails_ItemID] ON dbo.[_X937_50_ImageViewDetails] ([ItemID]);
CREATE INDEX [IX_X937_50_ImageViewDetails_ReturnItemID] ON dbo.[_X937_50_ImageViewDetails] ([ReturnItemID]);
CREATE INDEX [IX_X937_52_ImageViewData_ImgDetailID] ON dbo.[_X937_52_ImageViewData] ([ImgDetailID]);
CREATE INDEX [IX_X937_52_ImageViewData_Hash] ON dbo.[_X937_52_ImageViewData] ([IXImageDataHash]);
CREATE INDEX [IX_X937_54_ImageViewAnalysis_ImgDetailID] ON dbo.[_X937_54_ImageViewAnalysis] ([ImgDetailID]);
GO

-- ---------------------------------------------------------------------------
-- Functions
-- ---------------------------------------------------------------------------

-- The date part of a date and time (the file dates the purge keeps).
CREATE FUNCTION dbo.[_fnDateOnly] (@SmallDateTime SmallDateTime)
RETURNS SmallDateTime
AS
BEGIN
    RETURN CAST(CAST(@SmallDateTime AS Date) AS SmallDateTime);
END
GO

-- The highest item/cash letter/bundle ID of the files recorded before today,
-- 0 when there is none (the sequence number and ID generators count from it).
CREATE FUNCTION dbo.[_fnLastItemIDFromYesterday] ()
RETURNS Int
AS
BEGIN
    DECLARE @nID Int;
    SELECT @nID = MAX(I.ItemID)
    FROM dbo.[_X937_25_Item] AS I
    INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
    INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
    INNER JOIN dbo.[_X937_01_File] AS F ON F.FileID = C.FileID
    WHERE F.RecdDttm < CAST(GETDATE() AS Date);
    RETURN COALESCE(@nID, 0);
END
GO

CREATE FUNCTION dbo.[_fnLastCLIDFromYesterday] ()
RETURNS Int
AS
BEGIN
    DECLARE @nID Int;
    SELECT @nID = MAX(C.CLID)
    FROM dbo.[_X937_10_CashLetter] AS C
    INNER JOIN dbo.[_X937_01_File] AS F ON F.FileID = C.FileID
    WHERE F.RecdDttm < CAST(GETDATE() AS Date);
    RETURN COALESCE(@nID, 0);
END
GO

CREATE FUNCTION dbo.[_fnLastBundleIDFromYesterday] ()
RETURNS Int
AS
BEGIN
    DECLARE @nID Int;
    SELECT @nID = MAX(B.BundleID)
    FROM dbo.[_X937_20_Bundle] AS B
    INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
    INNER JOIN dbo.[_X937_01_File] AS F ON F.FileID = C.FileID
    WHERE F.RecdDttm < CAST(GETDATE() AS Date);
    RETURN COALESCE(@nID, 0);
END
GO

-- The earliest recorded time among the newest @SuggestedTop files (the "from"
-- date that fills one page of the file summary).
CREATE FUNCTION dbo.[_fnMinRecordedDttm] (@SuggestedTop Int)
RETURNS DateTime
AS
BEGIN
    DECLARE @dt DateTime;
    SELECT @dt = MIN(F.RecdDttm)
    FROM dbo.[_X937_01_File] AS F
    WHERE (SELECT COUNT(*) FROM dbo.[_X937_01_File] AS G WHERE G.RecdDttm > F.RecdDttm) < @SuggestedTop;
    RETURN @dt;
END
GO

-- The next item (after @CurrItemID) of the file with the given status, NULL at the end.
CREATE FUNCTION dbo.[_fnGetNextItemID] (@CurrItemID Int, @FileID Int, @ItemStatus TinyInt)
RETURNS Int
AS
BEGIN
    DECLARE @nID Int;
    SELECT @nID = MIN(I.ItemID)
    FROM dbo.[_X937_25_Item] AS I
    INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
    INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
    WHERE C.FileID = @FileID AND I.ItemStatus = @ItemStatus AND I.ItemID > @CurrItemID;
    RETURN @nID;
END
GO

CREATE FUNCTION dbo.[_fnGetNextReturnItemID] (@CurrReturnItemID Int, @FileID Int, @ItemStatus TinyInt)
RETURNS Int
AS
BEGIN
    DECLARE @nID Int;
    SELECT @nID = MIN(I.ReturnItemID)
    FROM dbo.[_X937_31_ReturnItem] AS I
    INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
    INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
    WHERE C.FileID = @FileID AND I.ItemStatus = @ItemStatus AND I.ReturnItemID > @CurrReturnItemID;
    RETURN @nID;
END
GO

-- 1 when an item is marked for return (status 1) but has no return reason or
-- no nine-digit routing number to return it to.
CREATE FUNCTION dbo.[_fnInvalidMarkedForReturn] (@ItemStatus TinyInt, @MarkedForReturnReason VarChar(1), @ReturnRoutingNum VarChar(9))
RETURNS Bit
AS
BEGIN
    DECLARE @bRet Bit;
    SET @bRet = 0;
    IF @ItemStatus = 1
    BEGIN
        IF COALESCE(@MarkedForReturnReason, ' ') = ' ' OR LEN(COALESCE(@ReturnRoutingNum, '')) <> 9
            SET @bRet = 1;
    END
    RETURN @bRet;
END
GO

-- The file an item belongs to: @ItemType 2 is a return item (EItemType),
-- any other a forward item.
CREATE FUNCTION dbo.[_fnGetFileIDFromItem] (@ItemID BigInt, @ItemType Int)
RETURNS BigInt
AS
BEGIN
    DECLARE @nFileID BigInt;
    IF @ItemType = 2
        SELECT @nFileID = C.FileID
        FROM dbo.[_X937_31_ReturnItem] AS I
        INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
        INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
        WHERE I.ReturnItemID = @ItemID;
    ELSE
        SELECT @nFileID = C.FileID
        FROM dbo.[_X937_25_Item] AS I
        INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
        INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
        WHERE I.ItemID = @ItemID;
    RETURN @nFileID;
END
GO

-- A file, cash letter or bundle is a return one when it holds return items (31).
CREATE FUNCTION dbo.[_fnIsReturnBundle] (@BundleID BigInt)
RETURNS Bit
AS
BEGIN
    DECLARE @n Int;
    SELECT @n = COUNT(*) FROM dbo.[_X937_31_ReturnItem] WHERE BundleID = @BundleID;
    RETURN CASE WHEN @n > 0 THEN 1 ELSE 0 END;
END
GO

CREATE FUNCTION dbo.[_fnIsReturnCL] (@CLID BigInt)
RETURNS Bit
AS
BEGIN
    DECLARE @n Int;
    SELECT @n = COUNT(*)
    FROM dbo.[_X937_31_ReturnItem] AS I
    INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
    WHERE B.CLID = @CLID;
    RETURN CASE WHEN @n > 0 THEN 1 ELSE 0 END;
END
GO

CREATE FUNCTION dbo.[_fnIsReturnFile] (@FileID BigInt)
RETURNS Bit
AS
BEGIN
    DECLARE @n Int;
    SELECT @n = COUNT(*)
    FROM dbo.[_X937_31_ReturnItem] AS I
    INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
    INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
    WHERE C.FileID = @FileID;
    RETURN CASE WHEN @n > 0 THEN 1 ELSE 0 END;
END
GO

-- The service's start asks whether the Service Broker (the task queue) is
-- enabled. The queue here is the plain _TaskQueue table, always available.
CREATE FUNCTION dbo.[_fnIsServiceBrokerEnabled] ()
RETURNS Bit
AS
BEGIN
    RETURN 1;
END
GO

-- ---------------------------------------------------------------------------
-- The view: one row per forward (25) or return (31) item with images, with the
-- place of its front (view side 0) and rear (1) image data in the file.
-- ---------------------------------------------------------------------------
CREATE VIEW dbo.[_vw_X937_ItemImages]
AS
SELECT
    COALESCE(D.ItemID, D.ReturnItemID) AS ID,
    CAST(CASE WHEN D.ItemID IS NOT NULL THEN '25' ELSE '31' END AS VarChar(2)) AS RecordType,
    MAX(CASE WHEN D.ViewSideIndicator = '0' THEN V.ImageDataIndex END) AS FrontImageDataIndex,
    MAX(CASE WHEN D.ViewSideIndicator = '0' THEN V.ImageDataLength END) AS FrontImageDataLength,
    MAX(CASE WHEN D.ViewSideIndicator = '1' THEN V.ImageDataIndex END) AS RearImageDataIndex,
    MAX(CASE WHEN D.ViewSideIndicator = '1' THEN V.ImageDataLength END) AS RearImageDataLength,
    F.FileURL,
    F.FileName,
    F.FileID,
    C.CLID,
    B.BundleID
FROM dbo.[_X937_50_ImageViewDetails] AS D
INNER JOIN dbo.[_X937_52_ImageViewData] AS V ON V.ImgDetailID = D.ImgDetailID
LEFT OUTER JOIN dbo.[_X937_25_Item] AS I ON I.ItemID = D.ItemID
LEFT OUTER JOIN dbo.[_X937_31_ReturnItem] AS R ON R.ReturnItemID = D.ReturnItemID
INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = COALESCE(I.BundleID, R.BundleID)
INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
INNER JOIN dbo.[_X937_01_File] AS F ON F.FileID = C.FileID
GROUP BY D.ItemID, D.ReturnItemID, F.FileURL, F.FileName, F.FileID, C.CLID, B.BundleID;
GO

-- ---------------------------------------------------------------------------
-- <table>_INSERT: called by BaseRecord.Save with the record's @ fields, its
-- extra parameters, @nNewID and @nErr.
-- ---------------------------------------------------------------------------
CREATE PROCEDURE dbo.[_X937_01_File_INSERT]
    @FileName VarChar(400) = NULL,
    @FileURL VarChar(500) = NULL,
    @Encoding VarChar(100) = NULL,
    @Endian VarChar(100) = NULL,
    @StandardLevel VarChar(2) = NULL,
    @TestFileIndicator VarChar(1) = NULL,
    @DestRoutingNum VarChar(9) = NULL,
    @OriginRoutingNum VarChar(9) = NULL,
    @FileCreationDt SmallDateTime = NULL,
    @FileCreationTime Int = NULL,
    @ResendIndicator VarChar(1) = NULL,
    @DestName VarChar(18) = NULL,
    @OriginName VarChar(18) = NULL,
    @FileIDModify VarChar(1) = NULL,
    @CountryCode VarChar(2) = NULL,
    @UserField VarChar(4) = NULL,
    @CompanionDocIndicator VarChar(1) = NULL,
    @FileHash VarChar(100) = NULL,
    @VendorIdentifier VarChar(100) = NULL,
    @IsIncoming Bit = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    IF @IsIncoming IS NULL SET @IsIncoming = 1;
    INSERT INTO dbo.[_X937_01_File] ([FileName], [FileURL], [Encoding], [Endian], [StandardLevel], [TestFileIndicator], [DestRoutingNum], [OriginRoutingNum], [FileCreationDt], [FileCreationTime], [ResendIndicator], [DestName], [OriginName], [FileIDModify], [CountryCode], [UserField], [CompanionDocIndicator], [FileHash], [VendorIdentifier], [IsIncoming], [RecdDttm])
    VALUES (@FileName, @FileURL, @Encoding, @Endian, @StandardLevel, @TestFileIndicator, @DestRoutingNum, @OriginRoutingNum, @FileCreationDt, @FileCreationTime, @ResendIndicator, @DestName, @OriginName, @FileIDModify, @CountryCode, @UserField, @CompanionDocIndicator, @FileHash, @VendorIdentifier, @IsIncoming, GETDATE());
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = 0;
END
GO
CREATE PROCEDURE dbo.[_X937_10_CashLetter_INSERT]
    @FileID Int = NULL,
    @CollectionTypeIndicator VarChar(2) = NULL,
    @DestRoutingNum VarChar(9) = NULL,
    @ECERoutingNum VarChar(9) = NULL,
    @BusinessDt SmallDateTime = NULL,
    @CreationDttm SmallDateTime = NULL,
    @CreationTime Int = NULL,
    @RecordTypeIndicator VarChar(1) = NULL,
    @DocTypIndicator VarChar(1) = NULL,
    @CashLetterID VarChar(8) = NULL,
    @ContactName VarChar(14) = NULL,
    @ContactPhoneNum VarChar(10) = NULL,
    @FedWorkType VarChar(1) = NULL,
    @ReturnsIndicator VarChar(1) = NULL,
    @UserField VarChar(1) = NULL,
    @Reserved VarChar(1) = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.[_X937_10_CashLetter] ([FileID], [CollectionTypeIndicator], [DestRoutingNum], [ECERoutingNum], [BusinessDt], [CreationDttm], [CreationTime], [RecordTypeIndicator], [DocTypIndicator], [CashLetterID], [ContactName], [ContactPhoneNum], [FedWorkType], [ReturnsIndicator], [UserField], [Reserved])
    VALUES (@FileID, @CollectionTypeIndicator, @DestRoutingNum, @ECERoutingNum, @BusinessDt, @CreationDttm, @CreationTime, @RecordTypeIndicator, @DocTypIndicator, @CashLetterID, @ContactName, @ContactPhoneNum, @FedWorkType, @ReturnsIndicator, @UserField, @Reserved);
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = 0;
END
GO
CREATE PROCEDURE dbo.[_X937_20_Bundle_INSERT]
    @CLID Int = NULL,
    @CollectionTypeIndicator VarChar(2) = NULL,
    @DestRoutingNum VarChar(9) = NULL,
    @InstRoutingNum VarChar(9) = NULL,
    @BusinessDt SmallDateTime = NULL,
    @CreationDt SmallDateTime = NULL,
    @X937BundleID VarChar(10) = NULL,
    @SequenceNum VarChar(4) = NULL,
    @CycleNum VarChar(2) = NULL,
    @ReturnRoutingNum VarChar(9) = NULL,
    @UserField VarChar(5) = NULL,
    @Reserved VarChar(12) = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.[_X937_20_Bundle] ([CLID], [CollectionTypeIndicator], [DestRoutingNum], [InstRoutingNum], [BusinessDt], [CreationDt], [X937BundleID], [SequenceNum], [CycleNum], [ReturnRoutingNum], [UserField], [Reserved])
    VALUES (@CLID, @CollectionTypeIndicator, @DestRoutingNum, @InstRoutingNum, @BusinessDt, @CreationDt, @X937BundleID, @SequenceNum, @CycleNum, @ReturnRoutingNum, @UserField, @Reserved);
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = 0;
END
GO
CREATE PROCEDURE dbo.[_X937_25_Item_INSERT]
    @BundleID Int = NULL,
    @AuxOnUs VarChar(15) = NULL,
    @EPC VarChar(1) = NULL,
    @RoutingNum VarChar(8) = NULL,
    @CheckDigit VarChar(1) = NULL,
    @OnUs VarChar(20) = NULL,
    @ItemAmt Money = NULL,
    @SequenceNum VarChar(15) = NULL,
    @DocTypeIndicator VarChar(1) = NULL,
    @ReturnAcceptIndicator VarChar(1) = NULL,
    @MICRValidIndicator VarChar(1) = NULL,
    @BOFDIndicator VarChar(1) = NULL,
    @RecAddendumCount TinyInt = NULL,
    @CorrectionIndicator VarChar(1) = NULL,
    @ArchiveTypeIndicator VarChar(1) = NULL,
    @OnUsField1 VarChar(100) = NULL,
    @OnUsField2 VarChar(100) = NULL,
    @OnUsField3 VarChar(100) = NULL,
    @OnUsField4 VarChar(100) = NULL,
    @OnUsField5 VarChar(100) = NULL,
    @OnUsField6 VarChar(100) = NULL,
    @IngestedAsDuplicate Bit = NULL OUTPUT,
    @IsMicrDuplicate Bit = NULL OUTPUT,
    @IsImageDuplicate Bit = NULL,
    @IXRoutingNum BigInt = NULL,
    @IXOnUs BigInt = NULL,
    @IXAuxOnUs BigInt = NULL,
    @AccountNum VarChar(100) = NULL,
    @CheckNum VarChar(100) = NULL,
    @IXAccountNum BigInt = NULL,
    @IXCheckNum BigInt = NULL,
    @IsCreditItem Bit = NULL,
    @CheckForDuplicateItems Bit = NULL,
    @IgnoreAuxIfNull Bit = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    -- MICR duplicate: an item already saved with the same routing number,
    -- on-us and auxiliary on-us (with @IgnoreAuxIfNull, a missing auxiliary
    -- on-us compares routing number and on-us only).
    DECLARE @nDuplicates Int;
    SET @nDuplicates = 0;
    IF @CheckForDuplicateItems = 1
        SELECT @nDuplicates = COUNT(*)
        FROM dbo.[_X937_25_Item]
        WHERE IXRoutingNum = @IXRoutingNum AND IXOnUs = @IXOnUs
          AND (IXAuxOnUs = @IXAuxOnUs OR (@IXAuxOnUs IS NULL AND @IgnoreAuxIfNull = 1));
    SET @IsMicrDuplicate = CASE WHEN @nDuplicates > 0 THEN 1 ELSE 0 END;
    SET @IngestedAsDuplicate = CASE WHEN @nDuplicates > 0 OR @IsImageDuplicate = 1 THEN 1 ELSE 0 END;
    INSERT INTO dbo.[_X937_25_Item] ([BundleID], [AuxOnUs], [EPC], [RoutingNum], [CheckDigit], [OnUs], [ItemAmt], [SequenceNum], [DocTypeIndicator], [ReturnAcceptIndicator], [MICRValidIndicator], [BOFDIndicator], [RecAddendumCount], [CorrectionIndicator], [ArchiveTypeIndicator], [OnUsField1], [OnUsField2], [OnUsField3], [OnUsField4], [OnUsField5], [OnUsField6], [IngestedAsDuplicate], [IsMicrDuplicate], [IsImageDuplicate], [IXRoutingNum], [IXOnUs], [IXAuxOnUs], [AccountNum], [CheckNum], [IXAccountNum], [IXCheckNum], [IsCreditItem], [IngestedItemStatus])
    VALUES (@BundleID, @AuxOnUs, @EPC, @RoutingNum, @CheckDigit, @OnUs, @ItemAmt, @SequenceNum, @DocTypeIndicator, @ReturnAcceptIndicator, @MICRValidIndicator, @BOFDIndicator, @RecAddendumCount, @CorrectionIndicator, @ArchiveTypeIndicator, @OnUsField1, @OnUsField2, @OnUsField3, @OnUsField4, @OnUsField5, @OnUsField6, @IngestedAsDuplicate, @IsMicrDuplicate, @IsImageDuplicate, @IXRoutingNum, @IXOnUs, @IXAuxOnUs, @AccountNum, @CheckNum, @IXAccountNum, @IXCheckNum, @IsCreditItem, 0);
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = 0;
END
GO
CREATE PROCEDURE dbo.[_X937_26_AddendumA_INSERT]
    @ItemID Int = NULL,
    @AddendRecordNum TinyInt = NULL,
    @BOFDRoutingNum VarChar(9) = NULL,
    @BOFDBusinessDt SmallDateTime = NULL,
    @BOFDSeqNum VarChar(15) = NULL,
    @BOFDDepAccntNum VarChar(18) = NULL,
    @BOFDBranch VarChar(5) = NULL,
    @PayeeName VarChar(15) = NULL,
    @TruncationIndicator VarChar(1) = NULL,
    @BOFDConversionIndicator VarChar(1) = NULL,
    @BOFDCorrectionIndicator VarChar(1) = NULL,
    @UserField VarChar(1) = NULL,
    @Reserved VarChar(3) = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.[_X937_26_AddendumA] ([ItemID], [AddendRecordNum], [BOFDRoutingNum], [BOFDBusinessDt], [BOFDSeqNum], [BOFDDepAccntNum], [BOFDBranch], [PayeeName], [TruncationIndicator], [BOFDConversionIndicator], [BOFDCorrectionIndicator], [UserField], [Reserved])
    VALUES (@ItemID, @AddendRecordNum, @BOFDRoutingNum, @BOFDBusinessDt, @BOFDSeqNum, @BOFDDepAccntNum, @BOFDBranch, @PayeeName, @TruncationIndicator, @BOFDConversionIndicator, @BOFDCorrectionIndicator, @UserField, @Reserved);
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = 0;
END
GO
CREATE PROCEDURE dbo.[_X937_27_AddendumB_INSERT]
    @ItemID Int = NULL,
    @Length Int = NULL,
    @VariableRecIndicator VarChar(1) = NULL,
    @MicrofileArchiveSeqNum VarChar(15) = NULL,
    @ImageArchiveSeqNumLength Int = NULL,
    @ImageArchiveSeqNumIndex BigInt = NULL,
    @ImageArchiveSeqNumHash VarChar(100) = NULL,
    @Description VarChar(15) = NULL,
    @UserField VarChar(4) = NULL,
    @Reserved VarChar(5) = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.[_X937_27_AddendumB] ([ItemID], [Length], [VariableRecIndicator], [MicrofileArchiveSeqNum], [ImageArchiveSeqNumLength], [ImageArchiveSeqNumIndex], [ImageArchiveSeqNumHash], [Description], [UserField], [Reserved])
    VALUES (@ItemID, @Length, @VariableRecIndicator, @MicrofileArchiveSeqNum, @ImageArchiveSeqNumLength, @ImageArchiveSeqNumIndex, @ImageArchiveSeqNumHash, @Description, @UserField, @Reserved);
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = 0;
END
GO
CREATE PROCEDURE dbo.[_X937_28_AddendumC_INSERT]
    @ItemID Int = NULL,
    @AddendRecordNum TinyInt = NULL,
    @EndorsingRoutingNum VarChar(9) = NULL,
    @EndorsingBankDt SmallDateTime = NULL,
    @EndorsingSeqNum VarChar(15) = NULL,
    @TruncationIndicator VarChar(1) = NULL,
    @EndorsingConversionIndicator VarChar(1) = NULL,
    @EndorsingCorrectionIndicator VarChar(1) = NULL,
    @ReturnReason VarChar(1) = NULL,
    @UserField VarChar(15) = NULL,
    @IsInternal Bit = NULL,
    @Reserved VarChar(25) = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    IF @IsInternal IS NULL SET @IsInternal = 0;
    INSERT INTO dbo.[_X937_28_AddendumC] ([ItemID], [AddendRecordNum], [EndorsingRoutingNum], [EndorsingBankDt], [EndorsingSeqNum], [TruncationIndicator], [EndorsingConversionIndicator], [EndorsingCorrectionIndicator], [ReturnReason], [UserField], [IsInternal], [Reserved])
    VALUES (@ItemID, @AddendRecordNum, @EndorsingRoutingNum, @EndorsingBankDt, @EndorsingSeqNum, @TruncationIndicator, @EndorsingConversionIndicator, @EndorsingCorrectionIndicator, @ReturnReason, @UserField, @IsInternal, @Reserved);
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = 0;
END
GO
CREATE PROCEDURE dbo.[_X937_31_ReturnItem_INSERT]
    @BundleID Int = NULL,
    @RoutingNum VarChar(8) = NULL,
    @CheckDigit VarChar(1) = NULL,
    @OnUs VarChar(20) = NULL,
    @ItemAmt Money = NULL,
    @ReturnReason VarChar(1) = NULL,
    @AddendumCount TinyInt = NULL,
    @DocTypeIndicator VarChar(1) = NULL,
    @ForwardBundleDate SmallDateTime = NULL,
    @SequenceNum VarChar(15) = NULL,
    @EPC VarChar(1) = NULL,
    @NotifyIndicator VarChar(1) = NULL,
    @ArchiveTypeIndicator VarChar(1) = NULL,
    @Reserved VarChar(9) = NULL,
    @OnUsField1 VarChar(100) = NULL,
    @OnUsField2 VarChar(100) = NULL,
    @OnUsField3 VarChar(100) = NULL,
    @OnUsField4 VarChar(100) = NULL,
    @OnUsField5 VarChar(100) = NULL,
    @OnUsField6 VarChar(100) = NULL,
    @ImageFileID Int = NULL,
    @AccountNum VarChar(100) = NULL,
    @CheckNum VarChar(100) = NULL,
    @ItemStatus TinyInt = NULL,
    @IngestedItemStatus TinyInt = NULL,
    @VendorIdentifier VarChar(100) = NULL,
    @VendorMatchType TinyInt = NULL,
    @MatchWithItems Bit = NULL,
    @IXRoutingNum31 BigInt = NULL,
    @IXAccountNum31 BigInt = NULL,
    @IXCheckNum31 BigInt = NULL,
    @BankDate35 SmallDateTime = NULL,
    @SequenceNum35 VarChar(15) = NULL,
    @RoutingNum35 VarChar(9) = NULL,
    @BankDate32 SmallDateTime = NULL,
    @SequenceNum32 VarChar(15) = NULL,
    @RoutingNum32 VarChar(9) = NULL,
    @ImageDataHash52 VarChar(100) = NULL,
    @IXImageDataHash52 BigInt = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    -- Matching a return to the forward item it returns (vendor processing):
    -- 1 sequence number and MICR, 2 sequence number of the 35 (60: of the 32)
    -- with the amount, 3 MICR (routing, account and check number) with the
    -- amount, 5 the front image, 6 no match (EVendorMatchType).
    IF @MatchWithItems = 1
    BEGIN
        DECLARE @nMatch Int;
        SET @VendorMatchType = 6;
        SELECT @nMatch = COUNT(*) FROM dbo.[_X937_25_Item]
        WHERE (SequenceNum = @SequenceNum35 OR SequenceNum = @SequenceNum32)
          AND IXRoutingNum = @IXRoutingNum31 AND IXAccountNum = @IXAccountNum31 AND IXCheckNum = @IXCheckNum31;
        IF @nMatch > 0
            SET @VendorMatchType = 1;
        ELSE
        BEGIN
            SELECT @nMatch = COUNT(*) FROM dbo.[_X937_25_Item]
            WHERE SequenceNum = @SequenceNum35 AND ItemAmt = @ItemAmt;
            IF @nMatch > 0
                SET @VendorMatchType = 2;
            ELSE
            BEGIN
                SELECT @nMatch = COUNT(*) FROM dbo.[_X937_25_Item]
                WHERE SequenceNum = @SequenceNum32 AND ItemAmt = @ItemAmt;
                IF @nMatch > 0
                    SET @VendorMatchType = 60;
                ELSE
                BEGIN
                    SELECT @nMatch = COUNT(*) FROM dbo.[_X937_25_Item]
                    WHERE IXRoutingNum = @IXRoutingNum31 AND IXAccountNum = @IXAccountNum31
                      AND IXCheckNum = @IXCheckNum31 AND ItemAmt = @ItemAmt;
                    IF @nMatch > 0
                        SET @VendorMatchType = 3;
                    ELSE
                    BEGIN
                        SELECT @nMatch = COUNT(*)
                        FROM dbo.[_X937_52_ImageViewData] AS V
                        INNER JOIN dbo.[_X937_50_ImageViewDetails] AS D ON D.ImgDetailID = V.ImgDetailID
                        WHERE D.ItemID IS NOT NULL AND V.IXImageDataHash = @IXImageDataHash52
                          AND V.ImageDataHash = @ImageDataHash52;
                        IF @nMatch > 0
                            SET @VendorMatchType = 5;
                    END
                END
            END
        END
    END
    IF @ItemStatus IS NULL SET @ItemStatus = 0;
    IF @IngestedItemStatus IS NULL SET @IngestedItemStatus = @ItemStatus;
    INSERT INTO dbo.[_X937_31_ReturnItem] ([BundleID], [RoutingNum], [CheckDigit], [OnUs], [ItemAmt], [ReturnReason], [AddendumCount], [DocTypeIndicator], [ForwardBundleDate], [SequenceNum], [EPC], [NotifyIndicator], [ArchiveTypeIndicator], [Reserved], [OnUsField1], [OnUsField2], [OnUsField3], [OnUsField4], [OnUsField5], [OnUsField6], [ImageFileID], [AccountNum], [CheckNum], [ItemStatus], [IngestedItemStatus], [VendorIdentifier], [VendorMatchType])
    VALUES (@BundleID, @RoutingNum, @CheckDigit, @OnUs, @ItemAmt, @ReturnReason, @AddendumCount, @DocTypeIndicator, @ForwardBundleDate, @SequenceNum, @EPC, @NotifyIndicator, @ArchiveTypeIndicator, @Reserved, @OnUsField1, @OnUsField2, @OnUsField3, @OnUsField4, @OnUsField5, @OnUsField6, @ImageFileID, @AccountNum, @CheckNum, @ItemStatus, @IngestedItemStatus, @VendorIdentifier, @VendorMatchType);
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = 0;
END
GO
CREATE PROCEDURE dbo.[_X937_32_ReturnAddendumA_INSERT]
    @ReturnItemID Int = NULL,
    @RetAddendARecordNum TinyInt = NULL,
    @BOFDRoutingNum VarChar(9) = NULL,
    @BOFDBusinessDate VarChar(8) = NULL,
    @BOFDSequenceNum VarChar(15) = NULL,
    @BOFDDepAccountNum VarChar(18) = NULL,
    @BOFDDepBranch VarChar(5) = NULL,
    @PayeeName VarChar(15) = NULL,
    @TruncationIndicator VarChar(1) = NULL,
    @BOFDConversionIndicator VarChar(1) = NULL,
    @BOFDCorrectionIndicator VarChar(1) = NULL,
    @UserField VarChar(1) = NULL,
    @Reserved VarChar(3) = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.[_X937_32_ReturnAddendumA] ([ReturnItemID], [RetAddendARecordNum], [BOFDRoutingNum], [BOFDBusinessDate], [BOFDSequenceNum], [BOFDDepAccountNum], [BOFDDepBranch], [PayeeName], [TruncationIndicator], [BOFDConversionIndicator], [BOFDCorrectionIndicator], [UserField], [Reserved])
    VALUES (@ReturnItemID, @RetAddendARecordNum, @BOFDRoutingNum, @BOFDBusinessDate, @BOFDSequenceNum, @BOFDDepAccountNum, @BOFDDepBranch, @PayeeName, @TruncationIndicator, @BOFDConversionIndicator, @BOFDCorrectionIndicator, @UserField, @Reserved);
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = 0;
END
GO
CREATE PROCEDURE dbo.[_X937_33_ReturnAddendumB_INSERT]
    @ReturnItemID Int = NULL,
    @PayorBankName VarChar(18) = NULL,
    @AuxOnUs VarChar(15) = NULL,
    @PayorSequenceNum VarChar(15) = NULL,
    @PayorBusinessDate SmallDateTime = NULL,
    @PayorAccountName VarChar(22) = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.[_X937_33_ReturnAddendumB] ([ReturnItemID], [PayorBankName], [AuxOnUs], [PayorSequenceNum], [PayorBusinessDate], [PayorAccountName])
    VALUES (@ReturnItemID, @PayorBankName, @AuxOnUs, @PayorSequenceNum, @PayorBusinessDate, @PayorAccountName);
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = 0;
END
GO
CREATE PROCEDURE dbo.[_X937_34_ReturnAddendumC_INSERT]
    @ReturnItemID Int = NULL,
    @Length Int = NULL,
    @VariableRecIndicator VarChar(1) = NULL,
    @MicrofileArchiveSeqNum VarChar(15) = NULL,
    @ImageArchiveSeqNumLength Int = NULL,
    @ImageArchiveSeqNumIndex BigInt = NULL,
    @ImageArchiveSeqNumHash VarChar(100) = NULL,
    @Description VarChar(15) = NULL,
    @UserField VarChar(4) = NULL,
    @Reserved VarChar(5) = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.[_X937_34_ReturnAddendumC] ([ReturnItemID], [Length], [VariableRecIndicator], [MicrofileArchiveSeqNum], [ImageArchiveSeqNumLength], [ImageArchiveSeqNumIndex], [ImageArchiveSeqNumHash], [Description], [UserField], [Reserved])
    VALUES (@ReturnItemID, @Length, @VariableRecIndicator, @MicrofileArchiveSeqNum, @ImageArchiveSeqNumLength, @ImageArchiveSeqNumIndex, @ImageArchiveSeqNumHash, @Description, @UserField, @Reserved);
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = 0;
END
GO
CREATE PROCEDURE dbo.[_X937_35_ReturnAddendumD_INSERT]
    @ReturnItemID Int = NULL,
    @RetAddendDRecNum TinyInt = NULL,
    @EndorsingRoutingNum VarChar(9) = NULL,
    @EndorsingBankDt SmallDateTime = NULL,
    @EndorsingSeqNum VarChar(15) = NULL,
    @TruncationIndicator VarChar(1) = NULL,
    @EndorsingConversionIndicator VarChar(1) = NULL,
    @EndorsingCorrectionIndicator VarChar(1) = NULL,
    @ReturnReason VarChar(1) = NULL,
    @UserField VarChar(19) = NULL,
    @Reserved VarChar(21) = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.[_X937_35_ReturnAddendumD] ([ReturnItemID], [RetAddendDRecNum], [EndorsingRoutingNum], [EndorsingBankDt], [EndorsingSeqNum], [TruncationIndicator], [EndorsingConversionIndicator], [EndorsingCorrectionIndicator], [ReturnReason], [UserField], [Reserved])
    VALUES (@ReturnItemID, @RetAddendDRecNum, @EndorsingRoutingNum, @EndorsingBankDt, @EndorsingSeqNum, @TruncationIndicator, @EndorsingConversionIndicator, @EndorsingCorrectionIndicator, @ReturnReason, @UserField, @Reserved);
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = 0;
END
GO
CREATE PROCEDURE dbo.[_X937_40_AccountTotal_INSERT]
    @CLID Int = NULL,
    @DestRoutingNum VarChar(9) = NULL,
    @LowAccount VarChar(18) = NULL,
    @HighAccount VarChar(18) = NULL,
    @TotalItemCount Int = NULL,
    @TotalItemAmt Money = NULL,
    @UserField VarChar(4) = NULL,
    @Reserved VarChar(3) = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.[_X937_40_AccountTotal] ([CLID], [DestRoutingNum], [LowAccount], [HighAccount], [TotalItemCount], [TotalItemAmt], [UserField], [Reserved])
    VALUES (@CLID, @DestRoutingNum, @LowAccount, @HighAccount, @TotalItemCount, @TotalItemAmt, @UserField, @Reserved);
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = 0;
END
GO
CREATE PROCEDURE dbo.[_X937_41_NonHitTotal_INSERT]
    @CLID Int = NULL,
    @DestRoutingNum VarChar(9) = NULL,
    @NonHitIndicator VarChar(1) = NULL,
    @TotalItemCount Int = NULL,
    @TotalItemAmt Money = NULL,
    @UserField VarChar(12) = NULL,
    @Reserved VarChar(30) = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.[_X937_41_NonHitTotal] ([CLID], [DestRoutingNum], [NonHitIndicator], [TotalItemCount], [TotalItemAmt], [UserField], [Reserved])
    VALUES (@CLID, @DestRoutingNum, @NonHitIndicator, @TotalItemCount, @TotalItemAmt, @UserField, @Reserved);
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = 0;
END
GO
CREATE PROCEDURE dbo.[_X937_50_ImageViewDetails_INSERT]
    @ItemID Int = NULL,
    @ReturnItemID Int = NULL,
    @ImageIndicator Int = NULL,
    @CreatorRoutingNum VarChar(9) = NULL,
    @ImageCreateDt SmallDateTime = NULL,
    @FormatIndicator VarChar(2) = NULL,
    @CompressionIndicator VarChar(2) = NULL,
    @DataSize Int = NULL,
    @ViewSideIndicator VarChar(1) = NULL,
    @ViewDescriptor VarChar(2) = NULL,
    @DigitalSignatureIndicator VarChar(1) = NULL,
    @DigitalSignatureMethod VarChar(2) = NULL,
    @SecurityKeySize Int = NULL,
    @ProtectedDataStart Int = NULL,
    @ProtectedDataLength Int = NULL,
    @ImageRecreateIndicator VarChar(1) = NULL,
    @UserField VarChar(8) = NULL,
    @Reserved VarChar(15) = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.[_X937_50_ImageViewDetails] ([ItemID], [ReturnItemID], [ImageIndicator], [CreatorRoutingNum], [ImageCreateDt], [FormatIndicator], [CompressionIndicator], [DataSize], [ViewSideIndicator], [ViewDescriptor], [DigitalSignatureIndicator], [DigitalSignatureMethod], [SecurityKeySize], [ProtectedDataStart], [ProtectedDataLength], [ImageRecreateIndicator], [UserField], [Reserved])
    VALUES (@ItemID, @ReturnItemID, @ImageIndicator, @CreatorRoutingNum, @ImageCreateDt, @FormatIndicator, @CompressionIndicator, @DataSize, @ViewSideIndicator, @ViewDescriptor, @DigitalSignatureIndicator, @DigitalSignatureMethod, @SecurityKeySize, @ProtectedDataStart, @ProtectedDataLength, @ImageRecreateIndicator, @UserField, @Reserved);
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = 0;
END
GO
CREATE PROCEDURE dbo.[_X937_52_ImageViewData_INSERT]
    @ImgDetailID Int = NULL,
    @Length Int = NULL,
    @RoutingNum VarChar(9) = NULL,
    @BundleBusinessDt SmallDateTime = NULL,
    @CycleNum VarChar(2) = NULL,
    @SeqNum VarChar(15) = NULL,
    @OriginatorName VarChar(16) = NULL,
    @AuthenticatorName VarChar(16) = NULL,
    @KeyName VarChar(16) = NULL,
    @ClippingOrigin VarChar(1) = NULL,
    @CoordinateH1 Int = NULL,
    @CorrdinateH2 Int = NULL,
    @CoordinateV1 Int = NULL,
    @CoordinateV2 Int = NULL,
    @ImageKeyLength Int = NULL,
    @ImageKeyIndex BigInt = NULL,
    @ImageKeyHash VarChar(100) = NULL,
    @DigitalSigLength Int = NULL,
    @DigitalSigIndex BigInt = NULL,
    @DigitalSigHash VarChar(100) = NULL,
    @ImageDataLength Int = NULL,
    @ImageDataIndex BigInt = NULL,
    @ImageDataHash VarChar(100) = NULL,
    @IXImageDataHash BigInt = NULL,
    @CheckForDup Bit = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    -- Image duplicate: the same image data (hash) saved before. The row is
    -- saved all the same, and @nErr 90 tells the caller it is a duplicate.
    DECLARE @nDupImages Int;
    SET @nDupImages = 0;
    IF @CheckForDup = 1 AND @ImageDataHash IS NOT NULL
        SELECT @nDupImages = COUNT(*)
        FROM dbo.[_X937_52_ImageViewData]
        WHERE IXImageDataHash = @IXImageDataHash AND ImageDataHash = @ImageDataHash;
    INSERT INTO dbo.[_X937_52_ImageViewData] ([ImgDetailID], [Length], [RoutingNum], [BundleBusinessDt], [CycleNum], [SeqNum], [OriginatorName], [AuthenticatorName], [KeyName], [ClippingOrigin], [CoordinateH1], [CorrdinateH2], [CoordinateV1], [CoordinateV2], [ImageKeyLength], [ImageKeyIndex], [ImageKeyHash], [DigitalSigLength], [DigitalSigIndex], [DigitalSigHash], [ImageDataLength], [ImageDataIndex], [ImageDataHash], [IXImageDataHash])
    VALUES (@ImgDetailID, @Length, @RoutingNum, @BundleBusinessDt, @CycleNum, @SeqNum, @OriginatorName, @AuthenticatorName, @KeyName, @ClippingOrigin, @CoordinateH1, @CorrdinateH2, @CoordinateV1, @CoordinateV2, @ImageKeyLength, @ImageKeyIndex, @ImageKeyHash, @DigitalSigLength, @DigitalSigIndex, @DigitalSigHash, @ImageDataLength, @ImageDataIndex, @ImageDataHash, @IXImageDataHash);
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = CASE WHEN @nDupImages > 0 THEN 90 ELSE 0 END;
END
GO
CREATE PROCEDURE dbo.[_X937_54_ImageViewAnalysis_INSERT]
    @ImgDetailID Int = NULL,
    @GlobalImageQuality TinyInt = NULL,
    @GlobalImageUsability TinyInt = NULL,
    @ImageBankSpecificTest TinyInt = NULL,
    @PartialImage TinyInt = NULL,
    @ExcessiveImageSkew TinyInt = NULL,
    @PiggyBackImage TinyInt = NULL,
    @TooLightTooDark TinyInt = NULL,
    @StreaksBands TinyInt = NULL,
    @BelowMinImageSize TinyInt = NULL,
    @ExceedsMaxImageSize TinyInt = NULL,
    @Reserved12 TinyInt = NULL,
    @Reserved13 TinyInt = NULL,
    @Reserved14 TinyInt = NULL,
    @Reserved15 TinyInt = NULL,
    @Reserved16 TinyInt = NULL,
    @Reserved17 TinyInt = NULL,
    @Reserved18 TinyInt = NULL,
    @Reserved19 TinyInt = NULL,
    @Reserved20 TinyInt = NULL,
    @Reserved21 TinyInt = NULL,
    @Reserved22 TinyInt = NULL,
    @Reserved23 TinyInt = NULL,
    @Reserved24 TinyInt = NULL,
    @ImageEnabledPOD TinyInt = NULL,
    @SourceDocumentBad TinyInt = NULL,
    @DateUsability TinyInt = NULL,
    @PayeeUsability TinyInt = NULL,
    @CARUsability TinyInt = NULL,
    @LARUsability TinyInt = NULL,
    @SignatureUsability TinyInt = NULL,
    @PayorNameAddressUsability TinyInt = NULL,
    @MICRLineUsability TinyInt = NULL,
    @MemoLineUsability TinyInt = NULL,
    @PayorBankNameAddressUsability TinyInt = NULL,
    @PayeeEndorsementUsability TinyInt = NULL,
    @BOFDEndorsementUsability TinyInt = NULL,
    @TransitEndorsementUsability TinyInt = NULL,
    @Reserved39 TinyInt = NULL,
    @Reserved40 TinyInt = NULL,
    @Reserved41 TinyInt = NULL,
    @Reserved42 TinyInt = NULL,
    @Reserved43 TinyInt = NULL,
    @Reserved44 TinyInt = NULL,
    @UserField VarChar(20) = NULL,
    @Reserved VarChar(15) = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.[_X937_54_ImageViewAnalysis] ([ImgDetailID], [GlobalImageQuality], [GlobalImageUsability], [ImageBankSpecificTest], [PartialImage], [ExcessiveImageSkew], [PiggyBackImage], [TooLightTooDark], [StreaksBands], [BelowMinImageSize], [ExceedsMaxImageSize], [Reserved12], [Reserved13], [Reserved14], [Reserved15], [Reserved16], [Reserved17], [Reserved18], [Reserved19], [Reserved20], [Reserved21], [Reserved22], [Reserved23], [Reserved24], [ImageEnabledPOD], [SourceDocumentBad], [DateUsability], [PayeeUsability], [CARUsability], [LARUsability], [SignatureUsability], [PayorNameAddressUsability], [MICRLineUsability], [MemoLineUsability], [PayorBankNameAddressUsability], [PayeeEndorsementUsability], [BOFDEndorsementUsability], [TransitEndorsementUsability], [Reserved39], [Reserved40], [Reserved41], [Reserved42], [Reserved43], [Reserved44], [UserField], [Reserved])
    VALUES (@ImgDetailID, @GlobalImageQuality, @GlobalImageUsability, @ImageBankSpecificTest, @PartialImage, @ExcessiveImageSkew, @PiggyBackImage, @TooLightTooDark, @StreaksBands, @BelowMinImageSize, @ExceedsMaxImageSize, @Reserved12, @Reserved13, @Reserved14, @Reserved15, @Reserved16, @Reserved17, @Reserved18, @Reserved19, @Reserved20, @Reserved21, @Reserved22, @Reserved23, @Reserved24, @ImageEnabledPOD, @SourceDocumentBad, @DateUsability, @PayeeUsability, @CARUsability, @LARUsability, @SignatureUsability, @PayorNameAddressUsability, @MICRLineUsability, @MemoLineUsability, @PayorBankNameAddressUsability, @PayeeEndorsementUsability, @BOFDEndorsementUsability, @TransitEndorsementUsability, @Reserved39, @Reserved40, @Reserved41, @Reserved42, @Reserved43, @Reserved44, @UserField, @Reserved);
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = 0;
END
GO
CREATE PROCEDURE dbo.[_X937_70_BundleControl_INSERT]
    @BundleID Int = NULL,
    @ItemCount Int = NULL,
    @TotalAmt Money = NULL,
    @MICRValidTotalAmt Money = NULL,
    @ImageCount Int = NULL,
    @UserField VarChar(20) = NULL,
    @Reserved VarChar(25) = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.[_X937_70_BundleControl] ([BundleID], [ItemCount], [TotalAmt], [MICRValidTotalAmt], [ImageCount], [UserField], [Reserved])
    VALUES (@BundleID, @ItemCount, @TotalAmt, @MICRValidTotalAmt, @ImageCount, @UserField, @Reserved);
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = 0;
END
GO
CREATE PROCEDURE dbo.[_X937_75_BoxSummaries_INSERT]
    @CLID Int = NULL,
    @DestRoutingNum VarChar(9) = NULL,
    @BoxSequenceNum VarChar(3) = NULL,
    @BoxBundleCount Int = NULL,
    @BoxNumberID Int = NULL,
    @BoxAmt Money = NULL,
    @Reserved VarChar(40) = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.[_X937_75_BoxSummaries] ([CLID], [DestRoutingNum], [BoxSequenceNum], [BoxBundleCount], [BoxNumberID], [BoxAmt], [Reserved])
    VALUES (@CLID, @DestRoutingNum, @BoxSequenceNum, @BoxBundleCount, @BoxNumberID, @BoxAmt, @Reserved);
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = 0;
END
GO
CREATE PROCEDURE dbo.[_X937_85_RoutingNumSummary_INSERT]
    @CLID Int = NULL,
    @RtNumCLCount Int = NULL,
    @RtNumAmt Money = NULL,
    @RtNumItemCount Int = NULL,
    @UserField VarChar(24) = NULL,
    @Reserved VarChar(25) = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.[_X937_85_RoutingNumSummary] ([CLID], [RtNumCLCount], [RtNumAmt], [RtNumItemCount], [UserField], [Reserved])
    VALUES (@CLID, @RtNumCLCount, @RtNumAmt, @RtNumItemCount, @UserField, @Reserved);
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = 0;
END
GO
CREATE PROCEDURE dbo.[_X937_90_CashLetterControl_INSERT]
    @CLID Int = NULL,
    @BundleCount SmallInt = NULL,
    @ItemCount Int = NULL,
    @TotalAmt Money = NULL,
    @ImageCount Int = NULL,
    @InstitutionName VarChar(18) = NULL,
    @SettlementDate SmallDateTime = NULL,
    @Reserved VarChar(15) = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.[_X937_90_CashLetterControl] ([CLID], [BundleCount], [ItemCount], [TotalAmt], [ImageCount], [InstitutionName], [SettlementDate], [Reserved])
    VALUES (@CLID, @BundleCount, @ItemCount, @TotalAmt, @ImageCount, @InstitutionName, @SettlementDate, @Reserved);
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = 0;
END
GO
CREATE PROCEDURE dbo.[_X937_99_FileControl_INSERT]
    @FileID Int = NULL,
    @CashLetterCount Int = NULL,
    @TotalRecordCount Int = NULL,
    @TotalItemCount Int = NULL,
    @FileTotalAmt Money = NULL,
    @OriginContactName VarChar(14) = NULL,
    @OriginContactPhone VarChar(10) = NULL,
    @Reserved VarChar(16) = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.[_X937_99_FileControl] ([FileID], [CashLetterCount], [TotalRecordCount], [TotalItemCount], [FileTotalAmt], [OriginContactName], [OriginContactPhone], [Reserved])
    VALUES (@FileID, @CashLetterCount, @TotalRecordCount, @TotalItemCount, @FileTotalAmt, @OriginContactName, @OriginContactPhone, @Reserved);
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = 0;
END
GO
-- ---------------------------------------------------------------------------
-- *_Retrieve_ByFK: column 0 the record's ID, then one column per field of the
-- record in order (read by BaseRecord.PopulateFromDB from offset 1).
-- ---------------------------------------------------------------------------
CREATE PROCEDURE dbo.[_X937_01_File_Retrieve_ByFK]
    @FileID Int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [FileID], [FileName], [FileURL], [Encoding], [Endian], [RecdDttm], '01' AS RecordType, [StandardLevel], [TestFileIndicator], [DestRoutingNum], [OriginRoutingNum], [FileCreationDt], [FileCreationTime], [ResendIndicator], [DestName], [OriginName], [FileIDModify], [CountryCode], [UserField], [CompanionDocIndicator], [FileHash], [VendorIdentifier], [IsIncoming]
    FROM dbo.[_X937_01_File]
    WHERE [FileID] = @FileID
    ORDER BY [FileID];
END
GO
CREATE PROCEDURE dbo.[_X937_10_CashLetter_Retrieve_ByFK]
    @FileID Int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [CLID], [FileID], '10' AS RecordType, [CollectionTypeIndicator], [DestRoutingNum], [ECERoutingNum], [BusinessDt], [CreationDttm], [CreationTime], [RecordTypeIndicator], [DocTypIndicator], [CashLetterID], [ContactName], [ContactPhoneNum], [FedWorkType], [ReturnsIndicator], [UserField], [Reserved]
    FROM dbo.[_X937_10_CashLetter]
    WHERE [FileID] = @FileID
    ORDER BY [CLID];
END
GO
CREATE PROCEDURE dbo.[_X937_20_Bundle_Retrieve_ByFK]
    @CLID Int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [BundleID], [CLID], '20' AS RecordType, [CollectionTypeIndicator], [DestRoutingNum], [InstRoutingNum], [BusinessDt], [CreationDt], [X937BundleID], [SequenceNum], [CycleNum], [ReturnRoutingNum], [UserField], [Reserved]
    FROM dbo.[_X937_20_Bundle]
    WHERE [CLID] = @CLID
    ORDER BY [BundleID];
END
GO
CREATE PROCEDURE dbo.[_X937_26_AddendumA_Retrieve_ByFK]
    @ItemID Int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [AddendAID], [ItemID], '26' AS RecordType, [AddendRecordNum], [BOFDRoutingNum], [BOFDBusinessDt], [BOFDSeqNum], [BOFDDepAccntNum], [BOFDBranch], [PayeeName], [TruncationIndicator], [BOFDConversionIndicator], [BOFDCorrectionIndicator], [UserField], [Reserved]
    FROM dbo.[_X937_26_AddendumA]
    WHERE [ItemID] = @ItemID
    ORDER BY [AddendAID];
END
GO
CREATE PROCEDURE dbo.[_X937_27_AddendumB_Retrieve_ByFK]
    @ItemID Int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [AddendBID], [ItemID], '27' AS RecordType, [Length], [VariableRecIndicator], [MicrofileArchiveSeqNum], [ImageArchiveSeqNumLength], [ImageArchiveSeqNumIndex], [ImageArchiveSeqNumHash], [Description], [UserField], [Reserved]
    FROM dbo.[_X937_27_AddendumB]
    WHERE [ItemID] = @ItemID
    ORDER BY [AddendBID];
END
GO
CREATE PROCEDURE dbo.[_X937_32_ReturnAddendumA_Retrieve_ByFK]
    @ReturnItemID Int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [RetAddendAID], [ReturnItemID], '32' AS RecordType, [RetAddendARecordNum], [BOFDRoutingNum], [BOFDBusinessDate], [BOFDSequenceNum], [BOFDDepAccountNum], [BOFDDepBranch], [PayeeName], [TruncationIndicator], [BOFDConversionIndicator], [BOFDCorrectionIndicator], [UserField], [Reserved]
    FROM dbo.[_X937_32_ReturnAddendumA]
    WHERE [ReturnItemID] = @ReturnItemID
    ORDER BY [RetAddendAID];
END
GO
CREATE PROCEDURE dbo.[_X937_33_ReturnAddendumB_Retrieve_ByFK]
    @ReturnItemID Int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [RetAddendBID], [ReturnItemID], '33' AS RecordType, [PayorBankName], [AuxOnUs], [PayorSequenceNum], [PayorBusinessDate], [PayorAccountName]
    FROM dbo.[_X937_33_ReturnAddendumB]
    WHERE [ReturnItemID] = @ReturnItemID
    ORDER BY [RetAddendBID];
END
GO
CREATE PROCEDURE dbo.[_X937_34_ReturnAddendumC_Retrieve_ByFK]
    @ReturnItemID Int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [RetAddendCID], [ReturnItemID], '34' AS RecordType, [Length], [VariableRecIndicator], [MicrofileArchiveSeqNum], [ImageArchiveSeqNumLength], [ImageArchiveSeqNumIndex], [ImageArchiveSeqNumHash], [Description], [UserField], [Reserved]
    FROM dbo.[_X937_34_ReturnAddendumC]
    WHERE [ReturnItemID] = @ReturnItemID
    ORDER BY [RetAddendCID];
END
GO
CREATE PROCEDURE dbo.[_X937_35_ReturnAddendumD_Retrieve_ByFK]
    @ReturnItemID Int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [RetAddendDID], [ReturnItemID], '35' AS RecordType, [RetAddendDRecNum], [EndorsingRoutingNum], [EndorsingBankDt], [EndorsingSeqNum], [TruncationIndicator], [EndorsingConversionIndicator], [EndorsingCorrectionIndicator], [ReturnReason], [UserField], [Reserved]
    FROM dbo.[_X937_35_ReturnAddendumD]
    WHERE [ReturnItemID] = @ReturnItemID
    ORDER BY [RetAddendDID];
END
GO
CREATE PROCEDURE dbo.[_X937_50_ImageViewDetails_Retrieve_ByFK]
    @ItemID Int = NULL,
    @ReturnItemID Int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [ImgDetailID], [ItemID], [ReturnItemID], '50' AS RecordType, [ImageIndicator], [CreatorRoutingNum], [ImageCreateDt], [FormatIndicator], [CompressionIndicator], [DataSize], [ViewSideIndicator], [ViewDescriptor], [DigitalSignatureIndicator], [DigitalSignatureMethod], [SecurityKeySize], [ProtectedDataStart], [ProtectedDataLength], [ImageRecreateIndicator], [UserField], [Reserved]
    FROM dbo.[_X937_50_ImageViewDetails]
    WHERE ([ItemID] = @ItemID OR [ReturnItemID] = @ReturnItemID)
    ORDER BY [ImgDetailID];
END
GO
CREATE PROCEDURE dbo.[_X937_52_ImageViewData_Retrieve_ByFK]
    @ImgDetailID Int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [ImgDataID], [ImgDetailID], '52' AS RecordType, [Length], [RoutingNum], [BundleBusinessDt], [CycleNum], [SeqNum], [OriginatorName], [AuthenticatorName], [KeyName], [ClippingOrigin], [CoordinateH1], [CorrdinateH2], [CoordinateV1], [CoordinateV2], [ImageKeyLength], [ImageKeyIndex], [ImageKeyHash], [DigitalSigLength], [DigitalSigIndex], [DigitalSigHash], [ImageDataLength], [ImageDataIndex], [ImageDataHash], [IXImageDataHash]
    FROM dbo.[_X937_52_ImageViewData]
    WHERE [ImgDetailID] = @ImgDetailID
    ORDER BY [ImgDataID];
END
GO
CREATE PROCEDURE dbo.[_X937_54_ImageViewAnalysis_Retrieve_ByFK]
    @ImgDetailID Int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [ImgAnalysisID], [ImgDetailID], '54' AS RecordType, [GlobalImageQuality], [GlobalImageUsability], [ImageBankSpecificTest], [PartialImage], [ExcessiveImageSkew], [PiggyBackImage], [TooLightTooDark], [StreaksBands], [BelowMinImageSize], [ExceedsMaxImageSize], [Reserved12], [Reserved13], [Reserved14], [Reserved15], [Reserved16], [Reserved17], [Reserved18], [Reserved19], [Reserved20], [Reserved21], [Reserved22], [Reserved23], [Reserved24], [ImageEnabledPOD], [SourceDocumentBad], [DateUsability], [PayeeUsability], [CARUsability], [LARUsability], [SignatureUsability], [PayorNameAddressUsability], [MICRLineUsability], [MemoLineUsability], [PayorBankNameAddressUsability], [PayeeEndorsementUsability], [BOFDEndorsementUsability], [TransitEndorsementUsability], [Reserved39], [Reserved40], [Reserved41], [Reserved42], [Reserved43], [Reserved44], [UserField], [Reserved]
    FROM dbo.[_X937_54_ImageViewAnalysis]
    WHERE [ImgDetailID] = @ImgDetailID
    ORDER BY [ImgAnalysisID];
END
GO
CREATE PROCEDURE dbo.[_X937_70_BundleControl_Retrieve_ByFK]
    @BundleID Int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [BundleControlID], [BundleID], '70' AS RecordType, [ItemCount], [TotalAmt], [MICRValidTotalAmt], [ImageCount], [UserField], [Reserved]
    FROM dbo.[_X937_70_BundleControl]
    WHERE [BundleID] = @BundleID
    ORDER BY [BundleControlID];
END
GO
CREATE PROCEDURE dbo.[_X937_90_CashLetterControl_Retrieve_ByFK]
    @CLID Int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [CashLetterControlID], [CLID], '90' AS RecordType, [BundleCount], [ItemCount], [TotalAmt], [ImageCount], [InstitutionName], [SettlementDate], [Reserved]
    FROM dbo.[_X937_90_CashLetterControl]
    WHERE [CLID] = @CLID
    ORDER BY [CashLetterControlID];
END
GO
CREATE PROCEDURE dbo.[_X937_99_FileControl_Retrieve_ByFK]
    @FileID Int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [FileControlID], [FileID], '99' AS RecordType, [CashLetterCount], [TotalRecordCount], [TotalItemCount], [FileTotalAmt], [OriginContactName], [OriginContactPhone], [Reserved]
    FROM dbo.[_X937_99_FileControl]
    WHERE [FileID] = @FileID
    ORDER BY [FileControlID];
END
GO
CREATE PROCEDURE dbo.[_X937_25_Item_Retrieve]
    @BundleID Int = NULL,
    @ItemID Int = NULL,
    @RemoveDuplicates Bit = 0
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [ItemID], [BundleID], '25' AS RecordType, [AuxOnUs], [EPC], [RoutingNum], [CheckDigit], [OnUs], [ItemAmt], [SequenceNum], [DocTypeIndicator], [ReturnAcceptIndicator], [MICRValidIndicator], [BOFDIndicator], [RecAddendumCount], [CorrectionIndicator], [ArchiveTypeIndicator], [OnUsField1], [OnUsField2], [OnUsField3], [OnUsField4], [OnUsField5], [OnUsField6], [IngestedAsDuplicate], [IsMicrDuplicate], [IsImageDuplicate], [IXRoutingNum], [IXOnUs], [IXAuxOnUs], [AccountNum], [CheckNum], [IXAccountNum], [IXCheckNum], [IsCreditItem]
    FROM dbo.[_X937_25_Item]
    WHERE ([BundleID] = @BundleID OR [ItemID] = @ItemID)
      AND (@RemoveDuplicates = 0 OR @RemoveDuplicates IS NULL OR (COALESCE([IsMicrDuplicate], 0) = 0 AND COALESCE([IsImageDuplicate], 0) = 0))
    ORDER BY [ItemID];
END
GO
CREATE PROCEDURE dbo.[_X937_28_AddendumC_Retrieve_ByFK]
    @ItemID Int = NULL,
    @IncludeInternalRecords Bit = 1
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [AddendCID], [ItemID], '28' AS RecordType, [AddendRecordNum], [EndorsingRoutingNum], [EndorsingBankDt], [EndorsingSeqNum], [TruncationIndicator], [EndorsingConversionIndicator], [EndorsingCorrectionIndicator], [ReturnReason], [UserField], [IsInternal], [Reserved]
    FROM dbo.[_X937_28_AddendumC]
    WHERE [ItemID] = @ItemID AND (@IncludeInternalRecords = 1 OR [IsInternal] = 0)
    ORDER BY [AddendCID];
END
GO
CREATE PROCEDURE dbo.[_X937_31_ReturnItem_Retrieve_ByFK]
    @BundleID Int = NULL,
    @ReturnItemID Int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [ReturnItemID], [BundleID], '31' AS RecordType, [RoutingNum], [CheckDigit], [OnUs], [ItemAmt], [ReturnReason], [AddendumCount], [DocTypeIndicator], [ForwardBundleDate], [SequenceNum], [EPC], [NotifyIndicator], [ArchiveTypeIndicator], [Reserved], [OnUsField1], [OnUsField2], [OnUsField3], [OnUsField4], [OnUsField5], [OnUsField6], [ImageFileID], [AccountNum], [CheckNum], [ItemStatus], [IngestedItemStatus], [VendorIdentifier], [VendorMatchType]
    FROM dbo.[_X937_31_ReturnItem]
    WHERE ([BundleID] = @BundleID OR [ReturnItemID] = @ReturnItemID)
    ORDER BY [ReturnItemID];
END
GO
-- ---------------------------------------------------------------------------
-- Files: duplicate check, load log, summaries, deletion
-- ---------------------------------------------------------------------------

-- How many files with this hash are loaded (duplicate file check).
CREATE PROCEDURE dbo.[_X937_01_File_FileCount]
    @FileHash VarChar(100) = NULL,
    @FileCount Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SELECT @FileCount = COUNT(*) FROM dbo.[_X937_01_File] WHERE FileHash = @FileHash;
END
GO

CREATE PROCEDURE dbo.[_FileLoadLog_INSERT]
    @FileID Int = NULL,
    @FileName VarChar(400) = NULL,
    @StartDttm SmallDateTime = NULL,
    @EndDttm SmallDateTime = NULL,
    @OverallDuration Int = NULL,
    @ParseDuration Int = NULL,
    @SaveDuration Int = NULL,
    @FileRecordCount Int = NULL,
    @RecordsSaved Int = NULL,
    @ItemsSaved Int = NULL,
    @NumOpsThisInstance Int = NULL,
    @DupImageCount Int = NULL,
    @DupItemCount Int = NULL,
    @Result VarChar(50) = NULL,
    @ErrorMessage VarChar(2500) = NULL,
    @RecordsSavedPerSecond Int = NULL,
    @ItemsSavedPerSecond Int = NULL,
    @nNewID Int = NULL OUTPUT,
    @nErr Int = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.[_FileLoadLog] ([FileID], [FileName], [StartDttm], [EndDttm], [OverallDuration], [ParseDuration],
        [SaveDuration], [FileRecordCount], [RecordsSaved], [RecordsSavedPerSecond], [ItemsSaved], [ItemsSavedPerSecond],
        [NumOpsThisInstance], [DupImageCount], [Result], [ErrorMessage], [DuplicateCount])
    VALUES (COALESCE(@FileID, -1), COALESCE(@FileName, ''), COALESCE(@StartDttm, GETDATE()), COALESCE(@EndDttm, GETDATE()),
        @OverallDuration, @ParseDuration, @SaveDuration, @FileRecordCount, @RecordsSaved, @RecordsSavedPerSecond,
        @ItemsSaved, @ItemsSavedPerSecond, @NumOpsThisInstance, @DupImageCount, @Result, @ErrorMessage,
        COALESCE(@DupItemCount, 0));
    SET @nNewID = SCOPE_IDENTITY();
    SET @nErr = 0;
END
GO

-- Items, amounts and files of forward (25) and return (31) items of the
-- incoming files recorded from @StartDate (daily) or @MonthStartDate (monthly)
-- up to @EndDate.
CREATE PROCEDURE dbo.[_Files_GetGrandFileSummary]
    @StartDate DateTime = NULL,
    @MonthStartDate DateTime = NULL,
    @EndDate DateTime = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @FDailyItems Int, @FDailyAmount Money, @FDailyFiles Int,
            @FMonthlyItems Int, @FMonthlyAmount Money, @FMonthlyFiles Int,
            @RDailyItems Int, @RDailyAmount Money, @RDailyFiles Int,
            @RMonthlyItems Int, @RMonthlyAmount Money, @RMonthlyFiles Int;

    SELECT @FDailyItems = COUNT(I.ItemID), @FDailyAmount = COALESCE(SUM(I.ItemAmt), 0), @FDailyFiles = COUNT(DISTINCT F.FileID)
    FROM dbo.[_X937_25_Item] AS I
    INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
    INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
    INNER JOIN dbo.[_X937_01_File] AS F ON F.FileID = C.FileID
    WHERE F.IsIncoming = 1 AND F.RecdDttm >= @StartDate AND F.RecdDttm <= @EndDate;

    SELECT @FMonthlyItems = COUNT(I.ItemID), @FMonthlyAmount = COALESCE(SUM(I.ItemAmt), 0), @FMonthlyFiles = COUNT(DISTINCT F.FileID)
    FROM dbo.[_X937_25_Item] AS I
    INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
    INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
    INNER JOIN dbo.[_X937_01_File] AS F ON F.FileID = C.FileID
    WHERE F.IsIncoming = 1 AND F.RecdDttm >= @MonthStartDate AND F.RecdDttm <= @EndDate;

    SELECT @RDailyItems = COUNT(I.ReturnItemID), @RDailyAmount = COALESCE(SUM(I.ItemAmt), 0), @RDailyFiles = COUNT(DISTINCT F.FileID)
    FROM dbo.[_X937_31_ReturnItem] AS I
    INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
    INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
    INNER JOIN dbo.[_X937_01_File] AS F ON F.FileID = C.FileID
    WHERE F.IsIncoming = 1 AND F.RecdDttm >= @StartDate AND F.RecdDttm <= @EndDate;

    SELECT @RMonthlyItems = COUNT(I.ReturnItemID), @RMonthlyAmount = COALESCE(SUM(I.ItemAmt), 0), @RMonthlyFiles = COUNT(DISTINCT F.FileID)
    FROM dbo.[_X937_31_ReturnItem] AS I
    INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
    INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
    INNER JOIN dbo.[_X937_01_File] AS F ON F.FileID = C.FileID
    WHERE F.IsIncoming = 1 AND F.RecdDttm >= @MonthStartDate AND F.RecdDttm <= @EndDate;

    SELECT @FDailyItems AS FDailyItems, @FDailyAmount AS FDailyAmount, @FDailyFiles AS FDailyFiles,
           @FMonthlyItems AS FMonthlyItems, @FMonthlyAmount AS FMonthlyAmount, @FMonthlyFiles AS FMonthlyFiles,
           @RDailyItems AS RDailyItems, @RDailyAmount AS RDailyAmount, @RDailyFiles AS RDailyFiles,
           @RMonthlyItems AS RMonthlyItems, @RMonthlyAmount AS RMonthlyAmount, @RMonthlyFiles AS RMonthlyFiles;
END
GO

-- The place of an item's front and rear images in its file.
CREATE PROCEDURE dbo.[_X937_GetItemImageAndFileDetail]
    @ID Int = NULL,
    @RecordType VarChar(2) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT ID, RecordType, FrontImageDataIndex, FrontImageDataLength, RearImageDataIndex, RearImageDataLength,
           FileURL, FileName, FileID, CLID, BundleID
    FROM dbo.[_vw_X937_ItemImages]
    WHERE ID = @ID AND RecordType = @RecordType;
END
GO

-- Deletes a file and every record of it (the load log and the DB log stay).
-- The 75 and 85 records are saved with their bundle's ID in CLID (X9File.SaveX937File),
-- so they go with the file's bundles.
CREATE PROCEDURE dbo.[_DeleteFile]
    @FileID Int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRANSACTION;

    DELETE FROM dbo.[_X937_54_ImageViewAnalysis] WHERE ImgDetailID IN (
        SELECT D.ImgDetailID FROM dbo.[_X937_50_ImageViewDetails] AS D
        INNER JOIN dbo.[_X937_25_Item] AS I ON I.ItemID = D.ItemID
        INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
        INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
        WHERE C.FileID = @FileID);
    DELETE FROM dbo.[_X937_54_ImageViewAnalysis] WHERE ImgDetailID IN (
        SELECT D.ImgDetailID FROM dbo.[_X937_50_ImageViewDetails] AS D
        INNER JOIN dbo.[_X937_31_ReturnItem] AS I ON I.ReturnItemID = D.ReturnItemID
        INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
        INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
        WHERE C.FileID = @FileID);
    DELETE FROM dbo.[_X937_52_ImageViewData] WHERE ImgDetailID IN (
        SELECT D.ImgDetailID FROM dbo.[_X937_50_ImageViewDetails] AS D
        INNER JOIN dbo.[_X937_25_Item] AS I ON I.ItemID = D.ItemID
        INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
        INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
        WHERE C.FileID = @FileID);
    DELETE FROM dbo.[_X937_52_ImageViewData] WHERE ImgDetailID IN (
        SELECT D.ImgDetailID FROM dbo.[_X937_50_ImageViewDetails] AS D
        INNER JOIN dbo.[_X937_31_ReturnItem] AS I ON I.ReturnItemID = D.ReturnItemID
        INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
        INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
        WHERE C.FileID = @FileID);
    DELETE FROM dbo.[_X937_50_ImageViewDetails] WHERE ItemID IN (
        SELECT I.ItemID FROM dbo.[_X937_25_Item] AS I
        INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
        INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
        WHERE C.FileID = @FileID);
    DELETE FROM dbo.[_X937_50_ImageViewDetails] WHERE ReturnItemID IN (
        SELECT I.ReturnItemID FROM dbo.[_X937_31_ReturnItem] AS I
        INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
        INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
        WHERE C.FileID = @FileID);
    DELETE FROM dbo.[_X937_26_AddendumA] WHERE ItemID IN (
        SELECT I.ItemID FROM dbo.[_X937_25_Item] AS I
        INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
        INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
        WHERE C.FileID = @FileID);
    DELETE FROM dbo.[_X937_27_AddendumB] WHERE ItemID IN (
        SELECT I.ItemID FROM dbo.[_X937_25_Item] AS I
        INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
        INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
        WHERE C.FileID = @FileID);
    DELETE FROM dbo.[_X937_28_AddendumC] WHERE ItemID IN (
        SELECT I.ItemID FROM dbo.[_X937_25_Item] AS I
        INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
        INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
        WHERE C.FileID = @FileID);
    DELETE FROM dbo.[_X937_32_ReturnAddendumA] WHERE ReturnItemID IN (
        SELECT I.ReturnItemID FROM dbo.[_X937_31_ReturnItem] AS I
        INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
        INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
        WHERE C.FileID = @FileID);
    DELETE FROM dbo.[_X937_33_ReturnAddendumB] WHERE ReturnItemID IN (
        SELECT I.ReturnItemID FROM dbo.[_X937_31_ReturnItem] AS I
        INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
        INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
        WHERE C.FileID = @FileID);
    DELETE FROM dbo.[_X937_34_ReturnAddendumC] WHERE ReturnItemID IN (
        SELECT I.ReturnItemID FROM dbo.[_X937_31_ReturnItem] AS I
        INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
        INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
        WHERE C.FileID = @FileID);
    DELETE FROM dbo.[_X937_35_ReturnAddendumD] WHERE ReturnItemID IN (
        SELECT I.ReturnItemID FROM dbo.[_X937_31_ReturnItem] AS I
        INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
        INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
        WHERE C.FileID = @FileID);
    DELETE FROM dbo.[_X937_25_Item] WHERE BundleID IN (
        SELECT B.BundleID FROM dbo.[_X937_20_Bundle] AS B
        INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
        WHERE C.FileID = @FileID);
    DELETE FROM dbo.[_X937_31_ReturnItem] WHERE BundleID IN (
        SELECT B.BundleID FROM dbo.[_X937_20_Bundle] AS B
        INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
        WHERE C.FileID = @FileID);
    DELETE FROM dbo.[_X937_70_BundleControl] WHERE BundleID IN (
        SELECT B.BundleID FROM dbo.[_X937_20_Bundle] AS B
        INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
        WHERE C.FileID = @FileID);
    DELETE FROM dbo.[_X937_75_BoxSummaries] WHERE CLID IN (
        SELECT B.BundleID FROM dbo.[_X937_20_Bundle] AS B
        INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
        WHERE C.FileID = @FileID);
    DELETE FROM dbo.[_X937_85_RoutingNumSummary] WHERE CLID IN (
        SELECT B.BundleID FROM dbo.[_X937_20_Bundle] AS B
        INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
        WHERE C.FileID = @FileID);
    DELETE FROM dbo.[_X937_20_Bundle] WHERE CLID IN (
        SELECT CLID FROM dbo.[_X937_10_CashLetter] WHERE FileID = @FileID);
    DELETE FROM dbo.[_X937_40_AccountTotal] WHERE CLID IN (
        SELECT CLID FROM dbo.[_X937_10_CashLetter] WHERE FileID = @FileID);
    DELETE FROM dbo.[_X937_41_NonHitTotal] WHERE CLID IN (
        SELECT CLID FROM dbo.[_X937_10_CashLetter] WHERE FileID = @FileID);
    DELETE FROM dbo.[_X937_90_CashLetterControl] WHERE CLID IN (
        SELECT CLID FROM dbo.[_X937_10_CashLetter] WHERE FileID = @FileID);
    DELETE FROM dbo.[_X937_10_CashLetter] WHERE FileID = @FileID;
    DELETE FROM dbo.[_X937_99_FileControl] WHERE FileID = @FileID;
    DELETE FROM dbo.[_ItemSummary] WHERE FileID = @FileID;
    DELETE FROM dbo.[_X937_01_File] WHERE FileID = @FileID;

    COMMIT TRANSACTION;
    RETURN 0;
END
GO

CREATE PROCEDURE dbo.[_DeleteFile_GetFilesFlaggedForDeletion]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT F.FileID, F.FileName AS Filename,
        (SELECT COUNT(*) FROM dbo.[_X937_25_Item] AS I
            INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = I.BundleID
            INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
            WHERE C.FileID = F.FileID) AS ItemCount,
        (SELECT COUNT(*) FROM dbo.[_X937_31_ReturnItem] AS R
            INNER JOIN dbo.[_X937_20_Bundle] AS B ON B.BundleID = R.BundleID
            INNER JOIN dbo.[_X937_10_CashLetter] AS C ON C.CLID = B.CLID
            WHERE C.FileID = F.FileID) AS ReturnItemCount
    FROM dbo.[_X937_01_File] AS F
    WHERE F.FlagForDeletion = 1
    ORDER BY F.FileID;
END
GO

-- Deletes up to @top of the files flagged for deletion, oldest first; returns
-- how many it deleted.
CREATE PROCEDURE dbo.[_BackgroundDeleteBlock]
    @top BigInt = 1
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @nDeleted Int, @nFileID Int;
    SET @nDeleted = 0;
    SELECT @nFileID = MIN(FileID) FROM dbo.[_X937_01_File] WHERE FlagForDeletion = 1;
    WHILE @nFileID IS NOT NULL AND @nDeleted < @top
    BEGIN
        EXEC dbo.[_DeleteFile] @FileID = @nFileID;
        SET @nDeleted = @nDeleted + 1;
        SELECT @nFileID = MIN(FileID) FROM dbo.[_X937_01_File] WHERE FlagForDeletion = 1;
    END
    RETURN @nDeleted;
END
GO

-- Re-index on schedule: rebuilds every index of the tables that have one
-- (_DBVersion has none).
CREATE PROCEDURE dbo.[_ReIndex]
AS
BEGIN
    SET NOCOUNT ON;
    ALTER INDEX ALL ON dbo.[_ReturnCodes] REBUILD;
    ALTER INDEX ALL ON dbo.[_DBLog] REBUILD;
    ALTER INDEX ALL ON dbo.[_FileLoadLog] REBUILD;
    ALTER INDEX ALL ON dbo.[_ItemSummary] REBUILD;
    ALTER INDEX ALL ON dbo.[_TaskQueue] REBUILD;
    ALTER INDEX ALL ON dbo.[_X9ToOracleRequest] REBUILD;
    ALTER INDEX ALL ON dbo.[_X937_01_File] REBUILD;
    ALTER INDEX ALL ON dbo.[_X937_10_CashLetter] REBUILD;
    ALTER INDEX ALL ON dbo.[_X937_20_Bundle] REBUILD;
    ALTER INDEX ALL ON dbo.[_X937_25_Item] REBUILD;
    ALTER INDEX ALL ON dbo.[_X937_26_AddendumA] REBUILD;
    ALTER INDEX ALL ON dbo.[_X937_27_AddendumB] REBUILD;
    ALTER INDEX ALL ON dbo.[_X937_28_AddendumC] REBUILD;
    ALTER INDEX ALL ON dbo.[_X937_31_ReturnItem] REBUILD;
    ALTER INDEX ALL ON dbo.[_X937_32_ReturnAddendumA] REBUILD;
    ALTER INDEX ALL ON dbo.[_X937_33_ReturnAddendumB] REBUILD;
    ALTER INDEX ALL ON dbo.[_X937_34_ReturnAddendumC] REBUILD;
    ALTER INDEX ALL ON dbo.[_X937_35_ReturnAddendumD] REBUILD;
    ALTER INDEX ALL ON dbo.[_X937_40_AccountTotal] REBUILD;
    ALTER INDEX ALL ON dbo.[_X937_41_NonHitTotal] REBUILD;
    ALTER INDEX ALL ON dbo.[_X937_50_ImageViewDetails] REBUILD;
    ALTER INDEX ALL ON dbo.[_X937_52_ImageViewData] REBUILD;
    ALTER INDEX ALL ON dbo.[_X937_54_ImageViewAnalysis] REBUILD;
    ALTER INDEX ALL ON dbo.[_X937_70_BundleControl] REBUILD;
    ALTER INDEX ALL ON dbo.[_X937_75_BoxSummaries] REBUILD;
    ALTER INDEX ALL ON dbo.[_X937_85_RoutingNumSummary] REBUILD;
    ALTER INDEX ALL ON dbo.[_X937_90_CashLetterControl] REBUILD;
    ALTER INDEX ALL ON dbo.[_X937_99_FileControl] REBUILD;
END
GO

-- ---------------------------------------------------------------------------
-- Task queue (generate ICL, generate return ICL, extract images)
-- ---------------------------------------------------------------------------
CREATE PROCEDURE dbo.[_TaskSend]
    @MessageXML Xml = NULL,
    @ErrNum Int = NULL OUTPUT,
    @ErrMessage VarChar(255) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @ErrNum = 0;
    SET @ErrMessage = '';
    IF @MessageXML IS NULL
    BEGIN
        SET @ErrNum = 1;
        SET @ErrMessage = 'No task message';
        RETURN 1;
    END
    INSERT INTO dbo.[_TaskQueue] ([MessageXML], [QueuedDttm]) VALUES (@MessageXML, GETDATE());
    RETURN 0;
END
GO

-- Takes the oldest task off the queue; @MessageXML is NULL when it is empty.
CREATE PROCEDURE dbo.[_TaskReceive]
    @MessageXML Xml = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @nTaskID Int;
    SET @MessageXML = NULL;
    BEGIN TRANSACTION;
    SELECT @nTaskID = MIN(TaskID) FROM dbo.[_TaskQueue];
    IF @nTaskID IS NOT NULL
    BEGIN
        SELECT @MessageXML = MessageXML FROM dbo.[_TaskQueue] WHERE TaskID = @nTaskID;
        DELETE FROM dbo.[_TaskQueue] WHERE TaskID = @nTaskID;
    END
    COMMIT TRANSACTION;
    RETURN 0;
END
GO

-- ---------------------------------------------------------------------------
-- X9ToOracle (stand-in). The real procedure hands the files to an SSIS package
-- that archives them to Oracle; that can't be had here, so the request is
-- recorded in _X9ToOracleRequest and logged.
-- ---------------------------------------------------------------------------
CREATE PROCEDURE dbo.[X9ToOracle]
    @FileIDList VarChar(8000) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.[_X9ToOracleRequest] ([FileIDList], [RequestDttm]) VALUES (@FileIDList, GETDATE());
    INSERT INTO dbo.[_DBLog] ([LogType], [LogDateTime], [Source], [Subject], [Message])
    VALUES (0, GETDATE(), 'X9ToOracle', 'X9ToOracle', 'Oracle archive requested for files ' + COALESCE(@FileIDList, ''));
    RETURN 0;
END
GO

-- ---------------------------------------------------------------------------
-- Starting data
-- ---------------------------------------------------------------------------
INSERT INTO dbo.[_DBVersion] ([Version], [TraceSQL], [IfAuxIsNullUseRTandOnUsOnly]) VALUES ('1.0.0', 0, 1);

-- X9.100-187 return reasons (' ' is "not set").
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES (' ', 'Not Set', 'Not Set');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('A', 'NSF', 'Not Sufficient Funds');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('B', 'Uncollected', 'Uncollected Funds Hold');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('C', 'Stop Payment', 'Stop Payment');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('D', 'Closed', 'Closed Account');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('E', 'No Account', 'Unable to Locate Account');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('F', 'Frozen', 'Frozen/Blocked Account');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('G', 'Stale Dated', 'Stale Dated');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('H', 'Post Dated', 'Post Dated');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('I', 'Endorsement', 'Endorsement Missing');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('J', 'Endorsement', 'Endorsement Irregular');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('K', 'Signature', 'Signature(s) Missing');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('L', 'Signature', 'Signature(s) Irregular');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('M', 'Non-Cash', 'Non-Cash Item');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('N', 'Altered', 'Altered/Fictitious Item');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('O', 'Unable', 'Unable to Process');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('P', 'Limit', 'Item Exceeds Dollar Limit');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('Q', 'Not Authorized', 'Not Authorized');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('R', 'Sold', 'Branch/Account Sold');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('S', 'Refer to Maker', 'Refer to Maker');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('T', 'Stop Suspect', 'Stop Payment Suspect');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('U', 'Unusable Image', 'Unusable Image');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('V', 'Security', 'Image Fails Security Check');
INSERT INTO dbo.[_ReturnCodes] ([Code], [ShortDescription], [Description]) VALUES ('W', 'Amount', 'Cannot Determine Amount');
GO
