/*
 * Builds the comparison operators offered for a column's data type and turns a chosen operator and
 * value into a SQL condition string. GetRelation and GetRelationByName return two-column tables
 * from column metadata loaded through DataColumnManager: ID holds the operator text that goes into
 * SQL and Name holds its display label. GetColumnQueryValue and GetDataColumn load a column
 * definition and its reference values. Both GetFilter overloads first check the operator against
 * GetRelation(DataColumn) through IsKnownRelation, double single quotes in the value, and then
 * format the condition by data type. Comma-separated values become lists, either through
 * GetMultiCondition or inline, and IsNumber gates values placed unquoted into the SQL.
 */
using System;
using System.Data;
using System.Globalization;
using System.Collections.Generic;
using Pelleren.DataAccess;
using Pelleren.SqlServer;
using System.Data.SqlClient;
using DataColumn = Pelleren.DataAccess.DataColumn;
using DataRow = System.Data.DataRow;


namespace Pelleren.Business
{
    /// <summary>
    /// Keeps no state: each method creates its own managers, so nothing is shared between calls.
    /// </summary>
    public static class SimpleQuery
    {
        /// <summary>
        /// 获取数据列的可以对比类型
        /// </summary>
        /// <param name="dataEntityID">实体表ID</param>
        /// <param name="columnName">字段名</param>
        /// <returns></returns>
        public static DataTable GetRelation(string dataEntityID, string columnName)
        {
            // In every table built here, the ID column receives the operator text and the Name
            // column receives its label.
            DataTable dt = new DataTable();
            dt.Columns.Add("ID");
            dt.Columns.Add("Name");

            DataColumnManager dcm = new DataColumnManager();

            // Loads every column of the entity; the name match below uses ==, so it is exact and
            // case-sensitive.
            IList<DataColumn> list = dcm.GetAll(dataEntityID);

            // Rows.Add copies the array's values into a new row, so this one array can be refilled
            // for each row.
            string[] content = new string[2];
            // The pseudo-column name 所有列 gets a single like row. It is added before the loop, so a
            // real column with that name would add its own rows after it.
            if (columnName == "所有列")
            {
                content[0] = "like";
                content[1] = "包含";
                dt.Rows.Add(content);
            }

            // Each column whose name matches adds its rows, so duplicate names repeat the
            // operators. Data types not listed in the switch add nothing, and the table can stay
            // empty.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Name == columnName)
                {
                    switch (list[i].DataType)
                    {
                        case DataTypes.YesOrNo:
                            content[0] = "=1";
                            content[1] = "是";
                            dt.Rows.Add(content);
                            content[0] = "=0";
                            content[1] = "否";
                            dt.Rows.Add(content);
                            // The spaces around is null stay in the ID; IsKnownRelation trims both
                            // sides before comparing.
                            content[0] = " is null ";
                            content[1] = "为空记录";
                            dt.Rows.Add(content);
                            content[0] = " is not null ";
                            content[1] = "非空记录";
                            dt.Rows.Add(content);
                            break;
                        // Unlike GetRelation(DataColumn), this overload offers no is null rows for
                        // text or numbers.
                        case DataTypes.VarChar:

                            content[0] = "=";
                            content[1] = "等于";
                            dt.Rows.Add(content);
                            content[0] = "<>";
                            content[1] = "不等于";
                            dt.Rows.Add(content);
                            content[0] = ">";
                            content[1] = "大于";
                            dt.Rows.Add(content);
                            content[0] = "<";
                            content[1] = "小于";
                            dt.Rows.Add(content);
                            content[0] = ">=";
                            content[1] = "大于等于";
                            dt.Rows.Add(content);
                            content[0] = "<=";
                            content[1] = "小于等于";
                            dt.Rows.Add(content);
                            content[0] = "like";
                            content[1] = "包含";
                            dt.Rows.Add(content);
                            content[0] = "not like";
                            content[1] = "不包含";
                            dt.Rows.Add(content);

                            break;
                        // Integer and Decimal share one list here, with no 距登录日期天数小于 option.
                        case DataTypes.Integer:
                        case DataTypes.Decimal:
                            content[0] = "=";
                            content[1] = "等于";
                            dt.Rows.Add(content);
                            content[0] = "<>";
                            content[1] = "不等于";
                            dt.Rows.Add(content);
                            content[0] = ">";
                            content[1] = "大于";
                            dt.Rows.Add(content);
                            content[0] = "<";
                            content[1] = "小于";
                            dt.Rows.Add(content);
                            content[0] = ">=";
                            content[1] = "大于等于";
                            dt.Rows.Add(content);
                            content[0] = "<=";
                            content[1] = "小于等于";
                            dt.Rows.Add(content);

                            break;
                    }
                }

            }
            return dt;
        }

