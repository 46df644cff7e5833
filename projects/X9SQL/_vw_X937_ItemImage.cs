/*
 * Maps rows of dbo.[_vw_X937_ItemImages] for LINQ to SQL. Each row carries a record type, front
 * and rear index and length pairs, the file, cash letter and bundle ids, and a file name and URL.
 * No column is marked as primary key and no change notification is implemented. LINQ to SQL can
 * therefore query these rows but cannot insert, update or delete them through SubmitChanges.
 */
namespace MelsaRia.X9SQL
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System;
	using System.Linq.Expressions;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.[_vw_X937_ItemImages]")]
	internal class _vw_X937_ItemImage
	{
		
		private int _ID;
		
		private string _RecordType;
		
		private System.Nullable<long> _FrontImageDataIndex;
		
		private System.Nullable<int> _FrontImageDataLength;
		
		private System.Nullable<long> _RearImageDataIndex;
		
		private System.Nullable<int> _RearImageDataLength;
		
		private string _FileURL;
		
		private string _FileName;
		
		private int _FileID;
		
		private int _CLID;
		
		private int _BundleID;
		
		public _vw_X937_ItemImage()
		{
		}
		
		/// <summary>
		/// ID is NOT NULL but is not declared a key, so nothing in this mapping makes it unique.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ID", DbType="Int NOT NULL")]
		public int ID
		{
			get
			{
				return this._ID;
			}
			set
			{
				// Setters only skip writing an equal value. They raise no events, because this
				// class has no notification to send.
				if ((this._ID != value))
				{
					this._ID = value;
				}
			}
		}
		
		/// <summary>
		/// CanBeNull=false marks RecordType as never null in query results.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecordType", DbType="VarChar(2) NOT NULL", CanBeNull=false)]
		public string RecordType
		{
			get
			{
				return this._RecordType;
			}
			set
			{
				if ((this._RecordType != value))
				{
					this._RecordType = value;
				}
			}
		}
		
		/// <summary>
		/// Index and length arrive as nullable pairs for the front and the rear. Either may be null
		/// in a row, so check HasValue before using them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FrontImageDataIndex", DbType="BigInt")]
		public System.Nullable<long> FrontImageDataIndex
		{
			get
			{
				return this._FrontImageDataIndex;
			}
			set
			{
				if ((this._FrontImageDataIndex != value))
				{
					this._FrontImageDataIndex = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FrontImageDataLength", DbType="Int")]
		public System.Nullable<int> FrontImageDataLength
		{
			get
			{
				return this._FrontImageDataLength;
			}
			set
			{
				if ((this._FrontImageDataLength != value))
				{
					this._FrontImageDataLength = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RearImageDataIndex", DbType="BigInt")]
		public System.Nullable<long> RearImageDataIndex
		{
			get
			{
				return this._RearImageDataIndex;
			}
			set
			{
				if ((this._RearImageDataIndex != value))
				{
					this._RearImageDataIndex = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RearImageDataLength", DbType="Int")]
		public System.Nullable<int> RearImageDataLength
		{
			get
			{
				return this._RearImageDataLength;
			}
			set
			{
				if ((this._RearImageDataLength != value))
				{
					this._RearImageDataLength = value;
				}
			}
		}
		
		/// <summary>
		/// FileURL and FileName are nullable here, although FileName on _FileLoadLog is NOT NULL.
		/// </summary>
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
					this._FileURL = value;
				}
			}
		}
		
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
					this._FileName = value;
				}
			}
		}
		
		/// <summary>
		/// The three id columns are NOT NULL ints, so every row names its file, cash letter and
		/// bundle.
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
					this._FileID = value;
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
					this._CLID = value;
				}
			}
		}
		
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
					this._BundleID = value;
				}
			}
		}
	}
}
#pragma warning restore 1591
