#region Using

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.IO;

#endregion

namespace MelsaRia.Tools
{
    /// <summary>
    /// A class used to manage Configuration Data.
    /// </summary>
    public static class axConfig
    {
        /// <summary>
        /// Gets the configuration data for a key.
        /// </summary>
        /// <param name="strKey">The key.</param>
        /// <returns></returns>
        public static string GetConfigValue(string strKey)
        {
            return GetConfigValue(strKey, "");
        }


        /// <summary>
        /// Returns strDefaultValue when the key is missing or reading settings throws. A key that
        /// is present but empty returns "", not the default.
        /// </summary>
        public static string GetConfigValue(string strKey, string strDefaultValue)
        {
            var strValue = strDefaultValue;

            try
            {
                strValue = ConfigurationManager.AppSettings[strKey];
            }
            catch (Exception)
            {
            }

            if (strValue == null)
                strValue = strDefaultValue;

            return strValue;
        }


        /// <summary>
        /// A missing or empty value returns the default. "42" gives 42. A value like "abc", or one
        /// above 2147483647, makes Convert throw, and the error is logged before the default is
        /// returned.
        /// </summary>
        public static int GetConfigValueAsInt(string strKey, int nDefaultValue)
        {
            int nValue = nDefaultValue;

            try
            {
                var sValue = GetConfigValue(strKey);
                if (!string.IsNullOrEmpty(sValue))
                    nValue = Convert.ToInt32(sValue);
            }
            catch (Exception ex)
            {
                axLogging.LogErrorMessage(ex);
            }

            return nValue;
        }


        /// <summary>
        /// Convert.ToBoolean accepts only "true" or "false", in any letter case, with surrounding
        /// spaces allowed. "1" or "yes" is logged as an error and gives the default.
        /// </summary>
        public static bool GetConfigValueAsBool(string strKey, bool bDefaultValue)
        {
            bool bValue = bDefaultValue;

            try
            {
                var sValue = GetConfigValue(strKey);
                if (!string.IsNullOrEmpty(sValue))
                    bValue = Convert.ToBoolean(sValue);
            }
            catch (Exception ex)
            {
                axLogging.LogErrorMessage(ex);
            }

            return bValue;
        }

        /// <summary>
        /// Convert.ToDateTime parses using the current culture, so the same text can parse
        /// differently on machines with different regional settings.
        /// </summary>
        public static DateTime GetConfigValueAsDateTime(string strKey, DateTime dtDefaultValue)
        {
            DateTime dtValue = dtDefaultValue;

            try
            {
                var sValue = GetConfigValue(strKey);
                if (!string.IsNullOrEmpty(sValue))
                    dtValue = Convert.ToDateTime(sValue);
            }
            catch (Exception ex)
            {
                axLogging.LogErrorMessage(ex);
            }

            return dtValue;
        }


        /// <summary>
        /// Writes a key value to the app config file.
        /// </summary>
        /// <param name="strAppConfigFile">The application configuration file.</param>
        /// <param name="strKey">The key.</param>
        /// <param name="strValue">The value.</param>
        public static  void SaveKey(string strAppConfigFile, string strKey, string strValue)
        {
            // OpenExeConfiguration takes the executable's path, not the path of its .config file.
            var oConfig = ConfigurationManager.OpenExeConfiguration(strAppConfigFile);
            // Remove comes before Add because Add on an existing key appends to its value instead
            // of replacing it. Remove on a missing key does nothing.
            oConfig.AppSettings.Settings.Remove(strKey);
            oConfig.AppSettings.Settings.Add(strKey, strValue);
            // No RefreshSection call follows, so GetConfigValue in this process can keep returning
            // the old cached value.
            oConfig.Save();
        }

        /// <summary>
        /// Reads an app setting from the app config file.
        /// </summary>
        /// <param name="strAppSetting">The application setting.</param>
        /// <returns>System.String.</returns>
        public static string GetAppSetting(string strAppSetting)
        {
            return GetConfigValue(strAppSetting);
        }

        /// <summary>
        /// Writes an  app setting to the app config file.
        /// </summary>
        /// <param name="strAppSetting">The application setting key.</param>
        /// <param name="value">The application setting value.</param>
        public static void SetAppSetting(string strAppSetting, string value)
        {
            var oConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            oConfig.AppSettings.Settings.Remove(strAppSetting);
            oConfig.AppSettings.Settings.Add(strAppSetting, value);
            oConfig.Save();

            // Drops the cached appSettings, so later GetConfigValue calls see the value just
            // saved.
            ConfigurationManager.RefreshSection("appSettings");
        }

        public static string GetExecutingDirectory()
        {
            // The folder holding this library's assembly, which can differ from the process's
            // current directory.
            return
                Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        }
    }
}
