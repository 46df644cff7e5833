/*
 * A LINQ to SQL entity for one row of table dbo.[_X937_10_CashLetter], with a typed property for
 * each column. Every property setter raises PropertyChanging before it writes its field and
 * PropertyChanged after, so a change tracker listening to these events sees each edit. The row
 * links to many _X937_20_Bundle rows through CLID, and to one parent _X937_01_File through FileID.
 * Setters and collection callbacks keep both sides of each link in step. Once the parent reference
 * has been loaded or assigned, FileID follows that parent and can no longer be set on its own.
 */
namespace MelsaRia.X9SQL {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;
    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.[_X937_10_CashLetter]")]
	class _X937_10_CashLetter : INotifyPropertyChanging, INotifyPropertyChanged {
		
		/// <summary>
		/// One shared instance serves every PropertyChanging event; its property name is empty, so
		/// listeners learn that the object is about to change but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _CLID;
		
		private int _FileID;
		
		private string _CollectionTypeIndicator;
		
		private string _DestRoutingNum;
		
		private string _ECERoutingNum;
		
		private System.Nullable<System.DateTime> _BusinessDt;
		
		private System.Nullable<System.DateTime> _CreationDttm;
		
		private System.Nullable<int> _CreationTime;
		
		private System.Nullable<char> _RecordTypeIndicator;
		
		private System.Nullable<char> _DocTypIndicator;
		
		private string _CashLetterID;
		
		private string _ContactName;
		
		private string _ContactPhoneNum;
		
		private System.Nullable<char> _FedWorkType;
		
		private System.Nullable<char> _UserField;
		
		private System.Nullable<char> _Reserved;
		
		private System.Nullable<char> _ReturnsIndicator;
		
		/// <summary>
		/// Child bundles, created in the constructor with attach and detach callbacks, so adding or
		/// removing a bundle also updates that bundle's back reference.
		/// </summary>
		private EntitySet<_X937_20_Bundle> __X937_20_Bundles;
		
		/// <summary>
		/// Starts as the default value, with nothing loaded or assigned; while it stays that way,
		/// the FileID setter accepts new values.
		/// </summary>
		private EntityRef<_X937_01_File> __X937_01_File;
		
		public _X937_10_CashLetter() {
			// The callbacks must be wired here, before any bundle is added, or added bundles would
			// not get their back reference set.
			this.__X937_20_Bundles = new EntitySet<_X937_20_Bundle>(new Action<_X937_20_Bundle>(this.attach__X937_20_Bundles), new Action<_X937_20_Bundle>(this.detach__X937_20_Bundles));
			this.__X937_01_File = default(EntityRef<_X937_01_File>);
		}
		
