using System;
using System.Text;

namespace MelsaRia.Tools.Extensions {
    /// <summary>Extensions to the Exception type.</summary>
    internal static class ExceptionEx {
        /// <summary>
        /// A period is added only when text exists and does not already end with one, so joined
        /// messages do not get a double period.
        /// </summary>
        private static void AppendPeriod(ref StringBuilder sb) {
            if (sb.Length > 0 && sb[sb.Length - 1] != '.')
                sb.Append(".");
        }
        /// <summary>Use this when need to log a deeper exception, so for example might be a validation exception needing to use this method to find the inner validation exceptions.</summary>
        public static string DeepMessage(this Exception ex) {
            // Only the outer exception and up to three inner levels are joined; deeper inner
            // exceptions are left out.
            var sb = new StringBuilder(ex.Message);
            if (ex.InnerException != null) {
                AppendPeriod(ref sb);
                sb.AppendFormat(" {0}", ex.InnerException.Message);
            }
            if (ex.InnerException != null && ex.InnerException.InnerException != null) {
                AppendPeriod(ref sb);
                sb.AppendFormat(" {0}", ex.InnerException.InnerException.Message);
            }
            if (ex.InnerException != null && ex.InnerException.InnerException != null
                && ex.InnerException.InnerException.InnerException != null) {
                AppendPeriod(ref sb);
                sb.AppendFormat(" {0}", ex.InnerException.InnerException.InnerException.Message);
            }
            return sb.ToString();
        }
    }
}
