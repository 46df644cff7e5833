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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.[_X937_31_ReturnItem]")]
	internal partial class _X937_31_ReturnItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _ReturnItemID;
		
		private System.Nullable<int> _BundleID;
		
		private string _RoutingNum;
		
		private string _CheckDigit;
		
		private string _OnUs;
		
		private System.Nullable<decimal> _ItemAmt;
		
		private string _ReturnReason;
		
		private System.Nullable<byte> _AddendumCount;
		
		private string _DocTypeIndicator;
		
		private System.Nullable<System.DateTime> _ForwardBundleDate;
		
		private string _SequenceNum;
		
		private string _EPC;
		
		private string _NotifyIndicator;
		
		private string _ArchiveTypeIndicator;
		
		private string _Reserved;
		
		private string _OnUsField1;
		
		private string _OnUsField2;
		
		private string _OnUsField3;
		
		private string _OnUsField4;
		
		private string _OnUsField5;
		
		private string _OnUsField6;
		
		private System.Nullable<int> _ImageFileID;
		
		private string _AccountNum;
		
		private string _CheckNum;
		
		private System.Nullable<byte> _ItemStatus;
		
		private System.Nullable<byte> _IngestedItemStatus;

		private string _VendorIdentifier;

		private System.Nullable<byte> _VendorMatchType;

		private EntitySet<_X937_32_ReturnAddendumA> __X937_32_ReturnAddendumAs;
		
		private EntitySet<_X937_35_ReturnAddendumD> __X937_35_ReturnAddendumDs;
		
		private EntityRef<_X937_20_Bundle> __X937_20_Bundle;
		
		#region Extensibility Method Declarations
		partial void OnCreated();
		partial void OnReturnItemIDChanging(int value);
		partial void OnReturnItemIDChanged();
		partial void OnBundleIDChanging(System.Nullable<int> value);
		partial void OnBundleIDChanged();
		partial void OnRoutingNumChanging(string value);
		partial void OnRoutingNumChanged();
		partial void OnCheckDigitChanging(string value);
		partial void OnCheckDigitChanged();
		partial void OnOnUsChanging(string value);
		partial void OnOnUsChanged();
		partial void OnItemAmtChanging(System.Nullable<decimal> value);
		partial void OnItemAmtChanged();
		partial void OnReturnReasonChanging(string value);
		partial void OnReturnReasonChanged();
		partial void OnAddendumCountChanging(System.Nullable<byte> value);
		partial void OnAddendumCountChanged();
		partial void OnDocTypeIndicatorChanging(string value);
		partial void OnDocTypeIndicatorChanged();
		partial void OnForwardBundleDateChanging(System.Nullable<System.DateTime> value);
		partial void OnForwardBundleDateChanged();
		partial void OnSequenceNumChanging(string value);
		partial void OnSequenceNumChanged();
		partial void OnEPCChanging(string value);
		partial void OnEPCChanged();
		partial void OnNotifyIndicatorChanging(string value);
		partial void OnNotifyIndicatorChanged();
		partial void OnArchiveTypeIndicatorChanging(string value);
		partial void OnArchiveTypeIndicatorChanged();
		partial void OnReservedChanging(string value);
		partial void OnReservedChanged();
		partial void OnOnUsField1Changing(string value);
		partial void OnOnUsField1Changed();
		partial void OnOnUsField2Changing(string value);
		partial void OnOnUsField2Changed();
		partial void OnOnUsField3Changing(string value);
		partial void OnOnUsField3Changed();
		partial void OnOnUsField4Changing(string value);
		partial void OnOnUsField4Changed();
		partial void OnOnUsField5Changing(string value);
		partial void OnOnUsField5Changed();
		partial void OnOnUsField6Changing(string value);
		partial void OnOnUsField6Changed();
		partial void OnImageFileIDChanging(System.Nullable<int> value);
		partial void OnImageFileIDChanged();
		partial void OnAccountNumChanging(string value);
		partial void OnAccountNumChanged();
		partial void OnCheckNumChanging(string value);
		partial void OnCheckNumChanged();
		partial void OnItemStatusChanging(System.Nullable<byte> value);
		partial void OnItemStatusChanged();
		partial void OnIngestedItemStatusChanging(System.Nullable<byte> value);
		partial void OnIngestedItemStatusChanged();
		partial void OnVendorIdentifierChanging(string value);
		partial void OnVendorIdentifierChanged();
		partial void OnVendorMatchTypeChanging(System.Nullable<byte> value);
		partial void OnVendorMatchTypeChanged();
		#endregion

		public _X937_31_ReturnItem()
		{
			__X937_32_ReturnAddendumAs = new EntitySet<_X937_32_ReturnAddendumA>(new Action<_X937_32_ReturnAddendumA>(this.attach__X937_32_ReturnAddendumAs), new Action<_X937_32_ReturnAddendumA>(this.detach__X937_32_ReturnAddendumAs));
			__X937_35_ReturnAddendumDs = new EntitySet<_X937_35_ReturnAddendumD>(new Action<_X937_35_ReturnAddendumD>(this.attach__X937_35_ReturnAddendumDs), new Action<_X937_35_ReturnAddendumD>(this.detach__X937_35_ReturnAddendumDs));
			__X937_20_Bundle = default(EntityRef<_X937_20_Bundle>);
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReturnItemID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int ReturnItemID
		{
			get
			{
				return this._ReturnItemID;
			}
			set
			{
				if ((this._ReturnItemID != value))
				{
					this.OnReturnItemIDChanging(value);
					this.SendPropertyChanging();
					this._ReturnItemID = value;
					this.SendPropertyChanged("ReturnItemID");
					this.OnReturnItemIDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BundleID", DbType="Int")]
		public System.Nullable<int> BundleID
		{
			get
			{
				return this._BundleID;
			}
			set
			{
				if ((this._BundleID != value))
				{
					if (this.__X937_20_Bundle.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnBundleIDChanging(value);
					this.SendPropertyChanging();
					this._BundleID = value;
					this.SendPropertyChanged("BundleID");
					this.OnBundleIDChanged();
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
					this.OnRoutingNumChanging(value);
					this.SendPropertyChanging();
					this._RoutingNum = value;
					this.SendPropertyChanged("RoutingNum");
					this.OnRoutingNumChanged();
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
					this.OnCheckDigitChanging(value);
					this.SendPropertyChanging();
					this._CheckDigit = value;
					this.SendPropertyChanged("CheckDigit");
					this.OnCheckDigitChanged();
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
					this.OnOnUsChanging(value);
					this.SendPropertyChanging();
					this._OnUs = value;
					this.SendPropertyChanged("OnUs");
					this.OnOnUsChanged();
				}
			}
		}
		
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
					this.OnItemAmtChanging(value);
					this.SendPropertyChanging();
					this._ItemAmt = value;
					this.SendPropertyChanged("ItemAmt");
					this.OnItemAmtChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReturnReason", DbType="VarChar(1)")]
		public string ReturnReason
		{
			get
			{
				return this._ReturnReason;
			}
			set
			{
				if ((this._ReturnReason != value))
				{
					this.OnReturnReasonChanging(value);
					this.SendPropertyChanging();
					this._ReturnReason = value;
					this.SendPropertyChanged("ReturnReason");
					this.OnReturnReasonChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddendumCount", DbType="TinyInt")]
		public System.Nullable<byte> AddendumCount
		{
			get
			{
				return this._AddendumCount;
			}
			set
			{
				if ((this._AddendumCount != value))
				{
					this.OnAddendumCountChanging(value);
					this.SendPropertyChanging();
					this._AddendumCount = value;
					this.SendPropertyChanged("AddendumCount");
					this.OnAddendumCountChanged();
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
					this.OnDocTypeIndicatorChanging(value);
					this.SendPropertyChanging();
					this._DocTypeIndicator = value;
					this.SendPropertyChanged("DocTypeIndicator");
					this.OnDocTypeIndicatorChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ForwardBundleDate", DbType="SmallDateTime")]
		public System.Nullable<System.DateTime> ForwardBundleDate
		{
			get
			{
				return this._ForwardBundleDate;
			}
			set
			{
				if ((this._ForwardBundleDate != value))
				{
					this.OnForwardBundleDateChanging(value);
					this.SendPropertyChanging();
					this._ForwardBundleDate = value;
					this.SendPropertyChanged("ForwardBundleDate");
					this.OnForwardBundleDateChanged();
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
					this.OnSequenceNumChanging(value);
					this.SendPropertyChanging();
					this._SequenceNum = value;
					this.SendPropertyChanged("SequenceNum");
					this.OnSequenceNumChanged();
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
					this.OnEPCChanging(value);
					this.SendPropertyChanging();
					this._EPC = value;
					this.SendPropertyChanged("EPC");
					this.OnEPCChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NotifyIndicator", DbType="VarChar(1)")]
		public string NotifyIndicator
		{
			get
			{
				return this._NotifyIndicator;
			}
			set
			{
				if ((this._NotifyIndicator != value))
				{
					this.OnNotifyIndicatorChanging(value);
					this.SendPropertyChanging();
					this._NotifyIndicator = value;
					this.SendPropertyChanged("NotifyIndicator");
					this.OnNotifyIndicatorChanged();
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
					this.OnArchiveTypeIndicatorChanging(value);
					this.SendPropertyChanging();
					this._ArchiveTypeIndicator = value;
					this.SendPropertyChanged("ArchiveTypeIndicator");
					this.OnArchiveTypeIndicatorChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reserved", DbType="VarChar(9)")]
		public string Reserved
		{
			get
			{
				return this._Reserved;
			}
			set
			{
				if ((this._Reserved != value))
				{
					this.OnReservedChanging(value);
					this.SendPropertyChanging();
					this._Reserved = value;
					this.SendPropertyChanged("Reserved");
					this.OnReservedChanged();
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
					this.OnOnUsField1Changing(value);
					this.SendPropertyChanging();
					this._OnUsField1 = value;
					this.SendPropertyChanged("OnUsField1");
					this.OnOnUsField1Changed();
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
					this.OnOnUsField2Changing(value);
					this.SendPropertyChanging();
					this._OnUsField2 = value;
					this.SendPropertyChanged("OnUsField2");
					this.OnOnUsField2Changed();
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
					this.OnOnUsField3Changing(value);
					this.SendPropertyChanging();
					this._OnUsField3 = value;
					this.SendPropertyChanged("OnUsField3");
					this.OnOnUsField3Changed();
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
					this.OnOnUsField4Changing(value);
					this.SendPropertyChanging();
					this._OnUsField4 = value;
					this.SendPropertyChanged("OnUsField4");
					this.OnOnUsField4Changed();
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
					this.OnOnUsField5Changing(value);
					this.SendPropertyChanging();
					this._OnUsField5 = value;
					this.SendPropertyChanged("OnUsField5");
					this.OnOnUsField5Changed();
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
					this.OnOnUsField6Changing(value);
					this.SendPropertyChanging();
					this._OnUsField6 = value;
					this.SendPropertyChanged("OnUsField6");
					this.OnOnUsField6Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImageFileID", DbType="Int")]
		public System.Nullable<int> ImageFileID
		{
			get
			{
				return this._ImageFileID;
			}
			set
			{
				if ((this._ImageFileID != value))
				{
					this.OnImageFileIDChanging(value);
					this.SendPropertyChanging();
					this._ImageFileID = value;
					this.SendPropertyChanged("ImageFileID");
					this.OnImageFileIDChanged();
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
					this.OnAccountNumChanging(value);
					this.SendPropertyChanging();
					this._AccountNum = value;
					this.SendPropertyChanged("AccountNum");
					this.OnAccountNumChanged();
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
					this.OnCheckNumChanging(value);
					this.SendPropertyChanging();
					this._CheckNum = value;
					this.SendPropertyChanged("CheckNum");
					this.OnCheckNumChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ItemStatus", DbType="TinyInt")]
		public System.Nullable<byte> ItemStatus
		{
			get
			{
				return this._ItemStatus;
			}
			set
			{
				if ((this._ItemStatus != value))
				{
					this.OnItemStatusChanging(value);
					this.SendPropertyChanging();
					this._ItemStatus = value;
					this.SendPropertyChanged("ItemStatus");
					this.OnItemStatusChanged();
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
					this.OnIngestedItemStatusChanging(value);
					this.SendPropertyChanging();
					this._IngestedItemStatus = value;
					this.SendPropertyChanged("IngestedItemStatus");
					this.OnIngestedItemStatusChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VendorIdentifier", DbType="VarChar(4)")]
		public string VendorIdentifier
		{
			get
			{
				return this._VendorIdentifier;
			}
			set
			{
				if ((this._VendorIdentifier != value))
				{
					this.OnVendorIdentifierChanging(value);
					this.SendPropertyChanging();
					this._VendorIdentifier = value;
					this.SendPropertyChanged("VendorIdentifier");
					this.OnVendorIdentifierChanged();
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VendorMatchType", DbType="TinyInt")]
		public System.Nullable<byte> VendorMatchType
		{
			get
			{
				return this._VendorMatchType;
			}
			set
			{
				if ((this._VendorMatchType != value))
				{
					this.OnVendorMatchTypeChanging(value);
					this.SendPropertyChanging();
					this._VendorMatchType = value;
					this.SendPropertyChanged("VendorMatchType");
					this.OnVendorMatchTypeChanged();
				}
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_X937_31_ReturnItem__X937_32_ReturnAddendumA", Storage="__X937_32_ReturnAddendumAs", ThisKey="ReturnItemID", OtherKey="ReturnItemID")]
		public EntitySet<_X937_32_ReturnAddendumA> _X937_32_ReturnAddendumAs
		{
			get
			{
				return this.__X937_32_ReturnAddendumAs;
			}
			set
			{
				this.__X937_32_ReturnAddendumAs.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_X937_31_ReturnItem__X937_35_ReturnAddendumD", Storage="__X937_35_ReturnAddendumDs", ThisKey="ReturnItemID", OtherKey="ReturnItemID")]
		public EntitySet<_X937_35_ReturnAddendumD> _X937_35_ReturnAddendumDs
		{
			get
			{
				return this.__X937_35_ReturnAddendumDs;
			}
			set
			{
				this.__X937_35_ReturnAddendumDs.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_X937_20_Bundle__X937_31_ReturnItem", Storage="__X937_20_Bundle", ThisKey="BundleID", OtherKey="BundleID", IsForeignKey=true, DeleteRule="CASCADE")]
		public _X937_20_Bundle _X937_20_Bundle
		{
			get
			{
				return this.__X937_20_Bundle.Entity;
			}
			set
			{
				_X937_20_Bundle previousValue = this.__X937_20_Bundle.Entity;
				if (((previousValue != value) 
							|| (this.__X937_20_Bundle.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this.__X937_20_Bundle.Entity = null;
						previousValue._X937_31_ReturnItems.Remove(this);
					}
					this.__X937_20_Bundle.Entity = value;
					if ((value != null))
					{
						value._X937_31_ReturnItems.Add(this);
						this._BundleID = value.BundleID;
					}
					else
					{
						this._BundleID = default(Nullable<int>);
					}
					this.SendPropertyChanged("_X937_20_Bundle");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void attach__X937_32_ReturnAddendumAs(_X937_32_ReturnAddendumA entity)
		{
			this.SendPropertyChanging();
			entity._X937_31_ReturnItem = this;
		}
		
		private void detach__X937_32_ReturnAddendumAs(_X937_32_ReturnAddendumA entity)
		{
			this.SendPropertyChanging();
			entity._X937_31_ReturnItem = null;
		}
		
		private void attach__X937_35_ReturnAddendumDs(_X937_35_ReturnAddendumD entity)
		{
			this.SendPropertyChanging();
			entity._X937_31_ReturnItem = this;
		}
		
		private void detach__X937_35_ReturnAddendumDs(_X937_35_ReturnAddendumD entity)
		{
			this.SendPropertyChanging();
			entity._X937_31_ReturnItem = null;
		}
	}
}
#pragma warning restore 1591
