using System;
using GeneralClass;
using Xunit;

namespace Trekker07.Report.Tests
{
    public class ConvertTests
    {
        [Fact]
        public void EmptyCellsConvertToEmptyValues()
        {
            Assert.Equal("", BrironexConvert.ToString(DBNull.Value));
            Assert.False(BrironexConvert.ToBoolean(null));
            Assert.Equal(0m, BrironexConvert.ToDecimal(""));
            Assert.Equal('\0', BrironexConvert.ToChar(DBNull.Value));
            Assert.Equal('x', BrironexConvert.ToChar("x"));
        }
    }
}
