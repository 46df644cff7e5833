/*
 * Maps a SQL Server database onto LINQ to SQL classes: entity classes stand for rows and raise
 * change notifications, and a DataContext subclass gives typed access to tables and to database
 * functions and stored procedures. Table access goes through GetTable, and every function or
 * procedure wrapper calls ExecuteMethodCall with the currently running method, so the mapping
 * attributes on that method decide the SQL name, the parameter names and the parameter types.
 * Every entity setter shown compares the new value with the old one, raises PropertyChanging,
 * stores the value and then raises PropertyChanged, which lets a change tracker record the state
 * before the write. The file entity holds three child collections whose attach and detach
 * callbacks set or clear each child's reference back to the parent file, so both ends of each
 * FileID relationship stay in step when children are added or removed.
 */
namespace MelsaRia.X9SQL
{
    using System;
    using System.ComponentModel;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Xml.Linq;
    using MelsaRia.X9SQL.Properties;
    using MelsaRia.Tools.Sql;
    
    
    [global::System.Data.Linq.Mapping.TableAttribute(Name="")]
    public class _ReturnCodes : INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// One shared argument object with an empty property name, reused by SendPropertyChanging
        /// for every property, so a PropertyChanging listener cannot tell from these arguments
        /// which property is about to change; it only learns that the entity is about to change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        /// <summary>
        /// Backing field for the primary-key column exposed through Code; a single char, so each
        /// return code is one character.
        /// </summary>
        private char _Code;
        
        private string _ShortDescription;
        
        private string _Description;

        /// <summary>
        /// Assigns the backing fields directly instead of going through the setters, so building an
        /// instance this way raises no PropertyChanging or PropertyChanged events and a tracker
        /// sees no change.
        /// </summary>
        public _ReturnCodes(char code, string shortDescription, string description)
        {
            this._Code = code;
            this._ShortDescription = shortDescription;
            this._Description = description;
        }

        /// <summary>
        /// Parameterless constructor that LINQ to SQL needs to create an instance for each row it
        /// reads; fields keep their defaults ('\0' for Code, null for the strings) until the
        /// mapping fills them in.
        /// </summary>
        public _ReturnCodes() : 
                base()
        {
        }

        /// <summary>
        /// Primary key of the mapping; all setters in this class follow the same pattern: when the
        /// value is unchanged nothing happens, otherwise changing is raised before the write and
        /// changed after it. For example, setting Code to 'A' when it already holds 'A' raises no
        /// events.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Code", IsPrimaryKey=true)]
        public char Code
        {
            get
            {
                return this._Code;
            }
            set
            {
                if ((this._Code != value))
                {
                    this.SendPropertyChanging();
                    this._Code = value;
                    this.SendPropertyChanged("Code");
                }
            }
        }

        /// <summary>
        /// CanBeNull=false marks the column as non-nullable in the mapping, but the setter itself
        /// does not check for null; it only compares with the current value.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShortDescription", CanBeNull=false)]
        public string ShortDescription
        {
            get
            {
                return this._ShortDescription;
            }
            set
            {
                if ((this._ShortDescription != value))
                {
                    this.SendPropertyChanging();
                    this._ShortDescription = value;
                    this.SendPropertyChanged("ShortDescription");
                }
            }
        }