        /// <summary>
        /// The database generates this identity key; AutoSync.OnInsert reads the generated value
        /// back into _CLID after an insert, so a new row reads 0 until it is submitted.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CLID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int CLID {
			get {
				return this._CLID;
			}
			set {
				// Skipping equal values means reassigning the same value raises no events; the
				// Changing event fires before the write so listeners can still read the old value.
				if ((this._CLID != value)) {
					this.SendPropertyChanging();
					this._CLID = value;
					this.SendPropertyChanged("CLID");
				}
			}
		}
		
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileID", DbType="Int NOT NULL")]
		public int FileID {
			get {
				return this._FileID;
			}
			set {
				if ((this._FileID != value)) {
                    // Once the parent is loaded or assigned, changing FileID directly throws, so
                    // move the row by setting _X937_01_File instead. Assigning the value it
                    // already holds never reaches this check.
                    if (this.__X937_01_File.HasLoadedOrAssignedValue) {
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
					this.SendPropertyChanging();
					this._FileID = value;
					this.SendPropertyChanged("FileID");
				}
			}
		}
		
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionTypeIndicator", DbType="VarChar(2)")]
		public string CollectionTypeIndicator {
			get {
				return this._CollectionTypeIndicator;
			}
			set {
				if ((this._CollectionTypeIndicator != value)) {
					this.SendPropertyChanging();
					this._CollectionTypeIndicator = value;
					this.SendPropertyChanged("CollectionTypeIndicator");
				}
			}
		}
		
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DestRoutingNum", DbType="VarChar(9)")]
		public string DestRoutingNum {
			get {
				return this._DestRoutingNum;
			}
			set {
				if ((this._DestRoutingNum != value)) {
					this.SendPropertyChanging();
					this._DestRoutingNum = value;
					this.SendPropertyChanged("DestRoutingNum");
				}
			}
		}
		
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ECERoutingNum", DbType="VarChar(9)")]
		public string ECERoutingNum {
			get {
				return this._ECERoutingNum;
			}
			set {
				if ((this._ECERoutingNum != value)) {
					this.SendPropertyChanging();
					this._ECERoutingNum = value;
					this.SendPropertyChanged("ECERoutingNum");
				}
			}
		}
		
        /// <summary>
        /// SmallDateTime keeps only minutes and covers 1900-01-01 through 2079-06-06, so a value
        /// outside that range fails when written to the database.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BusinessDt", DbType="SmallDateTime")]
		public System.Nullable<System.DateTime> BusinessDt {
			get {
				return this._BusinessDt;
			}
			set {
				if ((this._BusinessDt != value)) {
					this.SendPropertyChanging();
					this._BusinessDt = value;
					this.SendPropertyChanged("BusinessDt");
				}
			}
		}
		
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreationDttm", DbType="SmallDateTime")]
		public System.Nullable<System.DateTime> CreationDttm {
			get {
				return this._CreationDttm;
			}
			set {
				if ((this._CreationDttm != value)) {
					this.SendPropertyChanging();
					this._CreationDttm = value;
					this.SendPropertyChanged("CreationDttm");
				}
			}
		}
		
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreationTime", DbType="Int")]
		public System.Nullable<int> CreationTime {
			get {
				return this._CreationTime;
			}
			set {
				if ((this._CreationTime != value)) {
					this.SendPropertyChanging();
					this._CreationTime = value;
					this.SendPropertyChanged("CreationTime");
				}
			}
		}
		
        /// <summary>
        /// A nullable char mapped to VarChar(1): null is stored as NULL, and any other value is a
        /// single character.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecordTypeIndicator", DbType="VarChar(1)")]
		public System.Nullable<char> RecordTypeIndicator {
			get {
				return this._RecordTypeIndicator;
			}
			set {
				if ((this._RecordTypeIndicator != value)) {
					this.SendPropertyChanging();
					this._RecordTypeIndicator = value;
					this.SendPropertyChanged("RecordTypeIndicator");
				}
			}
		}
		
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DocTypIndicator", DbType="VarChar(1)")]
		public System.Nullable<char> DocTypIndicator {
			get {
				return this._DocTypIndicator;
			}
			set {
				if ((this._DocTypIndicator != value)) {
					this.SendPropertyChanging();
					this._DocTypIndicator = value;
					this.SendPropertyChanged("DocTypIndicator");
				}
			}
		}
		
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CashLetterID", DbType="VarChar(8)")]
		public string CashLetterID {
			get {
				return this._CashLetterID;
			}
			set {
				if ((this._CashLetterID != value)) {
					this.SendPropertyChanging();
					this._CashLetterID = value;
					this.SendPropertyChanged("CashLetterID");
				}
			}
		}
		
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactName", DbType="VarChar(14)")]
		public string ContactName {
			get {
				return this._ContactName;
			}
			set {
				if ((this._ContactName != value)) {
					this.SendPropertyChanging();
					this._ContactName = value;
					this.SendPropertyChanged("ContactName");
				}
			}
		}
		
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactPhoneNum", DbType="VarChar(10)")]
		public string ContactPhoneNum {
			get {
				return this._ContactPhoneNum;
			}
			set {
				if ((this._ContactPhoneNum != value)) {
					this.SendPropertyChanging();
					this._ContactPhoneNum = value;
					this.SendPropertyChanged("ContactPhoneNum");
				}
			}
		}
		
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FedWorkType", DbType="VarChar(1)")]
		public System.Nullable<char> FedWorkType {
			get {
				return this._FedWorkType;
			}
			set {
				if ((this._FedWorkType != value)) {
					this.SendPropertyChanging();
					this._FedWorkType = value;
					this.SendPropertyChanged("FedWorkType");
				}
			}
		}
		
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserField", DbType="VarChar(1)")]
		public System.Nullable<char> UserField {
			get {
				return this._UserField;
			}
			set {
				if ((this._UserField != value)) {
					this.SendPropertyChanging();
					this._UserField = value;
					this.SendPropertyChanged("UserField");
				}
			}
		}
		
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reserved", DbType="VarChar(1)")]
		public System.Nullable<char> Reserved {
			get {
				return this._Reserved;
			}
			set {
				if ((this._Reserved != value)) {
					this.SendPropertyChanging();
					this._Reserved = value;
					this.SendPropertyChanged("Reserved");
				}
			}
		}
		
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReturnsIndicator", DbType="VarChar(1)")]
		public System.Nullable<char> ReturnsIndicator {
			get {
				return this._ReturnsIndicator;
			}
			set {
				if ((this._ReturnsIndicator != value)) {
					this.SendPropertyChanging();
					this._ReturnsIndicator = value;
					this.SendPropertyChanged("ReturnsIndicator");
				}
			}
		}
		
        /// <summary>
        /// Both keys are named CLID: each bundle's CLID column points back to this row's CLID.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="_X937_10_CashLetter__X937_20_Bundle", Storage="__X937_20_Bundles", ThisKey="CLID", OtherKey="CLID")]
		public EntitySet<_X937_20_Bundle> _X937_20_Bundles {
			get {
				return this.__X937_20_Bundles;
			}
			set {
				// Assign replaces the contents of the existing set rather than swapping in another
				// set object, so the attach and detach callbacks wired in the constructor stay in
				// effect.
				this.__X937_20_Bundles.Assign(value);
			}
		}
		
        /// <summary>
        /// With DeleteOnNull, setting this reference to null marks the row for deletion at submit
        /// instead of leaving a row with no parent; CASCADE describes the database rule, where
        /// deleting the file deletes its cash letters.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="_X937_01_File__X937_10_CashLetter", Storage="__X937_01_File", ThisKey="FileID", OtherKey="FileID", IsForeignKey=true, DeleteOnNull=true, DeleteRule="CASCADE")]
		public _X937_01_File _X937_01_File {
			get {
				return this.__X937_01_File.Entity;
			}
			set {
				_X937_01_File previousValue = this.__X937_01_File.Entity;
				// The second test lets the first assignment go through even when the value equals
				// the current unloaded entity, for example null, so the reference becomes
				// assigned.
				if (((previousValue != value) 
							|| (this.__X937_01_File.HasLoadedOrAssignedValue == false))) {
					this.SendPropertyChanging();
					// The old link is cleared on this side before this row leaves the old parent's
					// collection, so the reference is already null while that collection changes.
					if ((previousValue != null)) {
						this.__X937_01_File.Entity = null;
						previousValue._X937_10_CashLetters.Remove(this);
					}
					this.__X937_01_File.Entity = value;
					if ((value != null)) {
						value._X937_10_CashLetters.Add(this);
						// The key is written to the field, not through FileID, whose setter would
						// now throw because the reference has an assigned value. A parent whose
						// FileID is 7 sets _FileID to 7.
						this._FileID = value.FileID;
					}
					else {
						// Clearing the parent resets the key to 0; the row will not be saved under
						// that key, because DeleteOnNull marks it for deletion.
						this._FileID = default(int);
					}
					this.SendPropertyChanged("_X937_01_File");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Every setter calls this before writing, and it reuses the shared empty event args.
		/// </summary>
		protected virtual void SendPropertyChanging() {
			if ((this.PropertyChanging != null)) {
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// New event args are created on each call to carry the name of the property that changed.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName) {
			if ((this.PropertyChanged != null)) {
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
 
		/// <summary>
		/// Runs when a bundle enters the set: this row raises its Changing event, then the bundle's
		/// back reference is set to this row so both sides agree.
		/// </summary>
		private void attach__X937_20_Bundles(_X937_20_Bundle entity) {
			this.SendPropertyChanging();
			entity._X937_10_CashLetter = this;
		}
		
		/// <summary>
		/// Runs when a bundle leaves the set: the bundle's back reference is set to null, and this
		/// row raises its Changing event first.
		/// </summary>
		private void detach__X937_20_Bundles(_X937_20_Bundle entity) {
			this.SendPropertyChanging();
			entity._X937_10_CashLetter = null;
		}
	}
}
#pragma warning restore 1591
