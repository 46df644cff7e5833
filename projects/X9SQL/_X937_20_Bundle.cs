/*
 * Maps one row of dbo.[_X937_20_Bundle] for LINQ to SQL and links it both ways to related
 * entities. It points up to one _X937_10_CashLetter through CLID, and down to collections of
 * _X937_25_Item and _X937_31_ReturnItem through BundleID. The constructor wires each child
 * collection to attach and detach callbacks, so adding a child sets the child's back reference and
 * removing it clears that reference. The cash-letter property keeps the reference, CLID and the
 * cash letter's bundle collection in step. The CLID setter refuses direct changes once that
 * reference is set.
 */
namespace MelsaRia.X9SQL
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.[_X937_20_Bundle]")]
	internal class _X937_20_Bundle : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Reused by every setter and by the attach and detach callbacks; it carries no property
		/// name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _BundleID;
		
		private int _CLID;
		
		private string _CollectionTypeIndicator;
		
		private string _DestRoutingNum;
		
		private string _InstRoutingNum;
		
		private System.Nullable<System.DateTime> _BusinessDt;
		
		private System.Nullable<System.DateTime> _CreationDt;
		
		private string _X937BundleID;
		
		private string _SequenceNum;
		
		private string _CycleNum;
		
		private string _ReturnRoutingNum;
		
		private string _UserField;
		
		private string _Reserved;

		/// <summary>
		/// These child collections are keyed by BundleID. They are created in the constructor and
		/// afterwards only refilled through Assign.
		/// </summary>
		private EntitySet<_X937_31_ReturnItem> __X937_31_ReturnItems;

		private EntitySet<_X937_25_Item> __X937_25_Items;

		/// <summary>
		/// Holds the parent cash letter. HasLoadedOrAssignedValue separates "nothing loaded or
		/// assigned yet" from an assigned null.
		/// </summary>
		private EntityRef<_X937_10_CashLetter> __X937_10_CashLetter;

		public _X937_20_Bundle()
		{
			// Passing the attach and detach methods makes each Add or Remove on the set update the
			// child's _X937_20_Bundle property.
			this.__X937_31_ReturnItems = new System.Data.Linq.EntitySet<_X937_31_ReturnItem>(new System.Action<_X937_31_ReturnItem>(this.attach__X937_31_ReturnItems), new System.Action<_X937_31_ReturnItem>(this.detach__X937_31_ReturnItems));
			this.__X937_25_Items = new System.Data.Linq.EntitySet<_X937_25_Item>(new System.Action<_X937_25_Item>(this.attach__X937_25_Items), new System.Action<_X937_25_Item>(this.detach__X937_25_Items));
			// A default EntityRef has no loaded or assigned value, so the first assignment to
			// _X937_10_CashLetter runs its full body, even for null.
			this.__X937_10_CashLetter = default(EntityRef<_X937_10_CashLetter>);
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BundleID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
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
					this.SendPropertyChanging();
					this._BundleID = value;
					this.SendPropertyChanged("BundleID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CLID", DbType="Int NOT NULL")]
		public int CLID
		{
			get
			{
				return this._CLID;
			}
			set
			{
				if ((this._CLID != value))
				{
					// Once the cash letter reference has been loaded or assigned, the key may only
					// change through _X937_10_CashLetter. Writing CLID directly would leave the
					// key and the reference naming different cash letters, so this throws.
					if (this.__X937_10_CashLetter.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CLID = value;
					this.SendPropertyChanged("CLID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionTypeIndicator", DbType="VarChar(2)")]
		public string CollectionTypeIndicator
		{
			get
			{
				return this._CollectionTypeIndicator;
			}
			set
			{
				if ((this._CollectionTypeIndicator != value))
				{
					this.SendPropertyChanging();
					this._CollectionTypeIndicator = value;
					this.SendPropertyChanged("CollectionTypeIndicator");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DestRoutingNum", DbType="VarChar(9)")]
		public string DestRoutingNum
		{
			get
			{
				return this._DestRoutingNum;
			}
			set
			{
				if ((this._DestRoutingNum != value))
				{
					this.SendPropertyChanging();
					this._DestRoutingNum = value;
					this.SendPropertyChanged("DestRoutingNum");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InstRoutingNum", DbType="VarChar(9)")]
		public string InstRoutingNum
		{
			get
			{
				return this._InstRoutingNum;
			}
			set
			{
				if ((this._InstRoutingNum != value))
				{
					this.SendPropertyChanging();
					this._InstRoutingNum = value;
					this.SendPropertyChanged("InstRoutingNum");
				}
			}
		}
		
		/// <summary>
		/// SmallDateTime stores times to the nearest minute and covers a narrower range than
		/// DateTime, so seconds are not kept.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BusinessDt", DbType="SmallDateTime")]
		public System.Nullable<System.DateTime> BusinessDt
		{
			get
			{
				return this._BusinessDt;
			}
			set
			{
				if ((this._BusinessDt != value))
				{
					this.SendPropertyChanging();
					this._BusinessDt = value;
					this.SendPropertyChanged("BusinessDt");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreationDt", DbType="SmallDateTime")]
		public System.Nullable<System.DateTime> CreationDt
		{
			get
			{
				return this._CreationDt;
			}
			set
			{
				if ((this._CreationDt != value))
				{
					this.SendPropertyChanging();
					this._CreationDt = value;
					this.SendPropertyChanged("CreationDt");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_X937BundleID", DbType="VarChar(10)")]
		public string X937BundleID
		{
			get
			{
				return this._X937BundleID;
			}
			set
			{
				if ((this._X937BundleID != value))
				{
					this.SendPropertyChanging();
					this._X937BundleID = value;
					this.SendPropertyChanged("X937BundleID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SequenceNum", DbType="VarChar(4)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CycleNum", DbType="VarChar(2)")]
		public string CycleNum
		{
			get
			{
				return this._CycleNum;
			}
			set
			{
				if ((this._CycleNum != value))
				{
					this.SendPropertyChanging();
					this._CycleNum = value;
					this.SendPropertyChanged("CycleNum");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReturnRoutingNum", DbType="VarChar(9)")]
		public string ReturnRoutingNum
		{
			get
			{
				return this._ReturnRoutingNum;
			}
			set
			{
				if ((this._ReturnRoutingNum != value))
				{
					this.SendPropertyChanging();
					this._ReturnRoutingNum = value;
					this.SendPropertyChanged("ReturnRoutingNum");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserField", DbType="VarChar(5)")]
		public string UserField
		{
			get
			{
				return this._UserField;
			}
			set
			{
				if ((this._UserField != value))
				{
					this.SendPropertyChanging();
					this._UserField = value;
					this.SendPropertyChanged("UserField");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reserved", DbType="VarChar(12)")]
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
					this.SendPropertyChanging();
					this._Reserved = value;
					this.SendPropertyChanged("Reserved");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_X937_20_Bundle__X937_31_ReturnItem", Storage="__X937_31_ReturnItems", ThisKey="BundleID", OtherKey="BundleID")]
		public EntitySet<_X937_31_ReturnItem> _X937_31_ReturnItems
		{
			get
			{
				return this.__X937_31_ReturnItems;
			}
			set
			{
				// Assign replaces the contents of the existing set with the items in value. The
				// same set instance, with its attach and detach callbacks, stays in place.
				this.__X937_31_ReturnItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_X937_20_Bundle__X937_25_Item", Storage="__X937_25_Items", ThisKey="BundleID", OtherKey="BundleID")]
		public EntitySet<_X937_25_Item> _X937_25_Items
		{
			get
			{
				return this.__X937_25_Items;
			}
			set
			{
				this.__X937_25_Items.Assign(value);
			}
		}
		
		/// <summary>
		/// With DeleteOnNull=true, setting this reference to null and submitting deletes the bundle
		/// row instead of leaving it without a cash letter. CASCADE is the database delete rule
		/// recorded for this key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_X937_10_CashLetter__X937_20_Bundle", Storage="__X937_10_CashLetter", ThisKey="CLID", OtherKey="CLID", IsForeignKey=true, DeleteOnNull=true, DeleteRule="CASCADE")]
		public _X937_10_CashLetter _X937_10_CashLetter
		{
			get
			{
				return this.__X937_10_CashLetter.Entity;
			}
			set
			{
				_X937_10_CashLetter previousValue = this.__X937_10_CashLetter.Entity;
				// Proceeds when the value differs, or when nothing has been loaded or assigned
				// yet, so a first assignment of null is still recorded.
				if (((previousValue != value)
							|| (this.__X937_10_CashLetter.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove. If removal from the old cash
						// letter's collection calls back into this setter with null, it finds null
						// already stored and does nothing.
						this.__X937_10_CashLetter.Entity = null;
						previousValue._X937_20_Bundles.Remove(this);
					}
					// Stored before Add for the same reason: a callback that sets this property to
					// value finds it already equal and returns.
					this.__X937_10_CashLetter.Entity = value;
					if ((value != null))
					{
						value._X937_20_Bundles.Add(this);
						// Writes the field directly, bypassing the CLID setter, which would throw
						// now that the reference has a value. For example, assigning a cash letter
						// whose CLID is 7 makes CLID read 7.
						this._CLID = value.CLID;
					}
					else
					{
						// With no cash letter, CLID falls back to 0, the default int.
						this._CLID = default(int);
					}
					this.SendPropertyChanged("_X937_10_CashLetter");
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

		/// <summary>
		/// Called by Add on the return-item set: the bundle announces a change, then sets the
		/// item's _X937_20_Bundle to this bundle.
		/// </summary>
		private void attach__X937_31_ReturnItems(_X937_31_ReturnItem entity)
		{
			this.SendPropertyChanging();
			entity._X937_20_Bundle = this;
		}

		/// <summary>
		/// Called by Remove: announces a change, then clears the item's reference to this bundle.
		/// </summary>
		private void detach__X937_31_ReturnItems(_X937_31_ReturnItem entity)
		{
			this.SendPropertyChanging();
			entity._X937_20_Bundle = null;
		}

		private void attach__X937_25_Items(_X937_25_Item entity)
		{
			this.SendPropertyChanging();
			entity._X937_20_Bundle = this;
		}

		private void detach__X937_25_Items(_X937_25_Item entity)
		{
			this.SendPropertyChanging();
			entity._X937_20_Bundle = null;
		}
	}
}
#pragma warning restore 1591
