/*
 * Maps three SQL Server tables to LINQ to SQL entity classes. Two are addendum records, and each
 * addendum belongs to one return item. The third is a file control record that belongs to a file.
 * Each class keeps its column values in private fields. Every setter compares the new value with
 * the old one, raises PropertyChanging before the write and PropertyChanged after it, so a
 * tracking DataContext can record the original state and notice the change. Foreign key columns
 * are guarded: once the parent reference is loaded or assigned, writing the key directly throws,
 * so the key moves only through the parent property, which also keeps the parent's child
 * collection in step.
 */
namespace MelsaRia.X9SQL;

using global::System.Data.Linq;
using global::System.Data.Linq.Mapping;
using global::System.Diagnostics;
using global::System.Runtime.Serialization;

/// <summary>
/// Entity for one row of dbo.[_X937_32_ReturnAddendumA]; each row belongs to one
/// _X937_31_ReturnItem through the non-nullable ReturnItemID column, and the _X937_31_ReturnItem
/// property keeps that key and the parent reference in step.
/// </summary>
[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.[_X937_32_ReturnAddendumA]")]
internal class _X937_32_ReturnAddendumA : global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
{
    /// <summary>
    /// One instance is shared by every object of this class and every PropertyChanging call; its
    /// empty property name means the event only says that some property is about to change, never
    /// which one.
    /// </summary>
    private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs("");

    /// <summary>
    /// Backing store for the identity key; on a new object it stays 0 until the insert is submitted
    /// and the database value is read back.
    /// </summary>
    private int _RetAddendAID;

    /// <summary>
    /// Foreign key to the parent return item, written either by the ReturnItemID setter while no
    /// parent is loaded or assigned, or directly by the association setter.
    /// </summary>
    private int _ReturnItemID;

    /// <summary>
    /// Maps to TinyInt, so held values range from 0 to 255, with null standing for a NULL column.
    /// </summary>
    private global::System.Nullable<byte> _RetAddendARecordNum;

    /// <summary>
    /// The string fields are stored as given; nothing in this class trims them or checks them
    /// against the VarChar lengths named in their column attributes.
    /// </summary>
    private string _BOFDRoutingNum;

    /// <summary>
    /// The business date is kept as eight characters of text and is never parsed here, unlike
    /// EndorsingBankDt in the D addendum, which is a DateTime.
    /// </summary>
    private string _BOFDBusinessDate;

    private string _BOFDSequenceNum;

    private string _BOFDDepAccountNum;

    private string _BOFDDepBranch;

    private string _PayeeName;

    /// <summary>
    /// The single-character indicator fields are char? mapped to VarChar(1); null stands for a NULL
    /// column.
    /// </summary>
    private global::System.Nullable<global::System.Char> _TruncationIndicator;

    private global::System.Nullable<global::System.Char> _BOFDConversionIndicator;

    private global::System.Nullable<global::System.Char> _BOFDCorrectionIndicator;

    private global::System.Nullable<global::System.Char> _UserField;

    private string _Reserved;

    /// <summary>
    /// Holds the parent return item; a default EntityRef has no entity and reports
    /// HasLoadedOrAssignedValue as false until a DataContext loads one or the association setter
    /// assigns one.
    /// </summary>
    private global::System.Data.Linq.EntityRef<_X937_31_ReturnItem> __X937_31_ReturnItem;

    public _X937_32_ReturnAddendumA()
	{
        // Starts the parent reference empty, which leaves the ReturnItemID setter free to write
        // the key until a parent is attached.
        this.__X937_31_ReturnItem = default(global::System.Data.Linq.EntityRef<_X937_31_ReturnItem>);
    }

    /// <summary>
    /// Storage names the field, so LINQ to SQL reads and writes _RetAddendAID directly when
    /// materializing rows and when AutoSync.OnInsert copies the identity back after an insert;
    /// those writes raise no change events.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RetAddendAID", AutoSync=global::System.Data.Linq.Mapping.AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
    public int RetAddendAID
    {
        get
        {
            return this._RetAddendAID;
        }
        set
        {
            // Assigning the value already held raises no events, so a tracking DataContext sees no
            // change.
            if ((this._RetAddendAID != value))
            {
                // PropertyChanging fires before the field is written, so a listener such as the
                // change tracker still sees the old value at that moment; PropertyChanged then
                // fires with the property name after the write.
                this.SendPropertyChanging();
                this._RetAddendAID = value;
                this.SendPropertyChanged("RetAddendAID");
            }
        }
    }

    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReturnItemID", DbType="Int NOT NULL")]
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
                // Once a parent is loaded or assigned, the key may only change through the
                // _X937_31_ReturnItem property; for example, with a parent whose ReturnItemID is 5
                // attached, setting this to 6 throws ForeignKeyReferenceAlreadyHasValueException,
                // while assigning a parent whose key is 6 sets the field to 6.
                if (this.__X937_31_ReturnItem.HasLoadedOrAssignedValue)
                {
                    throw new global::System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                }
                this.SendPropertyChanging();
                this._ReturnItemID = value;
                this.SendPropertyChanged("ReturnItemID");
            }
        }
    }

    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RetAddendARecordNum", DbType="TinyInt")]
    public global::System.Nullable<byte> RetAddendARecordNum
    {
        get
        {
            return this._RetAddendARecordNum;
        }
        set
        {
            // Lifted comparison on byte?: null against null counts as equal, and null against any
            // number counts as different.
            if ((this._RetAddendARecordNum != value))
            {
                this.SendPropertyChanging();
                this._RetAddendARecordNum = value;
                this.SendPropertyChanged("RetAddendARecordNum");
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
            // String != compares contents, so a different string instance with the same characters
            // does not count as a change.
            if ((this._BOFDRoutingNum != value))
            {
                this.SendPropertyChanging();
                this._BOFDRoutingNum = value;
                this.SendPropertyChanged("BOFDRoutingNum");
            }
        }
    }

    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BOFDBusinessDate", DbType="VarChar(8)")]
    public string BOFDBusinessDate
    {
        get
        {
            return this._BOFDBusinessDate;
        }
        set
        {
            if ((this._BOFDBusinessDate != value))
            {
                this.SendPropertyChanging();
                this._BOFDBusinessDate = value;
                this.SendPropertyChanged("BOFDBusinessDate");
            }
        }
    }

    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BOFDSequenceNum", DbType="VarChar(15)")]
    public string BOFDSequenceNum
    {
        get
        {
            return this._BOFDSequenceNum;
        }
        set
        {
            if ((this._BOFDSequenceNum != value))
            {
                this.SendPropertyChanging();
                this._BOFDSequenceNum = value;
                this.SendPropertyChanged("BOFDSequenceNum");
            }
        }
    }

    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BOFDDepAccountNum", DbType="VarChar(18)")]
    public string BOFDDepAccountNum
    {
        get
        {
            return this._BOFDDepAccountNum;
        }
        set
        {
            if ((this._BOFDDepAccountNum != value))
            {
                this.SendPropertyChanging();
                this._BOFDDepAccountNum = value;
                this.SendPropertyChanged("BOFDDepAccountNum");
            }
        }
    }

    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BOFDDepBranch", DbType="VarChar(5)")]
    public string BOFDDepBranch
    {
        get
        {
            return this._BOFDDepBranch;
        }
        set
        {
            if ((this._BOFDDepBranch != value))
            {
                this.SendPropertyChanging();
                this._BOFDDepBranch = value;
                this.SendPropertyChanged("BOFDDepBranch");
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
    public global::System.Nullable<char> TruncationIndicator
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
    public global::System.Nullable<char> BOFDConversionIndicator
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
    public global::System.Nullable<char> BOFDCorrectionIndicator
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
    public global::System.Nullable<char> UserField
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
    /// Joins ReturnItemID here to ReturnItemID on the parent; DeleteOnNull means that setting this
    /// property to null marks a tracked addendum for deletion on submit instead of saving it
    /// without a parent, and the CASCADE rule describes the database removing addenda along with
    /// their return item.
    /// </summary>
    [global::System.Data.Linq.Mapping.AssociationAttribute(Name="_X937_31_ReturnItem__X937_32_ReturnAddendumA", Storage="__X937_31_ReturnItem", ThisKey="ReturnItemID", OtherKey="ReturnItemID", IsForeignKey=true, DeleteOnNull=true, DeleteRule="CASCADE")]
    public _X937_31_ReturnItem _X937_31_ReturnItem
    {
        get
        {
            return this.__X937_31_ReturnItem.Entity;
        }
        set
        {
            // The old parent is read first so this addendum can be detached from it before the new
            // parent is attached.
            _X937_31_ReturnItem previousValue = this.__X937_31_ReturnItem.Entity;
            // Runs when the parent actually changes, or when no parent has been loaded or assigned
            // yet, so even a first assignment that matches the current value marks the reference
            // as assigned.
            if (((previousValue != value) 
                        || (this.__X937_31_ReturnItem.HasLoadedOrAssignedValue == false)))
            {
                this.SendPropertyChanging();
                if ((previousValue != null))
                {
                    // The reference is cleared before the old parent's collection drops this
                    // addendum, so during that removal the addendum no longer points back at the
                    // old parent.
                    this.__X937_31_ReturnItem.Entity = null;
                    previousValue._X937_32_ReturnAddendumAs.Remove(this);
                }
                // The new parent is stored before being added to its collection, so during the Add
                // this addendum already points at it.
                this.__X937_31_ReturnItem.Entity = value;
                if ((value != null))
                {
                    value._X937_32_ReturnAddendumAs.Add(this);
                    // The key is written to the field rather than through ReturnItemID, whose
                    // setter would throw now that the reference holds a value; it takes whatever
                    // ReturnItemID the parent has at this moment.
                    this._ReturnItemID = value.ReturnItemID;
                }
                else
                {
                    // With no parent the key falls back to 0; because of DeleteOnNull, a tracked
                    // addendum left in this state is deleted on submit rather than saved with that
                    // key.
                    this._ReturnItemID = default(int);
                }
                // The change event names the association property, not ReturnItemID, even though
                // both changed.
                this.SendPropertyChanged("_X937_31_ReturnItem");
            }
        }
    }

    /// <summary>
    /// Raised before any mapped property changes; a tracking DataContext listens to it to keep the
    /// original values.
    /// </summary>
    public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

    public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises PropertyChanging only when a handler is attached, always with the shared empty-name
    /// arguments; it is virtual so a derived class can change how notifications go out.
    /// </summary>
    protected virtual void SendPropertyChanging()
	{
        if ((this.PropertyChanging != null))
		{
            this.PropertyChanging(this, emptyChangingEventArgs);
        }
    }

    /// <summary>
    /// Builds new arguments on each call, carrying the property name passed by the setter, such as
    /// "PayeeName".
    /// </summary>
    protected virtual void SendPropertyChanged(string propertyName)
	{
        if ((this.PropertyChanged != null))
		{
            this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}

/// <summary>
/// Entity for dbo.[_X937_35_ReturnAddendumD], built the same way as the A addendum: an identity
/// key, a non-nullable ReturnItemID tied to the parent return item, and change events on every
/// setter.
/// </summary>
[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.[_X937_35_ReturnAddendumD]")]
internal class _X937_35_ReturnAddendumD : global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
{
    private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs("");

    private int _RetAddendDID;

    private int _ReturnItemID;

    /// <summary>
    /// TinyInt record number, 0 to 255 or null.
    /// </summary>
    private global::System.Nullable<byte> _RetAddendDRecNum;

    private string _EndorsingRoutingNum;

    /// <summary>
    /// The only date column in these classes, held as DateTime? and mapped to SmallDateTime, which
    /// SQL Server stores to the minute.
    /// </summary>
    private global::System.Nullable<global::System.DateTime> _EndorsingBankDt;

    private string _EndorsingSeqNum;

    private global::System.Nullable<global::System.Char> _TruncationIndicator;

    private global::System.Nullable<global::System.Char> _EndorsingConversionIndicator;

    private global::System.Nullable<global::System.Char> _EndorsingCorrectionIndicator;

    /// <summary>
    /// Return reason held as a single char? mapped to VarChar(1), with null for a NULL column.
    /// </summary>
    private global::System.Nullable<global::System.Char> _ReturnReason;

    /// <summary>
    /// Unlike the A addendum, UserField here is a string mapped to VarChar(19), not a single char.
    /// </summary>
    private string _UserField;

    private string _Reserved;

    private global::System.Data.Linq.EntityRef<_X937_31_ReturnItem> __X937_31_ReturnItem;

    public _X937_35_ReturnAddendumD()
	{
        this.__X937_31_ReturnItem = default(global::System.Data.Linq.EntityRef<_X937_31_ReturnItem>);
    }

    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RetAddendDID", AutoSync=global::System.Data.Linq.Mapping.AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
    public int RetAddendDID
    {
        get
        {
            return this._RetAddendDID;
        }
        set
        {
            if ((this._RetAddendDID != value))
            {
                this.SendPropertyChanging();
                this._RetAddendDID = value;
                this.SendPropertyChanged("RetAddendDID");
            }
        }
    }

    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReturnItemID", DbType="Int NOT NULL")]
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
                // Same guard as in the A addendum: with a parent attached, the key changes only
                // through the association property.
                if (this.__X937_31_ReturnItem.HasLoadedOrAssignedValue)
                {
                    throw new global::System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                }
                this.SendPropertyChanging();
                this._ReturnItemID = value;
                this.SendPropertyChanged("ReturnItemID");
            }
        }
    }

    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RetAddendDRecNum", DbType="TinyInt")]
    public global::System.Nullable<byte> RetAddendDRecNum
    {
        get
        {
            return this._RetAddendDRecNum;
        }
        set
        {
            if ((this._RetAddendDRecNum != value))
            {
                this.SendPropertyChanging();
                this._RetAddendDRecNum = value;
                this.SendPropertyChanged("RetAddendDRecNum");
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
    public global::System.Nullable<System.DateTime> EndorsingBankDt
    {
        get
        {
            return this._EndorsingBankDt;
        }
        set
        {
            // Lifted DateTime? comparison: two equal dates, or two nulls, count as unchanged and
            // raise no events.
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
    public global::System.Nullable<char> TruncationIndicator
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
    public global::System.Nullable<char> EndorsingConversionIndicator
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
    public global::System.Nullable<char> EndorsingCorrectionIndicator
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
    public global::System.Nullable<char> ReturnReason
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

    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserField", DbType="VarChar(19)")]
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

    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reserved", DbType="VarChar(21)")]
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
    /// Same association shape as the A addendum, including DeleteOnNull; the parent keeps these
    /// rows in its _X937_35_ReturnAddendumDs collection.
    /// </summary>
    [global::System.Data.Linq.Mapping.AssociationAttribute(Name="_X937_31_ReturnItem__X937_35_ReturnAddendumD", Storage="__X937_31_ReturnItem", ThisKey="ReturnItemID", OtherKey="ReturnItemID", IsForeignKey=true, DeleteOnNull=true, DeleteRule="CASCADE")]
    public _X937_31_ReturnItem _X937_31_ReturnItem
    {
        get
        {
            return this.__X937_31_ReturnItem.Entity;
        }
        set
        {
            _X937_31_ReturnItem previousValue = this.__X937_31_ReturnItem.Entity;
            // Proceeds on a different parent, or when none has been loaded or assigned yet.
            if (((previousValue != value) 
                        || (this.__X937_31_ReturnItem.HasLoadedOrAssignedValue == false)))
            {
                this.SendPropertyChanging();
                if ((previousValue != null))
                {
                    this.__X937_31_ReturnItem.Entity = null;
                    previousValue._X937_35_ReturnAddendumDs.Remove(this);
                }
                this.__X937_31_ReturnItem.Entity = value;
                if ((value != null))
                {
                    value._X937_35_ReturnAddendumDs.Add(this);
                    // Written to the field directly, since the ReturnItemID setter would throw
                    // once the reference holds a value.
                    this._ReturnItemID = value.ReturnItemID;
                }
                else
                {
                    // The key drops to 0 when the parent is removed, and DeleteOnNull then deletes
                    // a tracked addendum on submit.
                    this._ReturnItemID = default(int);
                }
                this.SendPropertyChanged("_X937_31_ReturnItem");
            }
        }
    }

    public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

    public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Same notification helpers as the A addendum: the changing event carries no name, and the
    /// changed event carries the name passed in.
    /// </summary>
    protected virtual void SendPropertyChanging()
	{
        if ((this.PropertyChanging != null))
		{
            this.PropertyChanging(this, emptyChangingEventArgs);
        }
    }

    protected virtual void SendPropertyChanged(string propertyName)
	{
        if ((this.PropertyChanged != null))
		{
            this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}

/// <summary>
/// Entity for dbo.[_X937_99_FileControl]; it belongs to an _X937_01_File through a nullable FileID,
/// and its other columns hold counts, a money total and contact text, all nullable.
/// </summary>
[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.[_X937_99_FileControl]")]
internal class _X937_99_FileControl : global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
{
    private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs("");

    private int _FileControlID;

    /// <summary>
    /// Nullable foreign key, so a control row may have no file; once a file is loaded or assigned,
    /// the FileID setter throws and only the association property can change it.
    /// </summary>
    private global::System.Nullable<int> _FileID;

    /// <summary>
    /// The count fields are int? mapped to Int; null stands for a NULL column and is distinct from
    /// 0.
    /// </summary>
    private global::System.Nullable<int> _CashLetterCount;

    private global::System.Nullable<int> _TotalRecordCount;

    private global::System.Nullable<int> _TotalItemCount;

    /// <summary>
    /// Mapped to the SQL Server Money type.
    /// </summary>
    private global::System.Nullable<decimal> _FileTotalAmt;

    /// <summary>
    /// The contact fields are stored as given, with no check against their VarChar(14) and
    /// VarChar(10) lengths.
    /// </summary>
    private string _OriginContactName;

    private string _OriginContactPhone;

    private string _Reserved;

    private global::System.Data.Linq.EntityRef<_X937_01_File> __X937_01_File;

    public _X937_99_FileControl()
	{
        this.__X937_01_File = default(global::System.Data.Linq.EntityRef<_X937_01_File>);
    }

    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileControlID", AutoSync=global::System.Data.Linq.Mapping.AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
    public int FileControlID
    {
        get
        {
            return this._FileControlID;
        }
        set
        {
            if ((this._FileControlID != value))
            {
                this.SendPropertyChanging();
                this._FileControlID = value;
                this.SendPropertyChanged("FileControlID");
            }
        }
    }

    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileID", DbType="Int")]
    public global::System.Nullable<int> FileID
    {
        get
        {
            return this._FileID;
        }
        set
        {
            if ((this._FileID != value))
            {
                // Throws ForeignKeyReferenceAlreadyHasValueException when the file reference holds
                // a value, as the addendum key setters do.
                if (this.__X937_01_File.HasLoadedOrAssignedValue)
                {
                    throw new global::System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                }
                this.SendPropertyChanging();
                this._FileID = value;
                this.SendPropertyChanged("FileID");
            }
        }
    }

    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CashLetterCount", DbType="Int")]
    public global::System.Nullable<int> CashLetterCount
    {
        get
        {
            return this._CashLetterCount;
        }
        set
        {
            if ((this._CashLetterCount != value))
            {
                this.SendPropertyChanging();
                this._CashLetterCount = value;
                this.SendPropertyChanged("CashLetterCount");
            }
        }
    }

    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalRecordCount", DbType="Int")]
    public global::System.Nullable<int> TotalRecordCount
    {
        get
        {
            return this._TotalRecordCount;
        }
        set
        {
            if ((this._TotalRecordCount != value))
            {
                this.SendPropertyChanging();
                this._TotalRecordCount = value;
                this.SendPropertyChanged("TotalRecordCount");
            }
        }
    }

    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalItemCount", DbType="Int")]
    public global::System.Nullable<int> TotalItemCount
    {
        get
        {
            return this._TotalItemCount;
        }
        set
        {
            if ((this._TotalItemCount != value))
            {
                this.SendPropertyChanging();
                this._TotalItemCount = value;
                this.SendPropertyChanged("TotalItemCount");
            }
        }
    }

    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileTotalAmt", DbType="Money")]
    public global::System.Nullable<decimal> FileTotalAmt
    {
        get
        {
            return this._FileTotalAmt;
        }
        set
        {
            // Lifted decimal? comparison uses numeric value, so replacing 1.0m with 1.00m counts
            // as unchanged and raises no events.
            if ((this._FileTotalAmt != value))
            {
                this.SendPropertyChanging();
                this._FileTotalAmt = value;
                this.SendPropertyChanged("FileTotalAmt");
            }
        }
    }

    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OriginContactName", DbType="VarChar(14)")]
    public string OriginContactName
    {
        get
        {
            return this._OriginContactName;
        }
        set
        {
            if ((this._OriginContactName != value))
            {
                this.SendPropertyChanging();
                this._OriginContactName = value;
                this.SendPropertyChanged("OriginContactName");
            }
        }
    }

    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OriginContactPhone", DbType="VarChar(10)")]
    public string OriginContactPhone
    {
        get
        {
            return this._OriginContactPhone;
        }
        set
        {
            if ((this._OriginContactPhone != value))
            {
                this.SendPropertyChanging();
                this._OriginContactPhone = value;
                this.SendPropertyChanged("OriginContactPhone");
            }
        }
    }

    [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reserved", DbType="VarChar(16)")]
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
    /// Unlike the addendum associations, this one has no DeleteOnNull, so clearing the file leaves
    /// the control row in place with a null FileID instead of deleting it.
    /// </summary>
    [global::System.Data.Linq.Mapping.AssociationAttribute(Name="_X937_01_File__X937_99_FileControl", Storage="__X937_01_File", ThisKey="FileID", OtherKey="FileID", IsForeignKey=true, DeleteRule="CASCADE")]
    public _X937_01_File _X937_01_File
    {
        get
        {
            return this.__X937_01_File.Entity;
        }
        set
        {
            _X937_01_File previousValue = this.__X937_01_File.Entity;
            // Proceeds on a different file, or when none has been loaded or assigned yet.
            if (((previousValue != value) 
                        || (this.__X937_01_File.HasLoadedOrAssignedValue == false)))
            {
                this.SendPropertyChanging();
                if ((previousValue != null))
                {
                    this.__X937_01_File.Entity = null;
                    previousValue._X937_99_FileControls.Remove(this);
                }
                this.__X937_01_File.Entity = value;
                if ((value != null))
                {
                    // The file's collection gains this row, and the key is copied from the file's
                    // FileID straight into the field, bypassing the FileID setter that would
                    // throw.
                    value._X937_99_FileControls.Add(this);
                    this._FileID = value.FileID;
                }
                else
                {
                    // Because FileID is nullable, detaching the file sets the key to null rather
                    // than 0.
                    this._FileID = default(global::System.Nullable<int>);
                }
                // The event names the association property, although FileID changed as well.
                this.SendPropertyChanged("_X937_01_File");
            }
        }
    }

    public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

    public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises PropertyChanging only when a handler is attached, with the shared arguments that
    /// carry no property name.
    /// </summary>
    protected virtual void SendPropertyChanging()
	{
        if ((this.PropertyChanging != null))
		{
            this.PropertyChanging(this, emptyChangingEventArgs);
        }
    }

    /// <summary>
    /// Raises PropertyChanged with fresh arguments naming the property the setter reports, only
    /// when a handler is attached.
    /// </summary>
    protected virtual void SendPropertyChanged(string propertyName)
	{
        if ((this.PropertyChanged != null))
		{
            this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
