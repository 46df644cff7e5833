/*
 * Shared static helpers for the web pages. They read app settings, build X9 query and export
 * objects on the AX9SQLConnect connection string, and check roles under either AD groups or the
 * native role provider. They also map status text, append to a trace log file, and add a
 * client-side wait handler to buttons. BreadCrumb and ReturnReasonItem are plain data holders that
 * the pages fill.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using MelsaRia.X9SQL;
using MelsaRia.X9SQL.Query;
using System.Configuration;
using System.Web.UI;
using System.Collections;
using System.Web.Security;
using System.Security.Principal;
using System.Web;
using System.IO;
using MelsaRia.X9SQL.Export;
using System.Data.SqlClient;

namespace GaltaVia
{
    /// <summary>
    /// Holds the ids and names along the file, cash letter, bundle and item path; it is marked
    /// Serializable so instances can go through binary serialization.
    /// </summary>
    [Serializable]
    public class BreadCrumb
    {
        public int FileID { get; set; }
        public string FileName { get; set; }
        public int CashLetterID { get; set; }
        public string CashLetterName { get; set; }
        public int BundleID { get; set; }
        public string BundleName { get; set; }
        public int ItemID { get; set; }
        public int ReturnItemID { get; set; }
        public string ItemName { get; set; }
        public ArrayList path { get; set; }
        public int ItemCount { get; set; }

        public BreadCrumb()
        {
        }
    }


    /// <summary>
    /// Pairs a return reason's display text (T) with its code (C) for binding to list controls.
    /// </summary>
    public class ReturnReasonItem
    {
        public string ReturnText { get; set; }
        public string ReturnCode { get; set; }
        public ReturnReasonItem(string T, string C)
        {
            ReturnText = T;
            ReturnCode = C;
        }
    }

    public class Globals
    {
        /// <summary>
        /// Caches the authentication mode after the first AuthType call. It is shared by every
        /// request in the process, and setting it directly overrides the config value.
        /// </summary>
        public static AuthTypeSetting? _AuthType = null;

        public Globals()
        {
        }

        public static string ConfigValue(string Keyword)
        {
            return ConfigValue(Keyword, false);
        }
        /// <summary>
        /// A missing key and an empty value both come back as "", and an exception while reading
        /// settings is swallowed the same way. Only when Required is true does an empty result
        /// throw.
        /// </summary>
        public static string ConfigValue(string Keyword, bool Required)
        {
            string Val = "";
            try
            {
                Val = ConfigurationManager.AppSettings[Keyword];
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }
            Val = Val == null ? "" : Val;
            if (Val.Length == 0)
            {
                if (Required)
                {
                    throw new Exception(String.Format("Configuration value for keyword [{0}] is missing", Keyword));
                }
            }
            return Val;
        }


        public static List<ReturnReasonItem> ReturnReasons
        {
            get
            {
                List<ReturnReasonItem> RRs = new List<ReturnReasonItem>();

                // A new list is built on each get; each code character becomes a one-character
                // string, so code 'A' gives ReturnCode "A".
                foreach (_ReturnCodes rc in GlobalSettings.ReturnCodes)
                {
                    RRs.Add(new ReturnReasonItem(GlobalSettings.GetReason(rc.Code), rc.Code.ToString()));
                }
                return RRs;
            }
        }
        public static bool ProcessWithVendors
        {
            // Fixed values, not read from configuration.
            get { return true; }
        }

        public static bool CanEditReturnReason
        {
            get { return false; }
        }
        public static List<VendorID> VendorIDs
        {
            get
            {
                // Builds a fresh list from GlobalSettings.Vendors on every get.
                List<VendorID> VIDs = new List<VendorID>();
                foreach (Vendor v in GlobalSettings.Vendors)
                {
                    VIDs.Add(new VendorID(v.ID, v.Name));
                }
                return VIDs;
            }
        }
        public static bool VendorExists(string sID)
        {
            return GlobalSettings.VendorExists(sID);
        }

        public static X9Query NewX9Query()
        {
            return new X9Query(ConfigurationManager.ConnectionStrings["AX9SQLConnect"].ToString());
        }
        public static X9Export NewX9Export()
        {
            return new X9Export(ConfigurationManager.ConnectionStrings["AX9SQLConnect"].ToString());
        }

        public enum AuthTypeSetting { Native, AD }
        public enum RoleSetting { User, SuperUser, Admin }
        public static AuthTypeSetting AuthType()
        {
            if (_AuthType == null)
            {
                // Only the exact value "AD" selects AD. Any other value, or a missing key, selects
                // Native, and the result stays cached after that.
                if (ConfigurationManager.AppSettings["AuthType"] == "AD")
                    _AuthType = AuthTypeSetting.AD;
                else
                    _AuthType = AuthTypeSetting.Native;
            }
            return _AuthType.Value;
        }
        public static bool IsInRole(RoleSetting Role)
        {
            // Under AD, the group name for each role comes from app settings and is checked
            // against the current request's user, so this needs an HttpContext. Under Native,
            // fixed role names go through the role provider. A role with no case falls through to
            // false.
            if (AuthType() == AuthTypeSetting.AD)
            {
                IPrincipal principal = HttpContext.Current.User;

                switch (Role)
                {
                    case RoleSetting.User:
                        return principal.IsInRole(ConfigurationManager.AppSettings["UserGroup"]);
                    case RoleSetting.SuperUser:
                        return principal.IsInRole(ConfigurationManager.AppSettings["SuperUserGroup"]);
                    case RoleSetting.Admin:
                        return principal.IsInRole(ConfigurationManager.AppSettings["AdminGroup"]);
                    default:
                        break;
                }
            }
            else if (AuthType() == AuthTypeSetting.Native)
            {
                switch (Role)
                {
                    case RoleSetting.User:
                        return Roles.IsUserInRole("User");
                    case RoleSetting.SuperUser:
                        return Roles.IsUserInRole("SuperUser");
                    case RoleSetting.Admin:
                        return Roles.IsUserInRole("Administrator");
                    default:
                        break;
                }
            }

            return false;
        }
        public static bool IsSuperUser()
        {
            return IsInRole(RoleSetting.SuperUser);
        }
        public static bool IsUser()
        {
            return IsInRole(RoleSetting.User);
        }
        public static bool IsAdmin()
        {
            return IsInRole(RoleSetting.Admin);
        }
        public static bool IsLoginUser()
        {
            // A user with any one of the three roles counts as logged in.
            return IsUser() || IsAdmin() || IsSuperUser();
        }
        public static string ItemStatusText(EItemStatus eis)
        {
            switch (eis)
            {
                case EItemStatus.Presented:
                    return "Presented";
                case EItemStatus.MarkedForReturned:
                    // This text is the exact literal that ItemUpdate maps back to
                    // MarkedForReturned, so the two must change together.
                    return "Marked For Return";
                case EItemStatus.InvalidForReturn:
                    return "Invalid For Return";
                case EItemStatus.Returned:
                    return "Returned";
                case EItemStatus.WaitingReview:
                    return "Waiting Review";
                default:
                    return "Unknown";
            };
        }

        private static string _LogFileName;
        public static string LogFileName
        {
            get
            {
                // The path is fixed, and C:\Temp is created on the first get if it is absent.
                if (string.IsNullOrEmpty(_LogFileName))
                {
                    if (!System.IO.Directory.Exists(@"C:\Temp"))
                    {
                        System.IO.Directory.CreateDirectory(@"C:\Temp");
                    }
                    _LogFileName = @"C:\Temp\X9Trace.log";
                }
                return _LogFileName;
            }
        }
        public static void LogClear()
        {
            if (File.Exists(LogFileName))
            {
                File.Delete(LogFileName);
            }
        }

        public static void LogMessage(string msg)
        {
            StreamWriter sw = new StreamWriter(LogFileName, true);
            // Appends one line per call with a 12-hour time of day, so 14:05:09 is written as
            // "02:05:09".
            sw.WriteLine(string.Format("{0:hh:mm:ss}: {1}", DateTime.Now, msg));
            sw.Close();
        }

        public static void SubmitOnlyOnce(Page page)
        {
            // Both Buttons and LinkButtons are collected at any depth of the page's control tree.
            List<Button> buttons = FindControls<Button>(page.Controls);
            foreach (Button button in buttons)
            {
                Globals.SubmitOnlyOnce(button, page);
            }

            List<LinkButton> linkButtons = FindControls<LinkButton>(page.Controls);
            foreach (LinkButton btn in linkButtons)
            {
                Globals.SubmitOnlyOnce(btn, page);
            }
        }

        public static void SubmitOnlyOnce(WebControl button, Page page)
        {
            // A button that already has a non-blank onclick keeps it unchanged. Otherwise the
            // added handler lets the click proceed unless showWait returns false.
            if (!string.IsNullOrWhiteSpace(button.Attributes["onclick"]))
                return;
        
            button.Attributes.Add("onclick", "return showWait(this);");
        }

        /// <summary>
        /// Walks depth-first and visits a parent before its children, passing one results list down
        /// the recursion; callers normally omit results. A control that matches T still has its
        /// children searched, so nested matches are also returned.
        /// </summary>
        public static List<T> FindControls<T>(ControlCollection controls, List<T> results = null) where T : Control
        {
            if (results == null)
            {
                results = new List<T>();
            }

            foreach (var child in controls)
            {
                if (child is T)
                    results.Add((T)child);

                if (((Control)child).HasControls())
                    FindControls<T>(((Control)child).Controls, results);
            }

            return results;
        }

        public delegate void ControlErrorEventHandler(object sender, ControlErrorEventArgs CEEA);
    }
}
