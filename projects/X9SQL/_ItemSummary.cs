/*
 * Maps one row of dbo.[_ItemSummary] for LINQ to SQL: per-file counts and money totals of items,
 * keyed by an identity SummaryID and tied to a parent _X937_01_File through FileID. The class
 * implements INotifyPropertyChanging and INotifyPropertyChanged, so a DataContext learns which
 * objects are modified from events rather than by comparing snapshots. Each column setter ignores
 * equal values, then calls its Changing hook, raises PropertyChanging, writes the field, raises
 * PropertyChanged with the property name and calls its Changed hook. The _X937_01_File association
 * keeps the parent's _ItemSummaries collection and FileID in step whenever the parent reference
 * changes.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ComponentModel;
#pragma warning disable 1591

namespace MelsaRia.X9SQL 
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.[_ItemSummary]")]
	internal partial class _ItemSummary : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One shared instance with an empty property name serves every PropertyChanging
		/// notification, so listeners learn that this object is about to change but not which
		/// property; no new object is allocated per change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Identity primary key filled by the database; see the SummaryID mapping for how it is
		/// read back after an insert.
		/// </summary>
		private int _SummaryID;
		
		/// <summary>
		/// Foreign key to the parent file row; it is also written directly by the _X937_01_File
		/// setter, bypassing the FileID property and its checks.
		/// </summary>
		private int _FileID;
		
		/// <summary>
		/// GroupBy, GroupID and CalcStatus are stored as plain numbers; nothing in this class
		/// checks their ranges.
		/// </summary>
		private short _GroupBy;
		
		private int _GroupID;
		
		private int _NumItems;
		
		private int _NumBundles;
		
		private int _NumCashLetters;
		
		private int _NumFiles;
		
		private int _NumItemsMarkedForReturn;
		
		private int _NumItemsReturned;
		
		private int _NumDuplicateitemsDetected;
		
		private int _NumDuplicateItemsMarkedForReturn;
		
		private int _NumDuplicateItemsReturned;
		
		/// <summary>
		/// Money columns map to decimal; SQL Server Money keeps four decimal places, so any extra
		/// decimal digits set here are rounded when saved.
		/// </summary>
		private decimal _TotalItemAmount;
		
		private decimal _TotalReturnedItemAmount;
		
		private decimal _TotalMarkedForReturnItemAmount;
		
		private decimal _TotalDuplicateItemAmount;
		
		private short _CalcStatus;
		
		/// <summary>
		/// Mapped to SmallDateTime, which stores only to the minute and covers a much narrower year
		/// range than DateTime, so default(DateTime) cannot be saved.
		/// </summary>
		private System.DateTime _CalcDttm;
		
		private bool _IsReturnFile;
		
		private int _NumItemsWaitingReview;

		private int _NumItemsVendorIncomplete;
		
		private decimal _TotalVendorIncompleteItemAmount;
		
		private int _NumItemsVendorUnmatched;
		
		private decimal _TotalVendorUnmatchedItemAmount;
		
		private decimal _TotalWaitingReviewItemAmount;
		
		private int _NumItemsVendorComplete;
		
		private decimal _TotalVendorCompleteItemAmount;
		
		private int _NumItemsVendorMatchedWithFullMicr;
		
		private int _NumItemsVendorMatchedWithPartialMicr;

		private int _NumItemsVendorMatchedWithImage;

		private int _NumItemsVendorMatchedWithSeqNum;

		private decimal _TotalVendorMatchedWithSeqNumItemAmount;
		
		private decimal _TotalVendorMatchedWithFullMicrItemAmount;
		
		private decimal _TotalVendorMatchedWithPartialMicrItemAmount;
		
		private decimal _TotalVendorMatchedWithImageItemAmount;
		
		/// <summary>
		/// The only nullable column in this entity; GroupAltID may hold null, and up to 20
		/// characters.
		/// </summary>
		private string _GroupAltID;

		private int _NumItemsVendorMatchedWithSeqNumBOFD;

		private decimal _TotalVendorMatchedWithSeqNumBOFDItemAmount;
		
		/// <summary>
		/// Holds the parent file lazily or as assigned; its HasLoadedOrAssignedValue flag decides
		/// whether FileID may still be set directly.
		/// </summary>
		private EntityRef<_X937_01_File> __X937_01_File;
		
    #region Extensibility Method Definitions
    /// <summary>
    /// These partial hooks exist only if another part of the class gives them bodies; otherwise
    /// they and their calls are removed, leaving the event calls as the only side effects of a
    /// setter.
    /// </summary>
    partial void OnCreated();
    partial void OnSummaryIDChanging(int value);
    partial void OnSummaryIDChanged();
    partial void OnFileIDChanging(int value);
    partial void OnFileIDChanged();
    partial void OnGroupByChanging(short value);
    partial void OnGroupByChanged();
    partial void OnGroupIDChanging(int value);
    partial void OnGroupIDChanged();
    partial void OnNumItemsChanging(int value);
    partial void OnNumItemsChanged();
    partial void OnNumBundlesChanging(int value);
    partial void OnNumBundlesChanged();
    partial void OnNumCashLettersChanging(int value);
    partial void OnNumCashLettersChanged();
    partial void OnNumFilesChanging(int value);
    partial void OnNumFilesChanged();
    partial void OnNumItemsMarkedForReturnChanging(int value);
    partial void OnNumItemsMarkedForReturnChanged();
    partial void OnNumItemsReturnedChanging(int value);
    partial void OnNumItemsReturnedChanged();
    partial void OnNumDuplicateitemsDetectedChanging(int value);
    partial void OnNumDuplicateitemsDetectedChanged();
    partial void OnNumDuplicateItemsMarkedForReturnChanging(int value);
    partial void OnNumDuplicateItemsMarkedForReturnChanged();
    partial void OnNumDuplicateItemsReturnedChanging(int value);
    partial void OnNumDuplicateItemsReturnedChanged();
    partial void OnTotalItemAmountChanging(decimal value);
    partial void OnTotalItemAmountChanged();
    partial void OnTotalReturnedItemAmountChanging(decimal value);
    partial void OnTotalReturnedItemAmountChanged();
    partial void OnTotalMarkedForReturnItemAmountChanging(decimal value);
    partial void OnTotalMarkedForReturnItemAmountChanged();
    partial void OnTotalDuplicateItemAmountChanging(decimal value);
    partial void OnTotalDuplicateItemAmountChanged();
    partial void OnCalcStatusChanging(short value);
    partial void OnCalcStatusChanged();
    partial void OnCalcDttmChanging(System.DateTime value);
    partial void OnCalcDttmChanged();
    partial void OnIsReturnFileChanging(bool value);
    partial void OnIsReturnFileChanged();
    partial void OnNumItemsWaitingReviewChanging(int value);
    partial void OnNumItemsWaitingReviewChanged();
    partial void OnNumItemsVendorIncompleteChanging(int value);
    partial void OnNumItemsVendorIncompleteChanged();
    partial void OnTotalVendorIncompleteItemAmountChanging(decimal value);
    partial void OnTotalVendorIncompleteItemAmountChanged();
    partial void OnNumItemsVendorUnmatchedChanging(int value);
    partial void OnNumItemsVendorUnmatchedChanged();
    partial void OnTotalVendorUnmatchedItemAmountChanging(decimal value);
    partial void OnTotalVendorUnmatchedItemAmountChanged();
    partial void OnTotalWaitingReviewItemAmountChanging(decimal value);
    partial void OnTotalWaitingReviewItemAmountChanged();
    partial void OnNumItemsVendorCompleteChanging(int value);
    partial void OnNumItemsVendorCompleteChanged();
    partial void OnTotalVendorCompleteItemAmountChanging(decimal value);
    partial void OnTotalVendorCompleteItemAmountChanged();
    partial void OnNumItemsVendorMatchedWithFullMicrChanging(int value);
    partial void OnNumItemsVendorMatchedWithFullMicrChanged();
    partial void OnNumItemsVendorMatchedWithPartialMicrChanging(int value);
    partial void OnNumItemsVendorMatchedWithPartialMicrChanged();
    partial void OnNumItemsVendorMatchedWithImageChanging(int value);
    partial void OnNumItemsVendorMatchedWithImageChanged();
    partial void OnNumItemsVendorMatchedWithSeqNumChanging(int value);
    partial void OnNumItemsVendorMatchedWithSeqNumChanged();
    partial void OnTotalVendorMatchedWithSeqNumItemAmountChanging(decimal value);
    partial void OnTotalVendorMatchedWithSeqNumItemAmountChanged();
    partial void OnTotalVendorMatchedWithFullMicrItemAmountChanging(decimal value);
    partial void OnTotalVendorMatchedWithFullMicrItemAmountChanged();
    partial void OnTotalVendorMatchedWithPartialMicrItemAmountChanging(decimal value);
    partial void OnTotalVendorMatchedWithPartialMicrItemAmountChanged();
    partial void OnTotalVendorMatchedWithImageItemAmountChanging(decimal value);
    partial void OnTotalVendorMatchedWithImageItemAmountChanged();
    partial void OnGroupAltIDChanging(string value);
    partial void OnGroupAltIDChanged();
    partial void OnNumItemsVendorMatchedWithSeqNumBOFDChanging(int value);
    partial void OnNumItemsVendorMatchedWithSeqNumBOFDChanged();
    partial void OnTotalVendorMatchedWithSeqNumBOFDItemAmountChanging(decimal value);
    partial void OnTotalVendorMatchedWithSeqNumBOFDItemAmountChanged();
    partial void OnX937_01_FileChanging(_X937_01_File value);
    partial void OnX937_01_FileChanged();
    #endregion
		/// <summary>
		/// Used both for objects created in code and for rows materialized by a query; OnCreated
		/// runs last, after the association field is reset.
		/// </summary>
		public _ItemSummary()
		{
			// A default EntityRef has no entity and reports HasLoadedOrAssignedValue as false,
			// which is what lets FileID be set on a freshly built object without an exception.
			this.__X937_01_File = default(EntityRef<_X937_01_File>);
			OnCreated();
		}
		
		/// <summary>
		/// IsDbGenerated with AutoSync.OnInsert means the value set here before an insert is
		/// ignored and the identity the database assigns is read back into _SummaryID after
		/// SubmitChanges inserts the row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SummaryID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int SummaryID
		{
			get
			{
				return this._SummaryID;
			}
			set
			{
				// Equal values return early, so assigning the current value raises no events and
				// does not mark the object modified.
				if ((this._SummaryID != value))
				{
					// The Changing hook runs before any event, so it sees the old field value
					// alongside the incoming one.
					this.OnSummaryIDChanging(value);
					// PropertyChanging must fire before the field is written; a tracking
					// DataContext uses it to record the object as modified while the original
					// state is still intact.
					this.SendPropertyChanging();
					this._SummaryID = value;
					// The string passed here must match the property name exactly, since binding
					// listeners match on it; the same holds in every setter below.
					this.SendPropertyChanged("SummaryID");
					this.OnSummaryIDChanged();
				}
			}
		}
		
		/// <summary>
		/// Setting FileID directly is only allowed while no parent entity has been loaded or
		/// assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileID", DbType="Int NOT NULL")]
		public int FileID
		{
			get
			{
				return this._FileID;
			}
			set
			{
				if ((this._FileID != value))
				{
					// Once the parent reference is loaded or assigned, changing the key alone
					// would leave it pointing at a different file than FileID, so the change is
					// refused; assign a new _X937_01_File instead, which updates FileID itself.
					if (this.__X937_01_File.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnFileIDChanging(value);
					this.SendPropertyChanging();
					this._FileID = value;
					this.SendPropertyChanged("FileID");
					this.OnFileIDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupBy", DbType="SmallInt NOT NULL")]
		public short GroupBy
		{
			get
			{
				return this._GroupBy;
			}
			set
			{
				if ((this._GroupBy != value))
				{
					this.OnGroupByChanging(value);
					this.SendPropertyChanging();
					this._GroupBy = value;
					this.SendPropertyChanged("GroupBy");
					this.OnGroupByChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupID", DbType="Int NOT NULL")]
		public int GroupID
		{
			get
			{
				return this._GroupID;
			}
			set
			{
				if ((this._GroupID != value))
				{
					this.OnGroupIDChanging(value);
					this.SendPropertyChanging();
					this._GroupID = value;
					this.SendPropertyChanged("GroupID");
					this.OnGroupIDChanged();
				}
			}
		}
		
		/// <summary>
		/// Counts and their matching amount totals are independent columns; no code in this class
		/// keeps a count in step with its total, so callers must update both.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumItems", DbType="Int NOT NULL")]
		public int NumItems
		{
			get
			{
				return this._NumItems;
			}
			set
			{
				if ((this._NumItems != value))
				{
					this.OnNumItemsChanging(value);
					this.SendPropertyChanging();
					this._NumItems = value;
					this.SendPropertyChanged("NumItems");
					this.OnNumItemsChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumBundles", DbType="Int NOT NULL")]
		public int NumBundles
		{
			get
			{
				return this._NumBundles;
			}
			set
			{
				if ((this._NumBundles != value))
				{
					this.OnNumBundlesChanging(value);
					this.SendPropertyChanging();
					this._NumBundles = value;
					this.SendPropertyChanged("NumBundles");
					this.OnNumBundlesChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumCashLetters", DbType="Int NOT NULL")]
		public int NumCashLetters
		{
			get
			{
				return this._NumCashLetters;
			}
			set
			{
				if ((this._NumCashLetters != value))
				{
					this.OnNumCashLettersChanging(value);
					this.SendPropertyChanging();
					this._NumCashLetters = value;
					this.SendPropertyChanged("NumCashLetters");
					this.OnNumCashLettersChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumFiles", DbType="Int NOT NULL")]
		public int NumFiles
		{
			get
			{
				return this._NumFiles;
			}
			set
			{
				if ((this._NumFiles != value))
				{
					this.OnNumFilesChanging(value);
					this.SendPropertyChanging();
					this._NumFiles = value;
					this.SendPropertyChanged("NumFiles");
					this.OnNumFilesChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumItemsMarkedForReturn", DbType="Int NOT NULL")]
		public int NumItemsMarkedForReturn
		{
			get
			{
				return this._NumItemsMarkedForReturn;
			}
			set
			{
				if ((this._NumItemsMarkedForReturn != value))
				{
					this.OnNumItemsMarkedForReturnChanging(value);
					this.SendPropertyChanging();
					this._NumItemsMarkedForReturn = value;
					this.SendPropertyChanged("NumItemsMarkedForReturn");
					this.OnNumItemsMarkedForReturnChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumItemsReturned", DbType="Int NOT NULL")]
		public int NumItemsReturned
		{
			get
			{
				return this._NumItemsReturned;
			}
			set
			{
				if ((this._NumItemsReturned != value))
				{
					this.OnNumItemsReturnedChanging(value);
					this.SendPropertyChanging();
					this._NumItemsReturned = value;
					this.SendPropertyChanged("NumItemsReturned");
					this.OnNumItemsReturnedChanged();
				}
			}
		}
		
		/// <summary>
		/// The lower-case "items" is part of the column, storage field, hook and notification names
		/// alike; renaming any one of them alone breaks the mapping or the event name.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumDuplicateitemsDetected", DbType="Int NOT NULL")]
		public int NumDuplicateitemsDetected
		{
			get
			{
				return this._NumDuplicateitemsDetected;
			}
			set
			{
				if ((this._NumDuplicateitemsDetected != value))
				{
					this.OnNumDuplicateitemsDetectedChanging(value);
					this.SendPropertyChanging();
					this._NumDuplicateitemsDetected = value;
					this.SendPropertyChanged("NumDuplicateitemsDetected");
					this.OnNumDuplicateitemsDetectedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumDuplicateItemsMarkedForReturn", DbType="Int NOT NULL")]
		public int NumDuplicateItemsMarkedForReturn
		{
			get
			{
				return this._NumDuplicateItemsMarkedForReturn;
			}
			set
			{
				if ((this._NumDuplicateItemsMarkedForReturn != value))
				{
					this.OnNumDuplicateItemsMarkedForReturnChanging(value);
					this.SendPropertyChanging();
					this._NumDuplicateItemsMarkedForReturn = value;
					this.SendPropertyChanged("NumDuplicateItemsMarkedForReturn");
					this.OnNumDuplicateItemsMarkedForReturnChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumDuplicateItemsReturned", DbType="Int NOT NULL")]
		public int NumDuplicateItemsReturned
		{
			get
			{
				return this._NumDuplicateItemsReturned;
			}
			set
			{
				if ((this._NumDuplicateItemsReturned != value))
				{
					this.OnNumDuplicateItemsReturnedChanging(value);
					this.SendPropertyChanging();
					this._NumDuplicateItemsReturned = value;
					this.SendPropertyChanged("NumDuplicateItemsReturned");
					this.OnNumDuplicateItemsReturnedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalItemAmount", DbType="Money NOT NULL")]
		public decimal TotalItemAmount
		{
			get
			{
				return this._TotalItemAmount;
			}
			set
			{
				if ((this._TotalItemAmount != value))
				{
					this.OnTotalItemAmountChanging(value);
					this.SendPropertyChanging();
					this._TotalItemAmount = value;
					this.SendPropertyChanged("TotalItemAmount");
					this.OnTotalItemAmountChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalReturnedItemAmount", DbType="Money NOT NULL")]
		public decimal TotalReturnedItemAmount
		{
			get
			{
				return this._TotalReturnedItemAmount;
			}
			set
			{
				if ((this._TotalReturnedItemAmount != value))
				{
					this.OnTotalReturnedItemAmountChanging(value);
					this.SendPropertyChanging();
					this._TotalReturnedItemAmount = value;
					this.SendPropertyChanged("TotalReturnedItemAmount");
					this.OnTotalReturnedItemAmountChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalMarkedForReturnItemAmount", DbType="Money NOT NULL")]
		public decimal TotalMarkedForReturnItemAmount
		{
			get
			{
				return this._TotalMarkedForReturnItemAmount;
			}
			set
			{
				if ((this._TotalMarkedForReturnItemAmount != value))
				{
					this.OnTotalMarkedForReturnItemAmountChanging(value);
					this.SendPropertyChanging();
					this._TotalMarkedForReturnItemAmount = value;
					this.SendPropertyChanged("TotalMarkedForReturnItemAmount");
					this.OnTotalMarkedForReturnItemAmountChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalDuplicateItemAmount", DbType="Money NOT NULL")]
		public decimal TotalDuplicateItemAmount
		{
			get
			{
				return this._TotalDuplicateItemAmount;
			}
			set
			{
				if ((this._TotalDuplicateItemAmount != value))
				{
					this.OnTotalDuplicateItemAmountChanging(value);
					this.SendPropertyChanging();
					this._TotalDuplicateItemAmount = value;
					this.SendPropertyChanged("TotalDuplicateItemAmount");
					this.OnTotalDuplicateItemAmountChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CalcStatus", DbType="SmallInt NOT NULL")]
		public short CalcStatus
		{
			get
			{
				return this._CalcStatus;
			}
			set
			{
				if ((this._CalcStatus != value))
				{
					this.OnCalcStatusChanging(value);
					this.SendPropertyChanging();
					this._CalcStatus = value;
					this.SendPropertyChanged("CalcStatus");
					this.OnCalcStatusChanged();
				}
			}
		}
		
		/// <summary>
		/// A value with seconds is rounded to the nearest minute in the database, so re-reading the
		/// row may not return the exact DateTime written.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CalcDttm", DbType="SmallDateTime NOT NULL")]
		public System.DateTime CalcDttm
		{
			get
			{
				return this._CalcDttm;
			}
			set
			{
				if ((this._CalcDttm != value))
				{
					this.OnCalcDttmChanging(value);
					this.SendPropertyChanging();
					this._CalcDttm = value;
					this.SendPropertyChanged("CalcDttm");
					this.OnCalcDttmChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsReturnFile", DbType="Bit NOT NULL")]
		public bool IsReturnFile
		{
			get
			{
				return this._IsReturnFile;
			}
			set
			{
				if ((this._IsReturnFile != value))
				{
					this.OnIsReturnFileChanging(value);
					this.SendPropertyChanging();
					this._IsReturnFile = value;
					this.SendPropertyChanged("IsReturnFile");
					this.OnIsReturnFileChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumItemsWaitingReview", DbType="Int NOT NULL")]
		public int NumItemsWaitingReview
		{
			get
			{
				return this._NumItemsWaitingReview;
			}
			set
			{
				if ((this._NumItemsWaitingReview != value))
				{
					this.OnNumItemsWaitingReviewChanging(value);
					this.SendPropertyChanging();
					this._NumItemsWaitingReview = value;
					this.SendPropertyChanged("NumItemsWaitingReview");
					this.OnNumItemsWaitingReviewChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumItemsVendorIncomplete", DbType="Int NOT NULL")]
		public int NumItemsVendorIncomplete
		{
			get
			{
				return this._NumItemsVendorIncomplete;
			}
			set
			{
				if ((this._NumItemsVendorIncomplete != value))
				{
					this.OnNumItemsVendorIncompleteChanging(value);
					this.SendPropertyChanging();
					this._NumItemsVendorIncomplete = value;
					this.SendPropertyChanged("NumItemsVendorIncomplete");
					this.OnNumItemsVendorIncompleteChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalVendorIncompleteItemAmount", DbType="Money NOT NULL")]
		public decimal TotalVendorIncompleteItemAmount
		{
			get
			{
				return this._TotalVendorIncompleteItemAmount;
			}
			set
			{
				if ((this._TotalVendorIncompleteItemAmount != value))
				{
					this.OnTotalVendorIncompleteItemAmountChanging(value);
					this.SendPropertyChanging();
					this._TotalVendorIncompleteItemAmount = value;
					this.SendPropertyChanged("TotalVendorIncompleteItemAmount");
					this.OnTotalVendorIncompleteItemAmountChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumItemsVendorUnmatched", DbType="Int NOT NULL")]
		public int NumItemsVendorUnmatched
		{
			get
			{
				return this._NumItemsVendorUnmatched;
			}
			set
			{
				if ((this._NumItemsVendorUnmatched != value))
				{
					this.OnNumItemsVendorUnmatchedChanging(value);
					this.SendPropertyChanging();
					this._NumItemsVendorUnmatched = value;
					this.SendPropertyChanged("NumItemsVendorUnmatched");
					this.OnNumItemsVendorUnmatchedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalVendorUnmatchedItemAmount", DbType="Money NOT NULL")]
		public decimal TotalVendorUnmatchedItemAmount
		{
			get
			{
				return this._TotalVendorUnmatchedItemAmount;
			}
			set
			{
				if ((this._TotalVendorUnmatchedItemAmount != value))
				{
					this.OnTotalVendorUnmatchedItemAmountChanging(value);
					this.SendPropertyChanging();
					this._TotalVendorUnmatchedItemAmount = value;
					this.SendPropertyChanged("TotalVendorUnmatchedItemAmount");
					this.OnTotalVendorUnmatchedItemAmountChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalWaitingReviewItemAmount", DbType="Money NOT NULL")]
		public decimal TotalWaitingReviewItemAmount
		{
			get
			{
				return this._TotalWaitingReviewItemAmount;
			}
			set
			{
				if ((this._TotalWaitingReviewItemAmount != value))
				{
					this.OnTotalWaitingReviewItemAmountChanging(value);
					this.SendPropertyChanging();
					this._TotalWaitingReviewItemAmount = value;
					this.SendPropertyChanged("TotalWaitingReviewItemAmount");
					this.OnTotalWaitingReviewItemAmountChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumItemsVendorComplete", DbType="Int NOT NULL")]
		public int NumItemsVendorComplete
		{
			get
			{
				return this._NumItemsVendorComplete;
			}
			set
			{
				if ((this._NumItemsVendorComplete != value))
				{
					this.OnNumItemsVendorCompleteChanging(value);
					this.SendPropertyChanging();
					this._NumItemsVendorComplete = value;
					this.SendPropertyChanged("NumItemsVendorComplete");
					this.OnNumItemsVendorCompleteChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalVendorCompleteItemAmount", DbType="Money NOT NULL")]
		public decimal TotalVendorCompleteItemAmount
		{
			get
			{
				return this._TotalVendorCompleteItemAmount;
			}
			set
			{
				if ((this._TotalVendorCompleteItemAmount != value))
				{
					this.OnTotalVendorCompleteItemAmountChanging(value);
					this.SendPropertyChanging();
					this._TotalVendorCompleteItemAmount = value;
					this.SendPropertyChanged("TotalVendorCompleteItemAmount");
					this.OnTotalVendorCompleteItemAmountChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumItemsVendorMatchedWithFullMicr", DbType="Int NOT NULL")]
		public int NumItemsVendorMatchedWithFullMicr
		{
			get
			{
				return this._NumItemsVendorMatchedWithFullMicr;
			}
			set
			{
				if ((this._NumItemsVendorMatchedWithFullMicr != value))
				{
					this.OnNumItemsVendorMatchedWithFullMicrChanging(value);
					this.SendPropertyChanging();
					this._NumItemsVendorMatchedWithFullMicr = value;
					this.SendPropertyChanged("NumItemsVendorMatchedWithFullMicr");
					this.OnNumItemsVendorMatchedWithFullMicrChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumItemsVendorMatchedWithPartialMicr", DbType="Int NOT NULL")]
		public int NumItemsVendorMatchedWithPartialMicr
		{
			get
			{
				return this._NumItemsVendorMatchedWithPartialMicr;
			}
			set
			{
				if ((this._NumItemsVendorMatchedWithPartialMicr != value))
				{
					this.OnNumItemsVendorMatchedWithPartialMicrChanging(value);
					this.SendPropertyChanging();
					this._NumItemsVendorMatchedWithPartialMicr = value;
					this.SendPropertyChanged("NumItemsVendorMatchedWithPartialMicr");
					this.OnNumItemsVendorMatchedWithPartialMicrChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumItemsVendorMatchedWithImage", DbType="Int NOT NULL")]
		public int NumItemsVendorMatchedWithImage
		{
			get
			{
				return this._NumItemsVendorMatchedWithImage;
			}
			set
			{
				if ((this._NumItemsVendorMatchedWithImage != value))
				{
					this.OnNumItemsVendorMatchedWithImageChanging(value);
					this.SendPropertyChanging();
					this._NumItemsVendorMatchedWithImage = value;
					this.SendPropertyChanged("NumItemsVendorMatchedWithImage");
					this.OnNumItemsVendorMatchedWithImageChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumItemsVendorMatchedWithSeqNum", DbType="Int NOT NULL")]
		public int NumItemsVendorMatchedWithSeqNum
		{
			get
			{
				return this._NumItemsVendorMatchedWithSeqNum;
			}
			set
			{
				if ((this._NumItemsVendorMatchedWithSeqNum != value))
				{
					this.OnNumItemsVendorMatchedWithSeqNumChanging(value);
					this.SendPropertyChanging();
					this._NumItemsVendorMatchedWithSeqNum = value;
					this.SendPropertyChanged("NumItemsVendorMatchedWithSeqNum");
					this.OnNumItemsVendorMatchedWithSeqNumChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalVendorMatchedWithSeqNumItemAmount", DbType="Money NOT NULL")]
		public decimal TotalVendorMatchedWithSeqNumItemAmount
		{
			get
			{
				return this._TotalVendorMatchedWithSeqNumItemAmount;
			}
			set
			{
				if ((this._TotalVendorMatchedWithSeqNumItemAmount != value))
				{
					this.OnTotalVendorMatchedWithSeqNumItemAmountChanging(value);
					this.SendPropertyChanging();
					this._TotalVendorMatchedWithSeqNumItemAmount = value;
					this.SendPropertyChanged("TotalVendorMatchedWithSeqNumItemAmount");
					this.OnTotalVendorMatchedWithSeqNumItemAmountChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalVendorMatchedWithFullMicrItemAmount", DbType="Money NOT NULL")]
		public decimal TotalVendorMatchedWithFullMicrItemAmount
		{
			get
			{
				return this._TotalVendorMatchedWithFullMicrItemAmount;
			}
			set
			{
				if ((this._TotalVendorMatchedWithFullMicrItemAmount != value))
				{
					this.OnTotalVendorMatchedWithFullMicrItemAmountChanging(value);
					this.SendPropertyChanging();
					this._TotalVendorMatchedWithFullMicrItemAmount = value;
					this.SendPropertyChanged("TotalVendorMatchedWithFullMicrItemAmount");
					this.OnTotalVendorMatchedWithFullMicrItemAmountChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalVendorMatchedWithPartialMicrItemAmount", DbType="Money NOT NULL")]
		public decimal TotalVendorMatchedWithPartialMicrItemAmount
		{
			get
			{
				return this._TotalVendorMatchedWithPartialMicrItemAmount;
			}
			set
			{
				if ((this._TotalVendorMatchedWithPartialMicrItemAmount != value))
				{
					this.OnTotalVendorMatchedWithPartialMicrItemAmountChanging(value);
					this.SendPropertyChanging();
					this._TotalVendorMatchedWithPartialMicrItemAmount = value;
					this.SendPropertyChanged("TotalVendorMatchedWithPartialMicrItemAmount");
					this.OnTotalVendorMatchedWithPartialMicrItemAmountChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalVendorMatchedWithImageItemAmount", DbType="Money NOT NULL")]
		public decimal TotalVendorMatchedWithImageItemAmount
		{
			get
			{
				return this._TotalVendorMatchedWithImageItemAmount;
			}
			set
			{
				if ((this._TotalVendorMatchedWithImageItemAmount != value))
				{
					this.OnTotalVendorMatchedWithImageItemAmountChanging(value);
					this.SendPropertyChanging();
					this._TotalVendorMatchedWithImageItemAmount = value;
					this.SendPropertyChanged("TotalVendorMatchedWithImageItemAmount");
					this.OnTotalVendorMatchedWithImageItemAmountChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupAltID", DbType="VarChar(20)")]
		public string GroupAltID
		{
			get
			{
				return this._GroupAltID;
			}
			set
			{
				// Strings compare by value here, so assigning an equal string held in a different
				// instance counts as no change; null to null is also no change.
				if ((this._GroupAltID != value))
				{
					this.OnGroupAltIDChanging(value);
					this.SendPropertyChanging();
					this._GroupAltID = value;
					this.SendPropertyChanged("GroupAltID");
					this.OnGroupAltIDChanged();
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumItemsVendorMatchedWithSeqNumBOFD", DbType="Int NOT NULL")]
		public int NumItemsVendorMatchedWithSeqNumBOFD
		{
			get
			{
				return this._NumItemsVendorMatchedWithSeqNumBOFD;
			}
			set
			{
				if ((this._NumItemsVendorMatchedWithSeqNumBOFD != value))
				{
					this.OnNumItemsVendorMatchedWithSeqNumBOFDChanging(value);
					this.SendPropertyChanging();
					this._NumItemsVendorMatchedWithSeqNumBOFD = value;
					this.SendPropertyChanged("NumItemsVendorMatchedWithSeqNumBOFD");
					this.OnNumItemsVendorMatchedWithSeqNumBOFDChanged();
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalVendorMatchedWithSeqNumBOFDItemAmount", DbType="Money NOT NULL")]
		public decimal TotalVendorMatchedWithSeqNumBOFDItemAmount
		{
			get
			{
				return this._TotalVendorMatchedWithSeqNumBOFDItemAmount;
			}
			set
			{
				if ((this._TotalVendorMatchedWithSeqNumBOFDItemAmount != value))
				{
					this.OnTotalVendorMatchedWithSeqNumBOFDItemAmountChanging(value);
					this.SendPropertyChanging();
					this._TotalVendorMatchedWithSeqNumBOFDItemAmount = value;
					this.SendPropertyChanged("TotalVendorMatchedWithSeqNumBOFDItemAmount");
					this.OnTotalVendorMatchedWithSeqNumBOFDItemAmountChanged();
				}
			}
		}

		/// <summary>
		/// Links FileID to the parent's FileID. DeleteOnNull=true means that setting this property
		/// to null marks the summary row for deletion on SubmitChanges rather than saving it with a
		/// zero FileID. The DeleteRule text only describes the database constraint and is used when
		/// a database is created from this mapping.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_X937_01_File__ItemSummary", Storage="__X937_01_File", ThisKey="FileID", OtherKey="FileID", IsForeignKey=true, DeleteOnNull=true, DeleteRule="CASCADE")]
		public _X937_01_File _X937_01_File
		{
			get
			{
				return this.__X937_01_File.Entity;
			}
			set
			{
				// The previous parent is captured first because the entity reference is cleared
				// before the collection update below.
				_X937_01_File previousValue = this.__X937_01_File.Entity;

                // The second test lets a first assignment run even when the value matches, e.g.
                // assigning null to a new summary still runs once, marks the reference assigned
                // and sets _FileID to 0.
                if ((((previousValue != value)
							|| (this.__X937_01_File.HasLoadedOrAssignedValue == false)))
                            )
				{
					this.OnX937_01_FileChanging(value);
					this.SendPropertyChanging();
					// Clearing the reference before removal means that if removing this summary
					// from the old parent's collection assigns back into this property, the
					// reentrant call sees previousValue null, value null and an assigned
					// reference, and so does nothing.
					if ((previousValue != null))
					{
						this.__X937_01_File.Entity = null;
						// Keeps the old parent's _ItemSummaries from still listing this summary
						// after it moves.
						previousValue._ItemSummaries.Remove(this);
					}
					// Set before the new parent's collection is touched, so a reentrant assignment
					// of the same parent during Add finds nothing to change.
					this.__X937_01_File.Entity = value;
					if ((value != null))
					{
						// Adds this summary to the new parent's collection so both sides of the
						// relationship agree in memory before any submit.
						value._ItemSummaries.Add(this);
						// Writes the field rather than the FileID property, whose setter would
						// throw now that the reference has an assigned value; no FileID hooks or
						// FileID-named events fire for this change.
						this._FileID = value.FileID;
					}
					else
					{
						// With no parent, the key falls back to 0; because of DeleteOnNull this
						// row is then deleted on submit rather than saved with that key.
						this._FileID = default(int);
					}
					// Listeners are told only that the association changed; FileID changes too but
					// no separate notification names it.
					this.SendPropertyChanged("_X937_01_File");
					this.OnX937_01_FileChanged();
				}
			}
		}

		/// <summary>
		/// A tracking DataContext subscribes to PropertyChanging; it is raised with the shared
		/// empty-name arguments from every setter.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Protected virtual so a derived class can intercept notifications; the null check skips
		/// the call when nothing has subscribed.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Raised after the field write, so listeners reading the property see the new value.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// A new arguments object is built for each change because each carries its own
				// property name.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591
