/*
 * Defines the row returned by the item detail and duplicate queries, and the criteria that filter
 * and sort those rows. From its field tag, ItemDetailCriteria gives the query writer several
 * things: the SQL expression to compare (DBField), the table the condition belongs to (DbTable),
 * the result column to sort on (OrderByField) and the data type reported to the base criteria.
 * DBField reads the criteria's ItemDetailSQLParms, so one tag can yield a different column for
 * items than for return items. The parms must therefore be set before the SQL is written. Rows
 * come back as ItemDetail objects, whose computed properties derive their values from the mapped
 * columns.
 */
using System;
using System.Collections.Generic;
using MelsaRia.Tools.Extensions;

namespace MelsaRia.X9SQL.Query
{
	/// <summary>
	/// One item or return item row of the item detail and duplicate queries; the members are named
	/// as the select list names its columns. LINQ's ExecuteQuery compiles an assignment for every
	/// property, so the computed ones have an empty private setter.
	/// </summary>
	[Serializable]
	public class ItemDetail
	{
		public int? ItemID { get; set; }
		public int? DuplicateItemID { get; set; }
		public int? ReturnItemID { get; set; }
		public int? BundleID { get; set; }
		public int? CLID { get; set; }
		public string X9BundleID { get; set; }
		public string X9CashLetterID { get; set; }
		public int? FileID { get; set; }
		public string VendorIdentifier { get; set; }
		public bool FileExists { get; set; }
		public bool? FileExported { get; set; }
		public bool? ImagesExported { get; set; }
		public bool IsIncoming { get; set; }
		public bool? HasImageInFile { get; set; }
		public decimal? BundleAmount { get; set; }
		public decimal? CashLetterAmount { get; set; }
		public decimal? FileAmount { get; set; }
		public bool? IsTheDuplicate { get; set; }
		public bool? IngestedAsDuplicate { get; set; }
		public bool? IsMicrDuplicate { get; set; }
		public bool? IsCreditItem { get; set; }
		public bool? IsImageDuplicate { get; set; }
		public string OnUs { get; set; }
		public string AuxOnUs { get; set; }
		public string AccountNumber { get; set; }
		public string CheckNumber { get; set; }
		public string RoutingNum { get; set; }
		public string SequenceNum { get; set; }
		public decimal? ItemAmount { get; set; }
		public EItemStatus ItemStatus { get; set; }
		public EItemStatus IngestedItemStatus { get; set; }
		public int? VendorMatchType { get; set; }
		public int? ReturnError { get; set; }
		public string ReturnReasonChar { get; set; }
		public string ReturnReasonText { get; set; }
		public string ReturnReasonShortText { get; set; }
		public string ReturnRoutingNum { get; set; }
		public bool? IsInvalidMarkedForReturn { get; set; }
		public bool? IsManualReturnRoutingNum { get; set; }
		public DateTime? BusinessDate { get; set; }
		public string ECEInstitutionRoutingNum { get; set; }
		public DateTime? RecordedDateTime { get; set; }
		public DateTime? LastUpdatedDateTime { get; set; }
		public string FileURL { get; set; }
		public string FileName { get; set; }
		public string OriginRoutingNum { get; set; }
		public string PayorSequenceNum { get; set; }
		public string PayorRoutingNum { get; set; }
		public DateTime? PayorBusinessDate { get; set; }
		public string FRBSequenceNum { get; set; }
		public string FRBRoutingNum { get; set; }
		public DateTime? FRBBusinessDate { get; set; }
		public int? PayorAddendumCID { get; set; }
		public DateTime? CashLetterBusinessDate { get; set; }
		public string ECERoutingNum { get; set; }

		/// <summary>
		/// Recomputed from ItemStatus on every read and never stored, so it always follows the
		/// current ItemStatus value.
		/// </summary>
		public string ItemStatusText
		{
			get { return ItemStatus.ToString().InsertSpacesBeforeCaps(); }
			// Any value assigned here is dropped; reading the property afterwards still returns
			// the text built from ItemStatus.
			private set { }
		}

		/// <summary>
		/// Only a flag that is exactly true counts, so a null flag behaves as false. IsTheDuplicate
		/// and IngestedAsDuplicate play no part in the result.
		/// </summary>
		public DuplicateType DuplicateType
		{
			get
			{
				// Checked before the single flags, because both flags are true only in this case.
				// For example, image true with MICR null gives Image, and both null gives
				// NotDuplicate.
				if (IsImageDuplicate == true && IsMicrDuplicate == true)
					return DuplicateType.ImageAndMICR;
				if (IsImageDuplicate == true)
					return DuplicateType.Image;
				if (IsMicrDuplicate == true)
					return DuplicateType.MICR;
				return DuplicateType.NotDuplicate;
			}
			private set { }
		}

