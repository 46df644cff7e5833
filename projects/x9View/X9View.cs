// Added for x9View: the viewer's shared display rules and small services the panels and dialogs call
// (FormatForDisplay, global settings, message box, find operations, brand settings, link opening).
using System;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using x9View.Fields;

namespace x9View
{
    public class GlobalSettings
    {
        public bool DontShowInvalidLicenseDialog { get; set; }
    }

    /// <summary>
    /// Display rules: US style shows 01/31/2024, 02:30 PM, $1,234.56 and 1,234; Canadian style shows
    /// 2024-01-31, 14:30, 1 234,56 $ and 1 234. Fields that are not valid show as stored.
    /// </summary>
    public static class X9View
    {
        /// <summary>
        /// One shared instance for the whole process.
        /// </summary>
        public static GlobalSettings GlobalSettings { get; } = new GlobalSettings();

        /// <summary>
        /// N2 with these gives 1234.5 as "1,234.50" US and "1 234,50" Canadian, before the currency
        /// sign is added.
        /// </summary>
        private static readonly NumberFormatInfo s_us = new NumberFormatInfo { NumberGroupSeparator = ",", NumberDecimalSeparator = "." };
        private static readonly NumberFormatInfo s_cad = new NumberFormatInfo { NumberGroupSeparator = " ", NumberDecimalSeparator = "," };

        public static string FormatForDisplay(x9Date date, bool isCanadian)
        {
            // Invalid dates show as stored, trimmed.
            if (date.Value == null)
                return date.Text.Trim();
            // The separators are quoted literals, so no culture can change them: 20240131 becomes
            // 01/31/2024 or 2024-01-31.
            return date.Value.Value.ToString(isCanadian ? "yyyy'-'MM'-'dd" : "MM'/'dd'/'yyyy", CultureInfo.InvariantCulture);
        }

        public static string FormatForDisplay(x9Time time, bool isCanadian)
        {
            if (time.Value == null)
                return time.Text.Trim();
            // The time of day is added to DateTime.MinValue so it can be formatted with tt: 1430
            // shows as 02:30 PM, or 14:30 Canadian style.
            DateTime t = DateTime.MinValue + time.Value.Value;
            return t.ToString(isCanadian ? "HH':'mm" : "hh':'mm tt", CultureInfo.InvariantCulture);
        }

        public static string FormatForDisplay(x9Amount amount, bool isCanadian)
        {
            if (!amount.IsValid)
                return amount.Text.Trim();
            return isCanadian ? amount.Value.ToString("N2", s_cad) + " $" : "$" + amount.Value.ToString("N2", s_us);
        }

        /// <summary>
        /// Chooses by runtime type; int and long get group separators and no decimals, e.g. 1234 is
        /// "1,234" or "1 234", and other types use their own ToString.
        /// </summary>
        public static string FormatForDisplay(object value, bool isCanadian)
        {
            switch (value)
            {
                case null:
                    return "";
                case x9Date d:
                    return FormatForDisplay(d, isCanadian);
                case x9Time t:
                    return FormatForDisplay(t, isCanadian);
                case x9Amount a:
                    return FormatForDisplay(a, isCanadian);
                case int _:
                case long _:
                    return Convert.ToInt64(value).ToString("N0", isCanadian ? s_cad : s_us);
                default:
                    return value.ToString();
            }
        }
    }

    public static class MessageBoxEx
    {
        public static DialogResult Show(IWin32Window owner, string text)
        {
            return MessageBox.Show(owner, text);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(owner, text, caption, buttons);
        }
    }

    public enum FindOp { FindNext, SearchNext, SearchPrevious, Replace, ReplaceAll }

    /// <summary>Brand texts and links: appSettings "Brand.&lt;name&gt;" in the program's config, else the defaults.</summary>
    public class BrandInfo
    {
        public string GetBrandSetting(string name)
        {
            // A value present in the config wins, even when it is empty.
            string value = ConfigurationManager.AppSettings["Brand." + name];
            if (value != null)
                return value;
            switch (name)
            {
                case "AppTitle": return "x9Viewer";
                case "SalesText": return "Sales@MelsaRia.example";
                case "SalesLink": return "mailto:Sales@MelsaRia.example";
                case "LicenseLink": return "https://www.melsaria.example/licensemanager";
                // Names without a default give an empty string.
                default: return "";
            }
        }
    }

    public static class AppSettings
    {
        public static void ProcessStart(string target)
        {
            Process.Start(target);
        }
    }
}
