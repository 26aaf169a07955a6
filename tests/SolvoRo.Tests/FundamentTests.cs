/*
 * Checks the SolvoRo.Fundament extension methods on fixed inputs. The methods trim, case and fit
 * text to a length, convert database values with defaults for DBNull, and parse times and integer
 * lists.
 */
using System;
using System.Collections.ObjectModel;
using SolvoRo.Fundament;
using Xunit;

namespace SolvoRo.Tests
{
    public class FundamentTests
    {
        [Fact]
        public void NormalnyTrimsCasesAndFitsToLength()
        {
            Assert.Equal("ABC", "  abc ".Normalny(TraktowaniaZnakow.DuzeLitery));
            Assert.Equal("ab", " abcdef".Normalny(TraktowaniaZnakow.MaleLitery, 2));
            Assert.Equal(string.Empty, ((string)null).Normalny());
            // " 12 " is trimmed to "12" and then right-padded with spaces up to the length of 5.
            Assert.Equal("12   ", " 12 ".Normalny(TraktowaniaZnakow.ZapietyDoDługości, 5));
            // Text longer than the length is cut to its first 5 characters.
            Assert.Equal("12345", "1234567".Normalny(TraktowaniaZnakow.ZapietyDoDługości, 5));
            // Blank text stays empty instead of being padded to five spaces.
            Assert.Equal(string.Empty, "   ".Normalny(TraktowaniaZnakow.ZapietyDoDługości, 5));
        }

        [Fact]
        public void DbValuesConvertAndNullsGiveDefaults()
        {
            // 12.9 gives 12, so the decimal is truncated, not rounded.
            Assert.Equal(12, 12.9m.DajDBInt());
            Assert.Equal(7, " 7 ".DajDBInt());
            Assert.Equal(0, DBNull.Value.DajDBInt());
            // A boxed short is refused, so not every numeric type converts.
            Assert.Throws<InvalidCastException>(() => ((short)1).DajDBInt());
            Assert.Equal(string.Empty, DBNull.Value.DajDBString());
            // Trailing spaces are kept, unlike Normalny.
            Assert.Equal("AB ", "AB ".DajDBString());
            Assert.Equal("12.5", 12.5m.DajDBString());
            Assert.Null(DBNull.Value.DajDBDateTimeNullable());
            Assert.Equal(Guid.Empty, DBNull.Value.DajDBGuid());
            Assert.True(1.DajDBBoolean());
            // 1753-01-01 is the lowest value of SQL Server's datetime type, and MinValue is raised
            // to it.
            Assert.Equal(new DateTime(1753, 1, 1), DateTime.MinValue.MSSQL());
        }

        [Fact]
        public void TimeWithoutSeparatorAndNegativeIntegersParse()
        {
            // Four digits without a separator are read as hours then minutes.
            Assert.Equal(new TimeSpan(14, 30, 0), "1430".DajGodzine());
            // The round trip through the text form keeps minus signs and order.
            Assert.Equal(new[] { -5, 3, -12 }, new Collection<int> { -5, 3, -12 }.JakoString().JakoKolekcjaInt());
        }
    }
}
