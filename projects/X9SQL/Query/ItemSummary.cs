namespace MelsaRia.X9SQL.Query
{
    using System;

    public class ItemSummary
    {
        /// <summary>
        /// Gets/Sets the search HINT for the mode of the calc status
        /// </summary>
        public EGroupBy? GroupBy { get; set; }

        /// <summary>
        /// Gets/Sets the search HINT for the status of calc
        /// </summary>
        public ECalcStatus? CalcStatus { get; set; }

        /// <summary>
        /// Gets/Sets the search HINT for the datetime recorded on the items
        /// </summary>
        public DateTime? RecordedDateTime { get; set; }

        /// <summary>
        /// Gets/Sets the search HINT for the datetime last updated on the items
        /// </summary>
        public DateTime? LastUpdatedDateTime { get; set; }

        /// <summary>
        /// Gets/Sets the search HINT for the date recorded on the items
        /// </summary>
        public DateTime? RecordedDateOnly { get; set; }
        /// <summary>
        /// Gets/Sets the text filename on the items - as a (possibly partial) search criteria
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// A null flag sets no condition on this field.
        /// </summary>
        public bool? FileExists { get; set; }
        public bool? IsReturnFile { get; set; }
        public bool? IsIncoming { get; set; }
        public bool? IsProcessing { get; set; }
        public bool? FileExported { get; set; }
        public bool? ImagesExported { get; set; }

        public string X9BundleID { get; set; }
        public string X9CashLetterID { get; set; }

        /// <summary>
        /// Gets/Sets the search HINT for the X9File.ID (DB key) on the items
        /// </summary>
        public int? FileID { get; set; }
        /// <summary>
        /// Not nullable, so it is false unless a caller sets it.
        /// </summary>
        public bool FileLoadIsComplete { get; set; }

        /// <summary>
        /// Gets/Sets the search HINT for the X9Bundle.ID (DB key) on the items
        /// </summary>
        public int? BundleID { get; set; }

        /// <summary>
        /// Gets/Sets the search HINT for the X9CashLetter.ID (DB key) on the items
        /// </summary>
        public int? CLID { get; set; }

        public string VendorIdentifier { get; set; }
        public string VendorName { get; set; }
        /// <summary>
        /// Counts whose totals come from the same results stay null unless the constructor gives
        /// them zero.
        /// </summary>
        public int? NumFiles { get; set; }
        public int? NumReturnFiles { get; set; }
        public int? NumItemsInReturnFile { get; set; }
        public decimal? TotalItemAmountInReturnFile { get; set; }
        public int? NumCashLetters { get; set; }
        public int? NumBundles { get; set; }
        public int? NumItems { get; set; }
        /// <summary>
        /// Internal, so only this assembly can read or change it; it starts at zero like the public
        /// counts.
        /// </summary>
        internal int? NumDistinctItems { get; set; }
        public decimal? TotalItemAmount { get; set; }

        /// <summary>
        /// In theory this is all the checks that 
        /// 1) have duplicate MICRs in file
        /// 2) are not also vendor email items (which are duplicates being sent that need to be paid that are exact copies)
        /// The consensus is these are larely true copies of checks that are already scheduled to be deposited or have been
        /// deposited but it is a business rule the bank will have to decide as to validity.
        /// If it takes longer to keep them away from deposit than it does to send them, we can mark them to be auto returned
        /// </summary>
        public int? NumDuplicateItemsDetected { get; set; }
        /// <summary>
        /// These counts and amounts stay null unless set, except those the constructor starts at
        /// zero.
        /// </summary>
        public int? NumDuplicateItemsMarkedForReturn { get; set; }
        public int? NumDuplicateItemsReturned { get; set; }
        public decimal? TotalDuplicateItemAmount { get; set; }
        /// <summary>
        /// Starts at zero in the constructor.
        /// </summary>
        public int? NumItemsWaitingReview { get; set; }
        public decimal? TotalWaitingReviewItemAmount { get; set; }
        public int? NumItemsMarkedForReturn { get; set; }
        public int? NumItemsReturned { get; set; }
        public decimal? TotalReturnedItemAmount { get; set; }

        public decimal? TotalMarkedForReturnItemAmount { get; set; }
        /// <summary>
        /// Null parts count as zero, so this never returns null; with 150.00 returned and 50.00
        /// marked it gives 200.00.
        /// </summary>
        public decimal? TotalReturnedWithMarkedItemAmount
        {
            get
            {
                decimal dRet = 0;
                if (this.TotalReturnedItemAmount.HasValue)
                { dRet += this.TotalReturnedItemAmount.Value; }
                if (this.TotalMarkedForReturnItemAmount.HasValue)
                { dRet += this.TotalMarkedForReturnItemAmount.Value; }
                return dRet;
            }
            // The empty setter discards assignments, so the constructor's zero below has no
            // effect.
            set { } // Read-only
        }

        /// <summary>
        /// found ony on 
        /// src.FRB03 record for ICL (incoming)
        /// dst.FRB02 record for RCL (return) - destination BankRoutingNumber
        /// dst.FRB01 record for CR_ BFH (credit) or CRE (return credit) - destination BankRoutingNumber
        /// </summary>
        public string OriginRoutingNum{ get; set; }

        /// <summary>
        /// found ony on 
        /// src.FRB03 record for ICL (incoming)
        /// dst.FRB02 record for RCL (return) - destination BankName
        /// dst.FRB01 record for CR_ BFH (credit) or CRE (return credit) - destination BankName
        /// </summary>
        public string OriginName{ get; set; }

        /// <summary>
        /// Items that have all of:
        /// 1) VendorCreditCompleted : IQA= true, MICR users information as booklet fields are added, 
        /// and the check was counted as part of the BOFD group
        /// 2) A matching image in the file
        /// 3) a full MICR match
        /// </summary>
        public int? NumItemsVendorComplete { get; set; }
        /// <summary>
        /// Null unless set; the constructor leaves it unset.
        /// </summary>
        public decimal? TotalVendorCompleteItemAmount { get; set; }

        /// <summary>
        /// Items that have ONLY InformationCountedAsPartOfBOFD == true
        /// 
        /// For these to be counted, they should all include 
        /// VendorCreditPayload from istructions QUERY-BOFD-FORMS_RUN-V1
        /// </summary>
        public int? NumItemsVendorIncomplete { get; set; }
        public decimal? TotalVendorIncompleteItemAmount { get; set; }

        #region Vendor fuzzy matches
        // As either count of corporate checks, or forms processed || if grouped by client, array of counts
        // Referes to number of checks the system detected as having the same amount + check number as an expected
        // Corporate check.
        // Client Specific : Corporate Check Number + Amount combo matches
        // Completely Eliminates the need for any kind of review by Accounting Staff->
        public int? NumItemsVendorMatchedWithSeqNum {get;set;}
        public decimal? TotalVendorMatchedWithSeqNumItemAmount {get;set;}

        // As either count of corporate checks, or forms processed || if grouped by client, array of counts
        // ( Also used on Batch - Image to Form )
        // Referes to number of checks the system detected as having the same amount + check number as an expected
        // Corporate check.
        // Within justified standard deviation of expected values ->
        // Completely Eliminates the need for any kind of review by Accounting Staff
        public int? NumItemsVendorMatchedWithSeqNumBOFD {get;set;}
        public decimal? TotalVendorMatchedWithSeqNumBOFDItemAmount {get;set;}

        // As either count of corporate checks, or forms processed || if grouped by client, array of counts
        // Referes to number of checks the system detected as having the same amount + check number as an expected
        // Corporate check.

        // The MICR read on the original document is an EXACT match 
        // to the ProcessingIdentifierField Info(either parsed or spcified in the plugin) from a manually
        // inputted vendor form.
        // but the check number does not match
        // Database Admin - Field responsibilty.
        // (
        // Requires: VendorPlugin.ExtractMICRInfo(?) 
        // && MetaData(specified according to the Client)
        // Field Artifacts should be manually indexed.
        // )
        public int? NumItemsVendorMatchedWithFullMicr {get;set;}
        public decimal? TotalVendorMatchedWithFullMicrItemAmount {get;set;}

        // As either count of corporate checks, or forms processed || if grouped by client, array of counts
        // Referes to number of checks the system detected as having the same amount + check number as an expected
        // Corporate check.
        
        // The MICR read on the original document is a PARTIAL match 
        // to the ProcessingIdentifierField Info(either parsed or spcified in the plugin) from a manually
        // inputted vendor form.
        // but the check number does not match

        // The account number relevant to the payee is visible OR
        // the Payor is visible and compared to the ProcessingIdentifierField as either of :
        // 
        // 1) The Leading part of the MICR is exactly equal to the relevant value of the ProcessingIdentifierField OR
        // 2) The Trailing part of the MICR is exactly equal to the relevant value of the ProcessingIdentifierField

        // Database Admin - Field responsibility.
        // (
        // Requires: VendorPlugin.ExtractMICRInfo(?) 
        // && MetaData(specified according to the Client)
        // Field Artifacts should be manually indexed.
        // )
        public int? NumItemsVendorMatchedWithPartialMicr {get;set;}
        public decimal? TotalVendorMatchedWithPartialMicrItemAmount {get;set;}

        // As either count of corporate checks, or forms processed || if grouped by client, array of counts
        // I.E. this value can be used to say a vendors keyed idx text metadata should be precedenced over
        // A posible granular image score/extraction value, or ocr value, should the InformationCounted
        // flag not be set to true.
        // Referes to number of images that were found within the image from properties keyed in
        // By a user, to the batch control flags. (iTextsharp or pdf lib that exist in .NET which allow us to see 
        // form fields within pdf page object)
        // PDF/raw image is not necessary.
        // This is dificult for a human to do manually, th system does it by a combination of score and 
        // assumptions. Processor will have to review the scanned image as-evidence.
        // 1) Check Amount OR 2) Check Number OR both.
        // Also used on Batch - Image to Form 
        // (
        // Requires: Form Propert on PDF Field thet we can read.
        // )
        public int? NumItemsVendorMatchedWithImage {get;set;}
        public decimal? TotalVendorMatchedWithImageItemAmount {get;set;}
                                
        /// <summary>
        /// As either count of corporate checks, or forms processed || if grouped by client, array of counts
        /// Referes to number of checks the system detected as having the same amount + check number as an expected
        /// Corporate check.
        /// Not all the criteria were met that are required to match FullMICR, WithSeqNumBOFD OR ONLY Image.
        /// </summary>
        public int? NumItemsVendorUnMatched {get;set;}
        public decimal? TotalVendorUnMatchedItemAmount {get;set;}
        #endregion

        /// <summary>
        /// Counts and amounts used by the summary results start at zero instead of null, so they
        /// can be added to without null checks.
        /// </summary>
        public ItemSummary()
        {
            // _X937_GetCalcedRCL_Files_TEST_01
            this.IsReturnFile = false;
            this.NumBundles = 0;
            this.NumCashLetters = 0;
            this.NumDistinctItems = 0;
            this.NumDuplicateItemsDetected = 0;
            this.NumDuplicateItemsMarkedForReturn = 0;
            this.NumDuplicateItemsReturned = 0;
            this.NumFiles = 0;
            this.NumItems = 0;
            this.NumItemsMarkedForReturn = 0;
            this.NumItemsReturned = 0;
            this.TotalDuplicateItemAmount = (decimal)0;
            this.TotalItemAmount = (decimal)0;
            this.TotalMarkedForReturnItemAmount = (decimal)0;
            this.TotalReturnedItemAmount = (decimal)0;
            this.TotalReturnedWithMarkedItemAmount = (decimal)0;
            // _X937_GetCalcedICL_FilesDetail
            this.NumItemsWaitingReview = 0;
            this.IsIncoming = true;
        }
    }
}
