/*
 * Holds process-wide settings in static fields: the connection string and version flags, the
 * return reason table, the vendor list and the credit item criteria. Setting Connection reads the
 * single _DBVersion row and the _ReturnCodes table to refresh all of them. The ReturnCodePath,
 * VendorPath and CreditItemCriteriaPath setters each load and schema-validate an XML file from a
 * folder, rebuild the matching collection and write it to the database through m_connection, so
 * Connection should be set before them. Lookups upper-case the code, or the trimmed vendor ID,
 * before searching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Schema;
using MelsaRia.X9SQL.Utils;

namespace MelsaRia.X9SQL
{
    /// <summary>
    /// One vendor as parsed from a Vendor element: ID, account, folder and name come from
    /// attributes, and NotificationRecipients holds the text of each child element.
    /// </summary>
    public class Vendor
    {
        public string ID;
        public string Account;
        public List<string> NotificationRecipients;
        public string Folder;
        public string Name;

        public Vendor()
        {
        }

    }

    /// <summary>
    /// One credit item criterion, read from the routingNum and onUs attributes of a Match element.
    /// </summary>
    public class CreditItemMatch
    {
        public string RoutingNum { get; set; }
        public string OnUs { get; set; }
    }

    public static class GlobalSettings
    {
        static string m_connection = "";
        static bool m_ifAuxIsNullUseRTandOnUsOnly = false;
        /// <summary>
        /// This built-in return reason table is used until a database or file load replaces it. Its
        /// keys are the code characters: A to Z without T, the digits 1 to 3, and a space entry for
        /// an unset code.
        /// </summary>
        static Dictionary<char, _ReturnCodes> m_returnReasons = new Dictionary<char, _ReturnCodes>() {
            { ' ', new _ReturnCodes(' ', "", "Not Set") },
            { 'A', new _ReturnCodes('A', "NSF", "NSF - Not Sufficient Funds") },
            { 'B', new _ReturnCodes('B', "UNCOLLECT HOLD", "UCF - Uncollected Funds Hold") },
            { 'C', new _ReturnCodes('C', "STOP PAYMENT", "Stop Payment") },
            { 'D', new _ReturnCodes('D', "CLOSED ACCOUNT", "Closed Account") },
            { 'E', new _ReturnCodes('E', "UN LOCATE ACCT", "UTLA - Unable to Locate Account") },
            { 'F', new _ReturnCodes('F', "FROZ/BLOCK ACCT", "Frozen/Blocked Account - Account has Restrictions placed on it by either customer or bank") },
            { 'G', new _ReturnCodes('G', "STALE DATED", "Stale Dated") },
            { 'H', new _ReturnCodes('H', "POST DATED", "Post Dated") },
            { 'I', new _ReturnCodes('I', "ENDORSE MISS", "Endorsement Missing") },
            { 'J', new _ReturnCodes('J', "ENDORSE IRR", "Endorsement Irregular") },
            { 'K', new _ReturnCodes('K', "SIG MISS", "Signature(s) Missing") },
            { 'L', new _ReturnCodes('L', "SIG IRR", "Signature(s) Irregular, Suspected Forgery") },
            { 'M', new _ReturnCodes('M', "NON CASH ITEM", "Non-Cash Item (Non-Negotiable)") },
            { 'N', new _ReturnCodes('N', "ALTER/FICT", "Altered/Fictitious Item/Suspected Counterfeit/Counterfeit") },
            { 'O', new _ReturnCodes('O', "UN PROCESSABLE", "Unable to Process (e.g. Unable to process physical item/Mutilated such that critical payment information is missing). This code should not be used for unusable images or system problems (see Administrative code ‘U’)") },
            { 'P', new _ReturnCodes('P', "EXCEED DOL AMT", "Item Exceeds Stated Max value") },
            { 'Q', new _ReturnCodes('Q', "NOT AUTHORIZED", "Not Authorized (Includes Drafts) – Unauthorized item such as a draft") },
            { 'R', new _ReturnCodes('R', "BRCH/ACCT SOLD", "Branch/Account Sold (Wrong Bank) – Divested Account, Not Our Item") },
            { 'S', new _ReturnCodes('S', "REFER TO MAKER", "Refer to Maker") },
            { 'U', new _ReturnCodes('U', "UNUSABLE IMAGE", "Unusable Image (Image could not be used for required business purpose)") },
            { 'V', new _ReturnCodes('V', "FAIL SEC CK", "Image fails security check") },
            { 'W', new _ReturnCodes('W', "CANT DET AMT", "Cannot Determine Amount – Amount cannot be verified") },
            { 'X', new _ReturnCodes('X', "REFER TO IMAGE", "Refer to Image – Return Reason information is contained within the image of the item") },
            { 'Y', new _ReturnCodes('Y', "DUPLICATE", "Duplicate Presentment") },
            { 'Z', new _ReturnCodes('Z', "FORGERY", "Forgery – An affidavit shall be available upon request") },
            { '1', new _ReturnCodes('1', "NONCOM TIFF", "Does not conform with ANS X9.100-181 – 2007 Specification for TIFF Image Format for Image Exchange standard") },
            { '2', new _ReturnCodes('2', "NONCON UCD", "Does not conform to the Industry’s Universal Companion Document") },
            { '3', new _ReturnCodes('3', "WARRANTY BREAC", "Warranty Breach (includes Rule 8 and 9 claims)") },
        };
        static bool m_sqlTrace = false;
        /// <summary>
        /// Keyed by vendor ID trimmed and upper-cased, which matches how GetVendor and VendorExists
        /// search.
        /// </summary>
        static Dictionary<string, Vendor> m_vendors = new Dictionary<string, Vendor>();
        static string m_version = "";
        public static string ConfigDir { get; set; }
        static string m_vendorPath;
        static string m_returnPath;
        static string m_creditItemCriteriaPath;
        /// <summary>
        /// Null until criteria are loaded from the database or a file; each load replaces the whole
        /// list.
        /// </summary>
        public static List<CreditItemMatch> CreditItemCriteria = null;

        static GlobalSettings()
        {
            
        }
        public static string Connection
        {
            get
            {
                return m_connection;
            }
            set
            {
                // The string is stored first because LoadVendors and LoadCreditItemCriteria,
                // called below, open their own contexts from m_connection.
                m_connection = value;
                try
                {
                    using (X9SQLDataContext db = new X9SQLDataContext(m_connection))
                    {
                        // SingleOrDefault expects at most one version row; more than one throws,
                        // and the error is rewrapped below.
                        var versionInfo = (from data in db._DBVersions
                                           select data).SingleOrDefault();
                        m_version = versionInfo.Version;
                        m_ifAuxIsNullUseRTandOnUsOnly = versionInfo.IfAuxIsNullUseRTandOnUsOnly;
                        m_sqlTrace = versionInfo.TraceSQL;
                        if (versionInfo.Vendors != null)
                        {
                            // The stored Vendors XML is added to an empty document so that
                            // LoadVendors finds its Vendors root; LoadVendors also writes the XML
                            // back to _DBVersion.
                            var doc = new XDocument();
                            doc.Add(versionInfo.Vendors);
                            LoadVendors(doc, false);
                        }

                        var returnCodesQuery = (from r in db._ReturnCodes
                                     select r);
                        // The built-in table is replaced only when _ReturnCodes has rows. Codes
                        // here are added as stored, without upper-casing, and a repeated code
                        // makes Add throw.
                        if (returnCodesQuery.Count() > 0)
                        {
                            m_returnReasons = new Dictionary<char, _ReturnCodes>();
                            foreach (var r in returnCodesQuery)
                            {
                                m_returnReasons.Add(r.Code, r);
                            }
                        }

                        // Get credit item criteria
                        if (versionInfo.CreditItemCriteria != null)
                        {
                            var doc = new XDocument();
                            doc.Add(versionInfo.CreditItemCriteria);
                            LoadCreditItemCriteria(doc, false);
                        }

                    }
                }
                catch (Exception unhandled)
                {
                    // Every failure in this setter ends up as this one exception, with the inner
                    // message appended.
                    throw new System.Exception("Unable to load the version and settings from the database. " + unhandled.Message);
                }
            }
        }

        public static bool IfAuxIsNullUseRTandOnUsOnly
        {
            get
            {
                return m_ifAuxIsNullUseRTandOnUsOnly;
            }
            set
            {
                m_ifAuxIsNullUseRTandOnUsOnly = value;
            }
        }

        public static string ReturnCodePath
        {
            set
            {
                m_returnPath = value;
                try
                {
                    // Reads ReturnReasonCodes.xml and its .xsd from the folder given, so the value
                    // is a directory path. The codes are then replaced both in memory and in
                    // _ReturnCodes.
                    LoadCodes(LoadFile(value, "ReturnReasonCodes"), true);
                }
                catch (Exception unhandled)
                {
                    throw new System.Exception("Unable to load return codes from file. " + unhandled.Message);
                }
            }
        }

        public static List<_ReturnCodes> ReturnCodes
        {
            get
            {
                // Returns a new list on each call, so callers can change it without touching the
                // lookup table.
                return new List<_ReturnCodes>(m_returnReasons.Values);
            }
        }

        /// <summary>
        /// Only the first character counts; for example "nsf" is checked as 'N'. Null or empty
        /// input yields null.
        /// </summary>
        public static char? GetValidatedReturnCode(string s)
        {
            char? retVal = null;
            if (s != null && s.Length > 0)
            {
                retVal = GetValidatedReturnCode(s[0]);
            }
            return retVal;
        }

        /// <summary>
        /// Returns null for no code, the upper-cased code when the table holds it, and a space
        /// otherwise. With the built-in table, 'a' gives 'A' and 'T' gives ' '.
        /// </summary>
        public static char? GetValidatedReturnCode(char? code)
        {
            char? retVal = null;
            if (code.HasValue)
            {
                retVal = ' ';
                char c = Char.ToUpper(code.Value);
                if (m_returnReasons.ContainsKey(c))
                {
                    retVal = c;
                }
            }
            return retVal;
        }

        public static bool TraceSQL
        {
            get
            {
                return m_sqlTrace;
            }
        }

        public static string VendorPath
        {
            set
            {
                m_vendorPath = value;
                try
                {
                    LoadVendors(LoadFile(value, "vendors"), true);
                }
                catch (Exception unhandled)
                {
                    throw new System.Exception("Unable to load vendors from file. " + unhandled.Message);
                }
            }
        }

        public static Dictionary<string, Vendor>.ValueCollection Vendors
        {
            get
            {
                return m_vendors.Values;
            }
        }


        public static string Version 
        { 
            get
            {
                return m_version;
            }
        }


        /// <summary>
        /// Returns an empty string for null or unknown codes. The lookup upper-cases first, so 'c'
        /// and 'C' return the same description.
        /// </summary>
        public static string GetReason(char? code)
        {
            string retVal = "";
            if (code.HasValue)
            {
                char c = Char.ToUpper(code.Value);
                if (m_returnReasons.ContainsKey(c))
                {
                    retVal = m_returnReasons[c].Description;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Works like GetReason but returns ShortDescription, which LoadCodes leaves unset when the
        /// file omits the type attribute.
        /// </summary>
        public static string GetShortReason(char? code)
        {
            string retVal = "";
            if (code.HasValue)
            {
                char c = Char.ToUpper(code.Value);
                if (m_returnReasons.ContainsKey(c))
                {
                    retVal = m_returnReasons[c].ShortDescription;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Trims and upper-cases the id, so " abc " finds a vendor stored under "ABC". Unknown IDs
        /// return null, and a null id throws.
        /// </summary>
        public static Vendor GetVendor(string id)
        {
            Vendor retVal = null;
            string VendorID = id.Trim().ToUpper();
            if (m_vendors.ContainsKey(VendorID))
            {
                retVal = m_vendors[VendorID];
            }
            return retVal;
        }

        public static bool VendorExists(string id)
        {
            string VendorID = id.Trim().ToUpper();
            return m_vendors.ContainsKey(VendorID);
        }

        /// <summary>
        /// Combines the folder with the name; for example, folder cfg and name vendors gives
        /// vendors.xml, checked against vendors.xsd, both inside cfg.
        /// </summary>
        private static XDocument LoadFile(string path, string name)
        {
            XDocument xml = null;
            
            // Get schema and load
            string fullPathXML = System.IO.Path.Combine(path, name + ".xml");
            string fullPathXSD = System.IO.Path.ChangeExtension(fullPathXML, ".xsd");
            try
            {
                // Load its schema
                if (!System.IO.File.Exists(fullPathXSD))
                {
                    throw new System.Exception("The schema file, \"" + fullPathXSD + "\", does not exist.");
                }
                if (!System.IO.File.Exists(fullPathXML))
                {
                    throw new System.Exception("The xml file, \"" + fullPathXML + "\", does not exist.");
                }
                var schema = new System.Xml.Schema.XmlSchemaSet();
                schema.Add(null, fullPathXSD);
                xml = XDocument.Load(fullPathXML);

                // With a null handler, any schema error throws, so an invalid file is rejected
                // before anything is parsed into settings.
                xml.Validate(schema, null);

                // Make a copy of the file
                System.IO.File.Copy(fullPathXML, fullPathXML + ".bak", true);
            }
            catch (Exception unhandled)
            {
                // Wraps every failure, including the existence checks above, with the XML path;
                // callers wrap it again with their own prefix.
                throw new System.Exception("Unable to load \"" + fullPathXML + "\". " + unhandled.Message);
            }
            return xml;
        }

        /// <summary>
        /// Parses into a new dictionary and swaps it in only at the end, so a bad entry leaves the
        /// current vendors in place. A missing id, account, folder or name attribute throws, and
        /// two IDs that match after trimming and upper-casing make Add throw. Descendants also
        /// finds Vendor elements nested below other elements.
        /// </summary>
        private static void LoadVendors(XDocument doc, bool dbUpdate)
        {
            var newVendors = new Dictionary<string, Vendor>();
            var xElements = from vendor in doc.Element("Vendors").Descendants("Vendor") select vendor;
            foreach (var xVendor in xElements)
            {
                // Load it
                var vendor = new Vendor();
                vendor.ID = xVendor.Attribute("id").Value;
                vendor.Account = xVendor.Attribute("account").Value;
                vendor.Folder = xVendor.Attribute("folder").Value;
                vendor.Name = xVendor.Attribute("name").Value;
                vendor.NotificationRecipients = new List<string>();
                foreach (var recipient in xVendor.Elements())
                {
                    vendor.NotificationRecipients.Add(recipient.Value);
                }
                newVendors.Add(vendor.ID.Trim().ToUpper(), vendor);
            }

            // Update db
            using (var db = new X9SQLDataContext(m_connection))
            {
                // Stores the whole document as text in the Vendors column of every _DBVersion row
                // before the in-memory list changes.
                db.ExecuteCommand("UPDATE _DBVersion SET Vendors={0}", doc.ToString());
            }

            m_vendors = newVendors;
        }

        /// <summary>
        /// When dbUpdate is true, all _ReturnCodes rows are deleted, then each parsed code is
        /// inserted and submitted one at a time. The in-memory table is replaced only after the
        /// loop.
        /// </summary>
        private static void LoadCodes(XDocument doc, bool dbUpdate)
        {
            var newCodes = new Dictionary<char, _ReturnCodes>();
            var xElements = from code in doc.Element("ReturnReasonCodes").Descendants("ReturnReasonCode") select code;

            X9SQLDataContext db = null;
            if (dbUpdate)
            {
                // Establish db context
                db = new X9SQLDataContext(m_connection);

                // Clear updated codes before inserting
                if (db != null)
                {
                    db.ExecuteCommand("DELETE FROM _ReturnCodes");
                }
            }

            foreach (var xRC in xElements)
            {
                // Load it
                char c = Char.ToUpper(Convert.ToChar(xRC.Attribute("code").Value[0]));
                var rc = new _ReturnCodes();
                rc.Code = c;
                rc.Description = xRC.Attribute("description").Value;
                if (xRC.Attribute("type") != null)
                {
                    rc.ShortDescription = xRC.Attribute("type").Value;
                }
                if (dbUpdate && db != null)
                {
                    db._ReturnCodes.InsertOnSubmit(rc);
                    db.SubmitChanges();
                }
                // Assigning through the indexer means a later entry with the same code replaces
                // the earlier one in memory.
                newCodes[c] = rc;
            }

            // Copy new codes
            m_returnReasons = newCodes;
        }

        public static string CreditItemCriteriaPath
        {
            set
            {
                m_creditItemCriteriaPath = value;
                try
                {
                    // Loads CreditItemCriteria.xml and its schema from the given folder, then
                    // replaces the criteria list and the stored copy.
                    LoadCreditItemCriteria(LoadFile(value, "CreditItemCriteria"), true);
                }
                catch (Exception unhandled)
                {
                    throw new System.Exception("Unable to load credit item criteria from file. " + unhandled.Message);
                }
            }
        }


        /// <summary>
        /// Parses every Match element into a new list, stores the document in _DBVersion, then
        /// replaces CreditItemCriteria. A missing routingNum or onUs attribute throws before
        /// anything changes.
        /// </summary>
        private static void LoadCreditItemCriteria(XDocument doc, bool dbUpdate)
        {
            var newCriteria = new List<CreditItemMatch>();
            var xElements = from code in doc.Element("CreditItemCriteria").Descendants("Match") select code;
            foreach (var xCI in xElements)
            {
                // Load it
                var match = new CreditItemMatch();
                match.RoutingNum = xCI.Attribute("routingNum").Value;
                match.OnUs = xCI.Attribute("onUs").Value;
                newCriteria.Add(match);
            }

            // Update db
            using (var db = new X9SQLDataContext(m_connection))
            {
                db.ExecuteCommand("UPDATE _DBVersion SET CreditItemCriteria={0}", doc.ToString());
            }

            CreditItemCriteria = newCriteria;

        }

    }
}
