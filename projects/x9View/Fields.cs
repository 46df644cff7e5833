// Added for x9View: the typed X9.37 field values the panels format (date, time, amount).
using System;
using System.Globalization;

namespace x9View.Fields
{
    /// <summary>A date field as stored (YYYYMMDD); Value is null when the text is not a valid date.</summary>
    public class x9Date
    {
        public x9Date(string text)
        {
            Text = text ?? "";
            DateTime d;
            if (DateTime.TryParseExact(Text, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                Value = d;
        }

        public string Text { get; }
        public DateTime? Value { get; }
    }

    /// <summary>A time field as stored (HHMM); Value is null when the text is not a valid time.</summary>
    public class x9Time
    {
        public x9Time(string text)
        {
            Text = text ?? "";
            DateTime d;
            if (DateTime.TryParseExact(Text, "HHmm", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                Value = d.TimeOfDay;
        }

        public string Text { get; }
        public TimeSpan? Value { get; }
    }

    /// <summary>An amount field as stored: digits in cents, e.g. "0000012550" is 125.50.</summary>
    public class x9Amount
    {
        public x9Amount(string text)
        {
            Text = text ?? "";
            long cents;
            IsValid = Text.Length > 0 && long.TryParse(Text, NumberStyles.None, CultureInfo.InvariantCulture, out cents);
            if (IsValid)
                Value = long.Parse(Text, CultureInfo.InvariantCulture) / 100m;
        }

        public x9Amount(decimal value)
        {
            Value = value;
            IsValid = true;
            Text = ((long)(value * 100)).ToString(CultureInfo.InvariantCulture);
        }

        public string Text { get; }
        public bool IsValid { get; }
        public decimal Value { get; }

        public static explicit operator decimal(x9Amount amount)
        {
            return amount.Value;
        }
    }
}
