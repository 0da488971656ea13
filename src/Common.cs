using System;

namespace Pelleren.Business
{
    /// <summary>
    /// 业务层的通用转换.
    /// </summary>
    public class Common
    {
        /// <summary>
        /// 取得值的字符串, null 与 DBNull 为 "".
        /// </summary>
        public static string GetString(object value)
        {
            if (value == null || value == DBNull.Value) return "";
            return value.ToString();
        }

        /// <summary>
        /// 字符串的字节长度: 汉字等双字节字符按2计算.
        /// </summary>
        public static int GetLength(string value)
        {
            int length = 0;
            foreach (char c in value ?? "") length += c > 127 ? 2 : 1;
            return length;
        }
    }
}
