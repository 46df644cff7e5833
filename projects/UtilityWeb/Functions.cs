/*
 * Shared helpers for ASP.NET pages: saving app settings to Web.config, reading request values,
 * redirecting, filling Table controls from data, checking input against regular expressions, and
 * formatting phone numbers, dates and numbers. The class derives from Page, so pages can inherit
 * from it and call the instance members directly. Failures in SaveSetting and ExitThisPage are
 * reported by writing text into the public ErrorMessage field rather than by throwing, so callers
 * should read that field after a false or missing result. The static helpers share no state with
 * the rest of the class.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace UtilityWeb
{
	public class Functions:Page
	{
		/// <summary>
		/// Holds the text of the last failure recorded by SaveSetting or ExitThisPage; it is never
		/// cleared, so it can keep an older message after a later call succeeds.
		/// </summary>
		public string ErrorMessage="";
		/// <summary>
		/// Scratch row and cell that RenderTable reuses while building rows.
		/// </summary>
		TableRow TR;
		TableCell TC;

		public bool SaveSetting(string Key, string Value)
		{
			// Opens the application's root Web.config; the key is added if absent, otherwise its
			// value is overwritten.
			System.Configuration.Configuration Configuration=System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration("~");
			System.Configuration.KeyValueConfigurationElement Setting;    
			Setting=Configuration.AppSettings.Settings[Key];
			if (Setting == null)
			{
				Setting = new KeyValueConfigurationElement(Key, Value);
				Configuration.AppSettings.Settings.Add(Setting);
			}
			else
				Setting.Value = Value;
			try
			{
				// Minimal mode writes only the settings that were changed. Exceptions other than
				// ConfigurationErrorsException are not caught here and reach the caller.
				Configuration.Save(System.Configuration.ConfigurationSaveMode.Minimal);
			} 
			catch (ConfigurationErrorsException Err)
			{
				ErrorMessage=Err.Message;
				return(false);
			}
			// Where a saved Web.config does not restart the application (Mono's ASP.NET), the
			// configuration the requests read is kept apart from the one opened above: it takes the value too.
			System.Configuration.KeyValueConfigurationCollection Live=System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration(HttpRuntime.AppDomainAppVirtualPath).AppSettings.Settings;
			if (Live[Key] == null)
				Live.Add(Key, Value);
			else
				Live[Key].Value = Value;
			return(true);
		}

		//------------------------------------------------------------------------
		// Get querystring and form variables of various types
		//------------------------------------------------------------------------
		public int GetNumericField(string FieldName) 
		{
			int RetVal=0;
			try
			{
				// A missing field passes null to int.Parse and a non-numeric one fails to parse;
				// both exceptions are swallowed, so either case yields 0, as does a literal "0".
				RetVal=int.Parse(HttpContext.Current.Request[FieldName]);
			}
			catch {}

			if (RetVal.ToString()==null)
				return 0;
			else
				return RetVal;
		}
		//------------------------------------------------------------------------
		public string GetStringField(string FieldName) 
		{
			string RetVal="";
			try
			{
				// Request[name] searches the query string, form, cookies and server variables in
				// turn; a name found in none of them gives null, which becomes "".
				RetVal=HttpContext.Current.Request[FieldName];
			}
			catch {}

			if (RetVal==null)
				return "";
			else
				return RetVal;
		}
		//------------------------------------------------------------------------
		public bool ExitThisPage(string CallingURL, string Suffix) 
		{
			// An empty CallingURL skips the redirect entirely.
			if (CallingURL.Length>0)
			{
				// Drops any existing query string from the calling URL. A '?' at index 0 is left
				// in place because the test is Qry>0.
				int Qry=CallingURL.IndexOf("?");
				if (Qry>0)
					CallingURL=CallingURL.Substring(0,Qry);

				Qry=Suffix.IndexOf("?");
				// A '?' is added only when Suffix has none. For example, CallingURL
				// "List.aspx?id=3" and Suffix "msg=ok" give "List.aspx?msg=ok", and Suffix
				// "?msg=ok" gives the same URL.
				string Separator=(Qry==-1?"?":"");

				try
				{
					HttpContext.Current.Response.Redirect(CallingURL+Separator+Suffix);
				}
				catch
				{
					ErrorMessage="Unable to redirect from this page";
				}
			}
			return false;
		}
		//------------------------------------------------------------------------
		public void RenderTable(System.Data.DataTable data, Table tbl)
		{
			// The header row uses column names as given, without HTML encoding.
			TR=new TableRow();
			int RowCount=data.Rows.Count;

			// Render the column headers
			for (int i=0;i<data.Columns.Count;i++)
			{
				TC=new TableCell();
				TC.Text=data.Columns[i].ColumnName;
				TR.Cells.Add(TC);
			}
			tbl.Rows.Add(TR);

			// Render each row and cell
			for (int i=0;i<RowCount;i++)
			{
				TR=new TableRow();
				// Render each of the cells in this row
				for (int j=0;j<data.Columns.Count;j++)
				{
					TC=new TableCell();
					// Cell values are HTML-encoded, so markup in the data is displayed as text
					// rather than rendered.
					TC.Text=HttpUtility.HtmlEncode(data.Rows[i][j].ToString());
					TR.Cells.Add(TC);
				}
				tbl.Rows.Add(TR);
			}
			tbl.Visible=true;
		}

		// This will add a text-only row to the specified table
		//------------------------------------------------------------------------
		public void AddTextRowToTable(Table t, int colspan, string txt)
		{
			TableRow tr=new TableRow();
			TableCell tc=new TableCell();
			// The single bold cell spans colspan columns, so a message can stretch across a table
			// built by RenderTable.
			tc.ColumnSpan=colspan;
			tc.Font.Bold=true;
			tc.Text=txt;
			tr.Cells.Add(tc);
			t.Rows.Add(tr);
			t.Visible=true;
		}
		//------------------------------------------------------------------------
		public bool UserCan(string AccessRight) 
		{
			int CurUserID=0;
			try
			{
				// Succeeds only when the signed-in identity name parses as a nonzero integer. An
				// anonymous user, a non-numeric name or "0" leaves CurUserID at 0, and the method
				// returns false.
				CurUserID=int.Parse(Page.User.Identity.Name);
			}
			catch{}
			if (CurUserID==0)
				return (false);

			return(true);
		}
		//------------------------------------------------------------------------
		public static bool UserCan(int LoggedInUserID, string AccessRight)
		{
			// Returns true for every input.
			return(true);
		}
		//------------------------------------------------------------------------
		public void AddConfirmToWebControl(WebControl WC, string Message)
		{
			// The click handler returns false when the user cancels the confirm dialog, which
			// stops the default action or postback. JavaScriptStringEncode escapes quotes so the
			// message cannot end the single-quoted string early.
			WC.Attributes.Add("onclick", "if(confirm('" + HttpUtility.JavaScriptStringEncode(Message) + "')){}else{return false}");
		}
		//------------------------------------------------------------------------
		// Validation functions begin here
		//------------------------------------------------------------------------
		public bool ValidEmailAddress(string EmailAddress)
		{
			// Handles addresses with IP or names as suffics!
			// Reference : http://www.codeproject.com/KB/validation/EmailValidation.aspx
			return (Regex.IsMatch(EmailAddress, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$"));
		}
		//------------------------------------------------------------------------
		public bool ValidUSZIPCode(string ZIP)
		{
			// Reference: manual
			return (Regex.IsMatch(ZIP, @"^\d{5}(-?\d{4})?$"));
		}
		//------------------------------------------------------------------------
		public bool ValidCanadianPostalCode(string postal)
		{
			// Reference: manual
			return (Regex.IsMatch(postal, @"^[A-Za-z]{1}[\d]{1}[A-Za-z]{1}?\s?[\d]{1}[A-Za-z]{1}[\d]{1}$"));
		}
		//------------------------------------------------------------------------
		public bool ValidUSPhoneNumber(string Phone)
		{
			// Reference: manual
			return (Regex.IsMatch(Phone, @"^1?\s*-?\s*(\d{3}|\(\s*\d{3}\s*\))\s*-?\s*\d{3}\s*-?\s*\d{4}$"));
		}
		//------------------------------------------------------------------------
		public bool ValidDateFormat(string Date)
		{
			// Reference: manual
			return (Regex.IsMatch(Date, @"^\d{1,2}[/-]\d{1,2}[/-]\d{4}$"));
		}
		//------------------------------------------------------------------------
		public bool  ValidDateTimeFormat(string DateTime)
		{
			// Reference: http://www.regexlib.com/REDetails.aspx?regexp_id=261
			string Pattern = @"(?'DateLiteral'     (?# Per the VB Spec : DateLiteral ::= '#' [ Whitespace+ ] DateOrTime [ Whitespace+ ] '#' )
					\#\s*
					(?'DateOrTime'  (?# DateOrTime ::= DateValue Whitespace+ TimeValue | DateValue | TimeValue )
						(?'DateValue'
							(?# DateValue ::= Whitespace+ TimeValue | DateValue | TimeValue )
							(
								(?# DateValue ::= MonthValue / DayValue / YearValue | MonthValue - DayValue - YearValue )
				                    
									(?'Month'(0?[1-9])|1[0-2])      (?# Month 01 - 12 )
									(?'Sep'[-/])                    (?# Date separator '-' or '/' )
									(?'Day'0?[1-9]|[12]\d|3[01])    (?# Day 01 - 31 )
									\k'Sep'                         (?# whatever date separator was previously matched )
									(?'Year'\d{1,4})
								\s+
								(?# TimeValue ::= HourValue : MinuteValue [ : SecondValue ] [ WhiteSpace+ ] [ AMPM ] )
									(?'HourValue'(0?[1-9])|1[0-9]|2[0-4])    (?# Hour 01 - 24 )
									[:]
									(?'MinuteValue'0?[1-9]|[1-5]\d|60)       (?# Minute 01 - 60 )
									[:]
									(?'SecondValue':0?[1-9]|[1-5]\d|60)?     (?# Optional Minute :01 - :60 )
									\s*
									(?'AMPM'[AP]M)?
							)    
							|
							(     
								(?# DateValue ::= MonthValue / DayValue / YearValue | MonthValue - DayValue - YearValue )
								(?'Month'(0?[1-9])|1[0-2])      (?# Month 01 - 12 )
								(?'Sep'[-/])                    (?# Date separator '-' or '/' )
								(?'Day'0?[1-9]|[12]\d|3[01])    (?# Month 01 - 31 )
								\k'Sep'                         (?# whatever date separator was previously matched )
								(?'Year'\d{4})
							)     
							|
							(
								(?# TimeValue ::= HourValue : MinuteValue [ : SecondValue ] [ WhiteSpace+ ] [ AMPM ] )

									(?'HourValue'(0?[1-9])|1[0-9]|2[0-4])    (?# Hour 01 - 24 )
									[:]
									(?'MinuteValue'0?[1-9]|[1-5]\d|60)       (?# Minute 01 - 60 )
									[:]
									(?'SecondValue':0?[1-9]|[1-5]\d|60)?     (?# Optional Minute :01 - :60 )
									\s*
									(?'AMPM'[AP]M)?
							)     
					)
					)
					\s*\#
				)
				";
			// The pattern has no ^ or $ anchors, so a match anywhere in the input counts.
			return (Regex.IsMatch(DateTime, Pattern));
		}
		//------------------------------------------------------------------------
		public int CheckLogin()
		{
			return 0;
		}
		//------------------------------------------------------------------------
		// Some handy string functions begin here
		//------------------------------------------------------------------------
		public static string TruncateNote(string note, int trunc)
		{
			// A null or empty note is returned unchanged. A negative trunc makes Substring throw
			// ArgumentOutOfRangeException.
			if (string.IsNullOrEmpty(note)) return note;
			if (note.Length <= trunc) return note;
			
			// For example, ("abcdef", 3) gives "abc . . .". The suffix makes the result longer
			// than trunc.
			return note.Substring(0, trunc) + @" . . .";
		}
		//-----------------------------------------------------------------------------------
		// Get/Save user-specific data
		//-----------------------------------------------------------------------------------
		public static string GetPersistentValue(int LoggedInUserID, string Key)
		{
			return "";
		}
		//-----------------------------------------------------------------------------------
		public static void SetPersistentValue(int LoggedInUserID, string Key, string Value)
		{
		}
		//-----------------------------------------------------------------------------------
		public static string FormatPhone(string sPhone)
		{
			string TempPhone = "";
			// A null sPhone throws here. Only spaces, parentheses, hyphens and lowercase 'x' are
			// removed; any other characters remain and count toward the length checks below.
			TempPhone = sPhone.Trim().Replace(" ", "");  //remove spaces
			TempPhone = TempPhone.Replace("(", "");  //remove ( and )
			TempPhone = TempPhone.Replace(")", "");
			TempPhone = TempPhone.Replace("-", ""); //remove -
			TempPhone = TempPhone.Replace("x", ""); //remove ext. x
			
			//133-1234
			if (TempPhone.Length == 7)
			{
				// Seven characters: "5551234" becomes "555-1234". Lengths other than 7, 10 or 14
				// are returned in their stripped form.
				TempPhone = TempPhone.Substring(0, 3) + "-" + TempPhone.Substring(3, 4);
			} 
			else if (TempPhone.Length == 10)
			{
				//(123) 133-1234
				TempPhone = "(" + TempPhone.Substring(0, 3) + ") " + TempPhone.Substring(3, 3) + "-" + TempPhone.Substring(6,4);
			} 
			else if (TempPhone.Length == 14)
			{
				//(123) 133-1234 x 1234
				TempPhone = "(" + TempPhone.Substring(0, 3) + ") " + TempPhone.Substring(3, 3) + "-" + TempPhone.Substring(6, 4) + " x" + TempPhone.Substring(10,4); ;
			}
			return TempPhone;
		}
		public static string GetDateText(DateTime? DT)
		{
			string RetVal = "";
			// DateTime.MinValue is treated like null and gives "". Otherwise the short date
			// follows the current culture.
			if (DT.HasValue && DT.Value != DateTime.MinValue)
			{
				RetVal = DT.Value.ToShortDateString();
			}
			return RetVal;
		}
		public static DateTime? GetDateFromText(string dateString)
		{
			DateTime? result = null;
			DateTime tempDate;
			// Parsing uses the current culture. Input that cannot be parsed, including null, gives
			// null rather than an exception.
			if (DateTime.TryParse(dateString, out tempDate))
			{
				result = tempDate;
			}
			return result;
		}
		//-----------------------------------------------------------------------------------
		public static int GenMultiple(int? value, int multiple)
		{
			int remainder = 0;
			// Rounds up to the next multiple. For example, value 23 with multiple 10 gives
			// quotient 2, remainder 3, so the result is 3*10 = 30; 20 stays 20, and null counts as
			// 0. With a negative value the remainder is negative, so -23 gives -20. A multiple of
			// 0 throws DivideByZeroException.
			int reply = Math.DivRem(value ?? 0, multiple, out remainder);
			if (remainder > 0)
				reply++;
			return reply * multiple;
		}
	}
}
