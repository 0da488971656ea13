/*
 * Validates the field values of a business record. CheckValid over a column list runs
 * CheckDataFormat and then the single-column uniqueness check for each non-system column, then the
 * instance's business-rule check for the whole list, and joins all messages; an empty result means
 * nothing was found. CheckDataFormat may rewrite a column's Value, turning blank numbers into "0"
 * and reformatting dates to DateFormat. Because it runs first, the uniqueness lookup and the
 * business rules see the rewritten values. The numeric and date helpers are public as well, and
 * imageToByteArray encodes an image into bytes.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Pelleren.DataAccess;
using System.Text;
using System.Data;

namespace Pelleren.Business
{
    public class Check
    {
        /// <summary>
        /// 验证是否为数字
        /// </summary>
        public static bool IsNumeric(string value)
        {
            // The text is trimmed only for this test. A lone sign or dot is rejected here because
            // the pattern below would accept it; for example, "-" returns false.
            if (value.Trim() == "." || value.Trim() == "-" || value.Trim() == "+")
            {
                return false;
            }

            // Thousands separators are dropped only for matching: "1,234.5" becomes "1234.5" and
            // passes, while the caller's string keeps its commas.
            value = value.Replace(",", "");

            // Every part of the pattern is optional, so "" matches and returns true. Untrimmed
            // text such as " 12" fails because spaces are not allowed.
            return Regex.IsMatch(value, @"^[+-]?\d*[.]?\d*$");
        }

        /// <summary>
        /// 验证是否为整数
        /// </summary>
        public static bool IsInt(string value)
        {
            // Has the same optional parts as IsNumeric but no dot, so "" and a lone "-" both
            // match.
            return Regex.IsMatch(value, @"^[+-]?\d*$");
        }

        /// <summary>
        /// 验证是否为非负数
        /// </summary>
        public static bool IsUnsign(string value)
        {
            // No sign is allowed: "" and "." both match, and "-1" does not.
            return Regex.IsMatch(value, @"^\d*[.]?\d*$");
        }

        /// <summary>
        /// 验证是否为DateTime
        /// </summary>
        public static bool IsDate(string s)
        {
            if (s.Trim() == "")
            {
                return false;
            }

            try
            {
                // Parses by the current culture's rules, so the same text can be accepted on one
                // machine and rejected on another. Any exception means false.
                DateTime.Parse(s);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static string CheckValid(BizInstance bizInstance, IList<Pelleren.DataAccess.DataColumn> list, Pelleren.DataAccess.EditModes editMode, string bizDataID, string keyValue)
        {
            // Collects every message from every column, while ret holds only the latest single
            // result.
            string retMsg="";

            string ret = "";
            
            for (int n=0;n<list.Count;n++)
            {

                // System columns skip the format and uniqueness checks but stay in the list handed
                // to CheckBizRule.
                if (list[n].SysColumn)
                {
                    continue;
                }
                // Must run before the uniqueness check: CheckDataFormat can rewrite dc.Value, and
                // checkUnique then looks up the rewritten value.
                ret = CheckDataFormat(list[n]);
                if (ret != "")
                {
                    retMsg += ret;
                }
                ret = CheckValid(bizInstance, list[n], editMode, bizDataID);
                if (ret != "")
                {
                    retMsg += ret;
                }                
            }
            // Called once for the whole list after all columns, even when earlier checks have
            // already failed. keyValue is used only here.
            ret = bizInstance.CheckBizRule(bizDataID, list, editMode, keyValue);
            if (ret != "")
            {
                retMsg += ret;
            }
            return retMsg;
        }

        /// <summary>
        /// Checks only unique, non-system columns with a non-null Value. For ADDNEW the uniqueness
        /// lookup always runs; in other modes it runs only when the value changed, so an unchanged
        /// value is not looked up again. Returns the first message found, or "".
        /// </summary>
        public static string CheckValid(BizInstance bizInstance, DataAccess.DataColumn dc, Pelleren.DataAccess.EditModes editMode, string bizDataID)
        {

                         
            if (!dc.SysColumn && dc.Value != null &&  dc.IsUnique)
            {                 
                if (editMode == EditModes.ADDNEW)
                {
                    string ret = checkUnique(bizInstance, bizDataID, dc); 
                    if (ret != "")
                    {
                        return ret;
                    }
                }
                else
                {
                    // Columns with RsEntity compare old and new with object Equals, so a case
                    // change counts as a change, and so does a null old value. Other
                    // columns compare text ignoring case: "ABC" to "abc" is no change, while null
                    // to any value is.
                    if(dc.RsEntity!="")
                    {
                        if ((dc.OldValue == null || !dc.OldValue.Equals(dc.Value)) && dc.Value != null)
                        {    
                            string ret = checkUnique(bizInstance, bizDataID, dc); 
                            if (ret != "")
                            {
                                return ret;
                            }

                        }
                    }
                    else
                    {
                        // dc.Value cannot be null here, because the outer test already requires
                        // it, so its ToString call always has a value.
                        if ((dc.OldValue == null && dc.Value != null) || (dc.OldValue != null && !dc.OldValue.ToString().Equals(dc.Value.ToString(), StringComparison.OrdinalIgnoreCase)))
                        {
                            string ret = checkUnique(bizInstance, bizDataID, dc);
                            if (ret != "")
                            {
                                return ret;
                            }
                        }
                    }
                }
            }            
            return "";
        }
          /// <summary>
        ///检查数据格式
        /// </summary>
        public static  string CheckDataFormat(DataAccess.DataColumn dc)
        {
            string errorMsg = "";
            switch (dc.DataType)
            {
                case DataTypes.STRING:
                    // Length is measured by Common.GetLength, not string.Length, and a MaxLength
                    // of 0 or less means no limit. A value that is too long stops here, and the
                    // other string checks do not run.
                    if ((dc.MaxLength > 0) && (dc.Value != null) && Common.GetLength(dc.Value.ToString()) > dc.MaxLength )
                    {
                           errorMsg = "数据项 <" + dc.Name + "> 长度太长(" + Common.GetLength(dc.Value.ToString()) + ")，不能超过" + dc.MaxLength + "";
                           break;
                    }
 
                    if (dc.Value != null  && dc.OnlyDigit == true && !IsNumeric(dc.Value.ToString()))
                    {
                          errorMsg = "数据项 <" + dc.Name + "> 只能输入数字！ ";
                    }
                    else if (dc.AllowNull == false && (dc.Value == null || dc.Value.ToString().Trim() == ""))
                    {
                          errorMsg = "数据项 <" + dc.Name + "> 不能为空！ ";
                    }
                    else if (dc.RegexExp != "")
                    {
                        // The pattern is tried only on non-empty text. Regex.IsMatch succeeds if
                        // the pattern matches anywhere, unless RegexExp is itself anchored with ^
                        // and $.
                        if(dc.Value!=null&&dc.Value.ToString()!="")
                        {
                            if (!System.Text.RegularExpressions.Regex.IsMatch(dc.Value.ToString(), dc.RegexExp))
                            {
                                   errorMsg = "不符合字符匹配规则:" + dc.RegexDesc + " ";
                            }
                        }
                    }

                    break;
                case DataTypes.NUMBER:
                    // For example, a Value of "   " fails IsNumeric and trims to empty, so it
                    // becomes "0" with no error. A Value of "" passes IsNumeric and falls through
                    // to the required check below. Auto-increase columns with non-numeric text get
                    // no message.
                    if (dc.Value!=null&&!IsNumeric(dc.Value.ToString()))
                    {
                        if (dc.Value.ToString().Trim() == "")
                        {
                            dc.Value="0";
                        }
                        else if (!dc.AutoIncrease)
                        {
                              errorMsg = "数据项 <" + dc.Name + "> 只能输入数值数据！ ";
                        }
                    }
                    else if (dc.AllowNull == false && (dc.Value == null || dc.Value.ToString().Length == 0))
                    {
                          errorMsg = "数据项 <" + dc.Name + "> 不能为空！ ";
                    }
                    // 最小值和最大值必须符合数值范围的检查
                    else if (dc.MinValue != 0 && dc.Value != null && dc.Value.ToString() != "" && Double.Parse(dc.Value.ToString()) < dc.MinValue)
                    {
                          // A bound of 0 means no bound: with MinValue 5, a value of "3" gives
                          // this message, but a MinValue of 0 never rejects negative numbers.
                          errorMsg = "数据项 <" + dc.Name + "> 的值不能小于" + dc.MinValue.ToString() + " ！ ";
                    }
                    else if (dc.MaxValue != 0 && dc.Value != null && dc.Value.ToString() != "" && Double.Parse(dc.Value.ToString()) > dc.MaxValue)
                    {
                          errorMsg = "数据项 <" + dc.Name + "> 的值不能大于" + dc.MaxValue.ToString() + " ！ ";
                    }

                    break;
                case DataTypes.DATE:

                    // For required dates, "1800-01-01" counts the same as an empty value.
                    if (!dc.AllowNull && (dc.Value == null || dc.Value.ToString().Length == 0 || dc.Value.ToString()== "1800-01-01"))
                    {
                          errorMsg = "数据项 <" + dc.Name + "> 不能为空！ ";
                    }
                    else
                    {

                        // Text that is not a date but is numeric, such as "45000", is read as an
                        // OLE Automation day count and rewritten in DateFormat. Year-only columns
                        // with format "yyyy" skip this step and the checks below.
                        if (dc.Value != null && dc.Value.ToString() != "" && !IsDate(dc.Value.ToString()) && IsNumeric(dc.Value.ToString()) && dc.DateFormat != "yyyy")
                        {
                            try
                            {
                                dc.Value = DateTime.FromOADate(double.Parse(dc.Value.ToString())).ToString(dc.DateFormat);
                            }
                            catch
                            {
                                errorMsg = "数据项 <" + dc.Name + "> 日期格式不正确！ ";
                                // FromOADate throws on an out-of-range count. This break leaves
                                // the whole switch, so the later date checks do not run.
                                break;
                            }
                        }

                        // Applies to required columns only; for an optional column, unparseable
                        // text is caught by the TryParse branch below.
                        if (!dc.AllowNull  && !IsDate(dc.Value.ToString()) && dc.DateFormat != "yyyy")
                        {
                            errorMsg = "数据项 <" + dc.Name + "> 必须输入合法日期！ ";
                        }
                        else
                        {
                            if (dc.Value != null && dc.Value.ToString() != "" && dc.DateFormat != "yyyy")
                            {
                                // Any other non-empty value is normalized to DateFormat, so the
                                // uniqueness lookup and business rules see one text form; text
                                // that is no date is an error.
                                DateTime dateTemp;
                                if (DateTime.TryParse(dc.Value.ToString(), out dateTemp))
                                    dc.Value = dateTemp.ToString(dc.DateFormat);
                                else
                                    errorMsg = "数据项 <" + dc.Name + "> 必须输入合法日期！ ";
                            }
                        }
                    }
                    break;

                 case DataTypes.BLOB:
                    if (!dc.AllowNull)
                    {
                        if (dc.Value == null)
                            errorMsg = "数据项 <" + dc.Name + "> 不能为空！ ";
                        else
                        {
                            // The text from Common.GetString is decoded as Base64. Text that is
                            // not valid Base64 raises a FormatException, which this method does
                            // not catch.
                            byte[] temp = Convert.FromBase64String(Common.GetString(dc.Value));

                            if (temp == null || temp.Length == 0) //为了兼顾常规文件ImageField的处理方式，将长度为0也归为不正常情况
                                errorMsg = "数据项 <" + dc.Name + "> 不能为空！ ";
                        }
                    }
                    break;
                }
 
            return errorMsg;
        }

        /// <summary>
        /// 从 Image 转化为 byte[].
        /// </summary>
        /// <param name="imageIn">The Image to convert</param>
        /// <returns>The Image as a byte[]</returns>
        public static byte[] imageToByteArray(System.Drawing.Image imageIn)
        {
            byte[] image = new byte[0]; //为了兼顾常规文件ImageField的处理方式，如果初始化为null，赋值的时候会出问题

            // A null image yields an empty array, not null.
            if (imageIn == null)
            {
                return image;
            }

            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            // Keeps the source encoding when it is JPEG, GIF, PNG or BMP; any other raw format
            // falls back to JPEG.
            System.Drawing.Imaging.ImageFormat format = GetImageFormat(imageIn);

            if (null == format)
                format = System.Drawing.Imaging.ImageFormat.Jpeg;

            imageIn.Save(ms, format);

            return ms.ToArray();
        }

        /// <summary>
        /// 获取图像类型
        /// </summary>
        private static System.Drawing.Imaging.ImageFormat GetImageFormat(System.Drawing.Image _img)
        {
            // RawFormat is compared by value with the four known formats. An image built in memory
            // or loaded from TIFF, for example, matches none of them and gets null.
            if (_img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
            {
                return System.Drawing.Imaging.ImageFormat.Jpeg;
            }

            if (_img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif))
            {
                return System.Drawing.Imaging.ImageFormat.Gif;
            }

            if (_img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Png))
            {
                return System.Drawing.Imaging.ImageFormat.Png;
            }

            if (_img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Bmp))
            {
                return System.Drawing.Imaging.ImageFormat.Bmp;
            }

            return null;
        }

        /// <summary>
        /// Empty values are never looked up. STRING and DATE columns are looked up only when they
        /// are not auto-increase and have no formula. NUMBER columns are looked up whenever the
        /// text is numeric, whatever AutoIncrease or Formula say, and other types never. The data
        /// type keeps the two branches apart, so at most one RecordHasExist call is made.
        /// </summary>
        public static string checkUnique(BizInstance bizInstance, string bizDataID, DataAccess.DataColumn dc)
        {
            if (dc.Value == null || dc.Value.ToString() == "")
                return "";
            string errorMsg = "";
            if (!dc.AutoIncrease && dc.Formula == "" && (dc.DataType == DataTypes.STRING || dc.DataType == DataTypes.DATE) && dc.Value.ToString() != "")
            {
                if (bizInstance.RecordHasExist(bizDataID, dc.Code, dc.Value.ToString()))
                {
                    errorMsg = "数据项 <" + dc.Name + "> 不能重复，必须是唯一值!";
                }
            }
            if (dc.DataType == DataTypes.NUMBER && dc.Value.ToString() != "" && Check.IsNumeric(dc.Value.ToString()))
            {
                if (bizInstance.RecordHasExist(bizDataID, dc.Code, dc.Value.ToString()))
                {
                    errorMsg = "数据项 <" + dc.Name + "> 不能重复，必须是唯一值!";
                }
            }
            return errorMsg;
        }
    }
}
