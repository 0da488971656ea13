/*
 * Reads and writes business entity records by turning metadata about data entities, data columns,
 * business data and business columns into SQL Server statements. Reads build a SelectQuery: Build
 * makes the select list and LEFT JOINs reference tables, Logic rewrites logical names and macros,
 * List adds detail joins, row security and the entity filter, and Run or Page executes it. Writes
 * go through Write, which appends statements and parameter arrays to two parallel ArrayLists, and
 * Commit, which runs them with any caller statements in one transaction. The CurrentContext from
 * SetContext is shared with the BizDataManager and BizEntityManager fields and drives row filters,
 * column rights, system column values and audit marks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Pelleren.DataAccess;
using DataColumn = Pelleren.DataAccess.DataColumn;
using DataRow = Pelleren.DataAccess.DataRow;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 业务实体的记录: 按元数据生成SQL. 列以其Name返回, 参照列连接参照表(别名 [列名_参照实体名]),
    /// 条件中的逻辑名 [实体名].[列名] 及宏 [日期差]、[登录日期] 转为物理SQL, 并按上下文的权限过滤行.
    /// </summary>
    public class BizInstance : IBizInstance
    {
        /// <summary>
        /// Holds the user, roles, rights, organisation and login date that row security, column
        /// rights, system columns and audit rows read.
        /// </summary>
        CurrentContext context = new CurrentContext();
        DataEntityManager dem = new DataEntityManager();
        DataColumnManager dcm = new DataColumnManager();
        BizDataManager bdm = new BizDataManager();
        BizEntityManager bem = new BizEntityManager();

        /// <summary>
        /// Passes the same context to the two managers that keep one, so user-scoped lookups inside
        /// them match this object's user.
        /// </summary>
        public void SetContext(CurrentContext Context)
        {
            context = Context;
            bdm.SetContext(Context);
            bem.SetContext(Context);
        }

        /// <summary>
        /// 一条查询: 表, 选择列, FROM(含参照表连接), 条件(BaseWhere 为不含查询条件的部分), 排序, 参数 @p0...
        /// </summary>
        class SelectQuery
        {
            /// <summary>
            /// Where holds every condition; BaseWhere holds only those added with all set, and Page
            /// counts with it to get the total before the user's search.
            /// </summary>
            public string Table, SelectList, From, Where = "", BaseWhere = "", Order;
            public List<string> ColumnExpressions = new List<string>();
            public List<object> Parameters = new List<object>();
            public string AddParameter(object value)
            {
                Parameters.Add(value);
                return "@p" + (Parameters.Count - 1);
            }
            /// <summary>
            /// An empty condition is ignored so no empty brackets reach the SQL. Each part is
            /// bracketed so its own OR cannot leak into the AND chain.
            /// </summary>
            public void And(string condition, bool all)
            {
                if (string.IsNullOrEmpty(condition)) return;
                Where += (Where == "" ? " WHERE (" : " AND (") + condition + ")";
                if (all) BaseWhere += (BaseWhere == "" ? " WHERE (" : " AND (") + condition + ")";
            }
        }

        /// <summary>
        /// Only single-select references with a display column get a join; multi-select reference
        /// columns are read as stored.
        /// </summary>
        static bool IsRef(DataColumn dc)
        {
            return !string.IsNullOrEmpty(dc.RsEntity) && !dc.RsMultiSelect && !string.IsNullOrEmpty(dc.RsDisplayColumnCode);
        }

        /// <summary>
        /// The alias joins column Name and referenced entity name with an underscore, which is the
        /// form Logic later splits on its last underscore.
        /// </summary>
        static string Alias(DataColumn dc)
        {
            return "[" + dc.Name + "_" + dc.RsEntityName + "]";
        }

        /// <summary>
        /// 数据实体的查询: ID 及 cols 以Name返回(参照列取显示值), 条件与排序用逻辑名.
        /// </summary>
        SelectQuery Build(string dataEntityID, IEnumerable<DataColumn> cols, string condition, string orderby)
        {
            SelectQuery q = new SelectQuery();
            q.Table = "[" + Code(dataEntityID) + "]";
            q.From = q.Table;
            // Every reference column of the entity is joined, not just the selected ones, so
            // conditions and sort orders can refer to any alias. LEFT JOIN keeps rows whose
            // reference is empty.
            foreach (DataColumn dc in dcm.GetAll(dataEntityID))
                if (IsRef(dc)) q.From += " LEFT JOIN [" + dc.RsEntityCode + "] " + Alias(dc)
                    + " ON " + Alias(dc) + ".[" + dc.RsColumnCode + "]=" + q.Table + ".[" + dc.Code + "]";
            // ID always comes first in the select list; GetDataForGroup relies on this when it
            // cuts the list at the first comma.
            q.SelectList = q.Table + ".[ID] AS [ID]";
            foreach (DataColumn dc in cols)
            {
                // ID is already selected, so an ID entry in cols is skipped to avoid a duplicate
                // column.
                if (dc.Code == "ID") continue;
                // A reference column shows the display column of its joined table instead of the
                // stored key; the expression is kept in ColumnExpressions for GROUP BY.
                q.ColumnExpressions.Add(IsRef(dc) ? Alias(dc) + ".[" + dc.RsDisplayColumnCode + "]" : q.Table + ".[" + dc.Code + "]");
                q.SelectList += "," + q.ColumnExpressions[q.ColumnExpressions.Count - 1] + " AS [" + dc.Name + "]";
            }
            // Added with all false, so the caller's condition narrows Where but not BaseWhere.
            q.And(Logic(condition, q), false);
            // Without a sort order the rows come by the physical ID; a given order goes through
            // Logic so it can use logical names.
            q.Order = string.IsNullOrEmpty(orderby) ? q.Table + ".[ID]" : Logic(orderby, q);
            return q;
        }

        /// <summary>
        /// 逻辑名转为物理名: [实体名].[列名] 为 [表].[列], [列名_参照实体名].[列名] 为 [别名].[列];
        /// [日期差] 为 datediff, [登录日期] 为登录日期参数. 其余照原样.
        /// </summary>
        string Logic(string s, SelectQuery q)
        {
            // Null and empty strings come back unchanged, so callers may pass either.
            if (string.IsNullOrEmpty(s)) return s;
            s = s.Replace("[日期差]", "datediff");
            // The login date becomes a parameter only when the macro appears, which keeps
            // parameter numbering free of unused entries.
            if (s.Contains("[登录日期]")) s = s.Replace("[登录日期]", q.AddParameter(context.LoginDate));
            // Matches two bracketed names joined by a dot, with no brackets inside either name;
            // anything else is left as written.
            return Regex.Replace(s, @"\[([^\[\]]+)\]\.\[([^\[\]]+)\]", m =>
            {
                string x = m.Groups[1].Value;
                int i = x.LastIndexOf('_');
                // First treats the left name as an entity name; failing that, if it holds an
                // underscore after the first character, the part after the last underscore is
                // tried as the referenced entity of an alias. Example: [Buyer_Client].[Name] finds
                // no entity called Buyer_Client, so Client is looked up.
                DataEntity de = dem.GetByName(x) ?? (i > 0 ? dem.GetByName(x.Substring(i + 1)) : null);
                DataColumn dc = de == null ? null : dcm.GetByName(de.Name, m.Groups[2].Value);
                // A real entity name becomes its table code; an alias keeps the alias, since that
                // is how Build names the join. Example: [Order].[Amount], with code T_ORD and
                // column code AMT, becomes [T_ORD].[AMT]. Unresolved pairs stay as written.
                return dc == null ? m.Value : "[" + (de.Name == x ? de.Code : x) + "].[" + dc.Code + "]";
            });
        }

        /// <summary>
        /// 行级权限: 用户只看自己制单的, 角色看同角色用户制单的, 组织看本组织制单的记录.
        /// </summary>
        string Security(string bizEntityID, SelectQuery q)
        {
            // Looks up the right for this entity in the context; with no right or no user name, no
            // row filter is added.
            RoleRight r = context.Right == null ? null : context.Right.Find(x => x.BizEntityID == bizEntityID);
            if (r == null || string.IsNullOrEmpty(context.UserName)) return "";
            string c = q.Table + ".[CreateBy]";
            // && binds tighter than ||, so user-level security, or role security when the user has
            // no roles, limits rows to those the user created.
            if (r.UserSecurity || r.RoleSecurity && context.RoleList.Count == 0) return c + "=" + q.AddParameter(context.UserName);
            if (r.RoleSecurity)
                return c + " IN (SELECT u.Name FROM Base_User u JOIN Base_UserRole ur ON ur.UserID=u.ID WHERE ur.RoleID IN ("
                    + string.Join(",", context.RoleList.Select(x => q.AddParameter(x.RoleID))) + "))";
            // Organisation security compares CreateORG with the context ORGID; a right with no
            // security flag set gives no filter.
            return r.OrgSecurity ? q.Table + ".[CreateORG]=" + q.AddParameter(context.ORGID) : "";
        }

        BizData Primary(string bizEntityID)
        {
            return bdm.GetPrimaryEntity(bizEntityID);
        }

        string Code(string dataEntityID)
        {
            return dem.Get(dataEntityID).Code;
        }

        /// <summary>
        /// 业务实体主数据的表.
        /// </summary>
        string MainTable(string bizEntityID)
        {
            // Goes from entity to primary business data to data entity to physical table code.
            return Code(Primary(bizEntityID).DataEntityID);
        }

        /// <summary>
        /// 业务实体的记录(主数据): cols 为空时取列表列, 未给排序时按业务数据的排序; 加上行级权限,
        /// filter 时加上业务实体的过滤条件.
        /// </summary>
        SelectQuery List(string bizEntityID, IEnumerable<DataColumn> cols, string condition, string orderby, bool filter)
        {
            BizData bd = Primary(bizEntityID);
            // A null cols means the list columns the user may read; an empty orderby falls back to
            // the business data's own order, which Build passes through Logic.
            SelectQuery q = Build(bd.DataEntityID, cols ?? Cols(bd, GetDataColumnInList(bd.ID)),
                condition, string.IsNullOrEmpty(orderby) ? bd.OrderBy : orderby);
            // A detail table is joined only when the condition mentions its entity name followed
            // by a dot. The join is inner, so a master row appears once per matching detail row,
            // and masters without details drop out.
            foreach (BizData sub in bdm.GetAll(bizEntityID))
                if (!sub.IsPrimary && condition != null && condition.Contains("[" + dem.Get(sub.DataEntityID).Name + "]."))
                    q.From += " JOIN [" + Code(sub.DataEntityID) + "] ON " + Join(bd, sub) + "=" + q.Table + ".[ID]";
            // Security and the entity filter go into both Where and BaseWhere, so totals never
            // count rows the user may not see.
            q.And(Security(bizEntityID, q), true);
            if (filter) q.And(Logic(bem.GetFilter(bizEntityID), q), true);
            return q;
        }

        /// <summary>
        /// 明细表中连接主表ID的列.
        /// </summary>
        string Join(BizData master, BizData sub)
        {
            // Returns a table-qualified column; PasteNode splits it on the dot to get the bare
            // column for a SET clause.
            return "[" + Code(sub.DataEntityID) + "].[" + dcm.GetForMainSubJoin(master.DataEntityID, sub.DataEntityID).Code + "]";
        }

        /// <summary>
        /// 业务列对应的数据列, 按业务列的顺序.
        /// </summary>
        IEnumerable<DataColumn> Cols(BizData bd, IList<BizColumn> bcs)
        {
            IList<DataColumn> all = dcm.GetAll(bd.DataEntityID);
            // Keeps the business column order and drops business columns whose data column no
            // longer exists.
            return bcs.Select(b => all.FirstOrDefault(c => c.ID == b.DataColumnID)).Where(c => c != null).ToList();
        }

        IEnumerable<DataColumn> Named(string dataEntityID, IEnumerable<string> names)
        {
            IList<DataColumn> all = dcm.GetAll(dataEntityID);
            // Each name may match either a column's Name or its Code; unknown names are dropped
            // and the order of names is kept.
            return names.Select(n => all.FirstOrDefault(c => c.Name == n || c.Code == n)).Where(c => c != null).ToList();
        }

        DataSet Run(SelectQuery q)
        {
            return SqlCommon.Query("SELECT " + q.SelectList + " FROM " + q.From + q.Where + " ORDER BY " + q.Order, q.Parameters.ToArray());
        }

        /// <summary>
        /// 分页: 第 currentPage 页(从1起); totalRecord 为不含查询条件的记录数, realRecord 为符合条件的记录数.
        /// </summary>
        DataSet Page(SelectQuery q, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            // Parameters are copied before the row range is added, so both counts run with the
            // same parameters as the filters and without the paging values.
            object[] ps = q.Parameters.ToArray();
            totalRecord = SqlCommon.ExecuteInt("SELECT COUNT(*) FROM " + q.From + q.BaseWhere, ps);
            realRecord = SqlCommon.ExecuteInt("SELECT COUNT(*) FROM " + q.From + q.Where, ps);
            // Numbers the filtered rows by q.Order and keeps one window. Example: currentPage 3
            // with pageSize 20 keeps rows 41 through 60.
            DataSet ds = SqlCommon.Query("SELECT * FROM (SELECT ROW_NUMBER() OVER (ORDER BY " + q.Order + ") AS [~RN~],"
                + q.SelectList + " FROM " + q.From + q.Where + ") x WHERE [~RN~] BETWEEN "
                + q.AddParameter((currentPage - 1) * pageSize + 1) + " AND " + q.AddParameter(currentPage * pageSize)
                + " ORDER BY [~RN~]", q.Parameters.ToArray());
            // Drops the helper row number so callers see only the query's own columns.
            ds.Tables[0].Columns.Remove("~RN~");
            return ds;
        }

        /// <summary>
        /// 树的一层: parent 为空时为根(6位编号), 否则为其下一层(多3位).
        /// </summary>
        string Level(SelectQuery q, string parent)
        {
            // A root is any 6-character ID; a child adds 3 characters to its parent. Example:
            // parent 001002 gives ID LIKE '001002%' and length 9.
            parent = parent ?? "";
            return (parent == "" ? "" : q.Table + ".[ID] LIKE " + q.AddParameter(parent + "%") + " AND ")
                + "len(" + q.Table + ".[ID])=" + q.AddParameter(parent.Length + (parent == "" ? 6 : 3));
        }

        public DataSet GetData(string bizEntityID)
        {
            return GetDataByCondition(bizEntityID, "", "");
        }
        public DataSet GetDataForTree(string bizEntityID, string valueField, string displayField)
        {
            // Selects only ID and the two named fields, plus security and the entity filter, for
            // filling a tree control.
            return Run(List(bizEntityID, Named(Primary(bizEntityID).DataEntityID, new[] { valueField, displayField }), "", "", true));
        }
        public DataSet GetDataForRoot(string bizEntityID, string condition)
        {
            SelectQuery q = List(bizEntityID, null, condition, "", true);
            // The level test goes into BaseWhere too, so it holds even in a count without the
            // search condition.
            q.And(Level(q, ""), true);
            return Run(q);
        }
        public DataSet GetDataForChild(string bizEntityID, string parentValue)
        {
            SelectQuery q = List(bizEntityID, null, "", "", true);
            q.And(Level(q, parentValue), true);
            return Run(q);
        }
        public DataSet GetDataForRootWeb(string bizEntityID)
        {
            return GetDataForRoot(bizEntityID, "");
        }
        public DataSet GetDataForChildWeb(string bizEntityID, string parentValue)
        {
            return GetDataForChild(bizEntityID, parentValue);
        }
        /// <summary>
        /// 按 columns 分组的记录数(列 [记录数]).
        /// </summary>
        public DataSet GetDataForGroup(string bizEntityID, string condition, List<DataColumn> columns)
        {
            // Grouping uses the same expressions as the select list, so reference columns group by
            // their display values.
            SelectQuery q = List(bizEntityID, columns, condition, "", true);
            string g = string.Join(",", q.ColumnExpressions);
            // Cuts the select list after the first comma to drop the leading ID, which cannot
            // appear in a grouped query.
            return SqlCommon.Query("SELECT " + q.SelectList.Substring(q.SelectList.IndexOf(',') + 1) + ",COUNT(*) AS [记录数] FROM " + q.From + q.Where
                + " GROUP BY " + g + " ORDER BY " + g, q.Parameters.ToArray());
        }
        public string GetSubDataInfo(string bizEntityID, string keyValue)
        {
            return string.Join(", ", GetSubDataInfos(bizEntityID, keyValue).Select(p => p.Key + ":" + p.Value));
        }
        /// <summary>
        /// 一条记录卡片上各列的 名称-值.
        /// </summary>
        public Dictionary<string, string> GetSubDataInfos(string bizEntityID, string keyValue)
        {
            DataTable dt = GetData(bizEntityID, keyValue).Tables[0];
            // The Where on the row count makes the dictionary empty when the record is not found;
            // otherwise keys are the card column names, ID included.
            return dt.Columns.Cast<System.Data.DataColumn>().Where(c => dt.Rows.Count > 0)
                .ToDictionary(c => c.ColumnName, c => Convert.ToString(dt.Rows[0][c]));
        }
        public string GetColumnCodesByNames(string bizEntityID, string condition)
        {
            // Runs Logic on a throwaway query only to turn logical names into physical ones;
            // bizEntityID is not used.
            return Logic(condition, new SelectQuery());
        }
        public DataSet GetDataByCondition(string bizEntityID, string condition, string orderby)
        {
            return Run(List(bizEntityID, null, condition, orderby, true));
        }
        public DataSet GetDataByCondition(string bizEntityID, string condition, string orderby, List<string> columnNames)
        {
            return Run(List(bizEntityID, Named(Primary(bizEntityID).DataEntityID, columnNames), condition, orderby, true));
        }
        public DataSet GetDataByCondition(string Select, string From, string condition, string orderby)
        {
            // Joins the caller's parts as given, adding WHERE and ORDER BY only when those parts
            // are not empty.
            return SqlCommon.Query("SELECT " + Select + " FROM " + From + (string.IsNullOrEmpty(condition) ? "" : " WHERE " + condition)
                + (string.IsNullOrEmpty(orderby) ? "" : " ORDER BY " + orderby));
        }
        /// <summary>
        /// 主表的 FROM 子句, 连接其参照表及条件中用到的明细表.
        /// </summary>
        public string GetTableConnection(string bizEntityID, string condition)
        {
            // No columns and no entity filter are requested, so only the FROM with reference joins
            // and any needed detail joins matters.
            return List(bizEntityID, new DataColumn[0], condition, "", false).From;
        }
        public string MakeSelectSQL(BizData bd)
        {
            // Gives the bare list SELECT and FROM, with no security, filter or sort added.
            SelectQuery q = Build(bd.DataEntityID, Cols(bd, GetDataColumnInList(bd.ID)), "", "");
            return "SELECT " + q.SelectList + " FROM " + q.From;
        }
        /// <summary>
        /// 一条记录: 主数据的卡片列.
        /// </summary>
        public DataSet GetData(string bizEntityID, string keyValue)
        {
            BizData bd = Primary(bizEntityID);
            // Uses card columns the user may read rather than list columns.
            return Key(Build(bd.DataEntityID, Cols(bd, GetDataColumnInCard(bd.ID)), "", ""), keyValue);
        }
        DataSet Key(SelectQuery q, string keyValue)
        {
            // Added with all true, so the key limits both counts when the query is paged.
            q.And(q.Table + ".[ID]=" + q.AddParameter(keyValue), true);
            return Run(q);
        }
        public DataSet GetDataAllColumn(BizData bizData, string keyValue)
        {
            return Key(Build(bizData.DataEntityID, dcm.GetAll(bizData.DataEntityID), "", ""), keyValue);
        }
        public DataSet GetSubDataAllColumn(string bizEntityID, BizData bd, string keyValue)
        {
            return Sub(bizEntityID, bd, keyValue, dcm.GetAll(bd.DataEntityID), "", "");
        }
        /// <summary>
        /// 明细表中属于主记录 keyValue(为 null 时不限)的行.
        /// </summary>
        DataSet Sub(string bizEntityID, BizData bd, string keyValue, IEnumerable<DataColumn> cols, string condition, string orderby)
        {
            // cols null means the detail's readable list columns; a null keyValue skips the master
            // filter and returns every detail row.
            SelectQuery q = Build(bd.DataEntityID, cols ?? Cols(bd, GetDataColumnInList(bd.ID)), condition, orderby);
            if (keyValue != null) q.And(Join(Primary(bizEntityID), bd) + "=" + q.AddParameter(keyValue), true);
            DataSet ds = Run(q);
            // The data entity name becomes the table name, so GetDatasForPrint gets a distinct
            // name for each detail table.
            ds.Tables[0].TableName = dem.Get(bd.DataEntityID).Name;
            return ds;
        }
        /// <summary>
        /// 打印用: 主记录的所有列.
        /// </summary>
        public DataSet GetDataForPrint(string bizEntityID, string keyValue)
        {
            return GetDataAllColumn(Primary(bizEntityID), keyValue);
        }
        /// <summary>
        /// 打印用: 主记录及各明细表(表名为数据实体名)的所有列.
        /// </summary>
        public DataSet GetDatasForPrint(string bizEntityID, string keyValue)
        {
            // Table 0 is the master record; each detail table follows, named after its data
            // entity.
            DataSet ds = GetDataForPrint(bizEntityID, keyValue);
            foreach (BizData bd in bdm.GetAll(bizEntityID))
                if (!bd.IsPrimary) ds.Tables.Add(GetSubDataAllColumn(bizEntityID, bd, keyValue).Tables[0].Copy());
            return ds;
        }
        /// <summary>
        /// 导出: 业务数据的所有列; 主数据为记录 keyValue, 明细为其明细行(keyValue 为空时全部).
        /// </summary>
        public DataSet GetDataForExport(string bizDataID, string keyValue)
        {
            BizData bd = bdm.Get(bizDataID);
            // With no key the whole table is read with all columns and without security or the
            // entity filter.
            if (string.IsNullOrEmpty(keyValue)) return Run(Build(bd.DataEntityID, dcm.GetAll(bd.DataEntityID), "", ""));
            return bd.IsPrimary ? GetDataAllColumn(bd, keyValue) : GetSubDataAllColumn(bd.BizEntityID, bd, keyValue);
        }
        /// <summary>
        /// 主表中记录 keyValue 的物理列 columnCode 的值.
        /// </summary>
        public object GetData(string bizEntityID, string keyValue, string columnCode)
        {
            // columnCode is a physical column code, not a logical name, and is looked up directly
            // in the main table.
            return GetColumnValueByCode(MainTable(bizEntityID), columnCode, "ID", keyValue);
        }
        public IList<BizColumn> GetPrimaryDataColumnInCard(string bizEntityID)
        {
            return GetDataColumnInCard(Primary(bizEntityID).ID);
        }
        public IList<BizColumn> GetPrimaryDataColumnInList(string bizEntityID)
        {
            return GetDataColumnInList(Primary(bizEntityID).ID);
        }
        public IList<BizColumn> GetDataColumnInCardForUIDesign(string bizDataID)
        {
            // Reads every card column with no rights check, which is what the UI designer needs.
            return SqlCommon.GetList<BizColumn>("SELECT * FROM Base_BizColumn WHERE BizDataID=@p0 AND InCard=1 ORDER BY OrderNo", bizDataID);
        }
        public IList<DataColumn> GetPrimaryNonSysColumn(string bizEntityID)
        {
            return dcm.GetAll(Primary(bizEntityID).DataEntityID).Where(c => !c.SysColumn).ToList();
        }
        public IList<BizColumn> GetDataColumnInCard(string bizDataID)
        {
            // Drops the card columns the current user is denied read access to.
            return GetDataColumnInCardForUIDesign(bizDataID).Where(b => ColumnHasRight(b.ID, b.DataColumnID)).ToList();
        }
        public IList<BizColumn> GetDataColumnInList(string bizDataID)
        {
            return SqlCommon.GetList<BizColumn>("SELECT * FROM Base_BizColumn WHERE BizDataID=@p0 AND InList=1 ORDER BY OrderNo", bizDataID)
                .Where(b => ColumnHasRight(b.ID, b.DataColumnID)).ToList();
        }
        /// <summary>
        /// 树形参照的一层: 参照实体中 parentValue 的下一层(为空时为根).
        /// </summary>
        public DataTable GetRowSourceForRoot(DataColumn dc, string parentValue)
        {
            // The column's own RSFilter is applied, then only the tree level under parentValue is
            // kept.
            SelectQuery q = Source(dc, dc.RSFilter);
            q.And(Level(q, parentValue), true);
            return Run(q).Tables[0];
        }
        public bool TreeHasChild(string entityCode, string parentValue)
        {
            // Any longer ID starting with parentValue counts as a descendant at any depth; an
            // empty or null parent matches every row longer than zero characters.
            return SqlCommon.ExecuteInt("SELECT COUNT(*) FROM [" + entityCode + "] WHERE [ID] LIKE @p0 AND len([ID])>@p1",
                (parentValue ?? "") + "%", (parentValue ?? "").Length) > 0;
        }
        public DataSet GetSubData(string bizEntityID, BizData bd, string keyValue)
        {
            return Sub(bizEntityID, bd, keyValue, null, "", "");
        }
        public DataSet GetSubData(string bizEntityID, string bizDataID, string keyValue)
        {
            return Sub(bizEntityID, bdm.Get(bizDataID), keyValue, null, "", "");
        }
        public DataSet GetSubDataForExport(string bizEntityID, string bizDataID, string keyValue)
        {
            BizData bd = bdm.Get(bizDataID);
            return Sub(bizEntityID, bd, keyValue, dcm.GetAll(bd.DataEntityID), "", "");
        }
        public DataSet GetSubDataForExport(string bizEntityID, string bizDataID, string orderby, string condition, List<string> columnNames)
        {
            BizData bd = bdm.Get(bizDataID);
            return Sub(bizEntityID, bd, null, Named(bd.DataEntityID, columnNames), condition, orderby);
        }
        public DataSet GetSubDataForWeb(string bizEntityID, BizData bd, string keyValue, string condition)
        {
            return Sub(bizEntityID, bd, keyValue, null, condition, "");
        }
        public bool RecordHasExist(string bizDataID, string columnCode, string columnValue)
        {
            // Arguments are arranged so the lookup selects ID where columnCode equals columnValue;
            // a non-null ID means some row already has that value.
            return GetColumnValueByCode(Code(bdm.Get(bizDataID).DataEntityID), "ID", columnCode, columnValue) != null;
        }
        public object GetColumnValue(string dataentityID, string columnID, string keyColumnID, string keyValue)
        {
            return GetColumnValue(dataentityID, columnID, keyColumnID, keyValue, "");
        }
        public object GetColumnValue(string dataEntityID, string columnID, string keyColumnID, string keyValue, string condition)
        {
            SelectQuery q = new SelectQuery();
            // The key condition takes its parameter first, so it is @p0 and any parameters Logic
            // adds follow it.
            string c = "[" + dcm.Get(keyColumnID).Code + "]=" + q.AddParameter(keyValue);
            return SqlCommon.ExecuteScalar("SELECT [" + dcm.Get(columnID).Code + "] FROM [" + Code(dataEntityID) + "] WHERE " + c
                + (string.IsNullOrEmpty(condition) ? "" : " AND (" + Logic(condition, q) + ")"), q.Parameters.ToArray());
        }
        public object GetColumnValueByCode(string dataEntityCode, string columnCode, string keyColumnCode, string keyValue)
        {
            return SqlCommon.ExecuteScalar("SELECT [" + columnCode + "] FROM [" + dataEntityCode + "] WHERE [" + keyColumnCode + "]=@p0", keyValue);
        }
        public DataColumn GetIDColumn(string dataEntityID)
        {
            // Finds the ID column by its physical code; null if the entity has none.
            return dcm.GetAll(dataEntityID).FirstOrDefault(c => c.Code == "ID");
        }
        /// <summary>
        /// 参照列的可选记录: [~ID~] 为参照列的值, 其余为参照实体的列表列(无业务数据时为显示列).
        /// </summary>
        SelectQuery Source(DataColumn dc, string condition)
        {
            // Prefers primary business data of the referenced entity, and falls back to its
            // display column alone when no business data uses it.
            BizData bd = GetBizDataFromDataEntity(dc.RsEntity);
            SelectQuery q = Build(dc.RsEntity,
                bd == null ? Named(dc.RsEntity, new[] { dc.RsDisplayColumnCode }) : Cols(bd, GetDataColumnInList(bd.ID)), condition, "");
            // Puts the stored key value, taken from RsColumnCode, first as [~ID~]; it may differ
            // from the row's ID.
            q.SelectList = q.Table + ".[" + dc.RsColumnCode + "] AS [~ID~]," + q.SelectList;
            return q;
        }
        public DataTable GetRowSource(string dcid, string filter, string condition)
        {
            return GetRowSourceForMobi(dcm.Get(dcid), filter, condition);
        }
        DataTable GetRowSourceForMobi(DataColumn dc, string filter, string condition)
        {
            SelectQuery q = Source(dc, filter);
            // The column filter enters through Build and the extra condition here, both with all
            // false, so neither affects the base count when paged.
            q.And(Logic(condition, q), false);
            return Run(q).Tables[0];
        }
        public DataTable GetRowSourceForMobi(DataColumn dc, string condition)
        {
            return GetRowSourceForMobi(dc, dc.RSFilter, condition);
        }
        public DataSet GetSubDataForDisplay(string bizEntityID, BizData bd, string keyValue)
        {
            return Sub(bizEntityID, bd, keyValue, null, "", "");
        }
        /// <summary>
        /// 使用该数据实体的业务数据(主数据优先).
        /// </summary>
        public BizData GetBizDataFromDataEntity(string dataEntityID)
        {
            // Primary data sorts ahead of detail data, then by OrderNo, so the first row is the
            // preferred one.
            return SqlCommon.GetOne<BizData>("SELECT * FROM Base_BizData WHERE DataEntityID=@p0 ORDER BY IsPrimary DESC, OrderNo", dataEntityID);
        }
        public BizData GetBizDataFromDataEntity(DataColumn dc)
        {
            return GetBizDataFromDataEntity(dc.RsEntity);
        }
        public DataSet GetSubDataForDisplay(string bizEntityID, BizData bd, string keyValue, string condition)
        {
            return Sub(bizEntityID, bd, keyValue, null, condition, "");
        }
        public DataSet Query(string sql)
        {
            return SqlCommon.Query(sql);
        }
        public bool Execute(ArrayList array)
        {
            return Execute(array, null);
        }
        public bool Execute(ArrayList array, ArrayList para)
        {
            // Reports true once ExecuteInTransaction returns.
            SqlCommon.ExecuteInTransaction(array, para);
            return true;
        }
        /// <summary>
        /// 在连接串 connect 所指的数据库中(为空时为当前库)以一个事务执行.
        /// </summary>
        public bool Execute(ArrayList array, ArrayList para, string connect)
        {
            // An empty connection string falls back to the application database.
            if (string.IsNullOrEmpty(connect)) return Execute(array, para);
            using (System.Data.Common.DbConnection conn = SqlCommon.CreateConnection(connect))
            {
                conn.Open();
                using (System.Data.Common.DbTransaction tran = conn.BeginTransaction())
                {
                    // para is indexed in step with array; an entry that is not a list runs its
                    // statement without parameters.
                    for (int i = 0; i < array.Count; i++)
                        using (System.Data.Common.DbCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = array[i].ToString();
                            cmd.Transaction = tran;
                            if (para != null && para[i] is IList) SqlCommon.AddParameters(cmd, new ArrayList((IList)para[i]).ToArray());
                            cmd.ExecuteNonQuery();
                        }
                    // Commit happens only after every statement has run; an exception leaves the
                    // using block, and disposing an uncommitted transaction rolls it back.
                    tran.Commit();
                }
            }
            return true;
        }
        public bool Execute(string sql)
        {
            SqlCommon.Execute(sql);
            return true;
        }
        /// <summary>
        /// 执行SQL, 返回错误信息(成功时为空).
        /// </summary>
        public string ExecuteWithException(string sql)
        {
            // Turns any exception into its message, so callers test for an empty string instead of
            // catching.
            try
            {
                SqlCommon.Execute(sql);
                return "";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
        public DataSet GetData(string bizEntityID, int pageSize, int currentPage, out int totalRecord)
        {
            return GetDataByCondition(bizEntityID, "", "", pageSize, currentPage, out totalRecord);
        }
        /// <summary>
        /// 分页; totalRecord 为符合条件的记录数.
        /// </summary>
        public DataSet GetDataByCondition(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord)
        {
            // The base total is discarded; totalRecord here is the count that matches the
            // condition.
            int all;
            return Page(List(bizEntityID, null, condition, orderby, true), pageSize, currentPage, out all, out totalRecord);
        }
        public DataSet GetDataByCondition(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            return Page(List(bizEntityID, null, condition, orderby, true), pageSize, currentPage, out totalRecord, out realRecord);
        }
        /// <summary>
        /// 列表穿透: 不加业务实体的过滤条件.
        /// </summary>
        public DataSet GetDataForListDrill(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            // Passing false skips the entity filter, so rows hidden by that filter can still be
            // reached from a drill-down.
            return Page(List(bizEntityID, null, condition, orderby, false), pageSize, currentPage, out totalRecord, out realRecord);
        }
        public DataTable GetRowSource(DataColumn dc, string condition, int pageSize, int currentPage, out int totalRecord)
        {
            // Only the matching count is returned; the base count of the reference list is
            // discarded.
            int all;
            SelectQuery q = Source(dc, dc.RSFilter);
            q.And(Logic(condition, q), false);
            return Page(q, pageSize, currentPage, out all, out totalRecord).Tables[0];
        }
        /// <summary>
        /// 由有值的列生成条件: [实体名].[列名] = '值', 以 and 连接.
        /// </summary>
        public string GetCondition(string bizEntityID, IList<DataColumn> dataColumns)
        {
            string e = dem.Get(Primary(bizEntityID).DataEntityID).Name;
            // Columns with null or empty values are skipped, and single quotes are doubled to keep
            // the literal intact. Example: O'Brien becomes 'O''Brien'. The names are logical, so
            // the result is meant to pass through Logic later.
            return string.Join(" and ", dataColumns.Where(c => c.Value != null && c.Value.ToString() != "")
                .Select(c => "[" + e + "].[" + c.Name + "] = '" + c.Value.ToString().Replace("'", "''") + "'"));
        }
        /// <summary>
        /// 在业务数据的列表文本列中查找 find 的条件.
        /// </summary>
        public string GetWHERE(BizData bd, string find)
        {
            // A null find string searches for an empty string, which matches every non-null value.
            string e = dem.Get(bd.DataEntityID).Name, f = (find ?? "").Replace("'", "''");
            // Only VarChar list columns are searched; reference columns search their display
            // column through the join alias.
            IEnumerable<string> cs = Cols(bd, GetDataColumnInList(bd.ID)).Where(c => c.DataType == DataTypes.VarChar)
                .Select(c => (IsRef(c) ? Alias(c) + ".[" + c.RsDisplayColumnCode + "]" : "[" + e + "].[" + c.Name + "]") + " like '%" + f + "%'");
            // With no searchable column the result is a condition that is always true, so the
            // caller's AND chain stays valid.
            return "(" + (cs.Any() ? string.Join(" or ", cs) : "1=1") + ")";
        }
        /// <summary>
        /// 列 dcID 的参照记录(分页).
        /// </summary>
        public DataSet GetFieldRecord(string dcID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            DataColumn dc = dcm.Get(dcID);
            SelectQuery q = Source(dc, dc.RSFilter);
            q.And(Logic(condition, q), false);
            // A custom order replaces the default, after logical names are resolved.
            if (!string.IsNullOrEmpty(orderby)) q.Order = Logic(orderby, q);
            return Page(q, pageSize, currentPage, out totalRecord, out realRecord);
        }
        /// <summary>
        /// 符合条件的记录数(列 [记录数]).
        /// </summary>
        public DataSet GetRecordCountByCondition(string bizEntityID, string condition)
        {
            // An empty column list keeps the SELECT trivial; only FROM and WHERE matter for the
            // count.
            SelectQuery q = List(bizEntityID, new DataColumn[0], condition, "", true);
            return SqlCommon.Query("SELECT COUNT(*) AS [记录数] FROM " + q.From + q.Where, q.Parameters.ToArray());
        }
        public DataSet GetDataByConditionIgnoreFilter(string bizEntityID, string condition, string orderby)
        {
            return Run(List(bizEntityID, null, condition, orderby, false));
        }
        /// <summary>
        /// 当前用户的数据权限: 无此业务列的数据权限时可读.
        /// </summary>
        public bool ColumnHasRight(string bizColumnID, string dataColumnID)
        {
            RoleDataRight r = context.RoleDataRight == null ? null : context.RoleDataRight.FirstOrDefault(x => x.BizColumnID == bizColumnID);
            // No rule for the column means it can be read; dataColumnID does not affect the
            // result.
            return r == null || r.AllowRead;
        }
        /// <summary>
        /// 条件(可用逻辑名和宏)是否成立.
        /// </summary>
        public bool CheckExpression(string condition)
        {
            SelectQuery q = new SelectQuery();
            try
            {
                // The condition is checked by selecting a constant row under it; a row back means
                // it holds.
                return SqlCommon.GetTable("SELECT 1 AS x WHERE " + Logic(condition, q), q.Parameters.ToArray()).Rows.Count > 0;
            }
            catch (Exception)
            {
                // Any SQL error counts as the condition not holding.
                return false;
            }
        }
        /// <summary>
        /// 列值转为数据库的值: 空为 NULL, 文本按数据类型转为日期、数值、是否或二进制(Base64).
        /// </summary>
        internal static object Val(DataColumn dc)
        {
            // A non-string value passes through unchanged. For text types an empty string becomes
            // NULL and any other value is kept.
            string s = dc.Value as string;
            if (s == null || dc.DataType == DataTypes.VarChar || dc.DataType == DataTypes.LargeString) return s == "" ? null : dc.Value;
            // For non-text types a blank string also means NULL.
            if (s.Trim() == "") return null;
            switch (dc.DataType)
            {
                case DataTypes.DATE: return DateTime.Parse(s);
                case DataTypes.Integer: return long.Parse(s);
                // Thousands separators are removed and invariant culture parsing is used. Example:
                // 1,234.5 becomes 1234.5.
                case DataTypes.Decimal: return double.Parse(s.Replace(",", ""), System.Globalization.CultureInfo.InvariantCulture);
                // Accepts 1, the Chinese yes word, or true in any letter case; any other text is
                // false.
                case DataTypes.YesOrNo: case DataTypes.Boolean: return s == "1" || s == "是" || s.ToLower() == "true";
                case DataTypes.Ref: return s;
            }
            // Any data type not matched above is treated as binary sent as Base64.
            return Convert.FromBase64String(s);
        }
        /// <summary>
        /// 写一行的语句: id 为 null 时更新 key 所指的行, 否则插入(id 为新行的ID).
        /// 新行的系统列的值取自上下文; 更新时版本加1, markBE 不为 null 时把值改变的列记入该业务实体的修改标记.
        /// </summary>
        void Write(string dataEntityID, IEnumerable<DataColumn> list, string key, string id, bool onlySet, string markBE, ArrayList sqls, ArrayList ps)
        {
            string mark = "";
            string t = Code(dataEntityID);
            // The physical columns are read so metadata columns missing from the table are skipped
            // rather than written.
            List<string> cols = SqlCommon.GetTableColumns(t);
            // Case-insensitive keys stop one column being written twice under codes that differ
            // only in letter case.
            Dictionary<string, object> v = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            SysColumn sc = new SysColumn();
            sc.SetContext(context);
            // On insert, system columns other than ID get values from SysColumn through the
            // context; on update they are left alone.
            foreach (DataColumn dc in dcm.GetAll(dataEntityID))
                if (dc.SysColumn && dc.Code != "ID" && id != null)
                {
                    dc.Value = sc.GetValue(dc);
                    if (dc.Value != null) v[dc.Code] = Val(dc);
                }
            foreach (DataColumn dc in list)
            {
                // System columns, ID and columns missing from the table are never taken from the
                // caller; with onlySet, null values are skipped so batch edits touch only the
                // fields that were filled in.
                if (dc.SysColumn || dc.Code == "ID" || !cols.Contains(dc.Code, StringComparer.OrdinalIgnoreCase) || onlySet && dc.Value == null) continue;
                v[dc.Code] = Val(dc);
                // Compares the string forms of old and new values and records each change.
                // Example: Qty from 3 to 5 adds Qty: 3 -> 5; the text is stored only when markBE
                // is given.
                if (markBE != null && Convert.ToString(dc.OldValue) != Convert.ToString(dc.Value))
                    mark += dc.Name + ": " + dc.OldValue + " -> " + dc.Value + "; ";
            }
            if (id != null)
            {
                v["ID"] = id;
                // Parameter numbers follow key order, and the value array is built from Values,
                // which enumerates in the same order as Keys.
                sqls.Add("INSERT INTO [" + t + "] ([" + string.Join("],[", v.Keys) + "]) VALUES (" + string.Join(",", v.Keys.Select((k, i) => "@p" + i)) + ")");
            }
            else
            {
                List<string> set = v.Keys.Select((k, i) => "[" + k + "]=@p" + i).ToList();
                // The version bump is computed in SQL, with NULL treated as 0, so CheckUpdate can
                // detect concurrent edits.
                if (cols.Contains("UpdateVersion", StringComparer.OrdinalIgnoreCase)) set.Add("[UpdateVersion]=COALESCE([UpdateVersion],0)+1");
                // ID is added last so it takes the highest parameter number. Example: two set
                // columns use @p0 and @p1, and ID becomes @p2.
                v["ID"] = key;
                sqls.Add("UPDATE [" + t + "] SET " + string.Join(",", set) + " WHERE [ID]=@p" + (v.Count - 1));
            }
            // One parameter array per statement keeps sqls and ps aligned index by index.
            ps.Add(v.Values.ToArray());
            if (mark == "") return;
            sqls.Add("INSERT INTO Base_UpdateMark (ID, BizEntityID, KeyValue, UserName, MarkDate, Remark) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)");
            // The audit row gets its own ID and stores the context user and current time next to
            // the change text.
            ps.Add(new object[] { SqlCommon.NewID(), markBE, key, context.UserName, DateTime.Now, mark });
        }
        /// <summary>
        /// 在一个事务中执行 sqls 及调用者附加的语句 arrayList(参数 paraList).
        /// </summary>
        bool Commit(ArrayList sqls, ArrayList ps, ArrayList arrayList, ArrayList paraList)
        {
            // Caller statements run after this method's writes, inside the same transaction;
            // missing parameter entries become null.
            for (int i = 0; arrayList != null && i < arrayList.Count; i++)
            {
                sqls.Add(arrayList[i]);
                ps.Add(paraList != null && i < paraList.Count ? paraList[i] : null);
            }
            SqlCommon.ExecuteInTransaction(sqls, ps);
            return true;
        }
        /// <summary>
        /// 新行的ID: list 中已给出的ID, 否则 parentValue 不为 null 时为树编号(parentValue 下一层), 再否则为 Guid.
        /// </summary>
        string NewKey(string dataEntityID, IEnumerable<DataColumn> list, string parentValue)
        {
            DataColumn dc = list.FirstOrDefault(c => c.Code == "ID" && c.Value != null && c.Value.ToString() != "");
            // An ID already supplied wins; otherwise a non-null parentValue makes a tree ID under
            // it, and null gives a plain new ID.
            return dc != null ? dc.Value.ToString() : parentValue == null ? SqlCommon.NewID() : SqlCommon.NewTreeID(Code(dataEntityID), parentValue);
        }
        public string NewID(string dataEntityID)
        {
            return NewIDByCode(Code(dataEntityID));
        }
        public string NewIDByCode(string dataEntityCode)
        {
            // An empty parent gives the next root-level tree ID of the table.
            return SqlCommon.NewTreeID(dataEntityCode, "");
        }
        /// <summary>
        /// 同层的下一个编号: 末3位(根为6位)加1.
        /// </summary>
        public string NextID(string id)
        {
            // IDs of 6 characters or fewer are treated as a whole root code; longer IDs increment
            // only their last 3 characters. Example: 001002 becomes 001003, and 001002005 becomes
            // 001002006.
            int n = id.Length <= 6 ? id.Length : 3;
            return id.Substring(0, id.Length - n) + (long.Parse(id.Substring(id.Length - n)) + 1).ToString(new string('0', n));
        }
        public string Insert(string dataEntityID, IList<DataColumn> list, string parentValue, ArrayList arrayList, ArrayList paraList)
        {
            return Insert(dataEntityID, list, parentValue, arrayList, paraList, true);
        }
        /// <summary>
        /// 插入一行; docCode 时为空的自动编号列取新单据编号.
        /// </summary>
        string Insert(string dataEntityID, IList<DataColumn> list, string parentValue, ArrayList arrayList, ArrayList paraList, bool docCode)
        {
            ArrayList sqls = new ArrayList(), ps = new ArrayList();
            // The key is chosen before document codes and the write, so a caller-supplied ID is
            // kept.
            string id = NewKey(dataEntityID, list, parentValue);
            // DocCodes sets values on the list's columns, which Write then reads; the serial
            // counter is written at once as its own statement, before Commit.
            if (docCode) DocCodes(dataEntityID, list);
            Write(dataEntityID, list, null, id, false, null, sqls, ps);
            Commit(sqls, ps, arrayList, paraList);
            return id;
        }
        /// <summary>
        /// 导入: 列值照原样写入, 不生成单据编号.
        /// </summary>
        public string InsertForImport(string dataEntityID, IList<DataColumn> list, string parentValue, ArrayList arrayList, ArrayList paraList)
        {
            return Insert(dataEntityID, list, parentValue, arrayList, paraList, false);
        }
        bool Update(BizData bizData, IList<DataColumn> list, string keyValue, ArrayList arrayList, ArrayList paraList, bool onlySet, bool mark)
        {
            ArrayList sqls = new ArrayList(), ps = new ArrayList();
            // Updates record audit marks under the business data's entity when mark is set.
            Write(bizData.DataEntityID, list, keyValue, null, onlySet, mark ? bizData.BizEntityID : null, sqls, ps);
            return Commit(sqls, ps, arrayList, paraList);
        }
        public bool Update(BizData bizData, IList<DataColumn> list, string keyValue, ArrayList arrayList, ArrayList paraList)
        {
            return Update(bizData, list, keyValue, arrayList, paraList, false, true);
        }
        /// <summary>
        /// 批量修改: 只写有值的列.
        /// </summary>
        public bool UpdateForBatch(BizData bizData, IList<DataColumn> list, string keyValue, ArrayList arrayList, ArrayList paraList)
        {
            return Update(bizData, list, keyValue, arrayList, paraList, true, true);
        }
        /// <summary>
        /// 新增后的补充修改: 不留修改标记.
        /// </summary>
        public bool UpdateForAdding(BizData bizData, IList<DataColumn> list, string keyValue, ArrayList arrayList, ArrayList paraList)
        {
            return Update(bizData, list, keyValue, arrayList, paraList, false, false);
        }
        /// <summary>
        /// 删除行及以该数据实体为主数据的业务实体中的明细行; keyValue 可为逗号分隔的多个ID.
        /// </summary>
        public bool Delete(string dataEntityID, string keyValue, ArrayList arrayList, ArrayList paraList)
        {
            ArrayList sqls = new ArrayList(), ps = new ArrayList();
            // Each comma-separated key removes its master row and, for every entity using this
            // data entity as primary, its detail rows; each statement uses @p0 for the key.
            foreach (string key in keyValue.Split(','))
            {
                sqls.Add("DELETE FROM [" + Code(dataEntityID) + "] WHERE [ID]=@p0");
                ps.Add(new object[] { key });
                foreach (BizData m in SqlCommon.GetList<BizData>("SELECT * FROM Base_BizData WHERE DataEntityID=@p0 AND IsPrimary=1", dataEntityID))
                    foreach (BizData sub in bdm.GetAll(m.BizEntityID).Where(b => !b.IsPrimary))
                    {
                        sqls.Add("DELETE FROM [" + Code(sub.DataEntityID) + "] WHERE " + Join(m, sub) + "=@p0");
                        ps.Add(new object[] { key });
                    }
            }
            return Commit(sqls, ps, arrayList, paraList);
        }
        /// <summary>
        /// 把节点 fromID 及其下级移到 toID 之下(编号及明细的连接列随之改变).
        /// </summary>
        public void PasteNode(string bizEntityID, string fromID, string toID)
        {
            BizData m = Primary(bizEntityID);
            // The moved subtree's new root is the next free tree ID under toID, so it never takes
            // an ID already in use there.
            string t = Code(m.DataEntityID), to = SqlCommon.NewTreeID(t, toID);
            ArrayList sqls = new ArrayList(), ps = new ArrayList();
            foreach (System.Data.DataRow r in SqlCommon.GetTable("SELECT [ID] FROM [" + t + "] WHERE [ID] LIKE @p0", fromID + "%").Rows)
            {
                // Replaces the fromID prefix with the new root. Example: fromID 001002 and new
                // root 003001 turn 001002004 into 003001004.
                string id = r[0].ToString(), nid = to + id.Substring(fromID.Length);
                sqls.Add("UPDATE [" + t + "] SET [ID]=@p0 WHERE [ID]=@p1");
                foreach (BizData sub in bdm.GetAll(bizEntityID).Where(b => !b.IsPrimary))
                    sqls.Add("UPDATE [" + Code(sub.DataEntityID) + "] SET " + Join(m, sub).Split('.')[1] + "=@p0 WHERE " + Join(m, sub) + "=@p1");
                while (ps.Count < sqls.Count) ps.Add(new object[] { nid, id });
            }
            SqlCommon.ExecuteInTransaction(sqls, ps);
        }
        /// <summary>
        /// 把节点 fromID 及其下级复制到 toID 之下(含明细行).
        /// </summary>
        public void CopyNode(string bizEntityID, string fromID, string toID)
        {
            BizData m = Primary(bizEntityID);
            string t = Code(m.DataEntityID), to = SqlCommon.NewTreeID(t, toID);
            ArrayList sqls = new ArrayList(), ps = new ArrayList();
            foreach (System.Data.DataRow r in SqlCommon.GetTable("SELECT [ID] FROM [" + t + "] WHERE [ID] LIKE @p0", fromID + "%").Rows)
            {
                string id = r[0].ToString(), nid = to + id.Substring(fromID.Length);
                // The master row is copied with its new ID; each detail table is copied by its
                // join column, so its rows follow the copied master.
                Copy(t, "ID", id, nid, sqls, ps);
                foreach (BizData sub in bdm.GetAll(bizEntityID).Where(b => !b.IsPrimary))
                    Copy(Code(sub.DataEntityID), dcm.GetForMainSubJoin(m.DataEntityID, sub.DataEntityID).Code, id, nid, sqls, ps);
            }
            SqlCommon.ExecuteInTransaction(sqls, ps);
        }
        /// <summary>
        /// 复制表中 key 列为 oldKey 的行, key 列改为 newKey; 明细行(key 不是ID)取新ID.
        /// </summary>
        void Copy(string table, string key, string oldKey, string newKey, ArrayList sqls, ArrayList ps)
        {
            // The key and ID columns are set explicitly, so they are left out of the column list
            // copied by INSERT ... SELECT.
            List<string> cols = SqlCommon.GetTableColumns(table)
                .Where(c => !c.Equals(key, StringComparison.OrdinalIgnoreCase) && !c.Equals("ID", StringComparison.OrdinalIgnoreCase)).ToList();
            string s = cols.Count > 0 ? ",[" + string.Join("],[", cols) + "]" : "";
            foreach (System.Data.DataRow r in SqlCommon.GetTable("SELECT [ID] FROM [" + table + "] WHERE [" + key + "]=@p0", oldKey).Rows)
            {
                // @p0 is the new row ID, @p1 the source row ID and @p2 the new key value; when the
                // key is ID, @p2 is passed but unused.
                sqls.Add("INSERT INTO [" + table + "] ([ID]" + (key == "ID" ? "" : ",[" + key + "]") + s
                    + ") SELECT @p0" + (key == "ID" ? "" : ",@p2") + s + " FROM [" + table + "] WHERE [ID]=@p1");
                // Detail rows get fresh IDs, while the master row takes newKey as its ID.
                ps.Add(new object[] { key == "ID" ? newKey : SqlCommon.NewID(), r[0], newKey });
            }
        }
        public bool DeleteBatch(string dataEntityID, string keyValue, ArrayList arrayList, ArrayList paraList)
        {
            return Delete(dataEntityID, keyValue, arrayList, paraList);
        }
        public string CheckUpdate(string bizEntityID, string keyValue, int updateVersion)
        {
            return CheckUpdate(bizEntityID, keyValue, updateVersion, false);
        }
        /// <summary>
        /// 能否修改: 已审核、版本已变(他人已修改)或在处理中、挂起的工作流中(InBizflow 即在流程中修改时不查)时返回提示.
        /// </summary>
        public string CheckUpdate(string bizEntityID, string keyValue, int updateVersion, bool InBizflow)
        {
            // Checks run in order: approval first, then version, then workflow state; the first
            // failure message is returned.
            if (RecordHasApproved(bizEntityID, keyValue)) return "记录已审核, 不能修改!";
            // The stored version, read as 0 when the column or value is missing, must equal the
            // version the caller loaded.
            if (GetRowUpdateVersion(Primary(bizEntityID).DataEntityID, keyValue) != updateVersion) return "记录已被其他用户修改, 请刷新后再修改!";
            // Adds the two counts of open workflow and bizflow instances; any non-zero total
            // blocks the edit.
            if (!InBizflow && SqlCommon.ExecuteScalar("SELECT "
                + "(SELECT COUNT(*) FROM Base_WorkflowInstance WHERE BizEntityID=@p0 AND KeyValue=@p1 AND State IN (@p2, @p3)) "
                + "+ (SELECT COUNT(*) FROM Base_BizflowInstance WHERE BizEntityID=@p0 AND KeyValue=@p1 AND State IN (@p4, @p5))",
                bizEntityID, keyValue, WorkflowActionState.处理中, WorkflowActionState.挂起, BizflowState.Processing, BizflowState.Suspended).ToString() != "0")
                return "记录在流程中, 不能修改!";
            return "";
        }
        /// <summary>
        /// 能否删除: 已审核或被其他数据参照时返回提示. 业务实体自己的明细数据随记录删除, 不算参照.
        /// </summary>
        public string CheckDelete(string bizEntityID, string keyValue)
        {
            if (RecordHasApproved(bizEntityID, keyValue)) return "记录已审核, 不能删除!";
            string deid = Primary(bizEntityID).DataEntityID;
            // Finds every column elsewhere that references this data entity, skipping this
            // entity's own detail data, along with the referencing table, its entity name and the
            // code of the referenced column.
            foreach (System.Data.DataRow r in SqlCommon.GetTable("SELECT c.Code, e.Code, e.Name, k.Code "
                + "FROM Base_DataColumn c JOIN Base_DataEntity e ON e.ID=c.DataEntityID JOIN Base_DataColumn k ON k.ID=c.RsColumn WHERE c.RsEntity=@p0"
                + " AND c.DataEntityID NOT IN (SELECT DataEntityID FROM Base_BizData WHERE BizEntityID=@p1 AND IsPrimary=0)", deid, bizEntityID).Rows)
                if (SqlCommon.ExecuteScalar("SELECT COUNT(*) FROM [" + r[1] + "] WHERE [" + r[0] + "]=@p0",
                    GetColumnValueByCode(Code(deid), r[3].ToString(), "ID", keyValue)).ToString() != "0")
                    return "记录已被 " + r[2] + " 使用, 不能删除!";
            return "";
        }
        /// <summary>
        /// 业务规则(Base_BizRule): 每条规则的表达式用逻辑名 [实体名].[列名] 引用列, 以 list 及明细行的值
        /// 代入后不成立时返回其提示.
        /// </summary>
        string Rules(string bizDataID, IList<DataColumn> list, List<List<DataColumn>> listGrid)
        {
            string msg = "";
            foreach (System.Data.DataRow r in SqlCommon.GetTable("SELECT Expression, Message FROM Base_BizRule WHERE BizDataID=@p0 ORDER BY OrderNo",
                bizDataID).Rows)
                foreach (List<DataColumn> row in listGrid == null || listGrid.Count == 0 ? new List<List<DataColumn>> { new List<DataColumn>() } : listGrid)
                {
                    SelectQuery q = new SelectQuery();
                    // Each [entity].[column] pair whose column Name appears in the current row, or
                    // failing that in list, becomes a parameter through Val; unmatched pairs are
                    // left for Logic.
                    string e = Regex.Replace(r[0].ToString(), @"\[[^\[\]]+\]\.\[([^\[\]]+)\]", m =>
                    {
                        DataColumn dc = row.Concat(list).FirstOrDefault(c => c.Name == m.Groups[1].Value);
                        return dc == null ? m.Value : q.AddParameter(Val(dc));
                    });
                    // A rule fails when the SELECT under its expression returns no row; each
                    // message is added once, however many rows break the rule.
                    if (SqlCommon.GetTable("SELECT 1 AS x WHERE " + Logic(e, q), q.Parameters.ToArray()).Rows.Count == 0 && !msg.Contains(r[1].ToString()))
                        msg += r[1];
                }
            return msg;
        }
        public string CheckBizRule(string bizDataID, IList<DataColumn> list, EditModes editMode, string keyValue)
        {
            return Rules(bizDataID, list, null);
        }
        public string CheckBizRule(string bizDataID, IList<DataColumn> list, List<List<DataColumn>> listGrid)
        {
            return Rules(bizDataID, list, listGrid);
        }
        public int GetRowUpdateVersion(string dataEntityID, string keyValue)
        {
            // A missing row, a missing column or NULL all read as version 0.
            return Convert.ToInt32(GetColumnValueByCode(Code(dataEntityID), "UpdateVersion", "ID", keyValue) ?? 0);
        }
        public string InsertMultiTable(string bizEntityID, IList<DataColumn> list, List<List<List<DataColumn>>> listMultiTable, string parentValue, ArrayList arrayList, ArrayList paraList, out List<List<DataRow>> subKeys)
        {
            BizData m = Primary(bizEntityID);
            // The master key and document codes are settled before Save, so detail rows can be
            // joined to the new ID.
            string id = NewKey(m.DataEntityID, list, parentValue);
            DocCodes(m.DataEntityID, list);
            Save(bizEntityID, list, null, id, listMultiTable, null, arrayList, paraList, out subKeys);
            return id;
        }
        public string InsertMultiTable(string bizEntityID, IList<DataColumn> list, List<List<List<DataColumn>>> listMultiTable, string parentValue, ArrayList arrayList, ArrayList paraList)
        {
            List<List<DataRow>> subKeys;
            return InsertMultiTable(bizEntityID, list, listMultiTable, parentValue, arrayList, paraList, out subKeys);
        }
        public bool UpdateMultiTable(string bizEntityID, IList<DataColumn> list, string keyValue, List<List<List<DataColumn>>> listMultiTable, IList<DataRow> listDeleted, ArrayList arrayList, ArrayList paraList)
        {
            List<List<DataRow>> subKeys;
            return UpdateMultiTable(bizEntityID, list, keyValue, listMultiTable, listDeleted, arrayList, paraList, out subKeys);
        }
        public bool UpdateMultiTable(string bizEntityID, IList<DataColumn> list, string keyValue, List<List<List<DataColumn>>> listMultiTable, IList<DataRow> listDeleted, ArrayList arrayList, ArrayList paraList, out List<List<DataRow>> subKeys)
        {
            return Save(bizEntityID, list, keyValue, null, listMultiTable, listDeleted, arrayList, paraList, out subKeys);
        }
        /// <summary>
        /// 在一个事务中写主记录(id 不为 null 时插入)及明细: listMultiTable 依次对应各明细业务数据, 其行有ID者
        /// 更新, 否则插入; listDeleted 的行删除. subKeys 为各明细行的ID.
        /// </summary>
        bool Save(string bizEntityID, IList<DataColumn> list, string keyValue, string id, List<List<List<DataColumn>>> listMultiTable, IList<DataRow> listDeleted, ArrayList arrayList, ArrayList paraList, out List<List<DataRow>> subKeys)
        {
            BizData m = Primary(bizEntityID);
            ArrayList sqls = new ArrayList(), ps = new ArrayList();
            // A null id means an update, which is audited under the entity; inserts are not
            // audited.
            Write(m.DataEntityID, list, keyValue, id, false, id == null ? bizEntityID : null, sqls, ps);
            // Deletions are queued before writes, inside the same transaction.
            foreach (DataRow r in listDeleted ?? new DataRow[0])
            {
                sqls.Add("DELETE FROM [" + Code(r.DataEntityID) + "] WHERE [ID]=@p0");
                ps.Add(new object[] { r.ID });
            }
            subKeys = new List<List<DataRow>>();
            List<BizData> subs = bdm.GetAll(bizEntityID).Where(b => !b.IsPrimary).ToList();
            // The i-th list of rows belongs to the i-th detail business data in GetAll order;
            // extra lists or extra details are ignored.
            for (int i = 0; listMultiTable != null && i < listMultiTable.Count && i < subs.Count; i++)
            {
                DataColumn join = dcm.GetForMainSubJoin(m.DataEntityID, subs[i].DataEntityID);
                subKeys.Add(new List<DataRow>());
                foreach (List<DataColumn> row in listMultiTable[i])
                {
                    DataColumn k = row.FirstOrDefault(c => c.Code == "ID" && c.Value != null && c.Value.ToString() != "");
                    string rid = k == null ? SqlCommon.NewID() : k.Value.ToString();
                    // The join column takes the master key: keyValue on update, the new id on
                    // insert.
                    join.Value = keyValue ?? id;
                    // Any join value in the row is replaced by the master's; a row with an ID is
                    // updated under that ID, otherwise it is inserted with a new one.
                    Write(subs[i].DataEntityID, row.Where(c => c.Code != join.Code).Concat(new[] { join }), rid, k == null ? rid : null, false, null, sqls, ps);
                    // Reports each detail row's ID so callers learn the IDs generated for new
                    // rows.
                    subKeys[i].Add(new DataRow { DataEntityID = subs[i].DataEntityID, ID = rid });
                }
            }
            return Commit(sqls, ps, arrayList, paraList);
        }
        object Sys(string bizEntityID, string keyValue, string column)
        {
            string t = MainTable(bizEntityID);
            // When the table lacks the column the result is null, which Convert.ToString turns
            // into an empty string.
            return SqlCommon.GetTableColumns(t).Contains(column, StringComparer.OrdinalIgnoreCase) ? GetColumnValueByCode(t, column, "ID", keyValue) : null;
        }
        public bool RecordHasApproved(string bizEntityID, string keyValue)
        {
            // A missing ApproveBy column or a NULL value both read as not approved.
            return GetApproveBy(bizEntityID, keyValue) != "";
        }
        /// <summary>
        /// 审核: 记下审核人与审核日期; 已审核时返回提示.
        /// </summary>
        public string ApproveRecord(string bizEntityID, string keyValue)
        {
            if (RecordHasApproved(bizEntityID, keyValue)) return "记录已审核!";
            // Writes the context user and current time; already-approved records are left
            // unchanged.
            SqlCommon.Execute("UPDATE [" + MainTable(bizEntityID) + "] SET [ApproveBy]=@p0, [ApproveOn]=@p1 WHERE [ID]=@p2",
                context.UserName, DateTime.Now, keyValue);
            return "";
        }
        public bool CancelApproveRecord(string bizEntityID, string keyValue)
        {
            return SqlCommon.Execute("UPDATE [" + MainTable(bizEntityID) + "] SET [ApproveBy]=NULL, [ApproveOn]=NULL WHERE [ID]=@p0", keyValue) > 0;
        }
        public string GetCreator(string bizEntityID, string keyValue)
        {
            return Convert.ToString(Sys(bizEntityID, keyValue, "CreateBy"));
        }
        public string GetApproveBy(string bizEntityID, string keyValue)
        {
            return Convert.ToString(Sys(bizEntityID, keyValue, "ApproveBy"));
        }
        /// <summary>
        /// 把记录 keys 的制单人改为 userName.
        /// </summary>
        public string ChangeCreateBy(string bizEntityID, IList<string> keys, string userName)
        {
            foreach (string key in keys)
                SqlCommon.Execute("UPDATE [" + MainTable(bizEntityID) + "] SET [CreateBy]=@p0 WHERE [ID]=@p1", userName, key);
            return "";
        }
        /// <summary>
        /// 把当前用户制单的记录都交给 userName.
        /// </summary>
        public string ChangeCreateBy(string bizEntityID, string userName)
        {
            SqlCommon.Execute("UPDATE [" + MainTable(bizEntityID) + "] SET [CreateBy]=@p0 WHERE [CreateBy]=@p1", userName, context.UserName);
            return "";
        }
        /// <summary>
        /// 把源记录中同名的非系统列(除 excludeCols)的值写入目标记录.
        /// </summary>
        public bool BizEntityCopy(string fromBEID, string fromRowID, string toBEID, string toRowID, List<string> excludeCols)
        {
            IList<DataColumn> src = GetPrimaryNonSysColumn(fromBEID);
            DataTable from = SqlCommon.GetTable("SELECT * FROM [" + MainTable(fromBEID) + "] WHERE [ID]=@p0", fromRowID);
            if (from.Rows.Count == 0) return false;
            // Target columns are matched to source columns by Name, not Code, so entities with
            // different physical tables can share values.
            IList<DataColumn> cols = GetPrimaryNonSysColumn(toBEID)
                .Where(c => src.Any(x => x.Name == c.Name) && (excludeCols == null || !excludeCols.Contains(c.Name))).ToList();
            foreach (DataColumn dc in cols)
            {
                object v = from.Rows[0][src.First(x => x.Name == dc.Name).Code];
                // DBNull is turned into null so Val and Write treat it as an empty value.
                dc.Value = v == DBNull.Value ? null : v;
            }
            // Written as an update after adding, so no audit mark is recorded; returns false only
            // when the source row is missing or the update fails.
            return UpdateForAdding(Primary(toBEID), cols, toRowID, null, null);
        }
        /// <summary>
        /// 审核人及审核日期(keyValues 为逗号分隔的ID).
        /// </summary>
        public DataSet GetApprover(string bizEntityID, string keyValues)
        {
            SelectQuery q = new SelectQuery();
            // Each key becomes its own parameter inside the IN list.
            return SqlCommon.Query("SELECT [ID],[ApproveBy],[ApproveOn] FROM [" + MainTable(bizEntityID) + "] WHERE [ID] IN ("
                + string.Join(",", keyValues.Split(',').Select(k => q.AddParameter(k))) + ")", q.Parameters.ToArray());
        }
        /// <summary>
        /// 树中记录 id 及其下级的全称 [FullName]: 上级全称.本级名称 [Name].
        /// </summary>
        public void UpdateFullName(string bizEntityID, string id)
        {
            string t = MainTable(bizEntityID);
            // ORDER BY ID writes each parent before its children, so each child reads the parent's
            // new FullName.
            foreach (System.Data.DataRow r in SqlCommon.GetTable("SELECT [ID],[Name] FROM [" + t + "] WHERE [ID] LIKE @p0 ORDER BY [ID]", id + "%").Rows)
            {
                // Drops the last 3 characters to get the parent ID. Example: 001002003 gives
                // 001002; 001002 gives 001, shorter than 6, so it is treated as root and keeps
                // just its Name.
                string pid = r[0].ToString().Substring(0, Math.Max(0, r[0].ToString().Length - 3));
                string parent = pid.Length < 6 ? null : Convert.ToString(GetColumnValueByCode(t, "FullName", "ID", pid));
                SqlCommon.Execute("UPDATE [" + t + "] SET [FullName]=@p0 WHERE [ID]=@p1", string.IsNullOrEmpty(parent) ? r[1] : parent + "." + r[1], r[0]);
            }
        }
        /// <summary>
        /// Code rules are cached per column ID for all instances and guarded by a lock;
        /// ClearDocRule empties the cache so edited rules take effect.
        /// </summary>
        static readonly Dictionary<string, IList<DataColumnCodeRule>> docRules = new Dictionary<string, IList<DataColumnCodeRule>>();
        /// <summary>
        /// 单据编号: 按列的编码规则(Text/Date/Column/Serial, 无 Serial 时末尾4位流水号)拼接. 流水号按 列+前缀
        /// 在 Base_DocSerial 中计数, increaseRule 为按年/月/日时每期重新计数; take 时取用该号.
        /// </summary>
        string DocCode(string dataEntityID, string columnCode, IncreaseRules increaseRule, IList<DataColumn> list, bool take)
        {
            DataColumn col = dcm.GetByCode(dataEntityID, columnCode);
            IList<DataColumnCodeRule> rules;
            lock (docRules)
                if (!docRules.TryGetValue(col.ID, out rules)) docRules[col.ID] = rules = dcm.GetCodeRule(col.ID);
            string code = "", pre = null;
            int len = 4;
            // Rules are joined in OrderNo order: Text adds its value, Date adds the current time
            // in its format, and any other type adds the value of the list column named by
            // RuleValue.
            foreach (DataColumnCodeRule r in rules.OrderBy(x => x.OrderNo))
            {
                DataColumn dc = list == null ? null : list.FirstOrDefault(c => c.Name == r.RuleValue);
                // A Serial rule marks where the number goes: the code built so far becomes the
                // counter prefix and RuleValue gives its width.
                if (r.RuleType == "Serial")
                {
                    pre = code;
                    len = int.Parse(r.RuleValue);
                }
                else
                    code += r.RuleType == "Text" ? r.RuleValue : r.RuleType == "Date" ? DateTime.Now.ToString(r.RuleValue)
                        : dc == null ? "" : Convert.ToString(dc.Value);
            }
            // Without a Serial rule, the number follows the whole code at the default width of 4.
            pre = pre ?? code;
            // The counter is kept per column, prefix and period, so a new year, month or day
            // starts again when increaseRule asks for it.
            string key = col.ID + "|" + pre + "|"
                + (increaseRule == IncreaseRules.None ? ""
                : DateTime.Now.ToString(increaseRule == IncreaseRules.Year ? "yyyy" : increaseRule == IncreaseRules.Month ? "yyyyMM" : "yyyyMMdd"));
            // Reads the stored serial and adds 1; a missing counter row gives 1.
            int n = Convert.ToInt32(SqlCommon.ExecuteScalar("SELECT Serial FROM Base_DocSerial WHERE Name=@p0", key) ?? 0) + 1;
            // Only when taking is the counter stored, inserted on first use and updated
            // afterwards; a preview leaves it unchanged.
            if (take)
                SqlCommon.Execute(n == 1 ? "INSERT INTO Base_DocSerial (Serial, Name) VALUES (@p0, @p1)"
                    : "UPDATE Base_DocSerial SET Serial=@p0 WHERE Name=@p1", n, key);
            // Puts the number between the prefix and the text after it. Example: Text PO, Serial
            // 3, Text A gives code POA and prefix PO, so serial 7 becomes PO007A.
            return pre + n.ToString(new string('0', len)) + code.Substring(pre.Length);
        }
        /// <summary>
        /// 空的自动编号列取新单据编号; 已有编号(如先由 NewDocCode 取得)的不变.
        /// </summary>
        void DocCodes(string dataEntityID, IList<DataColumn> list)
        {
            // Fills only auto-increment, non-system columns that are still empty, with no periodic
            // reset.
            foreach (DataColumn dc in list.Where(c => c.AutoIncrease && !c.SysColumn && Convert.ToString(c.Value) == ""))
                dc.Value = DocCode(dataEntityID, dc.Code, IncreaseRules.None, list, true);
        }
        public string NewDocCode(string bizDataID, string columnCode, IncreaseRules increaseRule, IList<DataColumn> list)
        {
            return DocCode(bdm.Get(bizDataID).DataEntityID, columnCode, increaseRule, list, true);
        }
        /// <summary>
        /// 下一个单据编号(不取用).
        /// </summary>
        public string GetDocCode(string bizDataID, string columnCode, IncreaseRules increaseRule, IList<DataColumn> list)
        {
            return DocCode(bdm.Get(bizDataID).DataEntityID, columnCode, increaseRule, list, false);
        }
        /// <summary>
        /// 表中以 preFix 开头、流水号为 serialLength 位的最大编号加1.
        /// </summary>
        public string NewDocCode(string tableName, string columnCode, string preFix, int serialLength)
        {
            // Only codes with the prefix and the exact total length count, so codes of other
            // widths cannot disturb the maximum.
            object max = SqlCommon.ExecuteScalar("SELECT MAX([" + columnCode + "]) FROM [" + tableName
                + "] WHERE [" + columnCode + "] LIKE @p0 AND len([" + columnCode + "])=@p1",
                preFix + "%", preFix.Length + serialLength);
            // Example: prefix A with width 3 and maximum A041 gives A042; no match gives A001.
            return preFix + (max == null ? 1 : long.Parse(max.ToString().Substring(preFix.Length)) + 1).ToString(new string('0', serialLength));
        }
        public void ClearDocRule()
        {
            lock (docRules) docRules.Clear();
        }
        /// <summary>
        /// 附件的文件写到 path 目录下, 返回其全名.
        /// </summary>
        public string OutputAttachFile(string id, string path)
        {
            // The attachment must exist; a NULL content is written as an empty file.
            System.Data.DataRow r = GetAttach(id).Rows[0];
            string full = System.IO.Path.Combine(path, r["FileName"].ToString());
            System.IO.File.WriteAllBytes(full, r["Content"] as byte[] ?? new byte[0]);
            return full;
        }
        /// <summary>
        /// 记录的附件: 文件 fullName 的内容存入库中.
        /// </summary>
        public bool InsertAttach(string bizEntityID, string keyValue, string attachName, string fileName, string fullName, AttachType attachType, bool locked, string accessPath)
        {
            return Attach(bizEntityID, keyValue, "", attachName, fileName, fullName, attachType, locked, accessPath, context.UserName);
        }
        bool Attach(string bizEntityID, string keyValue, string dcid, string attachName, string fileName, string fullName, AttachType attachType, bool locked, string accessPath, string createBy)
        {
            // An empty dcid marks a record attachment, while a column ID marks a column file;
            // content is NULL when the source file does not exist.
            return SqlCommon.Insert("Base_Attach", new
            {
                ID = SqlCommon.NewID(), BizEntityID = bizEntityID, KeyValue = keyValue, DataColumnID = dcid, AttachName = attachName, FileName = fileName,
                AttachType = attachType, Locked = locked, AccessPath = accessPath, CreateBy = createBy, CreateOn = DateTime.Now,
                Content = System.IO.File.Exists(fullName) ? System.IO.File.ReadAllBytes(fullName) : null
            }) > 0;
        }
        public bool UpdateAttach(string id, string attachName, bool locked, string fileName)
        {
            return SqlCommon.Execute("UPDATE Base_Attach SET AttachName=@p0, Locked=@p1, FileName=@p2 WHERE ID=@p3", attachName, locked, fileName, id) > 0;
        }
        public bool UpdateAttach(string id, string attachName, bool locked, string fileName, string CreateBy, string CreateON)
        {
            // The creator fields are updated only when the first update hit a row; CreateON is
            // parsed with DateTime.Parse.
            return UpdateAttach(id, attachName, locked, fileName)
                && SqlCommon.Execute("UPDATE Base_Attach SET CreateBy=@p0, CreateOn=@p1 WHERE ID=@p2", CreateBy, DateTime.Parse(CreateON), id) > 0;
        }
        public bool DeleteAttach(string id)
        {
            return SqlCommon.Execute("DELETE FROM Base_Attach WHERE ID=@p0", id) > 0;
        }
        /// <summary>
        /// 删除记录 id 的列 dcid 中的文件.
        /// </summary>
        public bool DeleteAttach(string dataEntityCode, string id, string dcid)
        {
            return SqlCommon.Execute("DELETE FROM Base_Attach WHERE KeyValue=@p0 AND DataColumnID=@p1", id, dcid) > 0;
        }
        /// <summary>
        /// 记录 id 的列 dcid 中的文件的附件ID(无时为 null).
        /// </summary>
        public string GetAttach(string dataEntityCode, string id, string dcid)
        {
            return (string)SqlCommon.ExecuteScalar("SELECT ID FROM Base_Attach WHERE KeyValue=@p0 AND DataColumnID=@p1", id, dcid);
        }
        /// <summary>
        /// Ends with DataColumnID so each caller appends its own comparison: equal to an empty
        /// string for record attachments, different for column files.
        /// </summary>
        const string AttachCols = "SELECT ID, DataColumnID, AttachName, FileName, AttachType, Locked, AccessPath, CreateBy, CreateOn "
            + "FROM Base_Attach WHERE BizEntityID=@p0 AND KeyValue=@p1 AND DataColumnID";
        public DataTable GetAllAttach(string bizEntityID, string keyValue)
        {
            return SqlCommon.GetTable(AttachCols + "='' ORDER BY CreateOn", bizEntityID, keyValue);
        }
        /// <summary>
        /// 各记录(keyValues 以逗号分隔)的附件数: 列 KeyValue, AttachCount.
        /// </summary>
        public DataTable GetAttachStatus(string bizEntityID, string keyValues)
        {
            SelectQuery q = new SelectQuery();
            // The entity ID takes @p0, so the keys start at @p1; keys with no attachments do not
            // appear in the result.
            q.AddParameter(bizEntityID);
            return SqlCommon.GetTable("SELECT KeyValue, COUNT(*) AS AttachCount FROM Base_Attach WHERE BizEntityID=@p0 AND KeyValue IN ("
                + string.Join(",", keyValues.Split(',').Select(k => q.AddParameter(k))) + ") GROUP BY KeyValue", q.Parameters.ToArray());
        }
        public string GetAttachName(string id)
        {
            return (string)SqlCommon.ExecuteScalar("SELECT AttachName FROM Base_Attach WHERE ID=@p0", id);
        }
        public DataTable GetAttach(string id)
        {
            return SqlCommon.GetTable("SELECT * FROM Base_Attach WHERE ID=@p0", id);
        }
        /// <summary>
        /// 列附件: 文件 fileName 存为记录的列 DataColumnID 的文件(替换原有的).
        /// </summary>
        public bool InsertAttach(string bizEntityID, string keyValue, string DataColumnID, string fileName, string CreateBy, string AccessPath)
        {
            // A column holds one file, so the old one is removed before the new one is stored
            // under its file name.
            DeleteAttach("", keyValue, DataColumnID);
            string name = System.IO.Path.GetFileName(fileName);
            return Attach(bizEntityID, keyValue, DataColumnID, name, name, fileName, AttachType.File, false, AccessPath, CreateBy);
        }
        public DataTable GetAllColAttach(string bizEntityID, string keyValue)
        {
            return SqlCommon.GetTable(AttachCols + "<>'' ORDER BY CreateOn", bizEntityID, keyValue);
        }
        /// <summary>
        /// 当前用户关注记录.
        /// </summary>
        public bool AddFocus(string bizEntityID, List<string> keyValues)
        {
            // Cancelling first keeps at most one focus row per user and record.
            CancelFocus(bizEntityID, keyValues);
            foreach (string key in keyValues)
                SqlCommon.Execute("INSERT INTO Base_Focus (BizEntityID, KeyValue, UserName, FocusOn) VALUES (@p0, @p1, @p2, @p3)",
                    bizEntityID, key, context.UserName, DateTime.Now);
            return true;
        }
        public bool CancelFocus(string bizEntityID, List<string> keyValues)
        {
            foreach (string key in keyValues)
                SqlCommon.Execute("DELETE FROM Base_Focus WHERE BizEntityID=@p0 AND KeyValue=@p1 AND UserName=@p2", bizEntityID, key, context.UserName);
            return true;
        }
        public int GetFocusUserQty(string bizEntityID, string keyValue)
        {
            return SqlCommon.ExecuteInt("SELECT COUNT(*) FROM Base_Focus WHERE BizEntityID=@p0 AND KeyValue=@p1", bizEntityID, keyValue);
        }
        /// <summary>
        /// 当前用户关注的记录(分页, 计数同 GetDataByCondition).
        /// </summary>
        public DataSet GetMyFocus(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            SelectQuery q = List(bizEntityID, null, condition, orderby, true);
            // Added with all true, so both counts are limited to the user's focused records.
            q.And(q.Table + ".[ID] IN (SELECT KeyValue FROM Base_Focus WHERE BizEntityID=" + q.AddParameter(bizEntityID)
                + " AND UserName=" + q.AddParameter(context.UserName) + ")", true);
            return Page(q, pageSize, currentPage, out totalRecord, out realRecord);
        }
        public DataSet GetUpdateMark(string bizEntityID, string keyValue)
        {
            return GetUpdateMark(bizEntityID, keyValue, "");
        }
        /// <summary>
        /// 记录的修改标记(按时间); keyWords 不为空时只取内容含有它的.
        /// </summary>
        public DataSet GetUpdateMark(string bizEntityID, string keyValue, string keyWords)
        {
            // @p2 is always passed but used only when keyWords is not empty.
            return SqlCommon.Query("SELECT UserName, MarkDate, Remark FROM Base_UpdateMark WHERE BizEntityID=@p0 AND KeyValue=@p1"
                + (string.IsNullOrEmpty(keyWords) ? "" : " AND Remark LIKE @p2") + " ORDER BY MarkDate",
                bizEntityID, keyValue, "%" + keyWords + "%");
        }
        /// <summary>
        /// XML 文件(DataSet 格式, 元素名为列的名称或编码)中的记录插入业务数据的表.
        /// </summary>
        public bool XMLToSQL(string fileName, BizData bd)
        {
            ArrayList sqls = new ArrayList(), ps = new ArrayList();
            // Each XML row becomes an insert, with ID from the file if present, otherwise a new
            // ID; all inserts share one transaction, and no document codes are generated.
            foreach (IList<DataColumn> list in XmlRows(fileName, bd))
                Write(bd.DataEntityID, list, null, NewKey(bd.DataEntityID, list, null), false, null, sqls, ps);
            return Commit(sqls, ps, null, null);
        }
        IEnumerable<IList<DataColumn>> XmlRows(string fileName, BizData bd)
        {
            DataSet ds = new DataSet();
            ds.ReadXml(fileName);
            foreach (System.Data.DataRow r in ds.Tables[0].Rows)
            {
                // Values are set on the DataColumn objects themselves; each row uses the list from
                // a fresh GetAll call.
                IList<DataColumn> list = dcm.GetAll(bd.DataEntityID);
                foreach (DataColumn dc in list)
                    dc.Value = r.Table.Columns.Contains(dc.Name) ? r[dc.Name] : r.Table.Columns.Contains(dc.Code) ? r[dc.Code] : null;
                yield return list;
            }
        }
        /// <summary>
        /// XML 文件中是否有记录(按ID)已在表中.
        /// </summary>
        public bool XMLRecordExist(string fileName, BizData bd)
        {
            // Rows are read lazily, so the scan stops at the first row whose ID already exists in
            // the table.
            return XmlRows(fileName, bd).Any(l => l.Any(c => c.Code == "ID" && c.Value != null
                && GetColumnValueByCode(Code(bd.DataEntityID), "ID", "ID", c.Value.ToString()) != null));
        }
    }
}
