/*
 * Runs the SQL triggers stored in Base_Trigger for a business entity at a named timing, filling
 * {key} placeholders from dictionaries of values. Each public hook builds one or more value sets
 * and passes them to Run. A set holds the context values plus, depending on the hook, the primary
 * record, a detail row, or the columns being saved or imported. Run executes the triggers in
 * OrderNo order and stops at the first non-empty message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Pelleren.DataAccess;
using DataColumn = Pelleren.DataAccess.DataColumn;
using DataRow = System.Data.DataRow;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 触发器: 业务实体在各时点执行的SQL. SQL中的 {列名称} 或 {列编码} 以记录的值作为参数填入,
    /// 另有 {ID}, {UserID}, {UserName}. SQL返回的第一个值(或执行的异常信息)即为提示, 为空表示通过.
    /// </summary>
    public class TriggerManager : ITriggerManager
    {
        /// <summary>
        /// Replaced by SetContext. Until then, UserID and UserName come from a freshly constructed
        /// context.
        /// </summary>
        private CurrentContext Context = new CurrentContext();

        public void SetContext(CurrentContext Context)
        {
            this.Context = Context;
        }

        public Trigger Get(string id)
        {
            return SqlCommon.GetOne<Trigger>("SELECT * FROM Base_Trigger WHERE ID=@p0", id);
        }

        public IList<Trigger> GetTriggers(string beid)
        {
            return SqlCommon.GetList<Trigger>("SELECT * FROM Base_Trigger WHERE BizEntityID=@p0 ORDER BY OrderNo", beid);
        }

        public IList<Trigger> GetTriggers(string beid, string TriggerTiming)
        {
            return SqlCommon.GetList<Trigger>("SELECT * FROM Base_Trigger WHERE BizEntityID=@p0 AND TriggerTiming=@p1 ORDER BY OrderNo", beid, TriggerTiming);
        }

        private Dictionary<string, object> Values(string id)
        {
            // Case-insensitive keys let {userid} and {UserID} match the same entry. Every value
            // set starts from these three entries.
            Dictionary<string, object> v = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            v["UserID"] = Context.UserID;
            v["UserName"] = Context.UserName;
            v["ID"] = id;
            return v;
        }

        /// <summary>
        /// 加入列的值, 按数据类型转换(与 BizInstance 写入记录时相同).
        /// </summary>
        private static void AddColumns(Dictionary<string, object> v, IEnumerable<DataColumn> list)
        {
            foreach (DataColumn dc in list)
            {
                object value = BizInstance.Val(dc);
                // Each column is stored under both its Name and its Code, so a placeholder may use
                // either. A later column with the same key overwrites the earlier one.
                if (dc.Name != null) v[dc.Name] = value;
                if (dc.Code != null) v[dc.Code] = value;
            }
        }

        /// <summary>
        /// 加入数据实体中一行的值.
        /// </summary>
        private static void AddRow(Dictionary<string, object> v, object dataEntityID, string id)
        {
            // Resolves the physical table code of the data entity. An unknown entity, or no row
            // with that ID, leaves v unchanged.
            object table = SqlCommon.ExecuteScalar("SELECT Code FROM Base_DataEntity WHERE ID=@p0", dataEntityID);
            if (table == null) return;
            DataTable row = SqlCommon.GetTable("SELECT * FROM [" + table + "] WHERE ID=@p0", id);
            if (row.Rows.Count == 0) return;
            // Only columns defined for the data entity and present in the fetched row are added,
            // under both name and code. They overwrite any earlier entry with the same key.
            foreach (DataRow dc in SqlCommon.GetTable("SELECT Name, Code FROM Base_DataColumn WHERE DataEntityID=@p0", dataEntityID).Rows)
                if (row.Columns.Contains(dc["Code"].ToString()))
                    v[dc["Name"].ToString()] = v[dc["Code"].ToString()] = row.Rows[0][dc["Code"].ToString()];
        }

        /// <summary>
        /// 业务实体主表中该记录的值.
        /// </summary>
        private Dictionary<string, object> Record(string beid, string id)
        {
            Dictionary<string, object> v = Values(id);
            // The primary data entity is the one flagged IsPrimary=1 in Base_BizData for this
            // business entity.
            AddRow(v, SqlCommon.ExecuteScalar("SELECT DataEntityID FROM Base_BizData WHERE BizEntityID=@p0 AND IsPrimary=1", beid), id);
            return v;
        }

        /// <summary>
        /// 依次执行该时点的触发器, 返回第一条提示. 每个触发器用第一组能填满其SQL的值执行;
        /// 第一组(主表)填不满时, 对其后各组(明细行)逐一执行.
        /// </summary>
        private string Run(string beid, string timing, params Dictionary<string, object>[] sets)
        {
            // Each trigger is tried against the value sets in turn. The first non-empty message or
            // exception text ends the whole run.
            foreach (Trigger t in GetTriggers(beid, timing))
                for (int i = 0; i < sets.Length; i++)
                {
                    List<object> paras = new List<object>();
                    bool filled = true;
                    // Each {key} becomes the next positional parameter, so a repeated key gets one
                    // parameter per occurrence. For example, "X={Code} AND Y={ID}" becomes "X=@p0
                    // AND Y=@p1" with the code value and the ID as parameters.
                    string sql = Regex.Replace(t.TriggerSql, @"\{([^{}]+)\}", m =>
                    {
                        object value;
                        // A missing key marks the set unfilled but still adds a null, so parameter
                        // numbering stays aligned.
                        filled &= sets[i].TryGetValue(m.Groups[1].Value, out value);
                        paras.Add(value);
                        return "@p" + (paras.Count - 1);
                    });
                    // A set that cannot fill the SQL is skipped for this trigger, and the next set
                    // is tried.
                    if (!filled) continue;
                    string ret, msg = Execute(sql, paras.ToArray(), out ret);
                    // The error text and the scalar result are concatenated. If either is
                    // non-empty, the run stops and returns it as the message.
                    if (msg + ret != "") return msg + ret;
                    // When the first set (the primary values) fills the SQL, the trigger runs once
                    // and the detail sets are not tried. Otherwise it runs once for each later set
                    // that fills it.
                    if (i == 0) break;
                }
            return "";
        }

        private string Run(string beid, string timing, string id)
        {
            return Run(beid, timing, Record(beid, id));
        }

        /// <summary>
        /// 保存前: 主表的值, 以及每个明细行的值(明细行的值优先于主表的同名值).
        /// </summary>
        public string BeforeSave(string beid, string id, IList<DataColumn> list, List<List<List<DataColumn>>> listMultiTable)
        {
            List<Dictionary<string, object>> sets = new List<Dictionary<string, object>> { Values(id) };
            AddColumns(sets[0], list);
            // A null listMultiTable is treated as having no detail tables.
            foreach (List<List<DataColumn>> table in listMultiTable ?? new List<List<List<DataColumn>>>())
                foreach (List<DataColumn> row in table)
                {
                    // Copying with the same comparer keeps keys case-insensitive. Because a fresh
                    // copy is made per row, one row's columns never leak into another's.
                    Dictionary<string, object> v = new Dictionary<string, object>(sets[0], StringComparer.OrdinalIgnoreCase);
                    AddColumns(v, row);
                    sets.Add(v);
                }
            return Run(beid, "BeforeSave", sets.ToArray());
        }

        public string AfterSave(string beid, string id)
        {
            return Run(beid, "AfterSave", id);
        }

        public string BeforeDelete(string beid, string id)
        {
            return Run(beid, "BeforeDelete", id);
        }

        /// <summary>
        /// 删除明细行前: 主表记录与该明细行(数据实体 deid 中 ID 为 rowid 者)的值.
        /// </summary>
        public string BeforeDelete(string beid, string id, string deid, string rowid)
        {
            // Primary record values are loaded first and the detail row's values are added on top,
            // so shared keys take the row's values, all in one set.
            Dictionary<string, object> v = Record(beid, id);
            AddRow(v, deid, rowid);
            return Run(beid, "BeforeDelete", v);
        }

        public string BeforeLoad(string beid)
        {
            // ID is present but null, so {ID} fills with a null parameter.
            return Run(beid, "BeforeLoad", Values(null));
        }

        public string BeforeRefresh(string beid)
        {
            return Run(beid, "BeforeRefresh", Values(null));
        }

        public string AfterDelete(string beid, string id)
        {
            return Run(beid, "AfterDelete", id);
        }

        public string BeforeCommit(string beid, string id)
        {
            return Run(beid, "BeforeCommit", id);
        }

        public string AfterCommit(string beid, string id)
        {
            return Run(beid, "AfterCommit", id);
        }

        public string BeforeApprove(string beid, string id)
        {
            return Run(beid, "BeforeApprove", id);
        }

        public string AfterApprove(string beid, string id)
        {
            return Run(beid, "AfterApprove", id);
        }

        public string BeforeCancelApprove(string beid, string id)
        {
            return Run(beid, "BeforeCancelApprove", id);
        }

        public string AfterCancelApprove(string beid, string id)
        {
            return Run(beid, "AfterCancelApprove", id);
        }

        public string BeforePrint(string beid, string id)
        {
            return Run(beid, "BeforePrint", id);
        }

        public string AfterPrint(string beid, string id)
        {
            return Run(beid, "AfterPrint", id);
        }

        /// <summary>
        /// 导入前: 正在导入的行的值.
        /// </summary>
        public string BeforeImport(string beid, List<DataColumn> list)
        {
            Dictionary<string, object> v = Values(null);
            AddColumns(v, list);
            return Run(beid, "BeforeImport", v);
        }

        public string AfterImport(string beid, string id)
        {
            return Run(beid, "AfterImport", id);
        }

        public string AfterFlow(string beid, string id)
        {
            return Run(beid, "AfterFlow", id);
        }

        public string AfterAbortFlow(string beid, string id)
        {
            return Run(beid, "AfterAbortFlow", id);
        }

        public string AfterReturnFlow(string beid, string id)
        {
            return Run(beid, "AfterReturnFlow", id);
        }

        /// <summary>
        /// 执行SQL, 返回异常信息(成功为空串), ret 为SQL返回的第一个值.
        /// </summary>
        private static string Execute(string sql, object[] paras, out string ret)
        {
            // ret is assigned before the try so it is defined even when the query throws.
            ret = "";
            try
            {
                // Convert.ToString turns a null or DBNull scalar into an empty string, so a query
                // returning nothing counts as passing.
                ret = Convert.ToString(SqlCommon.ExecuteScalar(sql, paras));
                return "";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        public bool ExecuteSql(string sql)
        {
            // True only when execution raised no exception; the returned scalar is ignored.
            return ExecuteWithException(sql) == "";
        }

        public string ExecuteWithException(string sql)
        {
            string ret;
            return Execute(sql, null, out ret);
        }

        public string ExecuteWithException(string sql, out string ret)
        {
            return Execute(sql, null, out ret);
        }
    }
}
