/*
 * Creates, edits and deletes documents in Base_Officeflow, and adds extra signers to a step.
 * Insert starts a document as Untreated with no CommitDate, so it waits for
 * OfficeflowInstanceManager.Commit. Delete removes the document together with its details,
 * actions, attachments and reminders in one transaction.
 */
using System;
using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    public class OfficeflowManager : IOfficeflowManager
    {
        public string Insert(Officeflow officeflow)
        {
            // The ID is always generated, overwriting any value set by the caller.
            officeflow.ID = SqlCommon.NewID();
            officeflow.State = EnumOfficeflowActionState.Untreated;
            officeflow.CreateDate = DateTime.Now;
            SqlCommon.Insert("Base_Officeflow", officeflow);
            return officeflow.ID;
        }
        public bool Update(Officeflow officeflow)
        {
            // State, CommitDate and Xoml are left out, so an edit cannot change the flow's
            // progress.
            return SqlCommon.Execute("UPDATE Base_Officeflow SET Title=@p0, Content=@p1, BizEntityID=@p2, KeyValue=@p3 WHERE ID=@p4", officeflow.Title,
                officeflow.Content, officeflow.BizEntityID, officeflow.KeyValue, officeflow.ID) > 0;
        }
        public bool Delete(string id)
        {
            object[] p = { id };
            // Child rows are deleted first and the document last, all in one transaction. The
            // result is true even when no document had that ID.
            SqlCommon.ExecuteInTransaction(new[] { "DELETE FROM Base_OfficeflowInstanceDetail WHERE OfficeflowID=@p0",
                "DELETE FROM Base_OfficeflowAction WHERE OfficeflowID=@p0", "DELETE FROM Base_OfficeflowAttach WHERE OfficeflowID=@p0",
                "DELETE FROM Base_OfficeflowHurryInfo WHERE OfficeflowID=@p0", "DELETE FROM Base_Officeflow WHERE ID=@p0" }, new[] { p, p, p, p, p });
            return true;
        }
        public bool SaveXoml(string id, string xoml)
        {
            return SqlCommon.Execute("UPDATE Base_Officeflow SET Xoml=@p0 WHERE ID=@p1", xoml, id) > 0;
        }
        /// <summary>
        /// 给公文名为 currentAction 的活动加会签人, 排在该步未处理的人之后: serial 时一个接一个, 否则同时.
        /// </summary>
        public bool AddSign(string currentAction, Officeflow officeflow, List<string> users, bool serial)
        {
            OfficeflowAction a = new OfficeflowActionManager().Get(officeflow.ID, currentAction);
            if (a == null) return false;
            // order is the highest SignOrder among the still-unprocessed details of that action,
            // or 0 when none are left.
            int order = SqlCommon.ExecuteInt("SELECT COALESCE(MAX(SignOrder), 0) FROM Base_OfficeflowInstanceDetail WHERE OfficeflowID=@p0 AND ActionID=@p1 " +
                "AND ProcessDate IS NULL", officeflow.ID, a.ID);
            for (int i = 0; i < users.Count; i++)
                OfficeflowInstanceManager.AddDetail(officeflow.ID, a.ID, users[i], order + 1 + (serial ? i : 0), DateTime.Now);
            return true;
        }
    }
}
