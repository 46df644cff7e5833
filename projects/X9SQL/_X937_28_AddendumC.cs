/*
 * Maps one row of the _X937_28_AddendumC table to a LINQ to SQL entity linked to its parent
 * _X937_25_Item. Every column property follows the same pattern: an equal value is ignored;
 * otherwise PropertyChanging is raised, the backing field is written, and PropertyChanged is
 * raised with the property name, which is how a DataContext detects edits. The _ItemID field is
 * shared by the ItemID key and the _X937_25_Item reference. Setting the reference keeps the item's
 * _X937_28_AddendumCs collection and the key in step, and once it is set, ItemID can no longer be
 * changed directly.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace MelsaRia.X9SQL
{
    [Table(Name = "dbo.[_X937_28_AddendumC]")]
    class _X937_28_AddendumC: INotifyPropertyChanging, INotifyPropertyChanged
    {

        /// <summary>
        /// Shared PropertyChanging argument with an empty name, reused for every property, so
        /// handlers cannot tell which column is changing.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// Primary key produced by the IDENTITY column; it is 0 on an object that has not been
        /// inserted.
        /// </summary>
        private int _AddendCID;

        /// <summary>
        /// Key of the parent item; kept consistent with __X937_25_Item by the association setter.
        /// </summary>
        private int _ItemID;

        private System.Nullable<byte> _AddendRecordNum;

        private string _EndorsingRoutingNum;

        private System.Nullable<System.DateTime> _EndorsingBankDt;

        private string _EndorsingSeqNum;

        /// <summary>
        /// Nullable char over a VarChar(1) column, where null means a NULL value; the other
        /// indicator fields here use the same mapping.
        /// </summary>
        private System.Nullable<char> _TruncationIndicator;

        private System.Nullable<char> _EndorsingConversionIndicator;

        private System.Nullable<char> _EndorsingCorrectionIndicator;

        private System.Nullable<char> _ReturnReason;

        /// <summary>
        /// Unlike the single-character indicators, this field is a string of up to 15 characters,
        /// as the VarChar(15) column declares.
        /// </summary>
        private string _UserField;

        private string _Reserved;

        /// <summary>
        /// Non-nullable bool over a Bit NOT NULL column, so a new object defaults to false instead
        /// of NULL.
        /// </summary>
        private bool _IsInternal;

        /// <summary>
        /// Reference to the parent item, empty until it is loaded or assigned; its
        /// HasLoadedOrAssignedValue flag drives the check in the ItemID setter.
        /// </summary>
        private EntityRef<_X937_25_Item> __X937_25_Item;

        public _X937_28_AddendumC()
        {
            this.__X937_25_Item = default(EntityRef<_X937_25_Item>);
        }

        /// <summary>
        /// The identity is generated on insert and read back into this property by LINQ to SQL
        /// because of AutoSync.OnInsert.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddendCID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int AddendCID
        {
            get
            {
                return this._AddendCID;
            }
            set
            {
                if ((this._AddendCID != value))
                {
                    // Raised before the write so a change tracker can take its snapshot of the
                    // unmodified object.
                    this.SendPropertyChanging();
                    this._AddendCID = value;
                    this.SendPropertyChanged("AddendCID");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ItemID", DbType="Int NOT NULL")]
        public int ItemID
        {
            get
            {
                return this._ItemID;
            }
            set
            {
                if ((this._ItemID != value))
                {
                    // A direct key change after the parent reference is set would make the key
                    // disagree with the referenced item, so it is rejected; the parent must be
                    // reassigned through _X937_25_Item.
                    if (this.__X937_25_Item.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._ItemID = value;
                    this.SendPropertyChanged("ItemID");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddendRecordNum", DbType="TinyInt")]
        public System.Nullable<byte> AddendRecordNum
        {
            get
            {
                return this._AddendRecordNum;
            }
            set
            {
                // Nullable byte over a TinyInt column, so values run from 0 to 255 or null.
                if ((this._AddendRecordNum != value))
                {
                    this.SendPropertyChanging();
                    this._AddendRecordNum = value;
                    this.SendPropertyChanged("AddendRecordNum");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EndorsingRoutingNum", DbType="VarChar(9)")]
        public string EndorsingRoutingNum
        {
            get
            {
                return this._EndorsingRoutingNum;
            }
            set
            {
                if ((this._EndorsingRoutingNum != value))
                {
                    this.SendPropertyChanging();
                    this._EndorsingRoutingNum = value;
                    this.SendPropertyChanged("EndorsingRoutingNum");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EndorsingBankDt", DbType="SmallDateTime")]
        public System.Nullable<System.DateTime> EndorsingBankDt
        {
            get
            {
                return this._EndorsingBankDt;
            }
            set
            {
                if ((this._EndorsingBankDt != value))
                {
                    this.SendPropertyChanging();
                    this._EndorsingBankDt = value;
                    this.SendPropertyChanged("EndorsingBankDt");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EndorsingSeqNum", DbType="VarChar(15)")]
        public string EndorsingSeqNum
        {
            get
            {
                return this._EndorsingSeqNum;
            }
            set
            {
                if ((this._EndorsingSeqNum != value))
                {
                    this.SendPropertyChanging();
                    this._EndorsingSeqNum = value;
                    this.SendPropertyChanged("EndorsingSeqNum");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TruncationIndicator", DbType="VarChar(1)")]
        public System.Nullable<char> TruncationIndicator
        {
            get
            {
                return this._TruncationIndicator;
            }
            set
            {
                if ((this._TruncationIndicator != value))
                {
                    this.SendPropertyChanging();
                    this._TruncationIndicator = value;
                    this.SendPropertyChanged("TruncationIndicator");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EndorsingConversionIndicator", DbType="VarChar(1)")]
        public System.Nullable<char> EndorsingConversionIndicator
        {
            get
            {
                return this._EndorsingConversionIndicator;
            }
            set
            {
                if ((this._EndorsingConversionIndicator != value))
                {
                    this.SendPropertyChanging();
                    this._EndorsingConversionIndicator = value;
                    this.SendPropertyChanged("EndorsingConversionIndicator");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EndorsingCorrectionIndicator", DbType="VarChar(1)")]
        public System.Nullable<char> EndorsingCorrectionIndicator
        {
            get
            {
                return this._EndorsingCorrectionIndicator;
            }
            set
            {
                if ((this._EndorsingCorrectionIndicator != value))
                {
                    this.SendPropertyChanging();
                    this._EndorsingCorrectionIndicator = value;
                    this.SendPropertyChanged("EndorsingCorrectionIndicator");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReturnReason", DbType="VarChar(1)")]
        public System.Nullable<char> ReturnReason
        {
            get
            {
                return this._ReturnReason;
            }
            set
            {
                if ((this._ReturnReason != value))
                {
                    this.SendPropertyChanging();
                    this._ReturnReason = value;
                    this.SendPropertyChanged("ReturnReason");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserField", DbType="VarChar(15)")]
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
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reserved", DbType="VarChar(15)")]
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
        
        /// <summary>
        /// Bit NOT NULL in the database matches the plain bool here; a null can never reach this
        /// column from this property.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsInternal", DbType="Bit NOT NULL")]
        public bool IsInternal
        {
            get
            {
                return this._IsInternal;
            }
            set
            {
                if ((this._IsInternal != value))
                {
                    this.SendPropertyChanging();
                    this._IsInternal = value;
                    this.SendPropertyChanged("IsInternal");
                }
            }
        }
        
        /// <summary>
        /// Setting this reference to null schedules the addendum for deletion on SubmitChanges
        /// because of DeleteOnNull. ThisKey and OtherKey join this row's ItemID to the item's
        /// ItemID.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="_X937_25_Item__X937_28_AddendumC", Storage="__X937_25_Item", ThisKey="ItemID", OtherKey="ItemID", IsForeignKey=true, DeleteOnNull=true, DeleteRule="CASCADE")]
        public _X937_25_Item _X937_25_Item
        {
            get
            {
                return this.__X937_25_Item.Entity;
            }
            set
            {
                // Accessing Entity may trigger a deferred load of the current parent before it is
                // compared.
                _X937_25_Item previousValue = this.__X937_25_Item.Entity;
                // Runs when the parent differs, or when nothing has been loaded or assigned yet,
                // so even an initial null assignment resets the key and marks the reference as
                // assigned.
                if (((previousValue != value) 
                            || (this.__X937_25_Item.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        // Detaches this side first, then removes this object from the old parent's
                        // collection, so both sides agree that the link is gone before the new
                        // parent is attached.
                        this.__X937_25_Item.Entity = null;
                        previousValue._X937_28_AddendumCs.Remove(this);
                    }
                    this.__X937_25_Item.Entity = value;
                    if ((value != null))
                    {
                        value._X937_28_AddendumCs.Add(this);
                        // The key is copied into the field directly because going through ItemID
                        // would now throw. For example, a parent with ItemID 7 leaves _ItemID
                        // equal to 7.
                        this._ItemID = value.ItemID;
                    }
                    else
                    {
                        // Clearing the parent resets the key to 0.
                        this._ItemID = default(int);
                    }
                    this.SendPropertyChanged("_X937_25_Item");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is subscribed; derived classes can override it.
        /// </summary>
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
                // The name passed here matches the property name, or "_X937_25_Item" for the
                // association, so data binding can refresh the right member.
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
