// Part of the SQL Server stand-in: value conversions between T-SQL types and SQLite storage, and the
// T-SQL built-in functions (GETDATE, DATEADD, CHARINDEX, CONVERT ...) registered in SQLite.
using System;
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    static class Values
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        public const string DateFmt = "yyyy-MM-dd HH:mm:ss.fff";

        public static long ToLong(object v) => v switch
        {
            null => 0, long l => l, int i => i, short s => s, byte b => b, bool b => b ? 1 : 0,
            double d => (long)Math.Truncate(d), decimal m => (long)Math.Truncate(m),
            string s => s.Trim() == "" ? 0 : long.TryParse(s.Trim(), NumberStyles.Integer, Inv, out var l) ? l : (long)Math.Truncate(decimal.Parse(s.Trim(), NumberStyles.Float, Inv)),
            _ => Convert.ToInt64(v, Inv)
        };
        public static double ToDouble(object v) => v switch
        {
            null => 0, double d => d, long l => l, decimal m => (double)m, string s => s.Trim() == "" ? 0 : double.Parse(s.Trim(), NumberStyles.Float, Inv), _ => Convert.ToDouble(v, Inv)
        };
        public static decimal ToDecimal(object v) => v switch
        {
            decimal m => m, double d => (decimal)d, long l => l, string s => decimal.Parse(s.Trim(), NumberStyles.Float, Inv), _ => Convert.ToDecimal(v, Inv)
        };
        public static string ToStr(object v) => v switch
        {
            null => null, string s => s, DateTime d => d.ToString(DateFmt, Inv), double d => d.ToString("R", Inv),
            Guid g => g.ToString("D").ToUpperInvariant(), byte[] b => System.Text.Encoding.UTF8.GetString(b), bool b => b ? "1" : "0",
            _ => Convert.ToString(v, Inv)
        };
        static readonly string[] DateFormats = { DateFmt, "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyyMMdd", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.fff", "yyyy-MM-dd HH:mm:ss.fffffff", "yyyy-MM-ddTHH:mm:ss.fffffff", "yyyyMMdd HH:mm:ss" };
        public static DateTime ToDate(object v)
        {
            switch (v)
            {
                case DateTime d: return d;
                case long l: return new DateTime(1900, 1, 1).AddDays(l);
                case double x: return new DateTime(1900, 1, 1).AddDays(x);
                case string s:
                    s = s.Trim();
                    if (DateTime.TryParseExact(s, DateFormats, Inv, DateTimeStyles.AllowWhiteSpaces, out var r)) return r;
                    if (DateTime.TryParse(s, Inv, DateTimeStyles.AllowWhiteSpaces, out r)) return r; // month first, as us_english
                    throw new SqlError("Conversion failed when converting date and/or time from character string.", 241);
            }
            throw new SqlError("cannot convert " + v + " to datetime", 241);
        }
        public static Guid ToGuid(object v) => v switch { Guid g => g, byte[] b => new Guid(b), _ => Guid.Parse(ToStr(v)) };
        public static byte[] ToBytes(object v) => v switch { byte[] b => b, string s => System.Text.Encoding.UTF8.GetBytes(s), long l => BitConverter.GetBytes(l), _ => System.Text.Encoding.UTF8.GetBytes(ToStr(v)) };

        /// <summary>A client or interpreter value as SQLite stores it.</summary>
        public static object ToDb(object v) => v switch
        {
            null => null, DBNull => null, DateTime d => d.ToString(DateFmt, Inv), Guid g => ToStr(g), bool b => b ? 1L : 0L,
            decimal m => (double)m, int i => (long)i, short s => (long)s, byte b => (long)b, float f => (double)f, _ => v
        };

        /// <summary>CAST/CONVERT: the value in the given type, as SQLite stores it.</summary>
        public static object Cast(object v, SqlType t, int style = -1)
        {
            if (v == null || v is DBNull) return null;
            v = ToDb(v);
            switch (t.Name)
            {
                case "int": case "bigint": case "smallint": case "tinyint":
                    if (v is string s0 && s0.Trim() == "") return 0L;
                    // A string such as '1.5' is truncated to 1 here, where SQL Server raises a
                    // conversion error when a non-integer string is cast to int.
                    return ToLong(v);
                case "bit": return v is string bs ? (bs.Equals("true", StringComparison.OrdinalIgnoreCase) ? 1L : bs.Equals("false", StringComparison.OrdinalIgnoreCase) ? 0L : ToDouble(bs) != 0 ? 1L : 0L) : ToDouble(v) != 0 ? 1L : 0L;
                case "float": case "real": return ToDouble(v);
                case "decimal": case "numeric": case "money": case "smallmoney":
                    // Decimal, numeric and money results come back as double, so they are not
                    // exact as they are in SQL Server.
                    return (double)Math.Round(ToDecimal(v), t.Name.Contains("money") ? 4 : t.Scale, MidpointRounding.AwayFromZero);
                case "datetime": case "smalldatetime": case "datetime2":
                    return ToDate(v).ToString(DateFmt, Inv);
                case "date": return ToDate(v).Date.ToString(DateFmt, Inv);
                case "uniqueidentifier": return ToStr(ToGuid(v));
                case "varbinary": case "binary": case "image": return ToBytes(v);
                default:
                    {
                        string r;
                        if (v is string vs && style >= 0 && vs.Length >= 10 && vs[4] == '-' && vs[7] == '-' && DateTime.TryParseExact(vs, DateFormats, Inv, 0, out var d))
                            r = FormatDate(d, style);
                        else if (v is double dbl) r = Math.Abs(dbl) >= 1e15 || (dbl != 0 && Math.Abs(dbl) < 1e-4) ? dbl.ToString("0.#####e+0", Inv) : dbl.ToString("0.##############", Inv);
                        else r = ToStr(v);
                        if (t.Len > 0 && r.Length > t.Len) r = r.Substring(0, t.Len);
                        return r;
                    }
            }
        }

        static string FormatDate(DateTime d, int style) => style switch
        {
            1 => d.ToString("MM/dd/yy", Inv), 101 => d.ToString("MM/dd/yyyy", Inv), 3 => d.ToString("dd/MM/yy", Inv), 103 => d.ToString("dd/MM/yyyy", Inv),
            10 => d.ToString("MM-dd-yy", Inv), 110 => d.ToString("MM-dd-yyyy", Inv), 11 => d.ToString("yy/MM/dd", Inv), 111 => d.ToString("yyyy/MM/dd", Inv),
            12 => d.ToString("yyMMdd", Inv), 112 => d.ToString("yyyyMMdd", Inv), 8 or 108 => d.ToString("HH:mm:ss", Inv),
            20 or 120 => d.ToString("yyyy-MM-dd HH:mm:ss", Inv), 21 or 121 => d.ToString(DateFmt, Inv), 126 => d.ToString("yyyy-MM-ddTHH:mm:ss.fff", Inv),
            _ => d.ToString("MMM dd yyyy  h:mmtt", Inv).Replace("  ", " ")
        };

        // ---------- T-SQL built-in functions that SQLite lacks ----------
        static string Part(object p) => (ToStr(p) ?? "").ToLowerInvariant() switch
        {
            "yy" or "yyyy" or "year" => "year", "qq" or "q" or "quarter" => "quarter", "mm" or "m" or "month" => "month",
            "dy" or "y" or "dayofyear" => "dayofyear", "dd" or "d" or "day" => "day", "wk" or "ww" or "week" => "week", "dw" or "w" or "weekday" => "weekday",
            "hh" or "hour" => "hour", "mi" or "n" or "minute" => "minute", "ss" or "s" or "second" => "second", "ms" or "millisecond" => "millisecond", var x => x
        };

        public static object DateAdd(object part, object n, object d)
        {
            if (n == null || d == null) return null;
            var dt = ToDate(d); double k = ToDouble(n); int i = (int)Math.Truncate(k);
            dt = Part(part) switch
            {
                "year" => dt.AddYears(i), "quarter" => dt.AddMonths(3 * i), "month" => dt.AddMonths(i), "week" => dt.AddDays(7 * i),
                "hour" => dt.AddHours(i), "minute" => dt.AddMinutes(i), "second" => dt.AddSeconds(i), "millisecond" => dt.AddMilliseconds(i), _ => dt.AddDays(i)
            };
            return dt.ToString(DateFmt, Inv);
        }

        public static object DateDiff(object part, object a, object b)
        {
            if (a == null || b == null) return null;
            var x = ToDate(a); var y = ToDate(b);
            return Part(part) switch
            {
                "year" => (long)(y.Year - x.Year), "quarter" => (long)((y.Year - x.Year) * 4 + (y.Month - 1) / 3 - (x.Month - 1) / 3),
                "month" => (long)((y.Year - x.Year) * 12 + y.Month - x.Month), "week" => (long)((y.Date.AddDays(-(int)y.DayOfWeek) - x.Date.AddDays(-(int)x.DayOfWeek)).TotalDays / 7),
                "hour" => (long)Math.Floor((Trunc(y, TimeSpan.TicksPerHour) - Trunc(x, TimeSpan.TicksPerHour)).TotalHours),
                "minute" => (long)Math.Floor((Trunc(y, TimeSpan.TicksPerMinute) - Trunc(x, TimeSpan.TicksPerMinute)).TotalMinutes),
                "second" => (long)Math.Floor((Trunc(y, TimeSpan.TicksPerSecond) - Trunc(x, TimeSpan.TicksPerSecond)).TotalSeconds),
                "millisecond" => (long)(y - x).TotalMilliseconds, _ => (long)(y.Date - x.Date).TotalDays
            };
        }
        static DateTime Trunc(DateTime d, long t) => new DateTime(d.Ticks / t * t);

        public static object DatePart(object part, object d)
        {
            if (d == null) return null;
            var x = ToDate(d);
            // weekday is always Sunday = 1 here, as under the us_english default, while SQL Server
            // follows SET DATEFIRST.
            return Part(part) switch
            {
                "year" => (long)x.Year, "quarter" => (long)((x.Month - 1) / 3 + 1), "month" => (long)x.Month, "dayofyear" => (long)x.DayOfYear,
                "week" => (long)(CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(x, CalendarWeekRule.FirstDay, DayOfWeek.Sunday)),
                "weekday" => (long)x.DayOfWeek + 1, "hour" => (long)x.Hour, "minute" => (long)x.Minute, "second" => (long)x.Second, "millisecond" => (long)x.Millisecond, _ => (long)x.Day
            };
        }

        public static object CharIndex(object[] a)
        {
            if (a[0] == null || a[1] == null) return null;
            string f = ToStr(a[0]), s = ToStr(a[1]); int start = a.Length > 2 && a[2] != null ? Math.Max(1, (int)ToLong(a[2])) : 1;
            if (start > s.Length) return 0L;
            // The search here always ignores case, while SQL Server follows the collation of the
            // inputs.
            return (long)(s.IndexOf(f, start - 1, StringComparison.OrdinalIgnoreCase) + 1);
        }

        public static void Register(SqliteConnection c)
        {
            c.CreateFunction("getdate", () => DateTime.Now.ToString(DateFmt, Inv), false);
            c.CreateFunction("getutcdate", () => DateTime.UtcNow.ToString(DateFmt, Inv), false);
            // SQL Server's SYSDATETIME gives seven fractional digits; this one keeps only
            // milliseconds, like getdate here.
            c.CreateFunction("sysdatetime", () => DateTime.Now.ToString(DateFmt, Inv), false);
            c.CreateFunction("newid", () => Guid.NewGuid().ToString("D").ToUpperInvariant(), false);
            c.CreateFunction("dateadd", (object p, object n, object d) => DateAdd(p, n, d), true);
            c.CreateFunction("datediff", (object p, object a, object b) => DateDiff(p, a, b), true);
            c.CreateFunction("datepart", (object p, object d) => DatePart(p, d), true);
            c.CreateFunction("year", (object d) => DatePart("year", d), true);
            c.CreateFunction("month", (object d) => DatePart("month", d), true);
            c.CreateFunction("day", (object d) => DatePart("day", d), true);
            c.CreateFunction("charindex", (object[] a) => CharIndex(a), true);
            c.CreateFunction("len", (object s) => s == null ? null : (object)(long)ToStr(s).TrimEnd(' ').Length, true);
            // A negative length gives an empty string here, where SQL Server's LEFT and RIGHT
            // raise an error.
            c.CreateFunction("left", (object s, object n) => s == null || n == null ? null : (object)Sub(ToStr(s), 0, ToLong(n)), true);
            c.CreateFunction("right", (object s, object n) => s == null || n == null ? null : (object)Sub(ToStr(s), Math.Max(0, ToStr(s).Length - ToLong(n)), ToLong(n)), true);
            // A negative count gives an empty string here and in replicate, where SQL Server's
            // SPACE and REPLICATE give NULL.
            c.CreateFunction("space", (object n) => n == null ? null : new string(' ', (int)Math.Max(0, ToLong(n))), true);
            c.CreateFunction("replicate", (object s, object n) => s == null || n == null ? null : string.Concat(System.Linq.Enumerable.Repeat(ToStr(s), (int)Math.Max(0, ToLong(n)))), true);
            c.CreateFunction("floor", (object x) => x == null ? null : x is long ? x : (object)Math.Floor(ToDouble(x)), true);
            c.CreateFunction("ceiling", (object x) => x == null ? null : x is long ? x : (object)Math.Ceiling(ToDouble(x)), true);
            // A result longer than the given length is returned whole here; SQL Server's STR
            // returns asterisks instead.
            c.CreateFunction("str", (object[] a) => a[0] == null ? null : ToDouble(a[0]).ToString("F" + (a.Length > 2 ? ToLong(a[2]) : 0), Inv).PadLeft(a.Length > 1 ? (int)ToLong(a[1]) : 10), true);
            c.CreateFunction("tsql_cast", (object v, string type, long style) => Cast(v, Catalog.ParseTypeName(type), (int)style), true);
            c.CreateFunction("tsql_add", (object a, object b) => a == null || b == null ? null : a is string || b is string ? (object)(ToStr(a) + ToStr(b)) : a is long x && b is long y ? x + y : (object)(ToDouble(a) + ToDouble(b)), true);
            c.CreateFunction("tsql_div", (object a, object b) => a == null || b == null ? null : ToDouble(b) == 0 ? throw new SqlError("Divide by zero error encountered.", 8134) : a is long x && b is long y ? x / y : (object)(ToDouble(a) / ToDouble(b)), true);
        }

        static string Sub(string s, long start, long n) { if (start >= s.Length || n <= 0) return ""; return s.Substring((int)start, (int)Math.Min(n, s.Length - start)); }
    }
}