		/// <summary>
		/// The loaded file's path: FileURL joined with FileName, or null when either is missing.
		/// </summary>
		public string FullFileName
		{
			get
			{
				// An empty string is not null and passes this check. For example, FileURL "" with
				// FileName "a.x9" yields just "a.x9". Path.Combine also returns FileName alone
				// when FileName is a rooted path.
				if (FileURL == null || FileName == null)
					return null;
				return System.IO.Path.Combine(FileURL, FileName);
			}
			private set { }
		}

		/// <summary>
		/// Sorts by return routing number, so the returns to one bank come together.
		/// </summary>
		public static int CompareReturnRoutingNum(ItemDetail x, ItemDetail y)
		{
			// The ordinal comparison uses character codes, not culture rules, and sorts a null
			// routing number before any string, so items with none come first. The signature fits
			// Comparison<ItemDetail>, so it can be passed to List.Sort.
			return string.CompareOrdinal(x.ReturnRoutingNum, y.ReturnRoutingNum);
		}
	}

	/// <summary>
	/// Which select the item detail query is writing: items, returns, or MICR or image duplicates.
	/// </summary>
	[Serializable]
	public class ItemDetailSQLParms
	{
		public bool IsForReturns { get; set; }
		public bool IsForItemDuplicates { get; set; }
		public bool IsForImageDuplicates { get; set; }

		public ItemDetailSQLParms() { }
		/// <summary>
		/// Copies the three flags into a new object, so changing the copy's mode leaves the source
		/// criteria untouched.
		/// </summary>
		public ItemDetailSQLParms(ItemDetailSQLParms p)
		{
			IsForReturns = p.IsForReturns;
			IsForItemDuplicates = p.IsForItemDuplicates;
			IsForImageDuplicates = p.IsForImageDuplicates;
		}
	}

	/// <summary>
	/// A condition on an item detail field. The column depends on whether the items or the return
	/// items are read (SQLParms.IsForReturns); results are sorted by the select's column names.
	/// </summary>
	[Serializable]
	public class ItemDetailCriteria : BaseCriteria<EItemDetailField>
	{
		/// <summary>
		/// Every constructor gives the criteria its own parms, with all flags false (the items
		/// select). A null here makes reading DBField throw.
		/// </summary>
		public ItemDetailSQLParms SQLParms { get; set; }
		/// <summary>
		/// Another name for the base class's Order; reading or setting either one changes the same
		/// value.
		/// </summary>
		public EFieldOrder FieldOrder { get { return Order; } set { Order = value; } }

		public ItemDetailCriteria() : base() { SQLParms = new ItemDetailSQLParms(); }
		public ItemDetailCriteria(EItemDetailField tag, string strEqualValue, EFieldOrder order)
			: base(tag, strEqualValue, order) { SQLParms = new ItemDetailSQLParms(); }
		public ItemDetailCriteria(EItemDetailField tag, List<string> EqualValueList, EFieldOrder order)
			: base(tag, EqualValueList, order) { SQLParms = new ItemDetailSQLParms(); }
		public ItemDetailCriteria(EItemDetailField tag, string lowvalue, string highvalue, EFieldOrder order)
			: base(tag, lowvalue, highvalue, order) { SQLParms = new ItemDetailSQLParms(); }
		/// <summary>
		/// A call with only a tag and a value resolves here, giving Full comparison and NoOrder.
		/// The chained constructor sets the other fields first, then CompareMethod is applied.
		/// </summary>
		public ItemDetailCriteria(EItemDetailField tag, string strEqualValue, EFieldCompareMethod compareMethod = EFieldCompareMethod.Full, EFieldOrder order = EFieldOrder.NoOrder)
			: this(tag, strEqualValue, order) { CompareMethod = compareMethod; }
		public ItemDetailCriteria(EItemDetailField tag, string lowvalue, string highvalue, EFieldCompareMethod compareMethod, EFieldOrder order = EFieldOrder.NoOrder)
			: this(tag, lowvalue, highvalue, order) { CompareMethod = compareMethod; }
		/// <summary>
		/// Deep-copies SQLParms, so the copy and the source can target different selects.
		/// </summary>
		public ItemDetailCriteria(ItemDetailCriteria c)
			: base(c) { SQLParms = new ItemDetailSQLParms(c.SQLParms); }

		/// <summary>
		/// The BOFD fields filter on any of the item's addenda A (joined as AA).
		/// </summary>
		internal EDbTable DbTable
		{
			// Every tag other than the four BOFD ones reports Item, even where DBField names a
			// column under another alias such as B, F or Payor. This list must stay in step with
			// the cases that return AA columns in DBField.
			get
			{
				switch (FieldTag)
				{
					case EItemDetailField.BOFDRoutingNum:
					case EItemDetailField.BOFDSequenceNum:
					case EItemDetailField.BOFDDepositAccount:
					case EItemDetailField.BOFDBusinessDate:
						return EDbTable.AddendumA;
					default:
						return EDbTable.Item;
				}
			}
		}