        /// <summary>
        /// Same non-nullable mapping and setter pattern as ShortDescription.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", CanBeNull=false)]
        public string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                if ((this._Description != value))
                {
                    this.SendPropertyChanging();
                    this._Description = value;
                    this.SendPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Raised before a property value changes; SendPropertyChanging fires it with the shared
        /// empty-name arguments.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raised after a property value changes, carrying the name of the property that changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Checks for subscribers first because invoking a null event delegate would throw; with no
        /// subscribers the call does nothing.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Unlike the changing side, a new argument object is created on each call so that it can
        /// carry the property name passed in by the setter.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// The Database attribute gives the attribute mapping its database name; which database is
    /// actually reached still depends on the connection the constructor receives.
    /// </summary>
    [global::System.Data.Linq.Mapping.DatabaseAttribute(Name="AX9SQL")]
    internal class X9SQLDataContext : global::System.Data.Linq.DataContext
    {
        
        /// <summary>
        /// Created once and shared by every constructor that does not take its own mapping source,
        /// so the mapping model read from the attributes is reused across context instances instead
        /// of being rebuilt each time.
        /// </summary>
        private static global::System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();

        /// <summary>
        /// Reads the connection string from the application settings and uses the shared attribute
        /// mapping.
        /// </summary>
        public X9SQLDataContext() : 
                base(global::MelsaRia.X9SQL.Properties.Settings.Default.AX9SQLConnectionString4, mappingSource)
        {
        }

        /// <summary>
        /// Takes a connection string from the caller and uses the shared attribute mapping.
        /// </summary>
        public X9SQLDataContext(string connection) : 
                base(connection, mappingSource)
        {
        }

        /// <summary>
        /// Uses an existing connection object given by the caller together with the shared
        /// attribute mapping.
        /// </summary>
        public X9SQLDataContext(global::System.Data.IDbConnection connection) : 
                base(connection, mappingSource)
        {
        }

        /// <summary>
        /// Lets the caller supply a different mapping source; the parameter hides the static field
        /// of the same name inside this constructor.
        /// </summary>
        public X9SQLDataContext(string connection, global::System.Data.Linq.Mapping.MappingSource mappingSource) : 
                base(connection, mappingSource)
        {
        }

        /// <summary>
        /// Existing connection plus a caller-supplied mapping source, for callers that need both.
        /// </summary>
        public X9SQLDataContext(global::System.Data.IDbConnection connection, global::System.Data.Linq.Mapping.MappingSource mappingSource) : 
                base(connection, mappingSource)
        {
        }

        /// <summary>
        /// Each table property returns the Table&lt;T&gt; that GetTable gives for its entity type;
        /// queries written against it are deferred and only run against the database when
        /// enumerated, and inserts or deletes queued on it take effect at SubmitChanges.
        /// </summary>
        internal global::System.Data.Linq.Table<_X937_26_AddendumA> _X937_26_AddendumAs
        {
            get
            {
                return this.GetTable<_X937_26_AddendumA>();
            }
        }

       internal global::System.Data.Linq.Table<_X937_28_AddendumC> _X937_28_AddendumCs
        {
            get
            {
                return this.GetTable<_X937_28_AddendumC>();
            }
        }

        internal global::System.Data.Linq.Table<_FileLoadLog> _FileLoadLogs
        {
            get
            {
                return this.GetTable<_FileLoadLog>();
            }
        }

        internal global::System.Data.Linq.Table<_X937_20_Bundle> _X937_20_Bundles
        {
            get
            {
                return this.GetTable<_X937_20_Bundle>();
            }
        }

        internal global::System.Data.Linq.Table<_DBLog> _DBLogs
        {
            get
            {
                return this.GetTable<_DBLog>();
            }
        }

        /// <summary>
        /// Returns a Table&lt;T&gt; for a mapped type like the other properties; it reads through
        /// the same deferred query path.
        /// </summary>
        internal global::System.Data.Linq.Table<_vw_X937_ItemImage> _vw_X937_ItemImages
        {
            get
            {
                return this.GetTable<_vw_X937_ItemImage>();
            }
        }

        internal global::System.Data.Linq.Table<_X937_32_ReturnAddendumA> _X937_32_ReturnAddendumAs
        {
            get
            {
                return this.GetTable<_X937_32_ReturnAddendumA>();
            }
        }

        internal global::System.Data.Linq.Table<_X937_35_ReturnAddendumD> _X937_35_ReturnAddendumDs
        {
            get
            {
                return this.GetTable<_X937_35_ReturnAddendumD>();
            }
        }

        internal global::System.Data.Linq.Table<_X937_99_FileControl> _X937_99_FileControls
        {
            get
            {
                return this.GetTable<_X937_99_FileControl>();
            }
        }

        internal global::System.Data.Linq.Table<_X937_10_CashLetter> _X937_10_CashLetters
        {
            get
            {
                return this.GetTable<_X937_10_CashLetter>();
            }
        }

       internal global::System.Data.Linq.Table<_X937_01_File> _X937_01_Files
        {
            get
            {
                return this.GetTable<_X937_01_File>();
            }
        }

        internal global::System.Data.Linq.Table<_ItemSummary> _ItemSummaries
        {
            get
            {
                return this.GetTable<_ItemSummary>();
            }
        }

        /// <summary>
        /// The only table property here that is public rather than internal, so code outside the
        /// assembly can query _ReturnCodes through this context.
        /// </summary>
        public global::System.Data.Linq.Table<_ReturnCodes> _ReturnCodes
        {
            get
            {
                return this.GetTable<_ReturnCodes>();
            }
        }

        internal global::System.Data.Linq.Table<_DBVersion> _DBVersions
        {
            get
            {
                return this.GetTable<_DBVersion>();
            }
        }

        internal global::System.Data.Linq.Table<_X937_31_ReturnItem> _X937_31_ReturnItems
        {
            get
            {
                return this.GetTable<_X937_31_ReturnItem>();
            }
        }

        internal global::System.Data.Linq.Table<_X937_25_Item> _X937_25_Items
        {
            get
            {
                return this.GetTable<_X937_25_Item>();
            }
        }

            /// <summary>
            /// IsComposable=true maps this method to a database function instead of a stored
            /// procedure, so it can also be used inside LINQ queries and be turned into SQL there.
            /// GetCurrentMethod hands ExecuteMethodCall this method's own attributes, so the
            /// method's signature must stay matched to them. The cast turns a NULL result into a
            /// null int?.
            /// </summary>
            [global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.[_fnLastItemIDFromYesterday]", IsComposable=true)]
        public int? _fnLastItemIDFromYesterday()
        {
            return ((int?)(this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())))).ReturnValue);
        }

