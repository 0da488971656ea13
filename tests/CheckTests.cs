/*
 * Exercises the static Check helpers: the numeric, integer, unsigned and date tests on strings,
 * the column validator CheckDataFormat, and the image-to-bytes conversion. CheckDataFormat both
 * returns an error text and may rewrite DataColumn.Value in place. Format joins the two, so a
 * value that passes shows up as just the rewritten value.
 */
using System;
using System.Drawing;
using System.IO;
using Pelleren.Business;
using Pelleren.DataAccess;
using Xunit;

namespace Pelleren.Tests
{
    public class CheckTests
    {
        [Fact]
        public void IsNumericIntUnsign()
        {
            // The empty string counts as numeric, as do a leading sign, a leading or trailing dot
            // and thousands commas. A lone dot, surrounding spaces or two dots do not.
            foreach (string s in new[] { "", "-.5", "3.", "+1,234.5" })
                Assert.True(Check.IsNumeric(s), s);
            foreach (string s in new[] { ".", " - ", " 5", "1.2.3" })
                Assert.False(Check.IsNumeric(s), s);
            Assert.True(Check.IsInt("-12") && Check.IsUnsign("3.5"));
            Assert.False(Check.IsInt("1.5") || Check.IsUnsign("-1") || Check.IsDate(" "));
        }

        /// <summary>
        /// 错误信息 + (改写后的)值
        /// </summary>
        static string Format(DataColumn dc, object value)
        {
            // The value must be set first because CheckDataFormat reads and may rewrite dc.Value.
            dc.Value = value;
            return Check.CheckDataFormat(dc) + dc.Value;
        }

        [Fact]
        public void DataFormatByType()
        {
            DataColumn s = new DataColumn { Name = "项", MaxLength = 4, OnlyDigit = true, RegexExp = @"\d{3}", RegexDesc = "三位" };
            // MaxLength 4 rejects "汉字x" with a reported length of 5: each Chinese character counts
            // as two, so 2+2+1=5.
            Assert.Contains("长度太长(5)", Format(s, "汉字x"));
            Assert.Contains("只能输入数字", Format(s, "1a"));
            s.OnlyDigit = false;
            Assert.Contains("不能为空", Format(s, " "));
            Assert.Contains("规则:三位", Format(s, "12"));
            Assert.Equal("a123", Format(s, "a123"));

            // A blank number is rewritten to 0, and MinValue 5 rejects 3. With AutoIncrease set,
            // the value is not checked at all, so "x" comes back unchanged.
            DataColumn n = new DataColumn { DataType = DataTypes.NUMBER, MinValue = 5 };
            Assert.Equal("0", Format(n, " "));
            Assert.Contains("只能输入数值", Format(n, "x"));
            Assert.Contains("不能小于5", Format(n, "3"));
            n.AutoIncrease = true;
            Assert.Equal("x", Format(n, "x"));

            DataColumn d = new DataColumn { DataType = DataTypes.DATE, DateFormat = "yyyy-MM-dd" };
            // 1800-01-01 is treated as empty for a date column that does not allow null. The
            // serial day number 45000 is converted to 2023-03-15 and then formatted with
            // DateFormat.
            Assert.Contains("不能为空", Format(d, "1800-01-01"));
            Assert.Contains("必须输入合法日期", Format(d, "abc"));
            Assert.Equal("2023-03-15", Format(d, "45000"));
            Assert.Equal("2026-03-04", Format(d, "2026/3/4 8:00"));
            // AllowNull does not relax the legality check.
            d.AllowNull = true;
            Assert.Contains("必须输入合法日期", Format(d, "abc"));
            d.DateFormat = "yyyy";
            Assert.Equal("2026", Format(d, "2026"));

            DataColumn b = new DataColumn { DataType = DataTypes.BLOB };
            Assert.Contains("不能为空", Format(b, ""));
            Assert.Equal("AQI=", Format(b, "AQI="));
            // BLOB values are read as base64: valid text passes unchanged, while "*" throws
            // FormatException instead of returning a message.
            Assert.Throws<FormatException>(() => Format(b, "*"));
        }

        [Fact]
        public void ImageKeepsFormatOrJpeg()
        {
            Assert.Empty(Check.imageToByteArray(null));
            // An image with no stored format is encoded as JPEG (first byte 0xFF). One loaded from
            // a PNG stream keeps PNG (first byte 0x89).
            Assert.Equal(0xFF, Check.imageToByteArray(new Bitmap(2, 2))[0]);
            MemoryStream ms = new MemoryStream();
            new Bitmap(2, 2).Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            Assert.Equal(0x89, Check.imageToByteArray(Image.FromStream(ms))[0]);
        }
    }
}