		/// <summary>
		/// Sorting is allowed exactly when OrderByField has a name. BOFD tags, ItemMarkedForReturn,
		/// ItemReturned and IsProcessing are therefore never sorted on.
		/// </summary>
		public override bool OkToOrderBy
		{
			get { return OrderByField != null; }
		}

		protected override string DBField
		{
			get
			{
				// The mode is read once per call. Changing SQLParms.IsForReturns between writing
				// two conditions switches the columns used.
				bool r = SQLParms.IsForReturns;
				// SQLHelper supplies the shared SQL expressions for the duplicate and return
				// states used by several cases below.
				SQLHelper sql = new SQLHelper();
				switch (FieldTag)
				{
					case EItemDetailField.FileID: return "F.FileID";
					case EItemDetailField.CLID: return "C.CLID";
					case EItemDetailField.BundleID: return "B.BundleID";
					// Each select lacks the other's key, so that key becomes the constant -1. For
					// example, a filter ItemID = 5 in the returns query compares -1 with 5 and
					// matches no row.
					case EItemDetailField.ItemID: return r ? "-1" : "I.ItemID";
					case EItemDetailField.ReturnItemID: return r ? "I.ReturnItemID" : "-1";
					case EItemDetailField.ItemStatus: return "I.ItemStatus";
					case EItemDetailField.BusinessDate: return "B.BusinessDt";
					case EItemDetailField.SequenceNum: return "I.SequenceNum";
					case EItemDetailField.RoutingNum: return "I.RoutingNum";
					case EItemDetailField.OnUs: return "I.OnUs";
					// Return items take AuxOnUs from the FindI33 alias instead of the item row.
					case EItemDetailField.AuxOnUs: return r ? "FindI33.AuxOnUs" : "I.AuxOnUs";
					case EItemDetailField.AccountNum: return "I.AccountNum";
					case EItemDetailField.CheckNum: return "I.CheckNum";
					case EItemDetailField.ItemAmount: return "I.ItemAmt";
					case EItemDetailField.BundleAmount: return "BC.TotalAmt";
					case EItemDetailField.CashLetterAmount: return "CC.TotalAmt";
					case EItemDetailField.CashLetterBusinessDate: return "C.BusinessDt";
					case EItemDetailField.FileAmount: return "FC.FileTotalAmt";
					case EItemDetailField.PayorRoutingNum: return "Payor.EndorsingRoutingNum";
					case EItemDetailField.PayorBusinessDate: return "Payor.EndorsingBankDt";
					case EItemDetailField.PayorSequenceNum: return "Payor.EndorsingSeqNum";
					case EItemDetailField.FRBRoutingNum: return "FRB.EndorsingRoutingNum";
					case EItemDetailField.FRBBusinessDate: return "FRB.EndorsingBankDt";
					case EItemDetailField.FRBSequenceNum: return "FRB.EndorsingSeqNum";
					case EItemDetailField.BOFDRoutingNum: return "AA.BOFDRoutingNum";
					// The addendum columns are spelled differently for return items and for items,
					// as in BOFDSequenceNum versus BOFDSeqNum.
					case EItemDetailField.BOFDSequenceNum: return r ? "AA.BOFDSequenceNum" : "AA.BOFDSeqNum";
					case EItemDetailField.BOFDDepositAccount: return r ? "AA.BOFDDepAccountNum" : "AA.BOFDDepAccntNum";
					case EItemDetailField.BOFDBusinessDate: return r ? "AA.BOFDBusinessDate" : "AA.BOFDBusinessDt";
					case EItemDetailField.ECERoutingNum: return "C.ECERoutingNum";
					case EItemDetailField.ECEInstitutionRoutingNum: return "B.InstRoutingNum";
					case EItemDetailField.OriginRoutingNum: return "F.OriginRoutingNum";
					// Return items carry no duplicate state, so these tags compare the constant 0
					// there.
					case EItemDetailField.IngestedAsDuplicate: return r ? "0" : sql.IsItemDuplicate;
					case EItemDetailField.DuplicateItemDetected: return r ? "0" : sql.IsItemDuplicate;
					case EItemDetailField.DuplicateItemMarkedForReturn: return r ? "0" : sql.IsDuplicateItemMarkedForReturn;
					case EItemDetailField.DuplicateItemReturned: return r ? "0" : sql.IsDuplicateItemReturned;
					case EItemDetailField.ItemMarkedForReturn: return sql.IsItemMarkedForReturn;
					case EItemDetailField.ItemReturned: return sql.IsItemReturned;
					// The item's status, its marked-for-return reason and SQLHelper's return
					// routing number expression go to a database function that decides the flag.
					case EItemDetailField.IsInvalidMarkedForReturn: return r ? "0" : string.Format("dbo._fnInvalidMarkedForReturn(ItemStatus, I.MarkedForReturnReason, {0})", sql.ReturnRoutingNum);
					case EItemDetailField.IngestedItemStatus: return "I.IngestedItemStatus";
					case EItemDetailField.VendorIdentifier: return r ? "I.VendorIdentifier" : "F.VendorIdentifier";
					// The CASE maps NULL and any value other than 1 to 0, so the compared value is
					// always 0 or 1.
					case EItemDetailField.IsProcessing: return "(CASE F.IsProcessing WHEN 1 THEN 1 ELSE 0 END)";
					// Any tag without a case here throws when the SQL is built, so a new
					// EItemDetailField member needs a column here.
					default: throw new Exception(string.Format("Item detail field {0} has no column.", FieldTag));
				}
			}
		}

