// Added: the log types the activity log display filters on, given the values X9SQL's DBLogger
// writes to the log (ELogType), as site, user and admin entries, and site error details.
using MelsaRia.Tools.Sql;

namespace GaltaVia
{
    public enum LogType
    {
        SITE = ELogType.Information,
        USER = ELogType.Warning,
        ADMIN = ELogType.Error,
        SITEERROR = ELogType.Techy
    }
}
