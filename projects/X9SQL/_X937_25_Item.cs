/*
 * Maps each row of the table dbo.[_X937_25_Item] to an object through LINQ to SQL attributes, so a
 * DataContext can load, track, insert and update items. Every column setter does nothing when the
 * new value equals the current one; otherwise it raises PropertyChanging, stores the value, then
 * raises PropertyChanged, and the DataContext uses that order to record changes before
 * SubmitChanges. Two child collections of addenda and one parent bundle reference link this item
 * to related rows. The collections' attach and detach callbacks set each child's back-reference.
 * The bundle setter keeps the bundle's item collection and the BundleID column in step.
 */
#pragma warning disable 1591

namespace MelsaRia.X9SQL
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// Binds the class to its table; the column and association attributes below name the storage
	/// fields LINQ to SQL reads and writes directly when materializing rows, bypassing the property
	/// setters.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.[_X937_25_Item]")]
	internal class _X937_25_Item : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance serves every PropertyChanging event on every item, so listeners
		/// receive an empty property name and cannot tell which member is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Holds 0 on a new object until an insert reads the database identity back into it.
		/// </summary>
		private int _ItemID;
		
		/// <summary>
		/// Foreign key to the parent bundle; it is written either through BundleID or, bypassing
		/// that setter, by the _X937_20_Bundle setter.
		/// </summary>
		private int _BundleID;
		
		private string _AuxOnUs;
		
		private string _EPC;
		
		private string _RoutingNum;
		
		private string _CheckDigit;
		
		private string _OnUs;
		
		private System.Nullable<decimal> _ItemAmt;
		
		private string _SequenceNum;
		
		private string _DocTypeIndicator;
		
		private string _ReturnAcceptIndicator;
		
		private string _MICRValidIndicator;
		
		private string _BOFDIndicator;
		
		private System.Nullable<byte> _RecAddendumCount;
		
		private string _CorrectionIndicator;
		
		private string _ArchiveTypeIndicator;
		
		private string _OnUsField1;
		
		private string _OnUsField2;
		
		private string _OnUsField3;
		
		private string _OnUsField4;
		
		private string _OnUsField5;
		
		private string _OnUsField6;
		
		private byte _ItemStatus;
		
		private string _MarkedForReturnReason;
		
		private System.Nullable<long> _IXRoutingNum;
		
		private System.Nullable<long> _IXAuxOnUs;
		
		private System.Nullable<long> _IXOnUs;
		
		private string _AccountNum;
		
		private string _CheckNum;
		
		private System.Nullable<bool> _IsImageDuplicate;
		
		private System.Nullable<bool> _IsMicrDuplicate;
		
		private string _ManualReturnRoutingNum;
		
		private System.Nullable<byte> _ReturnError;
		
		private System.Nullable<long> _IXAccountNum;
		
		private System.Nullable<long> _IXCheckNum;
		
		private System.Nullable<long> _IXSequenceNum;
		
		private System.Nullable<byte> _IngestedItemStatus;
		
		private System.Nullable<bool> _IsCreditItem;
		
		/// <summary>
		/// Child rows whose ItemID matches this item's ItemID; filled lazily or assigned in memory.
		/// </summary>
		private EntitySet<_X937_26_AddendumA> __X937_26_AddendumAs;
		
		private EntitySet<_X937_28_AddendumC> __X937_28_AddendumCs;
		
		/// <summary>
		/// Lazily resolved parent bundle; HasLoadedOrAssignedValue turns true once it is loaded or
		/// assigned, and that flag governs both the BundleID and _X937_20_Bundle setters.
		/// </summary>
		private EntityRef<_X937_20_Bundle> __X937_20_Bundle;
		
		public _X937_25_Item()
		{
			// Wiring the callbacks here means every addendum added to or removed from either set
			// has its back-reference updated, whether the change comes from user code or from
			// Assign.
			this.__X937_26_AddendumAs = new EntitySet<_X937_26_AddendumA>(new Action<_X937_26_AddendumA>(this.attach__X937_26_AddendumAs), new Action<_X937_26_AddendumA>(this.detach__X937_26_AddendumAs));
			this.__X937_28_AddendumCs = new EntitySet<_X937_28_AddendumC>(new Action<_X937_28_AddendumC>(this.attach__X937_28_AddendumCs), new Action<_X937_28_AddendumC>(this.detach__X937_28_AddendumCs));
			// A default EntityRef has nothing loaded or assigned, so BundleID can still be set
			// directly on a fresh item.
			this.__X937_20_Bundle = default(EntityRef<_X937_20_Bundle>);
		}
		
		/// <summary>
		/// IsDbGenerated with AutoSync.OnInsert means the value is produced by the database and
		/// copied into _ItemID after the insert, so values set here before inserting are not what
		/// the row ends up with.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ItemID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int ItemID
		{
			get
			{
				return this._ItemID;
			}
			set
			{
				// The != comparison is by value for strings and lifted for nullables, so assigning
				// an equal value raises no events and marks nothing as changed.
				if ((this._ItemID != value))
				{
					// Raised before the field changes so a change tracker can still see the old
					// value.
					this.SendPropertyChanging();
					this._ItemID = value;
					this.SendPropertyChanged("ItemID");
				}
			}
		}
		
		/// <summary>
		/// Setting BundleID directly is only allowed while the bundle reference has not been loaded
		/// or assigned; afterwards the parent must be changed through _X937_20_Bundle.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BundleID", DbType="Int NOT NULL")]
		public int BundleID
		{
			get
			{
				return this._BundleID;
			}
			set
			{
				if ((this._BundleID != value))
				{
					// Example: once _X937_20_Bundle has been read (loading the parent) or set,
					// assigning a different BundleID throws here instead of leaving the key and
					// the loaded entity disagreeing; assigning the same value still passes the
					// equality check above without throwing.
					if (this.__X937_20_Bundle.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._BundleID = value;
					this.SendPropertyChanged("BundleID");
				}
			}
		}
		
		/// <summary>
		/// The setter does not check length against the VarChar size in the mapping; the other
		/// string columns below follow the same pattern.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AuxOnUs", DbType="VarChar(15)")]
		public string AuxOnUs
		{
			get
			{
				return this._AuxOnUs;
			}
			set
			{
				if ((this._AuxOnUs != value))
				{
					this.SendPropertyChanging();
					this._AuxOnUs = value;
					this.SendPropertyChanged("AuxOnUs");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EPC", DbType="VarChar(1)")]
		public string EPC
		{
			get
			{
				return this._EPC;
			}
			set
			{
				if ((this._EPC != value))
				{
					this.SendPropertyChanging();
					this._EPC = value;
					this.SendPropertyChanged("EPC");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoutingNum", DbType="VarChar(8)")]
		public string RoutingNum
		{
			get
			{
				return this._RoutingNum;
			}
			set
			{
				if ((this._RoutingNum != value))
				{
					this.SendPropertyChanging();
					this._RoutingNum = value;
					this.SendPropertyChanged("RoutingNum");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CheckDigit", DbType="VarChar(1)")]
		public string CheckDigit
		{
			get
			{
				return this._CheckDigit;
			}
			set
			{
				if ((this._CheckDigit != value))
				{
					this.SendPropertyChanging();
					this._CheckDigit = value;
					this.SendPropertyChanged("CheckDigit");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OnUs", DbType="VarChar(20)")]
		public string OnUs
		{
			get
			{
				return this._OnUs;
			}
			set
			{
				if ((this._OnUs != value))
				{
					this.SendPropertyChanging();
					this._OnUs = value;
					this.SendPropertyChanged("OnUs");
				}
			}
		}
		
		/// <summary>
		/// Nullable so a database NULL stays distinct from an amount of zero; null to 0 counts as a
		/// change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ItemAmt", DbType="Money")]
		public System.Nullable<decimal> ItemAmt
		{
			get
			{
				return this._ItemAmt;
			}
			set
			{
				if ((this._ItemAmt != value))
				{
					this.SendPropertyChanging();
					this._ItemAmt = value;
					this.SendPropertyChanged("ItemAmt");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SequenceNum", DbType="VarChar(15)")]
		public string SequenceNum
		{
			get
			{
				return this._SequenceNum;
			}
			set
			{
				if ((this._SequenceNum != value))
				{
					this.SendPropertyChanging();
					this._SequenceNum = value;
					this.SendPropertyChanged("SequenceNum");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DocTypeIndicator", DbType="VarChar(1)")]
		public string DocTypeIndicator
		{
			get
			{
				return this._DocTypeIndicator;
			}
			set
			{
				if ((this._DocTypeIndicator != value))
				{
					this.SendPropertyChanging();
					this._DocTypeIndicator = value;
					this.SendPropertyChanged("DocTypeIndicator");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReturnAcceptIndicator", DbType="VarChar(1)")]
		public string ReturnAcceptIndicator
		{
			get
			{
				return this._ReturnAcceptIndicator;
			}
			set
			{
				if ((this._ReturnAcceptIndicator != value))
				{
					this.SendPropertyChanging();
					this._ReturnAcceptIndicator = value;
					this.SendPropertyChanged("ReturnAcceptIndicator");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MICRValidIndicator", DbType="VarChar(1)")]
		public string MICRValidIndicator
		{
			get
			{
				return this._MICRValidIndicator;
			}
			set
			{
				if ((this._MICRValidIndicator != value))
				{
					this.SendPropertyChanging();
					this._MICRValidIndicator = value;
					this.SendPropertyChanged("MICRValidIndicator");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BOFDIndicator", DbType="VarChar(1)")]
		public string BOFDIndicator
		{
			get
			{
				return this._BOFDIndicator;
			}
			set
			{
				if ((this._BOFDIndicator != value))
				{
					this.SendPropertyChanging();
					this._BOFDIndicator = value;
					this.SendPropertyChanged("BOFDIndicator");
				}
			}
		}
		
		/// <summary>
		/// TinyInt maps to byte, so values run 0 to 255, or null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecAddendumCount", DbType="TinyInt")]
		public System.Nullable<byte> RecAddendumCount
		{
			get
			{
				return this._RecAddendumCount;
			}
			set
			{
				if ((this._RecAddendumCount != value))
				{
					this.SendPropertyChanging();
					this._RecAddendumCount = value;
					this.SendPropertyChanged("RecAddendumCount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CorrectionIndicator", DbType="VarChar(1)")]
		public string CorrectionIndicator
		{
			get
			{
				return this._CorrectionIndicator;
			}
			set
			{
				if ((this._CorrectionIndicator != value))
				{
					this.SendPropertyChanging();
					this._CorrectionIndicator = value;
					this.SendPropertyChanged("CorrectionIndicator");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ArchiveTypeIndicator", DbType="VarChar(1)")]
		public string ArchiveTypeIndicator
		{
			get
			{
				return this._ArchiveTypeIndicator;
			}
			set
			{
				if ((this._ArchiveTypeIndicator != value))
				{
					this.SendPropertyChanging();
					this._ArchiveTypeIndicator = value;
					this.SendPropertyChanged("ArchiveTypeIndicator");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OnUsField1", DbType="VarChar(20)")]
		public string OnUsField1
		{
			get
			{
				return this._OnUsField1;
			}
			set
			{
				if ((this._OnUsField1 != value))
				{
					this.SendPropertyChanging();
					this._OnUsField1 = value;
					this.SendPropertyChanged("OnUsField1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OnUsField2", DbType="VarChar(20)")]
		public string OnUsField2
		{
			get
			{
				return this._OnUsField2;
			}
			set
			{
				if ((this._OnUsField2 != value))
				{
					this.SendPropertyChanging();
					this._OnUsField2 = value;
					this.SendPropertyChanged("OnUsField2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OnUsField3", DbType="VarChar(20)")]
		public string OnUsField3
		{
			get
			{
				return this._OnUsField3;
			}
			set
			{
				if ((this._OnUsField3 != value))
				{
					this.SendPropertyChanging();
					this._OnUsField3 = value;
					this.SendPropertyChanged("OnUsField3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OnUsField4", DbType="VarChar(20)")]
		public string OnUsField4
		{
			get
			{
				return this._OnUsField4;
			}
			set
			{
				if ((this._OnUsField4 != value))
				{
					this.SendPropertyChanging();
					this._OnUsField4 = value;
					this.SendPropertyChanged("OnUsField4");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OnUsField5", DbType="VarChar(20)")]
		public string OnUsField5
		{
			get
			{
				return this._OnUsField5;
			}
			set
			{
				if ((this._OnUsField5 != value))
				{
					this.SendPropertyChanging();
					this._OnUsField5 = value;
					this.SendPropertyChanged("OnUsField5");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OnUsField6", DbType="VarChar(20)")]
		public string OnUsField6
		{
			get
			{
				return this._OnUsField6;
			}
			set
			{
				if ((this._OnUsField6 != value))
				{
					this.SendPropertyChanging();
					this._OnUsField6 = value;
					this.SendPropertyChanged("OnUsField6");
				}
			}
		}
		
		/// <summary>
		/// NOT NULL in the mapping, so unlike the nullable byte columns it can never hold null and
		/// starts at 0 on a new object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ItemStatus", DbType="TinyInt NOT NULL")]
		public byte ItemStatus
		{
			get
			{
				return this._ItemStatus;
			}
			set
			{
				if ((this._ItemStatus != value))
				{
					this.SendPropertyChanging();
					this._ItemStatus = value;
					this.SendPropertyChanged("ItemStatus");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MarkedForReturnReason", DbType="VarChar(1)")]
		public string MarkedForReturnReason
		{
			get
			{
				return this._MarkedForReturnReason;
			}
			set
			{
				if ((this._MarkedForReturnReason != value))
				{
					this.SendPropertyChanging();
					this._MarkedForReturnReason = value;
					this.SendPropertyChanged("MarkedForReturnReason");
				}
			}
		}
		
		/// <summary>
		/// The BigInt columns prefixed IX map to nullable long, keeping a database NULL separate
		/// from 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IXRoutingNum", DbType="BigInt")]
		public System.Nullable<long> IXRoutingNum
		{
			get
			{
				return this._IXRoutingNum;
			}
			set
			{
				if ((this._IXRoutingNum != value))
				{
					this.SendPropertyChanging();
					this._IXRoutingNum = value;
					this.SendPropertyChanged("IXRoutingNum");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IXAuxOnUs", DbType="BigInt")]
		public System.Nullable<long> IXAuxOnUs
		{
			get
			{
				return this._IXAuxOnUs;
			}
			set
			{
				if ((this._IXAuxOnUs != value))
				{
					this.SendPropertyChanging();
					this._IXAuxOnUs = value;
					this.SendPropertyChanged("IXAuxOnUs");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IXOnUs", DbType="BigInt")]
		public System.Nullable<long> IXOnUs
		{
			get
			{
				return this._IXOnUs;
			}
			set
			{
				if ((this._IXOnUs != value))
				{
					this.SendPropertyChanging();
					this._IXOnUs = value;
					this.SendPropertyChanged("IXOnUs");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountNum", DbType="VarChar(20)")]
		public string AccountNum
		{
			get
			{
				return this._AccountNum;
			}
			set
			{
				if ((this._AccountNum != value))
				{
					this.SendPropertyChanging();
					this._AccountNum = value;
					this.SendPropertyChanged("AccountNum");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CheckNum", DbType="VarChar(15)")]
		public string CheckNum
		{
			get
			{
				return this._CheckNum;
			}
			set
			{
				if ((this._CheckNum != value))
				{
					this.SendPropertyChanging();
					this._CheckNum = value;
					this.SendPropertyChanged("CheckNum");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsImageDuplicate", DbType="Bit")]
		public System.Nullable<bool> IsImageDuplicate
		{
			get
			{
				return this._IsImageDuplicate;
			}
			set
			{
				if ((this._IsImageDuplicate != value))
				{
					this.SendPropertyChanging();
					this._IsImageDuplicate = value;
					this.SendPropertyChanged("IsImageDuplicate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsMicrDuplicate", DbType="Bit")]
		public System.Nullable<bool> IsMicrDuplicate
		{
			get
			{
				return this._IsMicrDuplicate;
			}
			set
			{
				if ((this._IsMicrDuplicate != value))
				{
					this.SendPropertyChanging();
					this._IsMicrDuplicate = value;
					this.SendPropertyChanged("IsMicrDuplicate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ManualReturnRoutingNum", DbType="VarChar(9)")]
		public string ManualReturnRoutingNum
		{
			get
			{
				return this._ManualReturnRoutingNum;
			}
			set
			{
				if ((this._ManualReturnRoutingNum != value))
				{
					this.SendPropertyChanging();
					this._ManualReturnRoutingNum = value;
					this.SendPropertyChanged("ManualReturnRoutingNum");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReturnError", DbType="TinyInt")]
		public System.Nullable<byte> ReturnError
		{
			get
			{
				return this._ReturnError;
			}
			set
			{
				if ((this._ReturnError != value))
				{
					this.SendPropertyChanging();
					this._ReturnError = value;
					this.SendPropertyChanged("ReturnError");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IXAccountNum", DbType="BigInt")]
		public System.Nullable<long> IXAccountNum
		{
			get
			{
				return this._IXAccountNum;
			}
			set
			{
				if ((this._IXAccountNum != value))
				{
					this.SendPropertyChanging();
					this._IXAccountNum = value;
					this.SendPropertyChanged("IXAccountNum");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IXCheckNum", DbType="BigInt")]
		public System.Nullable<long> IXCheckNum
		{
			get
			{
				return this._IXCheckNum;
			}
			set
			{
				if ((this._IXCheckNum != value))
				{
					this.SendPropertyChanging();
					this._IXCheckNum = value;
					this.SendPropertyChanged("IXCheckNum");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IXSequenceNum", DbType="BigInt")]
		public System.Nullable<long> IXSequenceNum
		{
			get
			{
				return this._IXSequenceNum;
			}
			set
			{
				if ((this._IXSequenceNum != value))
				{
					this.SendPropertyChanging();
					this._IXSequenceNum = value;
					this.SendPropertyChanged("IXSequenceNum");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IngestedItemStatus", DbType="TinyInt")]
		public System.Nullable<byte> IngestedItemStatus
		{
			get
			{
				return this._IngestedItemStatus;
			}
			set
			{
				if ((this._IngestedItemStatus != value))
				{
					this.SendPropertyChanging();
					this._IngestedItemStatus = value;
					this.SendPropertyChanged("IngestedItemStatus");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsCreditItem", DbType="Bit")]
		public System.Nullable<bool> IsCreditItem
		{
			get
			{
				return this._IsCreditItem;
			}
			set
			{
				if ((this._IsCreditItem != value))
				{
					this.SendPropertyChanging();
					this._IsCreditItem = value;
					this.SendPropertyChanged("IsCreditItem");
				}
			}
		}
		
		/// <summary>
		/// One-to-many link joining this item's ItemID to each addendum's ItemID; there is no
		/// foreign-key flag here, so the key lives on the addendum side.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_X937_25_Item__X937_26_AddendumA", Storage="__X937_26_AddendumAs", ThisKey="ItemID", OtherKey="ItemID")]
		public EntitySet<_X937_26_AddendumA> _X937_26_AddendumAs
		{
			get
			{
				return this.__X937_26_AddendumAs;
			}
			set
			{
				// Assign replaces the contents of the existing set rather than swapping the
				// instance, so the attach and detach callbacks wired in the constructor stay in
				// effect.
				this.__X937_26_AddendumAs.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_X937_25_Item__X937_28_AddendumC", Storage="__X937_28_AddendumCs", ThisKey="ItemID", OtherKey="ItemID")]
		public EntitySet<_X937_28_AddendumC> _X937_28_AddendumCs
		{
			get
			{
				return this.__X937_28_AddendumCs;
			}
			set
			{
				this.__X937_28_AddendumCs.Assign(value);
			}
		}
		
		/// <summary>
		/// The foreign-key side of the bundle link: DeleteOnNull marks this item for deletion on
		/// submit when its bundle is set to null, and DeleteRule records the cascade in the
		/// mapping.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_X937_20_Bundle__X937_25_Item", Storage="__X937_20_Bundle", ThisKey="BundleID", OtherKey="BundleID", IsForeignKey=true, DeleteOnNull=true, DeleteRule="CASCADE")]
		public _X937_20_Bundle _X937_20_Bundle
		{
			get
			{
				return this.__X937_20_Bundle.Entity;
			}
			set
			{
				_X937_20_Bundle previousValue = this.__X937_20_Bundle.Entity;
				// Proceeds when the bundle differs or when nothing has been loaded or assigned
				// yet, so even assigning null to an untouched reference marks it as assigned.
				if (((previousValue != value) 
							|| (this.__X937_20_Bundle.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before removing this item from the old bundle's
						// collection, so any callback from that collection that sets this property
						// to null finds no change and returns without recursing.
						this.__X937_20_Bundle.Entity = null;
						previousValue._X937_25_Items.Remove(this);
					}
					// Assigned before adding to the new bundle's collection for the same reason: a
					// callback that sets this property back to the same bundle meets the equality
					// check and does nothing.
					this.__X937_20_Bundle.Entity = value;
					if ((value != null))
					{
						value._X937_25_Items.Add(this);
						// Written to the field, not through BundleID, because that setter would
						// throw now that the reference holds a value; for example, a bundle whose
						// BundleID is 42 leaves _BundleID at 42.
						this._BundleID = value.BundleID;
					}
					else
					{
						// Clearing the parent resets the key to 0; with DeleteOnNull the item is
						// then deleted on the next submit rather than saved with an orphan key.
						this._BundleID = default(int);
					}
					// Listeners are told the association property changed, not BundleID, even
					// though the key may have changed too.
					this.SendPropertyChanged("_X937_20_Bundle");
				}
			}
		}
		
		/// <summary>
		/// Raised with the shared empty arguments before any column or association changes, and
		/// also when an addendum is attached or detached.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual so a subclass can add behavior; it is a no-op when nothing has subscribed.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike SendPropertyChanging, this builds new arguments carrying the property name on
		/// each call.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when an addendum joins _X937_26_AddendumAs; raising the change first marks this
		/// item as changing, then the child's own setter points it at this item.
		/// </summary>
		private void attach__X937_26_AddendumAs(_X937_26_AddendumA entity)
		{
			this.SendPropertyChanging();
			entity._X937_25_Item = this;
		}
		
		/// <summary>
		/// Runs when an addendum leaves the set; clearing the child's reference goes through the
		/// child's setter, so its own rules for a null parent apply.
		/// </summary>
		private void detach__X937_26_AddendumAs(_X937_26_AddendumA entity)
		{
			this.SendPropertyChanging();
			entity._X937_25_Item = null;
		}
		
		/// <summary>
		/// Same pattern as the first attach callback, for the _X937_28_AddendumCs set.
		/// </summary>
		private void attach__X937_28_AddendumCs(_X937_28_AddendumC entity)
		{
			this.SendPropertyChanging();
			entity._X937_25_Item = this;
		}
		
		/// <summary>
		/// Same pattern as the first detach callback, clearing the removed addendum's link to this
		/// item.
		/// </summary>
		private void detach__X937_28_AddendumCs(_X937_28_AddendumC entity)
		{
			this.SendPropertyChanging();
			entity._X937_25_Item = null;
		}
	}
}
#pragma warning restore 1591
