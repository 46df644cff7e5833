// Added: logs the request's unhandled exception to the database log (X9SQL's DBLogger) and gives
// the event code the error page shows, to find the entry in the activity log.
using System;
using System.Web;
using MelsaRia.Tools.Sql;
using MelsaRia.X9SQL;

namespace GaltaVia
{
    public class WebExceptionHandler
    {
        /// <summary>Returns the event code, or "" when the request has no error.</summary>
        public string LogException()
        {
            HttpContext context = HttpContext.Current;
            Exception ex = context.Server.GetLastError();
            if (ex == null)
                return "";
            if (ex is HttpUnhandledException && ex.InnerException != null)
                ex = ex.InnerException;

            string eventCode = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            DBLogger logger = new DBLogger(GlobalSettings.Connection, "Web error " + eventCode);
            logger.LogErrorMessage(ex, context.Request.RawUrl);
            context.Server.ClearError();
            return eventCode;
        }
    }
}
