/*
 * Measures how alike two strings are by edit distance and returns pinyin text through
 * SqlCommon.GetPinyin. Levenshtein_Distance fills a dynamic-programming table, taking each cell
 * from LowerOfThree. LevenshteinDistancePercent scales that count by the longer length into a
 * similarity from 0 to 1. Instance returns the stored _instance when one is set, and otherwise a
 * new StringHelper.
 */
using System;
using Microsoft.SqlServer.Server;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using Pelleren.SqlServer;

namespace Pelleren.Business
{
    public class StringHelper
    {
        static StringHelper _instance = null;
        public static StringHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    return new StringHelper();
                }
                else
                {
                    return _instance;
                }
            }
        }

        /// <summary>
        /// 获取三个数中的最小值
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <param name="third"></param>
        /// <returns></returns>
        public int LowerOfThree(int first, int second, int third)
        {
            int min = first;
            if (second < min)
                min = second;
            if (third < min)
                min = third;
            return min;
        }

        /// <summary>
        /// 计算编辑距离
        /// </summary>
        /// <param name="str1"></param>
        /// <param name="str2"></param>
        /// <returns></returns>
        public int Levenshtein_Distance(string str1, string str2)
        {
            // matrix[i,j] holds the fewest insertions, deletions or substitutions that turn the
            // first i characters of str1 into the first j characters of str2.
            int[,] matrix;
            int n = str1.Length;
            int m = str2.Length;
            int temp = 0;
            char ch1;
            char ch2;
            int i = 0;
            int j = 0;
            // An empty input returns the other string's length without allocating the table; a
            // null string throws on Length.
            if (n == 0)
            {
                return m;
            }
            else if (m == 0)
            {
                return n;
            }
            else
            {
                //初始化矩阵
                matrix = new int[n + 1, m + 1];
                i = 0;
                while (i <= n)
                {
                    matrix[i,0] = i; //初始化第一列的数据
                    i++;
                }
                j = 0;
                while (j <= m)
                {
                    matrix[0, j] = j; //初始化第一行的数据
                    j++;
                }
                //逐个弥补剩余部分矩阵的数据
                for (i = 1; i <= n; i++)
                {
                    ch1 = str1[i - 1];
                    j = 1;
                    while (j <= m)
                    {
                        // Each cell takes the cheapest of three moves: deleting from str1 (the
                        // cell above + 1), inserting (the cell to the left + 1), or matching or
                        // substituting (the diagonal + 0 or 1).
                        ch2 = str2[j - 1];
                        // char.Equals compares ordinally and case-sensitively, so a against A
                        // costs 1.
                        if (ch1.Equals(ch2))
                        {
                            temp = 0;
                        }
                        else
                        {
                            temp = 1;
                        }
                        //弥补矩阵
                        matrix[i,j] = LowerOfThree(matrix[i - 1,j] + 1, matrix[i,j - 1] + 1, matrix[i - 1,j - 1] + temp);
                        j++;
                    }
                }
                // The bottom-right cell is the full distance; for example, kitten and sitting give
                // 3 (two substitutions and one insertion).
                return matrix[n,m];
            }
        }

        public decimal LevenshteinDistancePercent(string str1, string str2)
        {
            // The result is 1 minus distance over the longer length, and two empty strings count
            // as identical. For example, abc and abd give 1 - 1/3 ≈ 0.667; null input throws on
            // Length.
            int maxLen = str1.Length > str2.Length ? str1.Length : str2.Length;
            if (maxLen == 0)
                return 1;
            int len = Levenshtein_Distance(str1, str2);
            return 1 - ((decimal)len / (decimal)maxLen);
        }


        public static string GetPinyin(string s)
        {
            return SqlCommon.GetPinyin(s);

        }
    }
}
