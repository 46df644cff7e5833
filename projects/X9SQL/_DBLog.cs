/*
 * Maps one row of the dbo.[_DBLog] table to an object for LINQ to SQL, with one property per
 * column and the column's SQL type in its mapping. Each setter changes the value only when it
 * differs: it raises PropertyChanging, stores the value, then raises PropertyChanged with the
 * property name. A tracking DataContext learns of edits through these events. When rows are
 * loaded, values are written straight into the private fields named by Storage, so loading raises
 * no events.
 */
namespace MelsaRia.X9SQL
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System;
	using System.Linq.Expressions;
	using System.ComponentModel;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.[_DBLog]")]
	internal class _DBLog : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is reused by every setter, so a change
		/// allocates nothing here. Handlers of PropertyChanging therefore cannot tell which
		/// property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _LogID;

		private System.Nullable<int> _FileID;

		private short _LogType;

		private System.DateTime _LogDateTime;

		private string _Source;

		private string _Subject;

		private string _Message;

		private string _Benchmark;

		private string _TechyInfo;

		private string _UserName;

		private string _Computer;

		public _DBLog()
		{
		}

		/// <summary>
		/// The database assigns this BigInt identity on insert. AutoSync.OnInsert makes LINQ to SQL
		/// copy the new value back into _LogID afterwards, so a new object reads 0 until
		/// SubmitChanges succeeds.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LogID", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public long LogID
		{
			get
			{
				return this._LogID;
			}
			set
			{
				// Setting the same value again raises no events, so the object is not marked as
				// changed.
				if ((this._LogID != value))
				{
					// Changing is raised before the field is written, so a tracker can capture the
					// old state first.
					this.SendPropertyChanging();
					this._LogID = value;
					this.SendPropertyChanged("LogID");
				}
			}
		}
		
		/// <summary>
		/// Null here is stored as SQL NULL, because this Int column allows it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileID", DbType="Int")]
		public System.Nullable<int> FileID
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LogType", DbType="SmallInt NOT NULL")]
		public short LogType
		{
			get
			{
				return this._LogType;
			}
			set
			{
				if ((this._LogType != value))
				{
					this.SendPropertyChanging();
					this._LogType = value;
					this.SendPropertyChanged("LogType");
				}
			}
		}
		
		/// <summary>
		/// This is a non-nullable DateTime in a NOT NULL column. A value that is never set stays at
		/// DateTime.MinValue (year 1), which is below the earliest date SQL DateTime accepts
		/// (1753). The insert fails unless a real time is assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LogDateTime", DbType="DateTime NOT NULL")]
		public System.DateTime LogDateTime
		{
			get
			{
				return this._LogDateTime;
			}
			set
			{
				if ((this._LogDateTime != value))
				{
					this.SendPropertyChanging();
					this._LogDateTime = value;
					this.SendPropertyChanged("LogDateTime");
				}
			}
		}
		
		/// <summary>
		/// The VarChar(50) limit exists only in the column, and the setter accepts a string of any
		/// length. String != compares by value, so changing null to an empty string counts as a
		/// change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Source", DbType="VarChar(50)")]
		public string Source
		{
			get
			{
				return this._Source;
			}
			set
			{
				if ((this._Source != value))
				{
					this.SendPropertyChanging();
					this._Source = value;
					this.SendPropertyChanged("Source");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Subject", DbType="VarChar(256)")]
		public string Subject
		{
			get
			{
				return this._Subject;
			}
			set
			{
				if ((this._Subject != value))
				{
					this.SendPropertyChanging();
					this._Subject = value;
					this.SendPropertyChanged("Subject");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Message", DbType="VarChar(1024)")]
		public string Message
		{
			get
			{
				return this._Message;
			}
			set
			{
				if ((this._Message != value))
				{
					this.SendPropertyChanging();
					this._Message = value;
					this.SendPropertyChanged("Message");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Benchmark", DbType="VarChar(1024)")]
		public string Benchmark
		{
			get
			{
				return this._Benchmark;
			}
			set
			{
				if ((this._Benchmark != value))
				{
					this.SendPropertyChanging();
					this._Benchmark = value;
					this.SendPropertyChanged("Benchmark");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TechyInfo", DbType="VarChar(6144)")]
		public string TechyInfo
		{
			get
			{
				return this._TechyInfo;
			}
			set
			{
				if ((this._TechyInfo != value))
				{
					this.SendPropertyChanging();
					this._TechyInfo = value;
					this.SendPropertyChanged("TechyInfo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserName", DbType="VarChar(50)")]
		public string UserName
		{
			get
			{
				return this._UserName;
			}
			set
			{
				if ((this._UserName != value))
				{
					this.SendPropertyChanging();
					this._UserName = value;
					this.SendPropertyChanged("UserName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Computer", DbType="VarChar(50)")]
		public string Computer
		{
			get
			{
				return this._Computer;
			}
			set
			{
				if ((this._Computer != value))
				{
					this.SendPropertyChanging();
					this._Computer = value;
					this.SendPropertyChanged("Computer");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// When nothing is subscribed, nothing is raised. Being virtual, it lets a subclass change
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
		/// Fresh args carry the exact property name, unlike the shared empty-name args used for
		/// PropertyChanging.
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
