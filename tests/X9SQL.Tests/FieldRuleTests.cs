/*
 * Pins how X9SQLField converts fixed-width field text: Money digits are read as whole cents, dates
 * as eight digits, and bad input throws a plain Exception.
 */
using System;
using System.Data;
using MelsaRia.X9SQL.ICL;
using Xunit;

namespace X9SQL.Tests
{
    /// <summary>
    /// How a parsed field's text becomes the value saved to the database.
    /// </summary>
    public class FieldRuleTests
    {
        [Fact]
        public void AmountsAreWholeCents()
        {
            // Ten digits of cents: 0000012345 is 12345 cents, so 123.45; all zeros give 0 with no
            // decimals.
            Assert.Equal("123.45", X9SQLField.FormatValue("0000012345", SqlDbType.Money));
            Assert.Equal("0", X9SQLField.FormatValue("0000000000", SqlDbType.Money));
        }

        [Fact]
        public void AnAmountThatIsNotDigitsIsRefused()
        {
            // A decimal point is not a digit, so the amount is refused rather than read.
            Assert.Throws<Exception>(() => X9SQLField.FormatValue("00001234.5", SqlDbType.Money));
        }

        [Fact]
        public void DatesAreYyyyMmDdAndMmDdYyyyIsReordered()
        {
            Assert.Equal(new DateTime(2024, 1, 31), X9SQLField.ToDateTime("20240131"));
            Assert.Equal(new DateTime(2024, 1, 31).ToString(), X9SQLField.FormatValue("01312024", SqlDbType.SmallDateTime));
            // An all-zero date becomes an empty string instead of throwing.
            Assert.Equal("", X9SQLField.FormatValue("00000000", SqlDbType.SmallDateTime));
        }

        [Fact]
        public void AnImpossibleOrShortDateIsRefused()
        {
            Assert.Throws<Exception>(() => X9SQLField.ToDateTime("20241301"));
            // Seven digits are too short and are refused.
            Assert.Throws<Exception>(() => X9SQLField.ToDateTime("2024131"));
            // With the second argument true, an empty text gives null instead of an exception.
            Assert.Null(X9SQLField.ToDateTime("", true));
        }
    }
}