		/// <summary>
		/// The select's name for the field; null where the select does not carry it.
		/// </summary>
		internal override string OrderByField
		{
			// The returned names match ItemDetail property names. Only AccountNum and CheckNum are
			// renamed; every other listed tag must share its name with a property.
			get
			{
				switch (FieldTag)
				{
					case EItemDetailField.AccountNum: return "AccountNumber";
					case EItemDetailField.CheckNum: return "CheckNumber";
					case EItemDetailField.FileID:
					case EItemDetailField.CLID:
					case EItemDetailField.BundleID:
					case EItemDetailField.ItemID:
					case EItemDetailField.ReturnItemID:
					case EItemDetailField.ItemStatus:
					case EItemDetailField.BusinessDate:
					case EItemDetailField.SequenceNum:
					case EItemDetailField.RoutingNum:
					case EItemDetailField.OnUs:
					case EItemDetailField.AuxOnUs:
					case EItemDetailField.ItemAmount:
					case EItemDetailField.BundleAmount:
					case EItemDetailField.CashLetterAmount:
					case EItemDetailField.CashLetterBusinessDate:
					case EItemDetailField.FileAmount:
					case EItemDetailField.PayorRoutingNum:
					case EItemDetailField.PayorBusinessDate:
					case EItemDetailField.PayorSequenceNum:
					case EItemDetailField.FRBRoutingNum:
					case EItemDetailField.FRBBusinessDate:
					case EItemDetailField.FRBSequenceNum:
					case EItemDetailField.ECERoutingNum:
					case EItemDetailField.ECEInstitutionRoutingNum:
					case EItemDetailField.OriginRoutingNum:
					case EItemDetailField.IngestedAsDuplicate:
					case EItemDetailField.IsInvalidMarkedForReturn:
					case EItemDetailField.IngestedItemStatus:
					case EItemDetailField.VendorIdentifier:
						return FieldTag.ToString();
					default:
						return null;
				}
			}
		}

		internal override bool FieldTagIsEqual(EItemDetailField tag) { return FieldTag == tag; }

		internal override EFieldDataType FieldDataType
		{
			get
			{
				// A tag not listed falls to String. This includes the routing, sequence, account
				// and check numbers, which are handled as text.
				switch (FieldTag)
				{
					case EItemDetailField.FileID:
					case EItemDetailField.CLID:
					case EItemDetailField.BundleID:
					case EItemDetailField.ItemID:
					case EItemDetailField.ReturnItemID:
					case EItemDetailField.ItemStatus:
					case EItemDetailField.ItemAmount:
					case EItemDetailField.BundleAmount:
					case EItemDetailField.CashLetterAmount:
					case EItemDetailField.FileAmount:
					case EItemDetailField.IngestedItemStatus:
					case EItemDetailField.IngestedAsDuplicate:
					case EItemDetailField.DuplicateItemDetected:
					case EItemDetailField.DuplicateItemMarkedForReturn:
					case EItemDetailField.DuplicateItemReturned:
					case EItemDetailField.ItemMarkedForReturn:
					case EItemDetailField.ItemReturned:
					case EItemDetailField.IsInvalidMarkedForReturn:
					case EItemDetailField.IsProcessing:
						return EFieldDataType.Number;
					case EItemDetailField.BusinessDate:
					case EItemDetailField.CashLetterBusinessDate:
					case EItemDetailField.PayorBusinessDate:
					case EItemDetailField.FRBBusinessDate:
					case EItemDetailField.BOFDBusinessDate:
						return EFieldDataType.Date;
					default:
						return EFieldDataType.String;
				}
			}
		}
	}
}
