/*
 * Stores and reads the parts of a business query (output columns, joins between data entities, the
 * column pairs of each join, and parameters) in the Base_BizQuery tables through SqlCommon, and
 * builds and runs the query from them. GetQueryData reads the columns to build SELECT and GROUP
 * BY, and reads the relations to build FROM and JOIN. It then takes a WHERE from GetCondition
 * (parameter values) merged with the caller's condition by AndCondition. Conditions, including
 * those from GetDrillCondition, are written with entity and column names and are changed to table
 * and column codes by GetColumnCodesByNames only at that last step. The Check methods return a
 * message or an empty string, and the Insert and Update methods do not call them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using Pelleren.DataAccess;
using DataColumn = Pelleren.DataAccess.DataColumn;
using DataRow = System.Data.DataRow;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 业务查询: 查询列、数据关系、列关系、参数, 以及按其定义执行查询.
    /// 条件使用逻辑名 [数据实体名称].[列名称], 执行时换为物理编码.
    /// </summary>
    public class BizQueryManager : IBizQueryManager
    {
        /// <summary>
        /// Holds a default instance until SetContext replaces it.
        /// </summary>
        private CurrentContext Context = new CurrentContext();
        /// <summary>
        /// CheckPara accepts a ParaClass only if it is one of these. A null ParaClass passes there
        /// because InsertPara stores it as "=", and Compare writes the operator into the condition
        /// as given.
        /// </summary>
        private static readonly string[] paraClasses = { "=", "<>", ">", ">=", "<", "<=", "like" };

        public void SetContext(CurrentContext Context)
        {
            this.Context = Context;
        }

        private static bool Exists(string sql, params object[] paras)
        {
            // Expects a COUNT(*) query and is true when the count is positive.
            return SqlCommon.ExecuteInt(sql, paras) > 0;
        }

        private static int Delete(string table, string column, string value)
        {
            // The table and column are joined into the statement text, and the value goes as
            // parameter @p0; every call here passes fixed table and column names.
            return SqlCommon.Execute("DELETE FROM " + table + " WHERE " + column + "=@p0", value);
        }

        public string InsertBizQueryColumn(BizQueryColumn bizQueryColumn)
        {
            // Keeps an ID the caller set, otherwise makes a new one, and returns it so it can be
            // used as a link.
            bizQueryColumn.ID = bizQueryColumn.ID ?? SqlCommon.NewID();
            SqlCommon.Insert("Base_BizQueryColumn", bizQueryColumn);
            return bizQueryColumn.ID;
        }

        public bool UpdateBizQueryColumn(BizQueryColumn bizQueryColumn)
        {
            return SqlCommon.Update("Base_BizQueryColumn", bizQueryColumn, "ID");
        }

        public IList<BizQueryColumn> GetAllBizQueryColumn(string bizEntityID)
        {
            return SqlCommon.GetList<BizQueryColumn>("SELECT * FROM Base_BizQueryColumn WHERE BizEntityID=@p0 ORDER BY OrderNo", bizEntityID);
        }

        public BizQueryColumn GetBizQueryColumn(string id)
        {
            return SqlCommon.GetOne<BizQueryColumn>("SELECT * FROM Base_BizQueryColumn WHERE ID=@p0", id);
        }

        public bool DeleteBizQueryColumn(string id)
        {
            return Delete("Base_BizQueryColumn", "ID", id) > 0;
        }

        public bool DeleteAllBizQueryColumn(string bizEntityID)
        {
            // Uses >= 0 so that a business entity with no columns still returns true; the single
            // delete above is true only when a row was removed.
            return Delete("Base_BizQueryColumn", "BizEntityID", bizEntityID) >= 0;
        }

        /// <summary>
        /// 参数类别(比较符), 该列未定义为参数时为空串.
        /// </summary>
        public string GetParaClass(string bizEntityID, string dataColumnID)
        {
            // When the column has no parameter row the scalar is null, so the result is an empty
            // string.
            return (string)SqlCommon.ExecuteScalar("SELECT ParaClass FROM Base_BizQueryPara WHERE BizEntityID=@p0 AND DataColumnID=@p1",
                bizEntityID, dataColumnID) ?? "";
        }

        /// <summary>
        /// 把条件中的 [数据实体名称].[列名称] 换为 [表编码].[列编码].
        /// </summary>
        public string GetColumnCodesByNames(string bizEntityID, string condition)
        {
            // Matches a pair of bracketed parts joined by a dot, with no brackets inside, and runs
            // one lookup per match. For example "[Order].[Amount] > 100" becomes "[T1].[C1] > 100"
            // when entity Order has code T1 and its column Amount has code C1. A pair with no
            // matching names is left as written.
            return Regex.Replace(condition ?? "", @"\[([^\[\]]+)\]\.\[([^\[\]]+)\]", m =>
            {
                DataTable dt = SqlCommon.GetTable("SELECT e.Code, c.Code FROM Base_DataColumn c JOIN Base_DataEntity e ON e.ID=c.DataEntityID " +
                    "WHERE e.Name=@p0 AND c.Name=@p1", m.Groups[1].Value, m.Groups[2].Value);
                // When several rows match, the first one is used.
                return dt.Rows.Count == 0 ? m.Value : "[" + dt.Rows[0][0] + "].[" + dt.Rows[0][1] + "]";
            });
        }

        public bool hasDefineBizColumn(string bizColumnID)
        {
            // Is true when any query column, of any business entity, uses the given data column.
            return Exists("SELECT COUNT(*) FROM Base_BizQueryColumn WHERE DataColumnID=@p0", bizColumnID);
        }

        public string InsertDataRelation(BizQueryDataRelation bizQueryDataRelation)
        {
            bizQueryDataRelation.ID = bizQueryDataRelation.ID ?? SqlCommon.NewID();
            SqlCommon.Insert("Base_BizQueryDataRelation", bizQueryDataRelation);
            return bizQueryDataRelation.ID;
        }

        public string UpdateDataRelation(BizQueryDataRelation bizQueryDataRelation)
        {
            // Returns the ID when the update succeeds and an empty string otherwise.
            return SqlCommon.Update("Base_BizQueryDataRelation", bizQueryDataRelation, "ID") ? bizQueryDataRelation.ID : "";
        }

        /// <summary>
        /// 每个数据实体在查询中只能被关联一次, 且不能关联自身. 通过时返回空串.
        /// </summary>
        public string CheckDataRelation(BizQueryDataRelation bizQueryDataRelation)
        {
            // Rejects a relation that joins an entity to itself.
            if (bizQueryDataRelation.FromDataEntityID == bizQueryDataRelation.ToDataEntityID)
                return "数据实体不能与自身关联";
            // Only ToDataEntityID is checked, so an entity can be the target of one join per
            // query. A new relation has a null ID and is compared with all rows; on update its own
            // row is left out.
            if (Exists("SELECT COUNT(*) FROM Base_BizQueryDataRelation WHERE BizEntityID=@p0 AND ToDataEntityID=@p1 AND ID<>@p2",
                bizQueryDataRelation.BizEntityID, bizQueryDataRelation.ToDataEntityID, bizQueryDataRelation.ID ?? ""))
                return "该数据实体已建立关联";
            return "";
        }

        public IList<BizQueryDataRelation> GetAllBizQueryDataRelation(string bizEntityID)
        {
            return SqlCommon.GetList<BizQueryDataRelation>("SELECT * FROM Base_BizQueryDataRelation WHERE BizEntityID=@p0 ORDER BY OrderNo", bizEntityID);
        }

        public BizQueryDataRelation GetBizQueryDataRelation(string id)
        {
            return SqlCommon.GetOne<BizQueryDataRelation>("SELECT * FROM Base_BizQueryDataRelation WHERE ID=@p0", id);
        }

        public bool DeleteAllBizDataRelation(string bizEntityID)
        {
            // Column relations must go first, because their delete finds them through a subquery
            // on the relation rows deleted next.
            DeleteAllBizColumnRelation(bizEntityID);
            return Delete("Base_BizQueryDataRelation", "BizEntityID", bizEntityID) >= 0;
        }

        public bool DeleteBizDataRelation(string id)
        {
            // Removes the child column pairs before the relation; their count is not used.
            Delete("Base_BizQueryColumnRelation", "BizQueryDataRelationID", id);
            return Delete("Base_BizQueryDataRelation", "ID", id) > 0;
        }

        public string InsertColumnRelation(BizQueryColumnRelation bizQueryColumnRelation)
        {
            bizQueryColumnRelation.ID = bizQueryColumnRelation.ID ?? SqlCommon.NewID();
            SqlCommon.Insert("Base_BizQueryColumnRelation", bizQueryColumnRelation);
            return bizQueryColumnRelation.ID;
        }

        public string CheckColumnRelation(BizQueryColumnRelation bizQueryColumnRelation)
        {
            // Checks only the exact From/To pair within one relation, so the reversed pair is not
            // counted as a duplicate.
            return Exists("SELECT COUNT(*) FROM Base_BizQueryColumnRelation WHERE BizQueryDataRelationID=@p0 AND FromColumnID=@p1 AND ToColumnID=@p2",
                bizQueryColumnRelation.BizQueryDataRelationID, bizQueryColumnRelation.FromColumnID, bizQueryColumnRelation.ToColumnID) ? "该列关联已存在" : "";
        }

        public IList<BizQueryColumnRelation> GetAllBizQueryColumnRelation(string bizQueryDataRelationID)
        {
            return SqlCommon.GetList<BizQueryColumnRelation>("SELECT * FROM Base_BizQueryColumnRelation WHERE BizQueryDataRelationID=@p0",
                bizQueryDataRelationID);
        }

        public bool DeleteBizColumnRelation(string id)
        {
            return Delete("Base_BizQueryColumnRelation", "ID", id) > 0;
        }

        public bool DeleteAllBizColumnRelation(string bizEntityID)
        {
            return SqlCommon.Execute("DELETE FROM Base_BizQueryColumnRelation WHERE BizQueryDataRelationID IN " +
                "(SELECT ID FROM Base_BizQueryDataRelation WHERE BizEntityID=@p0)", bizEntityID) >= 0;
        }

        public string InsertPara(BizQueryPara bizQueryPara)
        {
            bizQueryPara.ID = bizQueryPara.ID ?? SqlCommon.NewID();
            // A parameter saved with no ParaClass compares with "=".
            bizQueryPara.ParaClass = bizQueryPara.ParaClass ?? "=";
            SqlCommon.Insert("Base_BizQueryPara", bizQueryPara);
            return bizQueryPara.ID;
        }

        public string CheckPara(BizQueryPara bizQueryPara)
        {
            if (bizQueryPara.ParaClass != null && Array.IndexOf(paraClasses, bizQueryPara.ParaClass) < 0)
                return "参数类别无效: " + bizQueryPara.ParaClass;
            // Each data column can be a parameter once per business entity, and on update the
            // parameter's own row is left out.
            if (Exists("SELECT COUNT(*) FROM Base_BizQueryPara WHERE BizEntityID=@p0 AND DataColumnID=@p1 AND ID<>@p2",
                bizQueryPara.BizEntityID, bizQueryPara.DataColumnID, bizQueryPara.ID ?? ""))
                return "该列已定义为参数";
            return "";
        }

        public IList<BizQueryPara> GetAllPara(string bizEntityID)
        {
            return SqlCommon.GetList<BizQueryPara>("SELECT * FROM Base_BizQueryPara WHERE BizEntityID=@p0 ORDER BY OrderNo", bizEntityID);
        }

        public BizQueryPara GetPara(string id)
        {
            return SqlCommon.GetOne<BizQueryPara>("SELECT * FROM Base_BizQueryPara WHERE ID=@p0", id);
        }

        public bool DeletePara(string id)
        {
            return Delete("Base_BizQueryPara", "ID", id) > 0;
        }

        public bool DeleteAllPara(string bizEntityID)
        {
            return Delete("Base_BizQueryPara", "BizEntityID", bizEntityID) >= 0;
        }

        /// <summary>
        /// 执行查询: 查询列(有汇总方式者汇总, 其余分组)取自按关系连接的数据实体,
        /// 条件为参数值(dataColumns)生成的条件与 condition (如钻取条件).
        /// </summary>
        public DataSet GetQueryData(string bizEntityID, string condition, IList<DataColumn> dataColumns)
        {
            List<string> select = new List<string>(), group = new List<string>();
            string from = null;
            bool aggregate = false;
            // Reads the query columns in OrderNo order together with their physical entity and
            // column codes.
            foreach (DataRow dr in SqlCommon.GetTable("SELECT q.Name, q.Aggregate, c.Name AS CN, c.Code AS CC, e.Code AS EC " +
                "FROM Base_BizQueryColumn q JOIN Base_DataColumn c ON c.ID=q.DataColumnID JOIN Base_DataEntity e ON e.ID=c.DataEntityID " +
                "WHERE q.BizEntityID=@p0 ORDER BY q.OrderNo", bizEntityID).Rows)
            {
                string column = "[" + dr["EC"] + "].[" + dr["CC"] + "]", aggregateFunction = dr["Aggregate"].ToString();
                // The first column's table is the FROM when no relations exist.
                from = from ?? "[" + dr["EC"] + "]";
                // Columns with no aggregate function become the grouping columns.
                if (aggregateFunction == "")
                    group.Add(column);
                else
                    aggregate = true;
                // The alias is the query column's own name when it is set (a string), else the
                // data column's name. For example, with Region plain and Amount set to SUM, this
                // gives "[E].[R] AS [Region]" and "SUM([E].[A]) AS [Amount]".
                select.Add((aggregateFunction == "" ? column : aggregateFunction + "(" + column + ")") + " AS [" +
                    (dr["Name"] is string ? dr["Name"] : dr["CN"]) + "]");
            }
            // A query with no columns returns an empty DataSet without running SQL.
            if (from == null)
                return new DataSet();
            DataTable relations = SqlCommon.GetTable("SELECT r.ID, r.JoinType, f.Code AS FC, t.Code AS TC FROM Base_BizQueryDataRelation r " +
                "JOIN Base_DataEntity f ON f.ID=r.FromDataEntityID JOIN Base_DataEntity t ON t.ID=r.ToDataEntityID " +
                "WHERE r.BizEntityID=@p0 ORDER BY r.OrderNo", bizEntityID);
            // With relations, the first relation's From entity becomes the base table, and each
            // relation then adds a join to its To entity.
            if (relations.Rows.Count > 0)
                from = "[" + relations.Rows[0]["FC"] + "]";
            foreach (DataRow relation in relations.Rows)
            {
                List<string> joinConditions = new List<string>();
                foreach (DataRow columnRelation in SqlCommon.GetTable("SELECT f.Code AS F, t.Code AS T FROM Base_BizQueryColumnRelation x " +
                    "JOIN Base_DataColumn f ON f.ID=x.FromColumnID JOIN Base_DataColumn t ON t.ID=x.ToColumnID " +
                    "WHERE x.BizQueryDataRelationID=@p0", relation["ID"]).Rows)
                    joinConditions.Add("[" + relation["FC"] + "].[" + columnRelation["F"] + "]=[" + relation["TC"] + "].[" + columnRelation["T"] + "]");
                // A null join type becomes INNER. A relation with no column pairs joins ON 1=1,
                // which pairs every row of both tables.
                from += " " + (relation["JoinType"] is string ? relation["JoinType"] : "INNER") + " JOIN [" + relation["TC"] + "] ON " +
                    (joinConditions.Count > 0 ? string.Join(" AND ", joinConditions.ToArray()) : "1=1");
            }
            // Both the parameter conditions and the caller's condition use names, so they are
            // changed to codes only after they are merged.
            string where = GetColumnCodesByNames(bizEntityID, AndCondition(GetCondition(bizEntityID, dataColumns), condition));
            string sql = "SELECT " + string.Join(",", select.ToArray()) + " FROM " + from + (where == "" ? "" : " WHERE " + where);
            // GROUP BY is added only when at least one column is aggregated and at least one is
            // not. With the Region/Amount example this appends "GROUP BY [E].[R] ORDER BY
            // [E].[R]", and a query with no aggregates returns plain rows without ordering.
            if (aggregate && group.Count > 0)
                sql += " GROUP BY " + string.Join(",", group.ToArray()) + " ORDER BY " + string.Join(",", group.ToArray());
            return SqlCommon.Query(sql);
        }

        private static string AndCondition(string a, string b)
        {
            // For example, ("x=1", "") gives "x=1", and ("x=1", "y=2") gives "(x=1) AND (y=2)";
            // when both are null or empty the result is "".
            if (string.IsNullOrEmpty(a))
                return b ?? "";
            return string.IsNullOrEmpty(b) ? a : "(" + a + ") AND (" + b + ")";
        }

        private static string Compare(string entity, string column, string op, object value)
        {
            // Dates use a fixed format and other values use the invariant culture, so decimals are
            // written with a dot.
            string text = value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss") : Convert.ToString(value, CultureInfo.InvariantCulture);
            // For like the text is wrapped in %, and single quotes are doubled. For example, op
            // like with value O'Neil gives "[E].[C] like '%O''Neil%'".
            return "[" + entity + "].[" + column + "] " + op + " '" + (op == "like" ? "%" + text + "%" : text).Replace("'", "''") + "'";
        }

        /// <summary>
        /// 由参数值生成查询条件: dataColumns 中与参数同ID且有值的列, 按参数类别比较.
        /// </summary>
        public string GetCondition(string bizEntityID, IList<DataColumn> dataColumns)
        {
            string condition = "";
            if (dataColumns == null)
                return condition;
            // Parameters are read in OrderNo order with the entity and column names, not codes, so
            // the result is still a name-based condition.
            foreach (DataRow dr in SqlCommon.GetTable("SELECT p.DataColumnID, p.ParaClass, c.Name AS CN, e.Name AS EN FROM Base_BizQueryPara p " +
                "JOIN Base_DataColumn c ON c.ID=p.DataColumnID JOIN Base_DataEntity e ON e.ID=c.DataEntityID " +
                "WHERE p.BizEntityID=@p0 ORDER BY p.OrderNo", bizEntityID).Rows)
                foreach (DataColumn dc in dataColumns)
                    if (dc.ID == dr["DataColumnID"].ToString() && dc.Value != null && dc.Value.ToString() != "")
                        condition = AndCondition(condition, Compare(dr["EN"].ToString(), dr["CN"].ToString(), dr["ParaClass"].ToString(), dc.Value));
            return condition;
        }

        /// <summary>
        /// 钻取条件: 在原条件上加所点击行的各分组值, 即 [dataEntityName].[列名称] = 值.
        /// </summary>
        public string GetDrillCondition(string bizEntityID, string dataEntityName, string condition, IList<DataColumn> dataColumns)
        {
            // Matches entries by Name rather than ID and puts every column under dataEntityName.
            // It skips null and DBNull but keeps empty strings, unlike GetCondition.
            foreach (DataColumn dc in dataColumns)
                if (dc.Value != null && dc.Value != DBNull.Value)
                    condition = AndCondition(condition, Compare(dataEntityName, dc.Name, "=", dc.Value));
            return condition;
        }
    }
}
