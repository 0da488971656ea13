/*
 * Checks StringHelper's edit distance and its conversion of Chinese characters to uppercase pinyin
 * initials.
 */
using Pelleren.Business;
using Xunit;

namespace Pelleren.Tests
{
    public class StringHelperTests
    {
        [Fact]
        public void LevenshteinAndPinyin()
        {
            StringHelper sh = StringHelper.Instance;
            Assert.Equal(3, sh.Levenshtein_Distance("kitten", "sitting"));
            // abcd and abxy differ in 2 of 4 characters, giving 0.5, and two empty strings count
            // as 1. Non-Chinese characters pass through GetPinyin unchanged.
            Assert.Equal(0.5m, sh.LevenshteinDistancePercent("abcd", "abxy"));
            Assert.Equal(1m, sh.LevenshteinDistancePercent("", ""));
            Assert.Equal("ZHRMGHG AZ-1b，", StringHelper.GetPinyin("中华人民共和国 啊座-1b，"));
            // 鑫昊琦睿 为二级汉字; 劉 不在GB2312中, 不变
            Assert.Equal("SZXHQRKJ劉", StringHelper.GetPinyin("深圳鑫昊琦睿科技劉"));
        }
    }
}