            /// <summary>
            /// The ParameterAttribute name, not the C# parameter name, gives the SQL parameter
            /// name, so the C# name can change without affecting the call; a null suggestedTop is
            /// sent as a database NULL.
            /// </summary>
            [global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.[_fnMinRecordedDttm]", IsComposable=true)]
        public System.DateTime? _fnMinRecordedDttm([global::System.Data.Linq.Mapping.ParameterAttribute(Name="SuggestedTop", DbType="Int")] int? suggestedTop)
        {
            return ((System.DateTime?)(this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), suggestedTop).ReturnValue));
        }

        /// <summary>
        /// Plain stored procedure call: ExecuteMethodCall runs dbo.[_DeleteFile] with the given
        /// FileID, and the procedure's integer return value is cast to a non-nullable int for the
        /// caller.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.[_DeleteFile]")]
        public int _DeleteFile([global::System.Data.Linq.Mapping.ParameterAttribute(Name="FileID", DbType="Int")] int? fileID)
        {
            return ((int)(this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), fileID).ReturnValue));
        }

        /// <summary>
        /// Runs the stored procedure with no arguments and hands back its integer return value.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.[_ReIndex]")]
        public int _ReIndex()
        {
            return ((int)(this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())))).ReturnValue);
        }

        /// <summary>
        /// The ref parameters map to procedure OUTPUT parameters: their current values go in with
        /// the call, and after it the results are read back by position. The position counts this
        /// method's parameters from zero, so messageXML is 0, errNum is 1 and errMessage is 2;
        /// reordering the parameters without changing these indexes would read the wrong values.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.[_TaskSend]")]
        public int _TaskSend([global::System.Data.Linq.Mapping.ParameterAttribute(Name="MessageXML", DbType="Xml")] XElement messageXML, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="ErrNum", DbType="Int")] ref int? errNum, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="ErrMessage", DbType="VarChar(255)")] ref string errMessage)
        {
            IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), messageXML, errNum, errMessage);
            // Copies the OUTPUT values back into the caller's variables; without these assignments
            // the caller would still hold the values it passed in.
            errNum = ((int?)(result.GetParameterValue(1)));
            errMessage = ((string)(result.GetParameterValue(2)));
            // The procedure's return value is separate from the two output parameters and is
            // returned as an int.
            return ((int)(result.ReturnValue));
        }

        /// <summary>
        /// MessageXML is both sent and received: the procedure gets the caller's element and the
        /// same ref variable is then replaced with the value the procedure returns in that
        /// parameter.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.[_TaskReceive]")]
        public int _TaskReceive([global::System.Data.Linq.Mapping.ParameterAttribute(Name="MessageXML", DbType="Xml")] ref XElement messageXML)
        {
            IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), messageXML);
            // Index 0 is messageXML, the only parameter of this method.
            messageXML = ((XElement)(result.GetParameterValue(0)));
            return ((int)(result.ReturnValue));
        }

        /// <summary>
        /// Composable function call with no arguments, like the other functions; a NULL result
        /// becomes null.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.[_fnLastCLIDFromYesterday]", IsComposable=true)]
        public int? _fnLastCLIDFromYesterday()
        {
            return ((int?)(this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())))).ReturnValue);
        }

        /// <summary>
        /// Returns the procedure's result set as ISingleResult, whose rows are built as
        /// _X937_25_Item_RetrieveResult objects while it is enumerated; such a result can be
        /// enumerated only once. Every parameter is nullable so the caller can pass null for any of
        /// the three.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.[_X937_25_Item_Retrieve]")]
        internal System.Data.Linq.ISingleResult<_X937_25_Item_RetrieveResult> _X937_25_Item_Retrieve([global::System.Data.Linq.Mapping.ParameterAttribute(Name="RemoveDuplicates", DbType="Bit")] bool? removeDuplicates, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="BundleID", DbType="Int")] int? bundleID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="ItemID", DbType="Int")] int? itemID)
        {
            return ((ISingleResult<_X937_25_Item_RetrieveResult>)(this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), removeDuplicates, bundleID, itemID).ReturnValue));
        }

        /// <summary>
        /// Same single-result pattern as _X937_25_Item_Retrieve, filtered by one FileID argument.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.[_X937_01_File_Retrieve_ByFK]")]
        internal System.Data.Linq.ISingleResult<_X937_01_File_Retrieve_ByFKResult> _X937_01_File_Retrieve_ByFK([global::System.Data.Linq.Mapping.ParameterAttribute(Name="FileID", DbType="Int")] int? fileID)
        {
            return ((ISingleResult<_X937_01_File_Retrieve_ByFKResult>)(this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), fileID).ReturnValue));
        }

            /// <summary>
            /// Composable function with no arguments whose integer result is null when the function
            /// returns NULL.
            /// </summary>
            [global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.[_fnLastBundleIDFromYesterday]", IsComposable=true)]
        public int? _fnLastBundleIDFromYesterday()
        {
            return ((int?)(this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())))).ReturnValue);
        }

            /// <summary>
            /// The argument is sent as SQL Server smalldatetime, which has minute precision and a
            /// narrower range than DateTime, so seconds in the input do not reach the function and
            /// values outside that range can make the call fail.
            /// </summary>
            [global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.[_fnDateOnly]", IsComposable=true)]
        public System.DateTime? _fnDateOnly([global::System.Data.Linq.Mapping.ParameterAttribute(Name="SmallDateTime", DbType="SmallDateTime")] System.DateTime? smallDateTime)
        {
            return ((System.DateTime?)(this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), smallDateTime).ReturnValue));
        }

            /// <summary>
            /// ItemStatus is sent as TinyInt, matching the byte? type, so values run from 0 to 255;
            /// any argument may be null and is sent as a database NULL.
            /// </summary>
            [global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.[_fnGetNextItemID]", IsComposable=true)]
        public int? _fnGetNextItemID([global::System.Data.Linq.Mapping.ParameterAttribute(Name="CurrItemID", DbType="Int")] int? currItemID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="FileID", DbType="Int")] int? fileID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="ItemStatus", DbType="TinyInt")] byte? itemStatus)
        {
            return ((int?)(this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), currItemID, fileID, itemStatus).ReturnValue));
        }

            /// <summary>
            /// Same shape as _fnGetNextItemID, with the current return item ID as its first
            /// argument.
            /// </summary>
            [global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.[_fnGetNextReturnItemID]", IsComposable=true)]
        public int? _fnGetNextReturnItemID([global::System.Data.Linq.Mapping.ParameterAttribute(Name="CurrReturnItemID", DbType="Int")] int? currReturnItemID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="FileID", DbType="Int")] int? fileID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="ItemStatus", DbType="TinyInt")] byte? itemStatus)
        {
            return ((int?)(this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), currReturnItemID, fileID, itemStatus).ReturnValue));
        }
    }
    
    /// <summary>
    /// Entity for one row of the dbo.[_X937_01_File] table, with change notification on every
    /// column and three child collections joined on FileID.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.[_X937_01_File]")]
    internal class _X937_01_File : INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// Shared empty-name arguments, used in the same way as in _ReturnCodes.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        /// <summary>
        /// Identity key; holds 0 on a new instance until an insert returns the database value.
        /// </summary>
        private int _FileID;
        
        private string _FileName;
        
        private string _FileURL;
        
        private string _Encoding;
        
        private string _Endian;
        
        /// <summary>
        /// Nullable because the mapped column allows NULL; mapped as SmallDateTime.
        /// </summary>
        private System.Nullable<System.DateTime> _RecdDttm;
        
        private string _StandardLevel;
        
        private string _TestFileIndicator;
        
        private string _DestRoutingNum;
        
        private string _OriginRoutingNum;
        
        private System.Nullable<System.DateTime> _FileCreationDt;
        
        /// <summary>
        /// Creation time kept as a nullable int separate from the creation date.
        /// </summary>
        private System.Nullable<int> _FileCreationTime;
        
        private string _ResendIndicator;
        
        private string _DestName;
        
        private string _OriginName;
        
        private string _FileIDModify;
        
        private string _CountryCode;
        
        private string _UserField;
        
        private string _CompanionDocIndicator;
        
        private string _FileHash;
        
        private System.Nullable<bool> _FileExists;
        
        private System.Nullable<System.DateTime> _LastUpdatedDttm;
        
        /// <summary>
        /// Non-nullable bool, so a new instance holds false and is written as false unless it is
        /// set.
        /// </summary>
        private bool _IsProcessing;
        
        private System.Nullable<bool> _FileExported;
        
        private string _ExportFileName;

        private System.Nullable<System.DateTime> _ExportDttm;

        private System.Nullable<bool> _ImagesExported;

        private System.Nullable<System.DateTime> _ImageExportDttm;

        /// <summary>
        /// Non-nullable like _IsProcessing, defaulting to false on a new instance.
        /// </summary>
        private bool _IsIncoming;

        private string _VendorIdentifier;
        
        /// <summary>
        /// Child collections created in the constructor and exposed through the association
        /// properties.
        /// </summary>
        private EntitySet<_X937_99_FileControl> __X937_99_FileControls;
        
        private EntitySet<_X937_10_CashLetter> __X937_10_CashLetters;
        
        private EntitySet<_ItemSummary> __ItemSummaries;
        
        /// <summary>
        /// Each EntitySet gets an attach and a detach callback; for example, adding a cash letter
        /// to _X937_10_CashLetters calls attach__X937_10_CashLetters, which points that cash
        /// letter's _X937_01_File at this file. Without these callbacks the collection and the
        /// child's back-reference would disagree.
        /// </summary>
        public _X937_01_File()
        {
            this.__X937_99_FileControls = new EntitySet<_X937_99_FileControl>(new Action<_X937_99_FileControl>(this.attach__X937_99_FileControls), new Action<_X937_99_FileControl>(this.detach__X937_99_FileControls));
            this.__X937_10_CashLetters = new EntitySet<_X937_10_CashLetter>(new Action<_X937_10_CashLetter>(this.attach__X937_10_CashLetters), new Action<_X937_10_CashLetter>(this.detach__X937_10_CashLetters));
            this.__ItemSummaries = new EntitySet<_ItemSummary>(new Action<_ItemSummary>(this.attach__ItemSummaries), new Action<_ItemSummary>(this.detach__ItemSummaries));
        }
        
        /// <summary>
        /// IsDbGenerated with AutoSync.OnInsert means the database assigns FileID on insert and
        /// LINQ to SQL reads it back into this property after SubmitChanges, so a new file shows
        /// its real ID only after the insert.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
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
                    this.SendPropertyChanging();
                    this._FileID = value;
                    this.SendPropertyChanged("FileID");
                }
            }
        }
        
        /// <summary>
        /// Length and type come from the DbType mapping; the setter does not check the length of
        /// the string.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileName", DbType="VarChar(400)")]
        public string FileName
        {
            get
            {
                return this._FileName;
            }
            set
            {
                if ((this._FileName != value))
                {
                    this.SendPropertyChanging();
                    this._FileName = value;
                    this.SendPropertyChanged("FileName");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileURL", DbType="VarChar(500)")]
        public string FileURL
        {
            get
            {
                return this._FileURL;
            }
            set
            {
                if ((this._FileURL != value))
                {
                    this.SendPropertyChanging();
                    this._FileURL = value;
                    this.SendPropertyChanged("FileURL");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Encoding", DbType="VarChar(25)")]
        public string Encoding
        {
            get
            {
                return this._Encoding;
            }
            set
            {
                if ((this._Encoding != value))
                {
                    this.SendPropertyChanging();
                    this._Encoding = value;
                    this.SendPropertyChanged("Encoding");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Endian", DbType="VarChar(50)")]
        public string Endian
        {
            get
            {
                return this._Endian;
            }
            set
            {
                if ((this._Endian != value))
                {
                    this.SendPropertyChanging();
                    this._Endian = value;
                    this.SendPropertyChanged("Endian");
                }
            }
        }
        
        /// <summary>
        /// Mapped as SmallDateTime, with minute precision, unlike LastUpdatedDttm and the export
        /// times, which are mapped as DateTime.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecdDttm", DbType="SmallDateTime")]
        public System.Nullable<System.DateTime> RecdDttm
        {
            get
            {
                return this._RecdDttm;
            }
            set
            {
                if ((this._RecdDttm != value))
                {
                    this.SendPropertyChanging();
                    this._RecdDttm = value;
                    this.SendPropertyChanged("RecdDttm");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StandardLevel", DbType="VarChar(2)")]
        public string StandardLevel
        {
            get
            {
                return this._StandardLevel;
            }
            set
            {
                if ((this._StandardLevel != value))
                {
                    this.SendPropertyChanging();
                    this._StandardLevel = value;
                    this.SendPropertyChanged("StandardLevel");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TestFileIndicator", DbType="VarChar(1)")]
        public string TestFileIndicator
        {
            get
            {
                return this._TestFileIndicator;
            }
            set
            {
                if ((this._TestFileIndicator != value))
                {
                    this.SendPropertyChanging();
                    this._TestFileIndicator = value;
                    this.SendPropertyChanged("TestFileIndicator");
                }
            }
        }
        
        /// <summary>
        /// Mapped as VarChar(9); the setter stores any string without checking its content.
        /// </summary>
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
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OriginRoutingNum", DbType="VarChar(9)")]
        public string OriginRoutingNum
        {
            get
            {
                return this._OriginRoutingNum;
            }
            set
            {
                if ((this._OriginRoutingNum != value))
                {
                    this.SendPropertyChanging();
                    this._OriginRoutingNum = value;
                    this.SendPropertyChanged("OriginRoutingNum");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileCreationDt", DbType="SmallDateTime")]
        public System.Nullable<System.DateTime> FileCreationDt
        {
            get
            {
                return this._FileCreationDt;
            }
            set
            {
                if ((this._FileCreationDt != value))
                {
                    this.SendPropertyChanging();
                    this._FileCreationDt = value;
                    this.SendPropertyChanged("FileCreationDt");
                }
            }
        }
        
        /// <summary>
        /// Nullable int column; the setter compares nullable values, so a change between null and a
        /// number raises both events.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileCreationTime", DbType="Int")]
        public System.Nullable<int> FileCreationTime
        {
            get
            {
                return this._FileCreationTime;
            }
            set
            {
                if ((this._FileCreationTime != value))
                {
                    this.SendPropertyChanging();
                    this._FileCreationTime = value;
                    this.SendPropertyChanged("FileCreationTime");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ResendIndicator", DbType="VarChar(1)")]
        public string ResendIndicator
        {
            get
            {
                return this._ResendIndicator;
            }
            set
            {
                if ((this._ResendIndicator != value))
                {
                    this.SendPropertyChanging();
                    this._ResendIndicator = value;
                    this.SendPropertyChanged("ResendIndicator");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DestName", DbType="VarChar(18)")]
        public string DestName
        {
            get
            {
                return this._DestName;
            }
            set
            {
                if ((this._DestName != value))
                {
                    this.SendPropertyChanging();
                    this._DestName = value;
                    this.SendPropertyChanged("DestName");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OriginName", DbType="VarChar(18)")]
        public string OriginName
        {
            get
            {
                return this._OriginName;
            }
            set
            {
                if ((this._OriginName != value))
                {
                    this.SendPropertyChanging();
                    this._OriginName = value;
                    this.SendPropertyChanged("OriginName");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileIDModify", DbType="VarChar(1)")]
        public string FileIDModify
        {
            get
            {
                return this._FileIDModify;
            }
            set
            {
                if ((this._FileIDModify != value))
                {
                    this.SendPropertyChanging();
                    this._FileIDModify = value;
                    this.SendPropertyChanged("FileIDModify");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CountryCode", DbType="VarChar(2)")]
        public string CountryCode
        {
            get
            {
                return this._CountryCode;
            }
            set
            {
                if ((this._CountryCode != value))
                {
                    this.SendPropertyChanging();
                    this._CountryCode = value;
                    this.SendPropertyChanged("CountryCode");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserField", DbType="VarChar(4)")]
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
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanionDocIndicator", DbType="VarChar(1)")]
        public string CompanionDocIndicator
        {
            get
            {
                return this._CompanionDocIndicator;
            }
            set
            {
                if ((this._CompanionDocIndicator != value))
                {
                    this.SendPropertyChanging();
                    this._CompanionDocIndicator = value;
                    this.SendPropertyChanged("CompanionDocIndicator");
                }
            }
        }
        
        /// <summary>
        /// Stored as text up to 50 characters per the mapping.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileHash", DbType="VarChar(50)")]
        public string FileHash
        {
            get
            {
                return this._FileHash;
            }
            set
            {
                if ((this._FileHash != value))
                {
                    this.SendPropertyChanging();
                    this._FileHash = value;
                    this.SendPropertyChanged("FileHash");
                }
            }
        }
        
        /// <summary>
        /// Nullable bit, so it can hold true, false or null, and null is distinct from false.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileExists", DbType="Bit")]
        public System.Nullable<bool> FileExists
        {
            get
            {
                return this._FileExists;
            }
            set
            {
                if ((this._FileExists != value))
                {
                    this.SendPropertyChanging();
                    this._FileExists = value;
                    this.SendPropertyChanged("FileExists");
                }
            }
        }
        
        /// <summary>
        /// Mapped as DateTime, so it keeps finer precision than the SmallDateTime columns.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastUpdatedDttm", DbType="DateTime")]
        public System.Nullable<System.DateTime> LastUpdatedDttm
        {
            get
            {
                return this._LastUpdatedDttm;
            }
            set
            {
                if ((this._LastUpdatedDttm != value))
                {
                    this.SendPropertyChanging();
                    this._LastUpdatedDttm = value;
                    this.SendPropertyChanged("LastUpdatedDttm");
                }
            }
        }
        
        /// <summary>
        /// Bit NOT NULL in the mapping, matching the non-nullable bool type.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsProcessing", DbType="Bit NOT NULL")]
        public bool IsProcessing
        {
            get
            {
                return this._IsProcessing;
            }
            set
            {
                if ((this._IsProcessing != value))
                {
                    this.SendPropertyChanging();
                    this._IsProcessing = value;
                    this.SendPropertyChanged("IsProcessing");
                }
            }
        }
        
        /// <summary>
        /// Nullable bit; null is a separate state from false.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileExported", DbType="Bit")]
        public System.Nullable<bool> FileExported
        {
            get
            {
                return this._FileExported;
            }
            set
            {
                if ((this._FileExported != value))
                {
                    this.SendPropertyChanging();
                    this._FileExported = value;
                    this.SendPropertyChanged("FileExported");
                }
            }
        }
        
        /// <summary>
        /// Mapped as VarChar(1024).
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExportFileName", DbType="VarChar(1024)")]
        public string ExportFileName
        {
            get
            {
                return this._ExportFileName;
            }
            set
            {
                if ((this._ExportFileName != value))
                {
                    this.SendPropertyChanging();
                    this._ExportFileName = value;
                    this.SendPropertyChanged("ExportFileName");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExportDttm", DbType="DateTime")]
        public System.Nullable<System.DateTime> ExportDttm
        {
            get
            {
                return this._ExportDttm;
            }
            set
            {
                if ((this._ExportDttm != value))
                {
                    this.SendPropertyChanging();
                    this._ExportDttm = value;
                    this.SendPropertyChanged("ExportDttm");
                }
            }
        }
        
        /// <summary>
        /// Nullable bit tracked separately from FileExported.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImagesExported", DbType="Bit")]
        public System.Nullable<bool> ImagesExported
        {
            get
            {
                return this._ImagesExported;
            }
            set
            {
                if ((this._ImagesExported != value))
                {
                    this.SendPropertyChanging();
                    this._ImagesExported = value;
                    this.SendPropertyChanged("ImagesExported");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImageExportDttm", DbType="DateTime")]
        public System.Nullable<System.DateTime> ImageExportDttm
        {
            get
            {
                return this._ImageExportDttm;
            }
            set
            {
                if ((this._ImageExportDttm != value))
                {
                    this.SendPropertyChanging();
                    this._ImageExportDttm = value;
                    this.SendPropertyChanged("ImageExportDttm");
                }
            }
        }
        
        /// <summary>
        /// Non-nullable bool, like IsProcessing, so it is false unless set.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsIncoming", DbType="Bit NOT NULL")]
        public bool IsIncoming
        {
            get
            {
                return this._IsIncoming;
            }
            set
            {
                if ((this._IsIncoming != value))
                {
                    this.SendPropertyChanging();
                    this._IsIncoming = value;
                    this.SendPropertyChanged("IsIncoming");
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
                    this.SendPropertyChanging();
                    this._VendorIdentifier = value;
                    this.SendPropertyChanged("VendorIdentifier");
                }
            }
        }
        
        /// <summary>
        /// One-to-many link from this file's FileID to the FileID of each child row. The getter
        /// always returns the same EntitySet created in the constructor, and the setter replaces
        /// its contents through Assign instead of swapping the object, so the attach and detach
        /// callbacks stay in force.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="_X937_01_File__X937_99_FileControl", Storage="__X937_99_FileControls", ThisKey="FileID", OtherKey="FileID")]
        public EntitySet<_X937_99_FileControl> _X937_99_FileControls
        {
            get
            {
                return this.__X937_99_FileControls;
            }
            set
            {
                this.__X937_99_FileControls.Assign(value);
            }
        }
        
        /// <summary>
        /// Same association pattern, joining cash letter rows to this file on FileID.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="_X937_01_File__X937_10_CashLetter", Storage="__X937_10_CashLetters", ThisKey="FileID", OtherKey="FileID")]
        public EntitySet<_X937_10_CashLetter> _X937_10_CashLetters
        {
            get
            {
                return this.__X937_10_CashLetters;
            }
            set
            {
                this.__X937_10_CashLetters.Assign(value);
            }
        }
        
        /// <summary>
        /// Same association pattern for item summary rows, joined on FileID.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="_X937_01_File__ItemSummary", Storage="__ItemSummaries", ThisKey="FileID", OtherKey="FileID")]
        public EntitySet<_ItemSummary> _ItemSummaries
        {
            get
            {
                return this.__ItemSummaries;
            }
            set
            {
                this.__ItemSummaries.Assign(value);
            }
        }
        
        /// <summary>
        /// Raised before a column value or a child collection changes.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;
        
        /// <summary>
        /// Raised after a column value changes, with the property name.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Also called from the attach and detach callbacks, so listeners are told about a change
        /// to this file when its child collections change.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Creates new arguments on each call to carry the property name.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Raises changing on this file first and then sets the child's back-reference to this
        /// file, so a listener hears about the change before the child points here.
        /// </summary>
        private void attach__X937_99_FileControls(_X937_99_FileControl entity)
        {
            this.SendPropertyChanging();
            entity._X937_01_File = this;
        }
        
        /// <summary>
        /// Clears the child's back-reference after raising changing, so a removed control record no
        /// longer points at this file.
        /// </summary>
        private void detach__X937_99_FileControls(_X937_99_FileControl entity)
        {
            this.SendPropertyChanging();
            entity._X937_01_File = null;
        }
        
        /// <summary>
        /// Same attach order for cash letters: notify, then point the child at this file.
        /// </summary>
        private void attach__X937_10_CashLetters(_X937_10_CashLetter entity)
        {
            this.SendPropertyChanging();
            entity._X937_01_File = this;
        }
        
        /// <summary>
        /// Detaches a cash letter by clearing its reference to this file.
        /// </summary>
        private void detach__X937_10_CashLetters(_X937_10_CashLetter entity)
        {
            this.SendPropertyChanging();
            entity._X937_01_File = null;
        }
        
        /// <summary>
        /// Attach callback for item summaries: notify, then set the back-reference.
        /// </summary>
        private void attach__ItemSummaries(_ItemSummary entity)
        {
            this.SendPropertyChanging();
            entity._X937_01_File = this;
        }
        
        /// <summary>
        /// Detach callback for item summaries, clearing the child's reference to this file.
        /// </summary>
        private void detach__ItemSummaries(_ItemSummary entity)
        {
            this.SendPropertyChanging();
            entity._X937_01_File = null;
        }
    }
}
