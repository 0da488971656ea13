/*
 * Keeps flow definitions in Base_Bizflow as a tree whose IDs grow by fixed-width segments: six
 * characters for a root and three more per level, going by GetChild and GetParent. A flow is tied
 * to business entities only through its steps, so entity lookups go through Base_BizflowAction.
 * Step rows are read and written through BizflowActionManager. Copy, CheckDelete and Delete keep
 * flows with instances or children from being overwritten or removed. Has is the shared COUNT(*)
 * test, also used by BizflowInstanceManager.
 */
using System.Collections.Generic;
using System.Data;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 业务流定义(树形); 业务流的业务实体即其各步骤的业务实体
    /// </summary>
    public class BizflowManager : IBizflowManager
    {
        private const string TableName = "Base_Bizflow";
        private BizflowActionManager actions = new BizflowActionManager();

        /// <summary>
        /// dt 中编号为 id 下一级的 (id 为空时为根下的)
        /// </summary>
        public IList<Bizflow> GetChild(DataTable dt, string id)
        {
            // A null id means the root level. Matches are rows with the prefix and exactly one
            // more segment, e.g. id "000001" matches "000001001" but not "000001001001".
            id = id ?? "";
            List<Bizflow> list = new List<Bizflow>();
            foreach (System.Data.DataRow dr in dt.Rows)
                if (dr["ID"].ToString().StartsWith(id) && dr["ID"].ToString().Length == id.Length + (id == "" ? 6 : 3))
                    list.Add(SqlCommon.ToEntity<Bizflow>(dr));
            return list;
        }
        public bool HasChild(string id)
        {
            // A prefix match, so deeper descendants count as well as direct children.
            return Has("Base_Bizflow WHERE ID LIKE @p0 AND ID<>@p1", id + "%", id);
        }
        public Bizflow GetParent(Bizflow t)
        {
            // A root of six characters has no parent; otherwise the last three characters are
            // dropped, e.g. "000001002" gives "000001".
            return t.ID.Length > 6 ? Get(t.ID.Substring(0, t.ID.Length - 3)) : null;
        }
        public string NewID(string id)
        {
            return SqlCommon.NewTreeID(TableName, id);
        }
        /// <summary>
        /// 业务层不提供粘贴 (BizflowManager.PasteNode 自己抛出异常)
        /// </summary>
        public void PasteNode(string fromID, string toID)
        {
            // Always throws, so pasting isn't available here.
            throw new System.NotSupportedException();
        }
        public string Insert(Bizflow Bizflow, string parentID)
        {
            // The new tree ID is assigned before the insert and returned.
            Bizflow.ID = NewID(parentID);
            SqlCommon.Insert(TableName, Bizflow);
            return Bizflow.ID;
        }
        public bool Update(Bizflow Bizflow)
        {
            return SqlCommon.Update(TableName, Bizflow, "ID");
        }
        public bool Delete(string id)
        {
            // Steps and rights are removed before the flow row. Children and instances aren't
            // checked here, since CheckDelete does that. True only if the flow row existed.
            SqlCommon.Execute("DELETE FROM Base_BizflowAction WHERE BizflowID=@p0", id);
            SqlCommon.Execute("DELETE FROM Base_BizflowRight WHERE BizflowID=@p0", id);
            return SqlCommon.Execute("DELETE FROM Base_Bizflow WHERE ID=@p0", id) > 0;
        }
        /// <summary>
        /// 复制设计文本与步骤(替换目标的步骤); 目标已有实例时不复制
        /// </summary>
        public bool Copy(string originalID, string distID)
        {
            Bizflow o = Get(originalID);
            // Fails if the source or the target is missing, or the target already has instances.
            if (o == null || Get(distID) == null || Has("Base_BizflowInstance WHERE BizflowID=@p0", distID)) return false;
            SaveXoml(o.Xoml, distID);
            // The target's own steps are deleted, then replaced by copies.
            SqlCommon.Execute("DELETE FROM Base_BizflowAction WHERE BizflowID=@p0", distID);
            foreach (BizflowAction a in actions.GetAll(originalID))
            {
                // Clearing ID lets Insert assign a new one. Steps keep their names, so NextAction,
                // which ProcessAction resolves by name, still works in the target.
                a.ID = null;
                a.BizflowID = distID;
                actions.Insert(a);
            }
            return true;
        }
        public IList<Bizflow> GetAll()
        {
            return SqlCommon.GetList<Bizflow>("SELECT * FROM Base_Bizflow ORDER BY ID");
        }
        public DataTable GetAllView()
        {
            return SqlCommon.GetTable("SELECT ID, Name FROM Base_Bizflow ORDER BY ID");
        }
        public Bizflow Get(string id)
        {
            return SqlCommon.GetOne<Bizflow>("SELECT * FROM Base_Bizflow WHERE ID=@p0", id);
        }
        public Bizflow GetBizflowFromBizEntity(string bizEntityID)
        {
            // The lowest-ID flow among those with a step on the entity; processBizflow commits
            // into it.
            List<Bizflow> list = GetBizflowsFromBizEntity(bizEntityID);
            return list.Count > 0 ? list[0] : null;
        }
        public List<Bizflow> GetBizflowsFromBizEntity(string bizEntityID)
        {
            return SqlCommon.GetList<Bizflow>("SELECT * FROM Base_Bizflow WHERE ID IN (SELECT BizflowID FROM Base_BizflowAction WHERE BizEntityID=@p0) " +
                "ORDER BY ID", bizEntityID);
        }
        public string CheckAdd(Bizflow Bizflow)
        {
            return CheckUpdate(Bizflow);
        }
        public string CheckUpdate(Bizflow Bizflow)
        {
            if (string.IsNullOrEmpty(Bizflow.Name)) return "业务流名称不能为空";
            // The name must be unique among other flows. A null ID, as for a new flow, compares as
            // "", so every row is checked.
            return Has("Base_Bizflow WHERE Name=@p0 AND ID<>@p1", Bizflow.Name, Bizflow.ID ?? "") ? "业务流名称已存在" : "";
        }
        public string CheckDelete(string id)
        {
            if (HasChild(id)) return "该业务流有下级节点, 不能删除";
            // Children are checked before instances.
            return Has("Base_BizflowInstance WHERE BizflowID=@p0", id) ? "该业务流已有实例, 不能删除" : "";
        }
        public IList<BizEntity> GetAllBizEntity(string bizflowID)
        {
            return SqlCommon.GetList<BizEntity>("SELECT * FROM Base_BizEntity WHERE ID IN (SELECT BizEntityID FROM Base_BizflowAction WHERE BizflowID=@p0) " +
                "ORDER BY ID", bizflowID);
        }
        public BizflowAction GetFirstAction(Bizflow bizflow)
        {
            return EndAction(bizflow, "");
        }
        /// <summary>
        /// 第一步在该业务实体上且自动完成
        /// </summary>
        public bool FirstActionAutoComplete(Bizflow bizflow, string bizEntityID)
        {
            BizflowAction a = GetFirstAction(bizflow);
            // True only when the first step exists, is AutoComplete and works on this entity.
            return a != null && a.AutoComplete && a.BizEntityID == bizEntityID;
        }
        public BizflowAction GetLastAction(Bizflow bizflow)
        {
            return EndAction(bizflow, " DESC");
        }
        public string GetFirstActionID(Bizflow bizflow)
        {
            BizflowAction a = GetFirstAction(bizflow);
            return a == null ? null : a.ID;
        }
        public bool SaveXoml(string xoml, string id)
        {
            return SqlCommon.Execute("UPDATE Base_Bizflow SET Xoml=@p0 WHERE ID=@p1", xoml, id) > 0;
        }

        private BizflowAction EndAction(Bizflow bizflow, string desc)
        {
            // desc is appended to ORDER BY, so " DESC" gives the last step.
            return SqlCommon.GetOne<BizflowAction>("SELECT TOP 1 * FROM Base_BizflowAction WHERE BizflowID=@p0 ORDER BY OrderNo" + desc, bizflow.ID);
        }

        internal static bool Has(string from, params object[] paras)
        {
            // from is FROM clause text that may include WHERE; paras fill its parameters.
            return SqlCommon.ExecuteInt("SELECT COUNT(*) FROM " + from, paras) > 0;
        }
    }
}
