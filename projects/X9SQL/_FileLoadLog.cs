/*
 * Maps one row of dbo.[_FileLoadLog] to an object for LINQ to SQL. Each row records one load of a
 * file: its id and name, start and end times, several optional counts and durations, a result
 * string and an error message. Nothing here is computed, so a value left unset is saved as NULL,
 * or as 0 for the non-nullable ints. Setters raise PropertyChanging before and PropertyChanged
 * after each real change, so a tracking DataContext can detect edits. Rows read from the database
 * are written straight into the fields named by Storage.
 */
namespace MelsaRia.X9SQL
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System;
	using System.Linq.Expressions;
	using System.ComponentModel;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.[_FileLoadLog]")]
	internal class _FileLoadLog : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared empty-name args are reused by all setters, so handlers see that something is
		/// changing but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _ID;
		
		private int _FileID;
		
		private string _FileName;
		
		private System.DateTime _StartDttm;
		
		private System.DateTime _EndDttm;
		
		private System.Nullable<int> _OverallDuration;
		
		private System.Nullable<int> _ParseDuration;
		
		private System.Nullable<int> _SaveDuration;
		
		private System.Nullable<int> _FileRecordCount;
		
		private System.Nullable<int> _RecordsSaved;
		
		private System.Nullable<int> _RecordsSavedPerSecond;
		
		private System.Nullable<int> _ItemsSaved;
		
		private System.Nullable<int> _ItemsSavedPerSecond;
		
		private System.Nullable<int> _NumOpsThisInstance;
		
		private System.Nullable<int> _DupImageCount;
		
		private string _Result;
		
		private string _ErrorMessage;
		
		private int _DuplicateCount;
		
		public _FileLoadLog()
		{
		}
		
		/// <summary>
		/// This Int identity is assigned by the database. AutoSync.OnInsert copies it back after
		/// the insert, so a new object reads 0 until SubmitChanges succeeds.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int ID
		{
			get
			{
				return this._ID;
			}
			set
			{
				// An equal value raises no events, so no update is recorded for this column.
				if ((this._ID != value))
				{
					this.SendPropertyChanging();
					this._ID = value;
					this.SendPropertyChanged("ID");
				}
			}
		}
		
		/// <summary>
		/// Unlike FileID on _DBLog, this column is NOT NULL, so every row carries a file id. If it
		/// is never set, it is saved as 0.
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
					this.SendPropertyChanging();
					this._FileID = value;
					this.SendPropertyChanged("FileID");
				}
			}
		}
		
		/// <summary>
		/// CanBeNull=false declares in the mapping that the column holds no null, but the setter
		/// itself accepts null. Paths longer than 400 characters are not shortened here either.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileName", DbType="VarChar(400) NOT NULL", CanBeNull=false)]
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
		
		/// <summary>
		/// StartDttm and EndDttm are both non-nullable. Each needs a time within the SQL DateTime
		/// range (from 1753) before insert; the default DateTime.MinValue is outside it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StartDttm", DbType="DateTime NOT NULL")]
		public System.DateTime StartDttm
		{
			get
			{
				return this._StartDttm;
			}
			set
			{
				if ((this._StartDttm != value))
				{
					this.SendPropertyChanging();
					this._StartDttm = value;
					this.SendPropertyChanged("StartDttm");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EndDttm", DbType="DateTime NOT NULL")]
		public System.DateTime EndDttm
		{
			get
			{
				return this._EndDttm;
			}
			set
			{
				if ((this._EndDttm != value))
				{
					this.SendPropertyChanging();
					this._EndDttm = value;
					this.SendPropertyChanged("EndDttm");
				}
			}
		}
		
		/// <summary>
		/// The nullable Int columns from here through DupImageCount are optional. Leaving one unset
		/// stores SQL NULL, which is not the same as storing 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OverallDuration", DbType="Int")]
		public System.Nullable<int> OverallDuration
		{
			get
			{
				return this._OverallDuration;
			}
			set
			{
				// Comparing Nullable<int> values with != treats null as equal only to null.
				// Changing 5 to null, or null to 0, counts as a change and raises both events.
				if ((this._OverallDuration != value))
				{
					this.SendPropertyChanging();
					this._OverallDuration = value;
					this.SendPropertyChanged("OverallDuration");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ParseDuration", DbType="Int")]
		public System.Nullable<int> ParseDuration
		{
			get
			{
				return this._ParseDuration;
			}
			set
			{
				if ((this._ParseDuration != value))
				{
					this.SendPropertyChanging();
					this._ParseDuration = value;
					this.SendPropertyChanged("ParseDuration");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SaveDuration", DbType="Int")]
		public System.Nullable<int> SaveDuration
		{
			get
			{
				return this._SaveDuration;
			}
			set
			{
				if ((this._SaveDuration != value))
				{
					this.SendPropertyChanging();
					this._SaveDuration = value;
					this.SendPropertyChanged("SaveDuration");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileRecordCount", DbType="Int")]
		public System.Nullable<int> FileRecordCount
		{
			get
			{
				return this._FileRecordCount;
			}
			set
			{
				if ((this._FileRecordCount != value))
				{
					this.SendPropertyChanging();
					this._FileRecordCount = value;
					this.SendPropertyChanged("FileRecordCount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecordsSaved", DbType="Int")]
		public System.Nullable<int> RecordsSaved
		{
			get
			{
				return this._RecordsSaved;
			}
			set
			{
				if ((this._RecordsSaved != value))
				{
					this.SendPropertyChanging();
					this._RecordsSaved = value;
					this.SendPropertyChanged("RecordsSaved");
				}
			}
		}
		
		/// <summary>
		/// The value is stored as given; nothing in this class derives it from RecordsSaved or the
		/// durations.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecordsSavedPerSecond", DbType="Int")]
		public System.Nullable<int> RecordsSavedPerSecond
		{
			get
			{
				return this._RecordsSavedPerSecond;
			}
			set
			{
				if ((this._RecordsSavedPerSecond != value))
				{
					this.SendPropertyChanging();
					this._RecordsSavedPerSecond = value;
					this.SendPropertyChanged("RecordsSavedPerSecond");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ItemsSaved", DbType="Int")]
		public System.Nullable<int> ItemsSaved
		{
			get
			{
				return this._ItemsSaved;
			}
			set
			{
				if ((this._ItemsSaved != value))
				{
					this.SendPropertyChanging();
					this._ItemsSaved = value;
					this.SendPropertyChanged("ItemsSaved");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ItemsSavedPerSecond", DbType="Int")]
		public System.Nullable<int> ItemsSavedPerSecond
		{
			get
			{
				return this._ItemsSavedPerSecond;
			}
			set
			{
				if ((this._ItemsSavedPerSecond != value))
				{
					this.SendPropertyChanging();
					this._ItemsSavedPerSecond = value;
					this.SendPropertyChanged("ItemsSavedPerSecond");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumOpsThisInstance", DbType="Int")]
		public System.Nullable<int> NumOpsThisInstance
		{
			get
			{
				return this._NumOpsThisInstance;
			}
			set
			{
				if ((this._NumOpsThisInstance != value))
				{
					this.SendPropertyChanging();
					this._NumOpsThisInstance = value;
					this.SendPropertyChanged("NumOpsThisInstance");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DupImageCount", DbType="Int")]
		public System.Nullable<int> DupImageCount
		{
			get
			{
				return this._DupImageCount;
			}
			set
			{
				if ((this._DupImageCount != value))
				{
					this.SendPropertyChanging();
					this._DupImageCount = value;
					this.SendPropertyChanged("DupImageCount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Result", DbType="VarChar(50)")]
		public string Result
		{
			get
			{
				return this._Result;
			}
			set
			{
				if ((this._Result != value))
				{
					this.SendPropertyChanging();
					this._Result = value;
					this.SendPropertyChanged("Result");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ErrorMessage", DbType="VarChar(2500)")]
		public string ErrorMessage
		{
			get
			{
				return this._ErrorMessage;
			}
			set
			{
				if ((this._ErrorMessage != value))
				{
					this.SendPropertyChanging();
					this._ErrorMessage = value;
					this.SendPropertyChanged("ErrorMessage");
				}
			}
		}
		
		/// <summary>
		/// DuplicateCount is NOT NULL while DupImageCount above is nullable. When never set, this
		/// one is saved as 0 and the other as NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DuplicateCount", DbType="Int NOT NULL")]
		public int DuplicateCount
		{
			get
			{
				return this._DuplicateCount;
			}
			set
			{
				if ((this._DuplicateCount != value))
				{
					this.SendPropertyChanging();
					this._DuplicateCount = value;
					this.SendPropertyChanged("DuplicateCount");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// When nothing is subscribed, raising is skipped. Being virtual, it lets a subclass change
		/// how the notice is sent.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Allocates fresh args that carry the exact name passed by the setter, for example
		/// "Result".
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591
