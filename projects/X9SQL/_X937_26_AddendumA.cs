/*
 * Maps one row of the _X937_26_AddendumA table to an object for LINQ to SQL, with one property per
 * column and a reference to the owning _X937_25_Item row. Each column setter ignores an equal
 * value, raises PropertyChanging before storing and PropertyChanged after, so a DataContext
 * listening to these events can mark the row as modified. The ItemID property and the
 * _X937_25_Item reference share the _ItemID field. Assigning the reference copies the item's key
 * and updates that item's _X937_26_AddendumAs collection, and after that the ItemID setter refuses
 * changes.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace MelsaRia.X9SQL
{
    [Table(Name = "dbo.[_X937_26_AddendumA]")]
    class _X937_26_AddendumA: INotifyPropertyChanging, INotifyPropertyChanged
    {

        /// <summary>
        /// One shared instance with an empty property name is passed on every PropertyChanging
        /// event, so listeners learn that some property is about to change but not which one, and
        /// no object is allocated per set.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// Identity key assigned by the database; it stays 0 on a new object until the row is
        /// inserted and the value is read back.
        /// </summary>
        private int _AddendAID;

        /// <summary>
        /// Foreign key to the owning item, written either by the ItemID setter or directly by the
        /// _X937_25_Item setter, which bypasses that setter's check.
        /// </summary>
        private int _ItemID;

        private System.Nullable<byte> _AddendRecordNum;

        private string _BOFDRoutingNum;

        private System.Nullable<System.DateTime> _BOFDBusinessDt;

        private string _BOFDSeqNum;

        private string _BOFDDepAccntNum;

        private string _BOFDBranch;

        private string _PayeeName;

        /// <summary>
        /// Single-character indicators are held as nullable char while the column is VarChar(1);
        /// null stands for a NULL column value.
        /// </summary>
        private System.Nullable<char> _TruncationIndicator;

        private System.Nullable<char> _BOFDConversionIndicator;

        private System.Nullable<char> _BOFDCorrectionIndicator;

        private System.Nullable<char> _UserField;

        private string _Reserved;

        /// <summary>
        /// Holder for the parent item. It starts empty, so HasLoadedOrAssignedValue is false until
        /// the item is read from the database or assigned.
        /// </summary>
        private EntityRef<_X937_25_Item> __X937_25_Item;

        public _X937_26_AddendumA()
        {
            this.__X937_25_Item = default(EntityRef<_X937_25_Item>);
        }

        /// <summary>
        /// IsDbGenerated together with AutoSync.OnInsert makes LINQ to SQL copy the generated
        /// identity back into this property after SubmitChanges inserts the row.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddendAID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int AddendAID
        {
            get
            {
                return this._AddendAID;
            }
            set
            {
                if ((this._AddendAID != value))
                {
                    // The changing event fires before the field is written so a tracker can
                    // capture the original values first; reversing the order would record the new
                    // value as the original.
                    this.SendPropertyChanging();
                    this._AddendAID = value;
                    this.SendPropertyChanged("AddendAID");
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
                    // Once the parent item is loaded or assigned, the key can only move through
                    // the _X937_25_Item property, because changing the number alone would leave
                    // the reference pointing at a different item. Setting the same value does not
                    // throw, because the equality test runs first.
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
                // Comparison is on nullable values: null against 0 counts as a change, while null
                // against null fires no events.
                if ((this._AddendRecordNum != value))
                {
                    this.SendPropertyChanging();
                    this._AddendRecordNum = value;
                    this.SendPropertyChanged("AddendRecordNum");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BOFDRoutingNum", DbType="VarChar(9)")]
        public string BOFDRoutingNum
        {
            get
            {
                return this._BOFDRoutingNum;
            }
            set
            {
                if ((this._BOFDRoutingNum != value))
                {
                    this.SendPropertyChanging();
                    this._BOFDRoutingNum = value;
                    this.SendPropertyChanged("BOFDRoutingNum");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BOFDBusinessDt", DbType="SmallDateTime")]
        public System.Nullable<System.DateTime> BOFDBusinessDt
        {
            get
            {
                return this._BOFDBusinessDt;
            }
            set
            {
                if ((this._BOFDBusinessDt != value))
                {
                    this.SendPropertyChanging();
                    this._BOFDBusinessDt = value;
                    this.SendPropertyChanged("BOFDBusinessDt");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BOFDSeqNum", DbType="VarChar(15)")]
        public string BOFDSeqNum
        {
            get
            {
                return this._BOFDSeqNum;
            }
            set
            {
                if ((this._BOFDSeqNum != value))
                {
                    this.SendPropertyChanging();
                    this._BOFDSeqNum = value;
                    this.SendPropertyChanged("BOFDSeqNum");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BOFDDepAccntNum", DbType="VarChar(18)")]
        public string BOFDDepAccntNum
        {
            get
            {
                return this._BOFDDepAccntNum;
            }
            set
            {
                if ((this._BOFDDepAccntNum != value))
                {
                    this.SendPropertyChanging();
                    this._BOFDDepAccntNum = value;
                    this.SendPropertyChanged("BOFDDepAccntNum");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BOFDBranch", DbType="VarChar(5)")]
        public string BOFDBranch
        {
            get
            {
                return this._BOFDBranch;
            }
            set
            {
                if ((this._BOFDBranch != value))
                {
                    this.SendPropertyChanging();
                    this._BOFDBranch = value;
                    this.SendPropertyChanged("BOFDBranch");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PayeeName", DbType="VarChar(15)")]
        public string PayeeName
        {
            get
            {
                return this._PayeeName;
            }
            set
            {
                if ((this._PayeeName != value))
                {
                    this.SendPropertyChanging();
                    this._PayeeName = value;
                    this.SendPropertyChanged("PayeeName");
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
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BOFDConversionIndicator", DbType="VarChar(1)")]
        public System.Nullable<char> BOFDConversionIndicator
        {
            get
            {
                return this._BOFDConversionIndicator;
            }
            set
            {
                if ((this._BOFDConversionIndicator != value))
                {
                    this.SendPropertyChanging();
                    this._BOFDConversionIndicator = value;
                    this.SendPropertyChanged("BOFDConversionIndicator");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BOFDCorrectionIndicator", DbType="VarChar(1)")]
        public System.Nullable<char> BOFDCorrectionIndicator
        {
            get
            {
                return this._BOFDCorrectionIndicator;
            }
            set
            {
                if ((this._BOFDCorrectionIndicator != value))
                {
                    this.SendPropertyChanging();
                    this._BOFDCorrectionIndicator = value;
                    this.SendPropertyChanged("BOFDCorrectionIndicator");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserField", DbType="VarChar(1)")]
        public System.Nullable<char> UserField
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
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reserved", DbType="VarChar(3)")]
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
        /// DeleteOnNull means that setting this reference to null marks the addendum for deletion
        /// at the next SubmitChanges instead of leaving a row with no item. DeleteRule records the
        /// CASCADE rule for a database created from this mapping.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="_X937_25_Item__X937_26_AddendumA", Storage="__X937_25_Item", ThisKey="ItemID", OtherKey="ItemID", IsForeignKey=true, DeleteOnNull=true, DeleteRule="CASCADE")]
        public _X937_25_Item _X937_25_Item
        {
            get
            {
                return this.__X937_25_Item.Entity;
            }
            set
            {
                // Reading Entity can load the parent from the database if it has not been fetched
                // yet.
                _X937_25_Item previousValue = this.__X937_25_Item.Entity;
                // The second test lets the assignment run even when it equals the current unloaded
                // value, so assigning null to a fresh object still marks the reference as assigned
                // and resets _ItemID.
                if (((previousValue != value) 
                            || (this.__X937_25_Item.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        // The reference is cleared before removal from the old item's collection,
                        // so anything that the removal triggers already sees this side detached.
                        this.__X937_25_Item.Entity = null;
                        previousValue._X937_26_AddendumAs.Remove(this);
                    }
                    this.__X937_25_Item.Entity = value;
                    if ((value != null))
                    {
                        value._X937_26_AddendumAs.Add(this);
                        // Written to the field rather than through ItemID, because the reference
                        // now has an assigned value and the ItemID setter would throw. For
                        // example, assigning an item whose ItemID is 42 sets _ItemID to 42.
                        this._ItemID = value.ItemID;
                    }
                    else
                    {
                        // With no parent, the key falls back to 0, the default for int.
                        this._ItemID = default(int);
                    }
                    this.SendPropertyChanged("_X937_25_Item");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when at least one handler is attached; it is virtual, so a derived
        /// class can override it.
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
                // A new args object is built on each call to carry the property name, including
                // "_X937_25_Item" for the association.
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
