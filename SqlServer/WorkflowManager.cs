/*
 * Stores workflow definitions as a tree whose ID encodes its position: a top-level ID has 6
 * characters and each deeper level adds 3, as GetChild and GetParent assume, with new IDs from
 * SqlCommon.NewTreeID. It also keeps phrases per user, keyed by the context user, so SetContext
 * must run before the phrase methods. Check* methods return an empty string when the operation may
 * go ahead and a message otherwise; Insert, Update and Delete do not call them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pelleren.DataAccess;
using DataRow = System.Data.DataRow;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 工作流定义(按层级编号的树, 绑定业务实体)与当前用户的常用语. Check* 返回空串表示可以, 否则为原因.
    /// </summary>
    public class WorkflowManager : IWorkFlowManager
    {
        private CurrentContext context;
        public void SetContext(CurrentContext Context)
        {
            context = Context;
        }
        public string Insert(Workflow workflow, string parentID)
        {
            // The ID is generated under parentID, so it also fixes the node's place in the tree.
            workflow.ID = NewID(parentID);
            SqlCommon.Insert("Base_Workflow", workflow);
            return workflow.ID;
        }
        public bool Update(Workflow workflow)
        {
            // Only Name and BizEntityID change; the design text is written by SaveXoml.
            return SqlCommon.Execute("UPDATE Base_Workflow SET Name=@p0, BizEntityID=@p1 WHERE ID=@p2", workflow.Name, workflow.BizEntityID, workflow.ID) > 0;
        }
        public bool Delete(string id)
        {
            object[] p = { id };
            // The workflow's actions and rights go with it in one transaction; instances are not
            // touched, which is why CheckDelete refuses a workflow that has them.
            SqlCommon.ExecuteInTransaction(new[] { "DELETE FROM Base_WorkflowAction WHERE WorkflowID=@p0",
                "DELETE FROM Base_WorkflowRight WHERE WorkflowID=@p0", "DELETE FROM Base_Workflow WHERE ID=@p0" }, new[] { p, p, p });
            return true;
        }
        /// <summary>
        /// 设计文本与活动复制到目标(替换其活动), 目标有实例时不复制.
        /// </summary>
        public bool Copy(string originalID, string distID)
        {
            Workflow original = Get(originalID);
            // False when either workflow is missing or the target already has instances.
            if (original == null || Get(distID) == null || SqlCommon.ExecuteInt("SELECT COUNT(*) FROM Base_WorkflowInstance WHERE WorkflowID=@p0", distID) > 0)
                return false;
            SaveXoml(original.Xoml, distID);
            // The target's actions are replaced: each source action is inserted again with a new
            // ID and the target's WorkflowID, and its other fields are copied as they are.
            SqlCommon.Execute("DELETE FROM Base_WorkflowAction WHERE WorkflowID=@p0", distID);
            foreach (WorkflowAction a in new WorkflowActionManager().GetAll(originalID))
            {
                a.ID = SqlCommon.NewID();
                a.WorkflowID = distID;
                SqlCommon.Insert("Base_WorkflowAction", a);
            }
            return true;
        }
        public IList<Workflow> GetAll()
        {
            return SqlCommon.GetList<Workflow>("SELECT * FROM Base_Workflow ORDER BY ID");
        }
        public DataTable GetAllView()
        {
            return SqlCommon.GetTable("SELECT ID, Name, BizEntityID FROM Base_Workflow ORDER BY ID");
        }
        public Workflow Get(string id)
        {
            return SqlCommon.GetOne<Workflow>("SELECT * FROM Base_Workflow WHERE ID=@p0", id);
        }
        public Workflow GetWorkflowFromBizEntity(string bizEntityID)
        {
            // When several workflows are bound to one entity, the lowest ID wins; the instance
            // manager relies on this choice.
            return SqlCommon.GetOne<Workflow>("SELECT * FROM Base_Workflow WHERE BizEntityID=@p0 ORDER BY ID", bizEntityID);
        }
        public string CheckAdd(Workflow workflow)
        {
            if (string.IsNullOrEmpty(workflow.Name)) return "工作流名称不能为空";
            // Excluding the workflow's own ID lets an update keep its name; a new workflow with a
            // null ID is compared against "".
            return SqlCommon.ExecuteInt("SELECT COUNT(*) FROM Base_Workflow WHERE Name=@p0 AND ID<>@p1", workflow.Name, workflow.ID ?? "") > 0
                ? "工作流名称已存在" : "";
        }
        public string CheckUpdate(Workflow workflow)
        {
            return CheckAdd(workflow);
        }
        public string CheckDelete(string id)
        {
            if (HasChild(id)) return "该工作流有下级, 不能删除";
            return SqlCommon.ExecuteInt("SELECT COUNT(*) FROM Base_WorkflowInstance WHERE WorkflowID=@p0", id) > 0 ? "该工作流已有实例, 不能删除" : "";
        }
        public bool SaveXoml(string xoml, string id)
        {
            return SqlCommon.Execute("UPDATE Base_Workflow SET Xoml=@p0 WHERE ID=@p1", xoml, id) > 0;
        }
        public string CheckAdd(string phrase)
        {
            if (string.IsNullOrEmpty(phrase)) return "常用语不能为空";
            // List.Contains compares exactly, so phrases that differ only in case count as
            // different.
            return GetPhrse().Contains(phrase) ? "常用语已存在" : "";
        }
        public bool AddPhrase(string phrase)
        {
            return SqlCommon.Execute("INSERT INTO Base_WorkflowPhrase (UserID, Phrase) VALUES (@p0, @p1)", context.UserID, phrase) > 0;
        }
        public bool DeletePhrase(string phrase)
        {
            return SqlCommon.Execute("DELETE FROM Base_WorkflowPhrase WHERE UserID=@p0 AND Phrase=@p1", context.UserID, phrase) > 0;
        }
        public List<string> GetPhrse()
        {
            List<string> list = new List<string>();
            foreach (DataRow dr in SqlCommon.GetTable("SELECT Phrase FROM Base_WorkflowPhrase WHERE UserID=@p0 ORDER BY Phrase", context.UserID).Rows)
                list.Add(dr[0].ToString());
            return list;
        }
        public IList<Workflow> GetChild(DataTable dt, string id)
        {
            id = id ?? "";
            List<Workflow> list = new List<Workflow>();
            foreach (DataRow dr in dt.Rows)
            {
                string code = dr["ID"].ToString();
                // A child starts with the parent ID and is exactly 3 characters longer, and a null
                // or empty id selects the 6-character top level. Example: 000001 has the child
                // 000001001 but not 000001001002.
                if (code.StartsWith(id) && code.Length == id.Length + (id == "" ? 6 : 3)) list.Add(SqlCommon.ToEntity<Workflow>(dr));
            }
            return list;
        }
        public bool HasChild(string id)
        {
            // Matches any descendant at any depth, not only direct children.
            return SqlCommon.ExecuteInt("SELECT COUNT(*) FROM Base_Workflow WHERE ID LIKE @p0 AND ID<>@p1", id + "%", id) > 0;
        }
        public Workflow GetParent(Workflow t)
        {
            // The parent is the ID without its last 3 characters; an ID of 6 characters or fewer
            // has none.
            return t.ID.Length > 6 ? Get(t.ID.Substring(0, t.ID.Length - 3)) : null;
        }
        public string NewID(string id)
        {
            return SqlCommon.NewTreeID("Base_Workflow", id);
        }
        /// <summary>
        /// 业务层不转来 (其 PasteNode 自己抛出异常).
        /// </summary>
        public void PasteNode(string fromID, string toID)
        {
            // Always throws.
            throw new NotSupportedException();
        }
    }
}
