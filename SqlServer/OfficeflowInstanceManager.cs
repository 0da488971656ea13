/*
 * Runs documents through their flows. Base_Officeflow holds each document and its overall state,
 * and Base_OfficeflowInstanceDetail holds one row per person who must handle the current step.
 * Commit creates detail rows for the first action's operators. ProcessAction records a decision:
 * an agreement waits until no detail of the document is left without ProcessDate, while a return
 * or stop acts at once. It then either opens the next action's details or closes or returns the
 * document, and UnProcessAction reopens the latest decision. SetContext must be called before any
 * method that reads the current user.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Pelleren.DataAccess;
using State = Pelleren.DataAccess.EnumOfficeflowActionState;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 公文的流转, 同工作流实例; 一步的明细都处理完才转到下一步.
    /// </summary>
    public class OfficeflowInstanceManager : IOfficeflowInstanceManager
    {
        /// <summary>
        /// Joins each detail with its document and action, so rows carry ActionName, Title,
        /// BizEntityID, KeyValue and CreateUser. The outer alias t lets the WHERE text appended
        /// after it, and subqueries in it, refer to those columns.
        /// </summary>
        private const string details = "SELECT * FROM (SELECT d.*, a.Name ActionName, o.Title, o.BizEntityID, o.KeyValue, o.CreateUser " +
            "FROM Base_OfficeflowInstanceDetail d JOIN Base_Officeflow o ON o.ID=d.OfficeflowID JOIN Base_OfficeflowAction a ON a.ID=d.ActionID) t WHERE ";
        /// <summary>
        /// A user's untreated detail is pending only if no untreated detail of the same action and
        /// document has a lower SignOrder. With serial signers at SignOrder 1 and 2, the second
        /// sees nothing until the first leaves Untreated. Parallel signers share one order and all
        /// see the step at once.
        /// </summary>
        private const string pending = "UserID=@p0 AND State=@p1 AND NOT EXISTS (SELECT 1 FROM Base_OfficeflowInstanceDetail e " +
            "WHERE e.OfficeflowID=t.OfficeflowID AND e.ActionID=t.ActionID AND e.State=@p1 AND e.SignOrder<t.SignOrder)";
        /// <summary>
        /// Stays null until SetContext runs. The to-do lists, the paged queries and GetCondition
        /// all read UserID from it.
        /// </summary>
        private CurrentContext context;
        private OfficeflowActionManager actions = new OfficeflowActionManager();
        public void SetContext(CurrentContext Context)
        {
            context = Context;
        }
        public Officeflow GetOfficeflowInstance(string id)
        {
            return SqlCommon.GetOne<Officeflow>("SELECT * FROM Base_Officeflow WHERE ID=@p0", id);
        }
        public OfficeflowInstanceDetail GetOfficeflowInstanceDetail(string id)
        {
            // Reads through the joined query, so a detail whose document or action row is gone is
            // not found.
            return Items<OfficeflowInstanceDetail>("ID=@p0", id).FirstOrDefault();
        }
        private List<T> Items<T>(string where, params object[] paras) where T : new()
        {
            return SqlCommon.GetList<T>(details + where, paras);
        }
        public IList<ProcessingOfficeflow> GetAllProcessingOfficeflow()
        {
            return GetAllProcessingOfficeflow(null);
        }
        public IList<ProcessingOfficeflow> GetAllProcessingOfficeflow(string condition)
        {
            // A non-empty condition is appended as extra SQL in parentheses after the pending
            // filter; null or empty adds nothing.
            return Items<ProcessingOfficeflow>(pending + (string.IsNullOrEmpty(condition) ? "" : " AND (" + condition + ")") + " ORDER BY CreateDate",
                context.UserID, State.Untreated);
        }
        public ProcessingOfficeflow GetProcessingOfficeflow(string id)
        {
            return Items<ProcessingOfficeflow>("ID=@p0", id).FirstOrDefault();
        }
        /// <summary>
        /// 已提交而没有未处理明细的视为完成.
        /// </summary>
        public void CheckProcessingOfficeflow()
        {
            // Marks as Agreed every committed, untreated document that has no unprocessed detail
            // left, including documents whose details were all deleted.
            SqlCommon.Execute("UPDATE Base_Officeflow SET State=@p0 WHERE State=@p1 AND CommitDate IS NOT NULL AND NOT EXISTS (SELECT 1 " +
                "FROM Base_OfficeflowInstanceDetail d WHERE d.OfficeflowID=Base_Officeflow.ID AND d.ProcessDate IS NULL)", State.Agreed, State.Untreated);
        }
        public IList<ProcessingOfficeflow> GetAllProcessedOfficeflow()
        {
            return Items<ProcessingOfficeflow>("UserID=@p0 AND ProcessDate IS NOT NULL ORDER BY ProcessDate DESC", context.UserID);
        }
        public bool Commit(string officeflowID)
        {
            Officeflow o = GetOfficeflowInstance(officeflowID);
            // A missing or already committed document is refused, so committing twice does not
            // duplicate the first step.
            if (o == null || o.CommitDate != null) return false;
            OfficeflowAction first = actions.GetAll(officeflowID).FirstOrDefault();
            // No write has happened yet at this point, so the exception leaves the document
            // unchanged.
            if (first == null) throw new Exception("公文没有活动");
            List<string> users = WorkflowInstanceManager.Operators(first.Users, first.Roles, first.Name);
            DateTime now = DateTime.Now;
            SqlCommon.Execute("UPDATE Base_Officeflow SET State=@p0, CommitDate=@p1 WHERE ID=@p2", State.Untreated, now, officeflowID);
            // Every operator of the first action gets a detail at SignOrder 0, so they all handle
            // the step in parallel.
            foreach (string u in users) AddDetail(officeflowID, first.ID, u, 0, now);
            return true;
        }
        internal static void AddDetail(string officeflowID, string actionID, string user, int signOrder, DateTime now)
        {
            // Details start as Untreated with no ProcessDate, and the unprocessed counts elsewhere
            // treat that as outstanding work.
            SqlCommon.Insert("Base_OfficeflowInstanceDetail", new OfficeflowInstanceDetail { ID = SqlCommon.NewID(), OfficeflowID = officeflowID,
                ActionID = actionID, UserID = user, State = State.Untreated, SignOrder = signOrder, CreateDate = now });
        }
        /// <summary>
        /// detail.State 为决定, Result 为意见: Agreed 在该步都处理完后转到下一活动, 没有时完成; Backed 退回
        /// 名为 returnToAction 的活动, 没有时退回起草人(未提交); stop 中止; Suspended 挂起; 其他只记下.
        /// </summary>
        public bool ProcessAction(OfficeflowInstanceDetail detail, string returnToAction)
        {
            OfficeflowInstanceDetail d = GetOfficeflowInstanceDetail(detail.ID);
            // Only a detail that is still Untreated can be processed, so a processed or suspended
            // detail returns false.
            if (d == null || d.State != State.Untreated) return false;
            State s = detail.State;
            // Suspending switches the whole document through Switch and returns before this
            // detail's Result is saved.
            if (s == State.Suspended) return SuspendOfficeflow(d.OfficeflowID);
            // decided marks the choices that close the detail with a ProcessDate. Any other state
            // is only written, and the detail stays outstanding.
            bool decided = s == State.Agreed || s == State.Backed || s == State.stop;
            // next is looked up before any write. It is the following action on Agreed, the action
            // named returnToAction on Backed, and null otherwise. On Backed it is also null when
            // the name is empty or no action has that name, and the document then goes back to its
            // drafter.
            OfficeflowAction next = s == State.Agreed ? actions.Next(actions.Get(d.ActionID))
                : s == State.Backed && !string.IsNullOrEmpty(returnToAction) ? actions.Get(d.OfficeflowID, returnToAction) : null;
            List<string> users = next == null ? null : WorkflowInstanceManager.Operators(next.Users, next.Roles, next.Name);
            DateTime now = DateTime.Now;
            // ProcessDate stays null for undecided states, so the detail still counts as
            // unprocessed.
            SqlCommon.Execute("UPDATE Base_OfficeflowInstanceDetail SET State=@p0, Result=@p1, ProcessDate=@p2 WHERE ID=@p3", s, detail.Result,
                decided ? (object)now : null, d.ID);
            // An undecided state stops here. An agreement also stops while any detail of the
            // document, from any signer, is still unprocessed, so the step advances only after the
            // last signer agrees.
            if (!decided || s == State.Agreed && SqlCommon.ExecuteInt("SELECT COUNT(*) FROM Base_OfficeflowInstanceDetail " +
                "WHERE OfficeflowID=@p0 AND ProcessDate IS NULL", d.OfficeflowID) > 0)
            {
                return true;
            }
            // The remaining unprocessed details are removed, so a return or stop ends the step for
            // the other signers at once.
            SqlCommon.Execute("DELETE FROM Base_OfficeflowInstanceDetail WHERE OfficeflowID=@p0 AND ProcessDate IS NULL", d.OfficeflowID);
            if (next == null)
                SqlCommon.Execute("UPDATE Base_Officeflow SET State=@p0" + (s == State.Backed ? ", CommitDate=NULL" : "") + " WHERE ID=@p1", s, d.OfficeflowID);
            else foreach (string u in users) AddDetail(d.OfficeflowID, next.ID, u, 0, now);
            return true;
        }
        public bool SuspendOfficeflow(string officeflowID)
        {
            return Switch(officeflowID, State.Untreated, State.Suspended);
        }
        public bool UnSuspendOfficeflow(string officeflowID)
        {
            return Switch(officeflowID, State.Suspended, State.Untreated);
        }
        private bool Switch(string id, State from, State to)
        {
            // The document must be committed and in state from. If zero rows are updated the
            // result is false and the details are left alone.
            if (SqlCommon.Execute("UPDATE Base_Officeflow SET State=@p0 WHERE ID=@p1 AND State=@p2 AND CommitDate IS NOT NULL", to, id, from) == 0)
                return false;
            // Only details in state from are switched, so processed details keep their decision.
            SqlCommon.Execute("UPDATE Base_OfficeflowInstanceDetail SET State=@p0 WHERE OfficeflowID=@p1 AND State=@p2", to, id, from);
            return true;
        }
        public bool UnProcessAction(OfficeflowInstanceDetail detail)
        {
            OfficeflowInstanceDetail d = GetOfficeflowInstanceDetail(detail.ID);
            // The call is refused when the detail is unprocessed or when any detail of the
            // document was processed later, so only the latest decision can be taken back.
            if (d == null || d.ProcessDate == null || SqlCommon.ExecuteInt("SELECT COUNT(*) FROM Base_OfficeflowInstanceDetail " +
                "WHERE OfficeflowID=@p0 AND ProcessDate>@p1", d.OfficeflowID, d.ProcessDate) > 0)
            {
                return false;
            }
            // One array serves all three statements, and each statement uses only the placeholders
            // it needs.
            object[] p = { d.OfficeflowID, State.Untreated, d.ID, d.ProcessDate };
            // In one transaction, this deletes the unprocessed details created at or after the
            // undone decision, sets the detail back to Untreated, and sets the document back to
            // Untreated. COALESCE restores a CommitDate cleared by a return: a Backed decision at
            // 10:00 that cleared it gets CommitDate 10:00 back.
            SqlCommon.ExecuteInTransaction(new[] {
                "DELETE FROM Base_OfficeflowInstanceDetail WHERE OfficeflowID=@p0 AND ProcessDate IS NULL AND CreateDate>=@p3",
                "UPDATE Base_OfficeflowInstanceDetail SET State=@p1, ProcessDate=NULL WHERE ID=@p2",
                "UPDATE Base_Officeflow SET State=@p1, CommitDate=COALESCE(CommitDate, @p3) WHERE ID=@p0" }, new[] { p, p, p });
            return true;
        }
        public void SendHurryInfo(OfficeflowHurryInfo officeflowHurryInfo)
        {
            // ID and SendDate are always overwritten, so values set by the caller are ignored.
            officeflowHurryInfo.ID = SqlCommon.NewID();
            officeflowHurryInfo.SendDate = DateTime.Now;
            SqlCommon.Insert("Base_OfficeflowHurryInfo", officeflowHurryInfo);
        }
        public List<OfficeflowHurryInfo> GetHurryInfo(string officeflowID)
        {
            return SqlCommon.GetList<OfficeflowHurryInfo>("SELECT * FROM Base_OfficeflowHurryInfo WHERE OfficeflowID=@p0 ORDER BY SendDate", officeflowID);
        }
        public DataSet GetProccessing(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord)
        {
            // The pending filter sits inside derived table w and keeps its @p0 and @p1 meaning. A
            // null bizEntityID becomes an empty string, and an empty @p2 turns off the BizEntityID
            // filter.
            return SqlCommon.GetPage("(" + details + pending + " AND (@p2='' OR BizEntityID=@p2)) w", condition, orderby, "ID", pageSize, currentPage,
                out totalRecord, out realRecord, context.UserID, State.Untreated, bizEntityID ?? "");
        }
        public DataSet GetProccessed(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord)
        {
            return SqlCommon.GetPage("(" + details + "UserID=@p0 AND ProcessDate IS NOT NULL AND (@p1='' OR BizEntityID=@p1)) w", condition, orderby, "ID",
                pageSize, currentPage, out totalRecord, out realRecord, context.UserID, bizEntityID ?? "");
        }
        public DataSet GetUnCommited(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord)
        {
            return Documents("CreateUser=@p0 AND CommitDate IS NULL", bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
        }
        public DataSet GetCommited(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            return Documents("CreateUser=@p0 AND CommitDate IS NOT NULL", bizEntityID, condition, orderby, pageSize, currentPage,
                out totalRecord, out realRecord);
        }
        public DataSet GetAllProccessing(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord)
        {
            // Lists all committed documents that are still Untreated, whatever the user.
            return Documents("State=@p1 AND CommitDate IS NOT NULL", bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
        }
        public DataSet GetAll(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            return Documents("1=1", bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
        }
        private DataSet Documents(string where, string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord)
        {
            // All three values are always passed, so each where text may use @p0 for the current
            // user and @p1 for Untreated. An empty @p2 turns off the BizEntityID filter.
            return SqlCommon.GetPage("(SELECT * FROM Base_Officeflow WHERE " + where + " AND (@p2='' OR BizEntityID=@p2)) w", condition, orderby, "ID",
                pageSize, currentPage, out totalRecord, out realRecord, context.UserID, State.Untreated, bizEntityID ?? "");
        }
        public bool Save(OfficeflowInstanceDetail detail)
        {
            // Only Result changes, so an opinion can be saved without making a decision.
            return SqlCommon.Execute("UPDATE Base_OfficeflowInstanceDetail SET Result=@p0 WHERE ID=@p1", detail.Result, detail.ID) > 0;
        }
        public bool InsertAttach(OfficeflowAttach attach)
        {
            attach.ID = SqlCommon.NewID();
            attach.CreateDate = DateTime.Now;
            return SqlCommon.Insert("Base_OfficeflowAttach", attach) > 0;
        }
        public bool DeleteAttach(string id)
        {
            return SqlCommon.Execute("DELETE FROM Base_OfficeflowAttach WHERE ID=@p0", id) > 0;
        }
        public List<OfficeflowAttach> GetAllAttach(string officeflowID)
        {
            return SqlCommon.GetList<OfficeflowAttach>("SELECT * FROM Base_OfficeflowAttach WHERE OfficeflowID=@p0 ORDER BY CreateDate", officeflowID);
        }
        public OfficeflowAttach GetAttach(string id)
        {
            return SqlCommon.GetOne<OfficeflowAttach>("SELECT * FROM Base_OfficeflowAttach WHERE ID=@p0", id);
        }
        /// <summary>
        /// 给公文列表的条件加上: 当前用户起草或经手的.
        /// </summary>
        public string GetCondition(string condition)
        {
            // The user ID is embedded as a quoted literal with single quotes doubled, because the
            // result is returned as condition text rather than run with parameters.
            string user = "'" + context.UserID.Replace("'", "''") + "'";
            // For example, condition "State=1" for user ab gives (State=1) AND (CreateUser='ab' OR
            // ID IN (...details of ab...)).
            return (string.IsNullOrEmpty(condition) ? "" : "(" + condition + ") AND ") + "(CreateUser=" + user +
                " OR ID IN (SELECT OfficeflowID FROM Base_OfficeflowInstanceDetail WHERE UserID=" + user + "))";
        }
        public Dictionary<string, string> GetOfficeflow(string bizEntityID, string keyValue)
        {
            // Only ID and Title are selected, ordered by CreateDate.
            return SqlCommon.GetList<Officeflow>("SELECT ID, Title FROM Base_Officeflow WHERE BizEntityID=@p0 AND KeyValue=@p1 ORDER BY CreateDate",
                bizEntityID, keyValue).ToDictionary(o => o.ID, o => o.Title);
        }
        public void SetProcessingStatus(string detailID, string status)
        {
            // status must name a member of the state enum, or Enum.Parse throws. This update skips
            // the checks and flow steps of ProcessAction.
            SqlCommon.Execute("UPDATE Base_OfficeflowInstanceDetail SET State=@p0 WHERE ID=@p1", Enum.Parse(typeof(State), status), detailID);
        }
    }
}
