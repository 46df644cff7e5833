/*
 * Maps one row of the dbo.[_DBVersion] table for LINQ to SQL: a version string, two bit flags and
 * three XML columns held as XElement values. Each property setter does nothing when the new value
 * equals the stored one, and otherwise wraps the field write between a Changing and a Changed
 * partial hook. The class raises no change-notification events, so a DataContext tracking it
 * compares against its own copy of the original values.
 */
using System;
#pragma warning disable 1591

namespace MelsaRia.X9SQL 
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
		
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.[_DBVersion]")]
	internal partial class _DBVersion
	{
		
		/// <summary>
		/// Backs Version, which the mapping declares as VarChar(18) NOT NULL with CanBeNull=false,
		/// so a null or longer string is refused when changes are submitted.
		/// </summary>
		private string _Version;
		
		private bool _TraceSQL;
		
		/// <summary>
		/// The three XElement fields hold whole XML documents; LINQ to SQL writes them directly
		/// through the Storage names when it reads a row.
		/// </summary>
		private System.Xml.Linq.XElement _ReturnReasonCodes;
		
		private bool _IfAuxIsNullUseRTandOnUsOnly;

		private System.Xml.Linq.XElement _Vendors;

		/// <summary>
		/// Backs CreditItemCriteria, not a property named CreditItems; the Storage name in the
		/// mapping attribute must match this field name exactly.
		/// </summary>
		private System.Xml.Linq.XElement _CreditItems;

    #region Extensibility Method Definitions
    /// <summary>
    /// Partial hooks without an implementing declaration are removed along with every call to them,
    /// so these cost nothing unless another part of the class supplies a body.
    /// </summary>
    partial void OnCreated();
    partial void OnVersionChanging(string value);
    partial void OnVersionChanged();
    partial void OnTraceSQLChanging(bool value);
    partial void OnTraceSQLChanged();
    partial void OnReturnReasonCodesChanging(System.Xml.Linq.XElement value);
    partial void OnReturnReasonCodesChanged();
    partial void OnIfAuxIsNullUseRTandOnUsOnlyChanging(bool value);
    partial void OnIfAuxIsNullUseRTandOnUsOnlyChanged();
    partial void OnVendorsChanging(System.Xml.Linq.XElement value);
    partial void OnVendorsChanged();
    partial void OnCreditItemCriteriaChanging(System.Xml.Linq.XElement value);
    partial void OnCreditItemCriteriaChanged();
    #endregion

		/// <summary>
		/// OnCreated runs for objects built in code and for rows materialized from a query alike.
		/// </summary>
		public _DBVersion()
		{
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Version", DbType="VarChar(18) NOT NULL", CanBeNull=false)]
		public string Version
		{
			get
			{
				return this._Version;
			}
			set
			{
				if ((this._Version != value))
				{
					this.OnVersionChanging(value);
					this._Version = value;
					this.OnVersionChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TraceSQL", DbType="Bit NOT NULL")]
		public bool TraceSQL
		{
			get
			{
				return this._TraceSQL;
			}
			set
			{
				if ((this._TraceSQL != value))
				{
					this.OnTraceSQLChanging(value);
					this._TraceSQL = value;
					this.OnTraceSQLChanged();
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never keeps XML columns out of the optimistic-concurrency WHERE clause,
		/// since SQL Server cannot compare Xml values for equality.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReturnReasonCodes", DbType="Xml", UpdateCheck=UpdateCheck.Never)]
		public System.Xml.Linq.XElement ReturnReasonCodes
		{
			get
			{
				return this._ReturnReasonCodes;
			}
			set
			{
				// XElement does not overload !=, so this is a reference check: assigning a new
				// element with identical content still counts as a change, while editing the
				// stored element in place never reaches this setter.
				if ((this._ReturnReasonCodes != value))
				{
					this.OnReturnReasonCodesChanging(value);
					this._ReturnReasonCodes = value;
					this.OnReturnReasonCodesChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IfAuxIsNullUseRTandOnUsOnly", DbType="Bit NOT NULL")]
		public bool IfAuxIsNullUseRTandOnUsOnly
		{
			get
			{
				return this._IfAuxIsNullUseRTandOnUsOnly;
			}
			set
			{
				if ((this._IfAuxIsNullUseRTandOnUsOnly != value))
				{
					this.OnIfAuxIsNullUseRTandOnUsOnlyChanging(value);
					this._IfAuxIsNullUseRTandOnUsOnly = value;
					this.OnIfAuxIsNullUseRTandOnUsOnlyChanged();
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Vendors", DbType="Xml", UpdateCheck=UpdateCheck.Never)]
		public System.Xml.Linq.XElement Vendors
		{
			get
			{
				return this._Vendors;
			}
			set
			{
				if ((this._Vendors != value))
				{
					this.OnVendorsChanging(value);
					this._Vendors = value;
					this.OnVendorsChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditItems", DbType="Xml", UpdateCheck=UpdateCheck.Never)]
		public System.Xml.Linq.XElement CreditItemCriteria
		{
			get
			{
				return this._CreditItems;
			}
			set
			{
				if ((this._CreditItems != value))
				{
					this.OnCreditItemCriteriaChanging(value);
					this._CreditItems = value;
					this.OnCreditItemCriteriaChanged();
				}
			}
		}
	}
}
#pragma warning restore 1591