        /// <summary>
        /// Resolves the entity ID by name and returns GetRelation(DataColumn) for the first column
        /// with exactly that name, or null when none matches. Unlike GetRelation(string, string),
        /// it has no 所有列 case.
        /// </summary>
        public static DataTable GetRelationByName(string dataEntityName, string columnName)
        {
            DataColumnManager dcm = new DataColumnManager();
            DataEntityManager dem = new DataEntityManager();

            IList<DataColumn> list = dcm.GetAll(dem.GetByName(dataEntityName).ID);

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Name == columnName)
                {
                    return GetRelation(list[i]);
                }
            }
            return null;
        }

        /// <summary>
        /// Serves both as the displayed operator list and, through IsKnownRelation, as the set of
        /// relations GetFilter accepts. Example row counts: YesOrNo gives 4, VarChar 10 (= to is
        /// not null), Integer 8, and Decimal 9, which includes 距登录日期天数小于.
        /// </summary>
        public static DataTable GetRelation(DataColumn dc)
        {
            DataTable dt = new DataTable();

            dt.Columns.Add("ID");
            dt.Columns.Add("Name");

            string[] content = new string[2];
            // Types outside these four cases give an empty table, and IsKnownRelation then rejects
            // every relation for that column.
            switch (dc.DataType)
            {
                case DataTypes.YesOrNo:
                    content[0] = "=1";
                    content[1] = "是";
                    dt.Rows.Add(content);
                    content[0] = "=0";
                    content[1] = "否";
                    dt.Rows.Add(content);
                    content[0] = " is null ";
                    content[1] = "为空记录";
                    dt.Rows.Add(content);
                    content[0] = " is not null ";
                    content[1] = "非空记录";
                    dt.Rows.Add(content);
                    break;
                case DataTypes.VarChar:

                    content[0] = "=";
                    content[1] = "等于";
                    dt.Rows.Add(content);
                    content[0] = "<>";
                    content[1] = "不等于";
                    dt.Rows.Add(content);
                    content[0] = ">";
                    content[1] = "大于";
                    dt.Rows.Add(content);
                    content[0] = "<";
                    content[1] = "小于";
                    dt.Rows.Add(content);
                    content[0] = ">=";
                    content[1] = "大于等于";
                    dt.Rows.Add(content);
                    content[0] = "<=";
                    content[1] = "小于等于";
                    dt.Rows.Add(content);
                    content[0] = "like";
                    content[1] = "包含";
                    dt.Rows.Add(content);
                    content[0] = "not like";
                    content[1] = "不包含";
                    dt.Rows.Add(content);
                    content[0] = "is null";
                    content[1] = "为空记录";
                    dt.Rows.Add(content);
                    content[0] = "is not null";
                    content[1] = "非空记录";
                    dt.Rows.Add(content);

                    break;
                case DataTypes.Integer:
                    content[0] = "=";
                    content[1] = "等于";
                    dt.Rows.Add(content);
                    content[0] = "<>";
                    content[1] = "不等于";
                    dt.Rows.Add(content);
                    content[0] = ">";
                    content[1] = "大于";
                    dt.Rows.Add(content);
                    content[0] = "<";
                    content[1] = "小于";
                    dt.Rows.Add(content);
                    content[0] = ">=";
                    content[1] = "大于等于";
                    dt.Rows.Add(content);
                    content[0] = "<=";
                    content[1] = "小于等于";
                    dt.Rows.Add(content);
                    content[0] = "is null";
                    content[1] = "为空记录";
                    dt.Rows.Add(content);
                    content[0] = "is not null";
                    content[1] = "非空记录";
                    dt.Rows.Add(content);

                    break;
                case DataTypes.Decimal:
                    content[0] = "=";
                    content[1] = "等于";
                    dt.Rows.Add(content);
                    content[0] = "<>";
                    content[1] = "不等于";
                    dt.Rows.Add(content);
                    content[0] = ">";
                    content[1] = "大于";
                    dt.Rows.Add(content);
                    content[0] = "<";
                    content[1] = "小于";
                    dt.Rows.Add(content);
                    content[0] = ">=";
                    content[1] = "大于等于";
                    dt.Rows.Add(content);
                    content[0] = "<=";
                    content[1] = "小于等于";
                    dt.Rows.Add(content);
                    // This entry's ID equals its label, and GetFilter matches it by exact string
                    // to build the [日期差] condition.
                    content[0] = "距登录日期天数小于";
                    content[1] = "距登录日期天数小于";
                    dt.Rows.Add(content);
                    content[0] = "is null";
                    content[1] = "为空记录";
                    dt.Rows.Add(content);
                    content[0] = "is not null";
                    content[1] = "非空记录";
                    dt.Rows.Add(content);

                    break;
            }

            return dt;
        }

        /// <summary>
        /// 得到字段参考值
        /// </summary>
        /// <param name="dataEntityName"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public static DataTable GetColumnQueryValue(string dataEntityName, string columnName)
        {
            DataColumnManager dcm = new DataColumnManager();

            // Resolves the column ID from the entity and column names, then loads the full
            // definition, including its row-source filter.
            string colID = dcm.GetColumnIDByName(dataEntityName, columnName);
            DataColumn dc = dcm.Get(colID);
            BizInstance bi = new BizInstance();
            //如果参考定义里面没有代码表过滤，不能用用过滤状态的
            if (!dc.RSFilter.Contains("[代码表].[代码类型]"))
                dc.RSFilter = "";
            // Passes the column ID and the kept or cleared RSFilter, with an empty third argument.
            // The change to RSFilter touches only this loaded object; nothing here writes it back.
            DataTable dtSource = bi.GetRowSource(dc.ID, dc.RSFilter, "");
            // Drops the ~ID~ column from the returned table. The loop finds its index by exact
            // name, and nothing is removed if the index stays -1.
            if (dtSource.Columns.Contains("~ID~"))
            {
                int indx = -1;
                for (int i = 0; i < dtSource.Columns.Count; i++)
                {
                    if (dtSource.Columns[i].ColumnName == "~ID~")
                    {
                        indx = i;
                        break;
                    }
                }
                if (indx >= 0)
                    dtSource.Columns.RemoveAt(indx);
            }
            return dtSource;
        }

        /// <summary>
        /// 得到DataColumn
        /// </summary>
        /// <param name="dataEntityName">表名</param>
        /// <param name="columnName">字段名</param>
        /// <returns>DataColumn</returns>
        public static DataColumn GetDataColumn(string dataEntityName, string columnName)
        {
            // No null check happens here; GetFilter treats a null result from dcm.Get as "no
            // filter" and returns null.
            DataColumnManager dcm = new DataColumnManager();
            string colID = dcm.GetColumnIDByName(dataEntityName, columnName);
            return dcm.Get(colID);
        }

        /// <summary>
        /// Builds a condition on [dataEntityName].[columnName]. With findByText, a VarChar column
        /// with a row source is compared against the display column of its joined table instead of
        /// its stored value. Returns null for an unknown column and throws ArgumentException for an
        /// unlisted relation or for a non-numeric value where a number is needed.
        /// </summary>
        public static string GetFilter(string dataEntityName, string columnName, string relation, string findValue, bool findByText)
        {
            string filter = "";

            DataColumn dc = GetDataColumn(dataEntityName, columnName);
            if (dc == null)
                return null;

            // The relation is concatenated into the SQL text, so it must first equal one of the
            // GetRelation(dc) IDs, compared trimmed and case-insensitively.
            if (!IsKnownRelation(dc, relation))
                throw new ArgumentException("relation");

            // Doubling single quotes keeps a quote in the value from closing the SQL literal; for
            // example, O'Neil becomes O''Neil. findValue must not be null, because Replace is
            // called on it.
            findValue = findValue.Replace("'", "''");

            switch (dc.DataType)
            {
                case DataTypes.YesOrNo:
                    // YesOrNo needs no value, because the relation already carries it; for
                    // example, =1 gives [T].[C] =1.
                    filter = "[" + dataEntityName + "].[" + columnName + "] " + relation;
                    break;
                case DataTypes.VarChar:
                    // Text mode applies only when the column has a row-source entity and is not
                    // multi-select. It targets the alias dc.Name + _ + RsEntityName and its
                    // RsDisplayColumnCode column.
                    if (findByText && dc.RsEntity != "" && !dc.RsMultiSelect)
                    {
                        if (relation.IndexOf("like") >= 0)
                            filter = "[" + dc.Name + "_" + dc.RsEntityName + "].[" + dc.RsDisplayColumnCode + "] " + relation + " '%" + findValue + "%'";
                        else
                            filter = "[" + dc.Name + "_" + dc.RsEntityName + "].[" + dc.RsDisplayColumnCode + "] " + relation + " '" + findValue + "'";
                        // When the value contains a comma, GetMultiCondition replaces the single
                        // condition built just above.
                        if (findValue.Contains(","))
                        {
                            GetMultiCondition(relation, dc.Name + "_" + dc.RsEntityName, dc.RsDisplayColumnCode, findValue, ref filter);
                        }
                    }
                    else
                    {
                        // like and not like wrap the value in %: relation like with value ab gives
                        // [T].[C] like '%ab%'. Every other relation quotes the value as it is.
                        if (relation.IndexOf("like") >= 0)
                            filter = "[" + dataEntityName + "].[" + columnName + "] " + relation + " '%" + findValue + "%'";
                        else
                            filter = "[" + dataEntityName + "].[" + columnName + "] " + relation + " '" + findValue + "'";
                        if (findValue.Contains(","))
                        {
                            GetMultiCondition(relation, dataEntityName, columnName, findValue, ref filter);
                        }

                    }


                    break;
                // An empty value becomes 0, and the value is left unquoted, so it must parse as a
                // number. This check runs even for is null, so a non-numeric value throws there
                // too.
                case DataTypes.Integer:
                    if (findValue.Length == 0)
                        findValue = "0";
                    if (!IsNumber(findValue))
                        throw new ArgumentException("findValue");
                    filter = "[" + dataEntityName + "].[" + columnName + "] " + relation + " " + findValue;
                    break;
                case DataTypes.Decimal:
                    // 距登录日期天数小于 needs a number N and yields [日期差](day,[登录日期],[T].[C]) < N.
                    if (relation == "距登录日期天数小于")
                    {
                        if (!IsNumber(findValue))
                            throw new ArgumentException("findValue");
                        filter = "[日期差](day,[登录日期],[" + dataEntityName + "].[" + columnName + "]) < " + findValue + " ";
                    }
                    else
                    {
                        // Every other Decimal relation compares the column's first 10 characters
                        // as text; for example, = with value 12 gives left([T].[C],10) = '12'.
                        filter = "left([" + dataEntityName + "].[" + columnName + "],10) " + relation + " '" + findValue + "'";

                    }
                    break;
            }
            // is null and is not null replace whatever the switch built with just the column and
            // the relation. A padded form such as ' is null ' does not match here and keeps the
            // switch's result.
            if (relation == "is null" || relation == "is not null")
                return "[" + dataEntityName + "].[" + columnName + "] " + relation;
            else
                return filter;
        }

        /// <summary>
        /// Overwrites filter with a condition matching any of the comma-separated values. For like,
        /// a,b gives ([T].[C] like '%a%' or [T].[C] like '%b%'), and not like joins with and, so no
        /// value may match. Any other relation becomes an in-list, for example [T].[C] in
        /// ('a','b'), turned into not in only for &lt;&gt;.
        /// </summary>
        public static void GetMultiCondition(string relation, string dataEntityName, string columnName, string findValue, ref string filter)
        {
            string[] arr = findValue.Split(',');
            // findValue is reused to build the quoted in-list; while it is still empty, the
            // current element is the first one.
            findValue = "";
            if (relation.Contains("like"))
            {
                //not like 的各值须都不包含
                string join = relation == "not like" ? " and " : " or ";
                foreach (string a in arr)
                {
                    if (findValue == "")
                    {
                        findValue = "'" + a + "'";
                        // The first element restarts filter, so the caller's single condition is
                        // dropped. Values arrive already quote-doubled, and an empty element such
                        // as the one in a,,b yields '%%' or ''.
                        filter = "[" + dataEntityName + "].[" + columnName + "] " + relation + " '%" + a + "%'";
                    }
                    else
                    {
                        findValue += ",'" + a + "'";
                        filter += join + "[" + dataEntityName + "].[" + columnName + "] " + relation + " '%" + a + "%'";
                    }
                }
                filter = "(" + filter + ")";
            }
            else
            {
                foreach (string a in arr)
                {
                    if (findValue == "")
                        findValue = "'" + a + "'";
                    else
                        findValue += ",'" + a + "'";

                }
                filter = "[" + dataEntityName + "].[" + columnName + "] in (" + findValue + ")";
                if (relation == "<>")
                    filter = "[" + dataEntityName + "].[" + columnName + "] not in (" + findValue + ")";
            }


        }

        /// <summary>
        /// Applies the same relation check and quote doubling as the other GetFilter. Here
        /// columnName is used as a ready SQL expression without [entity].[column] wrapping, and
        /// there is no row-source text mode.
        /// </summary>
        public static string GetFilter(DataColumn dc, string columnName, string relation, string findValue)
        {
            string filter = "";

            if (dc == null)
                return null;

            if (!IsKnownRelation(dc, relation))
                throw new ArgumentException("relation");

            findValue = findValue.Replace("'", "''");

            switch (dc.DataType)
            {
                case DataTypes.YesOrNo:
                    filter = columnName + " " + relation;
                    break;
                case DataTypes.VarChar:

                    //如果条件是一个"[...]"名称, 用动态表达式替换; 其余的值加引号。
                    if (findValue != "" && findValue.Substring(0, 1) == "[" && findValue.IndexOf("]") == findValue.Length - 1)
                    {
                        // A value such as [X] is spliced in unquoted, and with like it becomes
                        // '%'+[X]+'%', so the pattern is built in SQL. The first ] must be the
                        // last character, so [a]b or [a][b] is quoted as plain text.
                        if (relation.IndexOf("like") >= 0)
                            filter = columnName + " " + relation + " '%'+" + findValue + "+'%'";
                        else
                            filter = columnName + " " + relation + " " + findValue;
                    }
                    else
                    {
                        if (relation.IndexOf("like") >= 0)
                            filter = columnName + " " + relation + " '%" + findValue + "%'";
                        else
                            filter = columnName + " " + relation + " '" + findValue + "'";
                    }
                    // Unlike GetMultiCondition, any comma list here becomes an in-list, even for
                    // like. not like and <> give not in, so a,b with like gives col in ('a','b').
                    // This also overrides a bracket expression that contains a comma.
                    if (findValue.Contains(","))
                    {
                        string[] arr = findValue.Split(',');
                        findValue = "";
                        foreach (string a in arr)
                        {
                            if (findValue == "")
                                findValue = "'" + a + "'";
                            else
                                findValue += ",'" + a + "'";
                        }
                        filter = columnName + " in (" + findValue + ")";
                        if (relation == "not like" || relation == "<>")
                            filter = columnName + " not in (" + findValue + ")";
                    }

                    break;
                case DataTypes.Integer:
                    if (findValue.Length == 0)
                        findValue = "0";
                    if (!IsNumber(findValue))
                        throw new ArgumentException("findValue");
                    filter = columnName + " " + relation + " " + findValue;
                    break;
                case DataTypes.Decimal:
                    if (relation == "距登录日期天数小于")
                    {
                        if (!IsNumber(findValue))
                            throw new ArgumentException("findValue");
                        // Same date-difference form as the other overload, with the raw columnName
                        // expression as the third argument.
                        filter = "[日期差](day,[登录日期]," + columnName + ") < " + findValue + " ";
                    }
                    else
                    {
                        filter = "left(" + columnName + ",10) " + relation + " '" + findValue + "'";

                    }
                    break;
            }
            if (relation == "is null" || relation == "is not null")
                return columnName + " " + relation;
            else
                return filter;
        }

        /// <summary>
        /// Rejects null. Otherwise accepts the relation when it equals any ID of GetRelation(dc)
        /// after trimming both sides and ignoring case, so ' LIKE ' passes for a VarChar column.
        /// </summary>
        private static bool IsKnownRelation(DataColumn dc, string relation)
        {
            if (relation == null)
                return false;
            foreach (DataRow row in GetRelation(dc).Rows)
            {
                if (string.Equals(Convert.ToString(row["ID"]).Trim(), relation.Trim(), StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts an optional leading sign, one decimal point and surrounding spaces under the
        /// invariant culture. Thousands separators, exponents and currency symbols fail: ' -2.5 '
        /// passes, but 1,000 and 1e3 do not.
        /// </summary>
        private static bool IsNumber(string value)
        {
            decimal d;
            return decimal.TryParse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out d);
        }

    }
}
