/*
 * Moves a record, identified by a business entity and a key value, through a workflow's actions as
 * a series of instances. CommitRow creates an instance and, through Arrive, one pending detail per
 * operator of the first action. ProcessAction closes one detail and then either opens the next
 * action, deleting the step's other unprocessed details, or ends the instance through End. A
 * record's state is always read from its last instance by CommitDate, so committing again after a
 * rejection or abort adds a new instance. SetContext must be called before any member that reads
 * the current user.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Pelleren.DataAccess;
using DataRow = System.Data.DataRow;
using State = Pelleren.DataAccess.WorkflowActionState;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 工作流实例: 记录(业务实体+主键值)按活动流转. 到达活动时为每个处理人加一条明细(处理中即待办),
    /// 一人处理(有 ProcessDate)后删除同一步其他人的. 记录的状态为最近实例的 State, 未提交为 -1.
    /// </summary>
    public class WorkflowInstanceManager : IWorkflowInstanceManager
    {
        /// <summary>
        /// Shared SQL prefix for detail reads. It wraps the join in subquery t so that appended
        /// filters can name joined columns such as UserID, BizEntityID or WorkflowName directly.
        /// The text ends in WHERE, so every caller must append a condition.
        /// </summary>
        private const string details = "SELECT * FROM (SELECT d.*, a.Name ActionName, i.WorkflowID, w.Name WorkflowName, i.BizEntityID, i.KeyValue, " +
            "i.CommitUser, i.CommitDate FROM Base_WorkflowInstanceDetail d JOIN Base_WorkflowInstance i ON i.ID=d.WorkflowInstanceID " +
            "JOIN Base_WorkflowAction a ON a.ID=d.ActionID JOIN Base_Workflow w ON w.ID=i.WorkflowID) t WHERE ";
        /// <summary>
        /// Null until SetContext runs; members that read context.UserID throw
        /// NullReferenceException before then.
        /// </summary>
        private CurrentContext context;
        /// <summary>
        /// Source of action definitions; the order of its GetAll decides which action CommitRow
        /// treats as first.
        /// </summary>
        private WorkflowActionManager actions = new WorkflowActionManager();
        public void SetContext(CurrentContext Context)
        {
            context = Context;
        }
        public bool BizIsUseWorkflow(string bizEntityID)
        {
            // True when any workflow row is bound to the entity.
            return new WorkflowManager().GetWorkflowFromBizEntity(bizEntityID) != null;
        }
        /// <summary>
        /// 没有工作流的实体为 2; 否则所有者 2, 查看者或处理人 1, 其他人 0.
        /// </summary>
        public int WorkflowRightLevel(string bizEntityID)
        {
            Workflow w = new WorkflowManager().GetWorkflowFromBizEntity(bizEntityID);
            if (w == null) return 2;
            WorkflowRightManager rm = new WorkflowRightManager();
            rm.SetContext(context);
            int level = rm.Level(w.ID);
            // A user without a right still gets level 1 when they are an operator of any action,
            // listed directly or through a role. Operators is called with a null action so it
            // never throws here. Example: no right row, but named in the second action's Users,
            // gives 1; a right of 2 is returned as 2 whatever the actions say.
            return level == 0 && actions.GetAll(w.ID).Any(a => Operators(a.Users, a.Roles, null).Contains(context.UserID)) ? 1 : level;
        }
        public bool WorkflowHasInstance(string workflowid)
        {
            return SqlCommon.ExecuteInt("SELECT COUNT(*) FROM Base_WorkflowInstance WHERE WorkflowID=@p0", workflowid) > 0;
        }
        public int GetWorkflowState(string bizEntityID, string keyValue)
        {
            WorkflowInstance i = GetWorkflowInstance(bizEntityID, keyValue);
            // -1 marks a record that has never been committed; otherwise the numeric value of the
            // enum.
            return i == null ? -1 : (int)i.State;
        }
        /// <summary>
        /// keyValues 以逗号分隔: 列 KeyValue, State.
        /// </summary>
        public DataSet GetWorkflowStates(string bizEntityID, string keyValues)
        {
            DataSet ds = new DataSet();
            DataTable dt = ds.Tables.Add();
            dt.Columns.Add("KeyValue");
            dt.Columns.Add("State", typeof(int));
            // Splits on commas and keeps empty pieces, so "a,,b" gives three rows and three
            // separate instance queries, the middle one with key "".
            foreach (string k in keyValues.Split(',')) dt.Rows.Add(k, GetWorkflowState(bizEntityID, k));
            return ds;
        }
        public int GetWorkflowState(string bizEntityID, string keyValue, out bool processBySelf)
        {
            WorkflowInstance i = GetWorkflowInstance(bizEntityID, keyValue);
            // Only details still in 处理中 count, so details switched to 挂起 by SuspendWorkflow give
            // false.
            processBySelf = i != null && i.Details.Exists(d => d.UserID == context.UserID && d.WorkflowActionState == State.处理中);
            return i == null ? -1 : (int)i.State;
        }
        public WorkflowInstance GetWorkflowInstance(string bizEntityID, string keyValue)
        {
            // The list is in CommitDate order, so the last element is the newest instance.
            return GetWorkflowInstances(bizEntityID, keyValue).LastOrDefault();
        }
        public WorkflowInstance GetWorkflowInstance(string id)
        {
            return Load(SqlCommon.GetList<WorkflowInstance>("SELECT * FROM Base_WorkflowInstance WHERE ID=@p0", id)).FirstOrDefault();
        }
        public List<WorkflowInstance> GetWorkflowInstances(string bizEntityID, string keyValue)
        {
            return Load(SqlCommon.GetList<WorkflowInstance>("SELECT * FROM Base_WorkflowInstance WHERE BizEntityID=@p0 AND KeyValue=@p1 ORDER BY CommitDate",
                bizEntityID, keyValue));
        }
        private List<WorkflowInstance> Load(List<WorkflowInstance> list)
        {
            // One detail query per instance, each ordered by CreateDate.
            foreach (WorkflowInstance i in list) i.Details = Items<WorkflowInstanceDetail>("WorkflowInstanceID=@p0 ORDER BY CreateDate", i.ID);
            return list;
        }
        private List<T> Items<T>(string where, params object[] paras) where T : WorkflowInstanceDetail, new()
        {
            List<T> list = SqlCommon.GetList<T>(details + where, paras);
            // Only ID and Name are filled from the joined row; the other action fields stay at
            // their defaults.
            foreach (T d in list) d.WorkflowAction = new WorkflowAction { ID = d.ActionID, Name = d.ActionName };
            return list;
        }
        public IList<ProcessingWorkflow> GetAllProcessingWorkflow(string condition)
        {
            // condition is spliced in as SQL text inside parentheses and may refer to any column
            // of the joined row.
            return Pending(context.UserID, condition);
        }
        public IList<ProcessingWorkflow> GetAllProcessingWorkflowByUser(string userid)
        {
            return Pending(userid, null);
        }
        public IList<ProcessingWorkflow> GetAllProcessingWorkflow(int count)
        {
            // All pending details are loaded first, then cut to count in CreateDate order.
            return Pending(context.UserID, null).Take(count).ToList();
        }
        private List<ProcessingWorkflow> Pending(string userID, string condition)
        {
            // Only details in 处理中 appear, oldest first; decided details and those in other states
            // are excluded.
            return Items<ProcessingWorkflow>("UserID=@p0 AND WorkflowActionState=@p1" + (string.IsNullOrEmpty(condition) ? "" : " AND (" + condition + ")") +
                " ORDER BY CreateDate", userID, State.处理中);
        }
        public ProcessingWorkflow GetProcessingWorkflow(string id)
        {
            // No state filter, so processed or suspended details are returned as well.
            return Items<ProcessingWorkflow>("ID=@p0", id).FirstOrDefault();
        }
        /// <summary>
        /// 没有未处理明细的实例视为完成.
        /// </summary>
        public void CheckProcessingWorkflow()
        {
            // A 处理中 instance whose details all have a ProcessDate becomes 同意. Suspended instances
            // are left alone.
            SqlCommon.Execute("UPDATE Base_WorkflowInstance SET State=@p0 WHERE State=@p1 AND NOT EXISTS (SELECT 1 FROM Base_WorkflowInstanceDetail d " +
                "WHERE d.WorkflowInstanceID=Base_WorkflowInstance.ID AND d.ProcessDate IS NULL)", State.同意, State.处理中);
        }
        /// <summary>
        /// 最近的实例处理中、挂起或已同意.
        /// </summary>
        public bool RowHasCommitted(string bizEntityID, string keyValue)
        {
            WorkflowInstance i = GetWorkflowInstance(bizEntityID, keyValue);
            // Any state other than 不同意 and 中止 counts as committed, which blocks CommitRow.
            return i != null && i.State != State.不同意 && i.State != State.中止;
        }
        /// <summary>
        /// workflowFileName 不为空时用实体的工作流中ID或名称相符的; 返回实例ID.
        /// </summary>
        public string CommitRow(string bizEntityID, string keyValue, string workflowFileName)
        {
            if (RowHasCommitted(bizEntityID, keyValue)) throw new Exception("该记录已提交");
            // An empty name makes @p1='' match every workflow of the entity, and the one with the
            // lowest ID wins. A null workflowFileName is treated as empty.
            Workflow w = SqlCommon.GetOne<Workflow>("SELECT * FROM Base_Workflow WHERE BizEntityID=@p0 AND (@p1='' OR ID=@p1 OR Name=@p1) ORDER BY ID",
                bizEntityID, workflowFileName ?? "");
            if (w == null) throw new Exception("该业务实体没有工作流");
            WorkflowAction first = actions.GetAll(w.ID).FirstOrDefault();
            if (first == null) throw new Exception("工作流没有活动");
            // Operators throws for an action without operators before anything is inserted, so no
            // instance is left behind without pending details.
            List<string> users = Operators(first.Users, first.Roles, first.Name);
            WorkflowInstance i = new WorkflowInstance { ID = SqlCommon.NewID(), WorkflowID = w.ID, BizEntityID = bizEntityID, KeyValue = keyValue,
                State = State.处理中, CommitUser = context.UserID, CommitDate = DateTime.Now };
            SqlCommon.Insert("Base_WorkflowInstance", i);
            // The details carry the new instance's ID and the same CreateDate as its CommitDate.
            Arrive(i.ID, first, users, i.CommitDate);
            return i.ID;
        }
        /// <summary>
        /// 给了 action 而没有处理人时抛出异常.
        /// </summary>
        internal static List<string> Operators(string users, string roles, string action)
        {
            // users is a comma-separated list of user IDs. Each role ID is expanded through
            // Base_UserRole. The empty check runs before Distinct, and Distinct gives a user who
            // is both listed and in a role a single detail.
            List<string> list = new List<string>((users ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            foreach (string r in (roles ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                foreach (DataRow dr in SqlCommon.GetTable("SELECT UserID FROM Base_UserRole WHERE RoleID=@p0", r).Rows) list.Add(dr[0].ToString());
            if (list.Count == 0 && action != null) throw new Exception("活动 " + action + " 没有处理人");
            return list.Distinct().ToList();
        }
        private void Arrive(string instanceID, WorkflowAction a, List<string> users, DateTime now)
        {
            // Every detail of a step shares the same CreateDate; each operator gets one row in
            // 处理中.
            foreach (string u in users)
                SqlCommon.Insert("Base_WorkflowInstanceDetail", new WorkflowInstanceDetail { ID = SqlCommon.NewID(), WorkflowInstanceID = instanceID,
                    ActionID = a.ID, UserID = u, WorkflowActionState = State.处理中, CreateDate = now });
        }
        /// <summary>
        /// 同意转到下一活动, 没有时实例完成; 不同意退回 ReturnAction, 没有时实例结束; 中止结束实例;
        /// 挂起挂起实例; 其他(请求加处理人)只记下状态与意见, 仍未处理.
        /// </summary>
        public bool ProcessAction(ProcessingWorkflow processingWorkflow, State state, string result)
        {
            // The detail is reread from the table and only its ID is taken from the argument, so a
            // stale object cannot act on an outdated state.
            ProcessingWorkflow p = GetProcessingWorkflow(processingWorkflow.ID);
            // False when the detail is missing or no longer pending, for example already decided
            // or suspended.
            if (p == null || p.WorkflowActionState != State.处理中) return false;
            // 挂起 suspends the whole instance; this detail keeps no result and no ProcessDate.
            if (state == State.挂起) return SuspendWorkflow(p.WorkflowInstanceID);
            bool decided = state == State.同意 || state == State.不同意 || state == State.中止;
            WorkflowAction a = actions.Get(p.ActionID);
            // 同意 takes the following action. 不同意 takes ReturnAction when one is set. Every other
            // case gives null, so 中止, or 不同意 without ReturnAction, ends the instance.
            WorkflowAction next = state == State.同意 ? actions.Next(a)
                : state == State.不同意 && !string.IsNullOrEmpty(a.ReturnAction) ? actions.Get(a.WorkflowID, a.ReturnAction) : null;
            // The operators of the next action are resolved before any update, so an action
            // without operators throws while nothing has changed yet.
            List<string> users = next == null ? null : Operators(next.Users, next.Roles, next.Name);
            DateTime now = DateTime.Now;
            SqlCommon.Execute("UPDATE Base_WorkflowInstanceDetail SET WorkflowActionState=@p0, Result=@p1, ProcessDate=@p2 WHERE ID=@p3", state, result,
                decided ? (object)now : null, p.ID);
            if (!decided) return true;
            // The decision state becomes the instance state and the result becomes its Message: 同意
            // on the last action completes it, while 不同意 without a return, or 中止, closes it with
            // that state.
            if (next == null) return End(p.WorkflowInstanceID, state, result);
            // Removes the other operators' open details of this step. Example: action A has u1 and
            // u2, u1 approves, so u2's detail is deleted, u1's stays as history and action B's
            // operators get new details.
            SqlCommon.Execute("DELETE FROM Base_WorkflowInstanceDetail WHERE WorkflowInstanceID=@p0 AND ProcessDate IS NULL", p.WorkflowInstanceID);
            Arrive(p.WorkflowInstanceID, next, users, now);
            return true;
        }
        private bool End(string id, State state, string message)
        {
            object[] p = { id, state, message };
            // Both statements run in one transaction with the same parameters: @p0 is the instance
            // ID, @p1 the state and @p2 the message.
            SqlCommon.ExecuteInTransaction(new[] { "DELETE FROM Base_WorkflowInstanceDetail WHERE WorkflowInstanceID=@p0 AND ProcessDate IS NULL",
                "UPDATE Base_WorkflowInstance SET State=@p1, Message=@p2 WHERE ID=@p0" }, new[] { p, p });
            return true;
        }
        public bool SuspendWorkflow(string workflowInstanceID)
        {
            return Switch(workflowInstanceID, State.处理中, State.挂起);
        }
        public bool UnSuspendWorkflow(string workflowInstanceID)
        {
            return Switch(workflowInstanceID, State.挂起, State.处理中);
        }
        private bool Switch(string id, State from, State to)
        {
            // The conditional update doubles as the check: no row changed means the instance was
            // not in from, and the method returns false without touching any detail.
            if (SqlCommon.Execute("UPDATE Base_WorkflowInstance SET State=@p0 WHERE ID=@p1 AND State=@p2", to, id, from) == 0) return false;
            // Only details still in from are flipped, so decided details keep their states.
            SqlCommon.Execute("UPDATE Base_WorkflowInstanceDetail SET WorkflowActionState=@p0 WHERE WorkflowInstanceID=@p1 AND WorkflowActionState=@p2",
                to, id, from);
            return true;
        }
        public IList<ProcessingWorkflow> GetAllProcessedWorkflow()
        {
            // Every detail the current user has decided, newest first, whatever state its instance
            // is now in.
            return Items<ProcessingWorkflow>("UserID=@p0 AND ProcessDate IS NOT NULL ORDER BY ProcessDate DESC", context.UserID);
        }
        public WorkflowInstanceDetail GetWorkflowInstanceDetail(string id)
        {
            return Items<WorkflowInstanceDetail>("ID=@p0", id).FirstOrDefault();
        }
        /// <summary>
        /// 其后无人处理时撤销: 删除由它产生的待办, 回到处理中.
        /// </summary>
        public bool UnProcessAction(ProcessingWorkflow processingWorkflow)
        {
            WorkflowInstanceDetail d = GetWorkflowInstanceDetail(processingWorkflow.ID);
            // Undo is refused when the detail is undecided, or when any detail of the same
            // instance was decided after it. Example: u1 approved at 10:00 and B's operator
            // decided at 10:05, so the count is 1 and the result is false.
            if (d == null || d.ProcessDate == null || SqlCommon.ExecuteInt("SELECT COUNT(*) FROM Base_WorkflowInstanceDetail " +
                "WHERE WorkflowInstanceID=@p0 AND ProcessDate>@p1", d.WorkflowInstanceID, d.ProcessDate) > 0)
            {
                return false;
            }
            object[] p = { d.WorkflowInstanceID, State.处理中, d.ID };
            // In one transaction this deletes the open details that the decision created, reopens
            // this detail and sets the instance back to 处理中 with no Message, which also reopens an
            // instance that End had closed. Details of the same step deleted when it was decided
            // are not recreated.
            SqlCommon.ExecuteInTransaction(new[] { "DELETE FROM Base_WorkflowInstanceDetail WHERE WorkflowInstanceID=@p0 AND ProcessDate IS NULL",
                "UPDATE Base_WorkflowInstanceDetail SET WorkflowActionState=@p1, Result=NULL, ProcessDate=NULL WHERE ID=@p2",
                "UPDATE Base_WorkflowInstance SET State=@p1, Message=NULL WHERE ID=@p0" }, new[] { p, p, p });
            return true;
        }
        public void SendHurryInfo(WorkflowHurryInfo workflowHurryInfo)
        {
            // ID and SendDate are written onto the caller's object before the insert, so the
            // caller sees them afterwards.
            workflowHurryInfo.ID = SqlCommon.NewID();
            workflowHurryInfo.SendDate = DateTime.Now;
            SqlCommon.Insert("Base_WorkflowHurryInfo", workflowHurryInfo);
        }
        public List<WorkflowHurryInfo> GetHurryInfo(string workFlowInstanceID)
        {
            return SqlCommon.GetList<WorkflowHurryInfo>("SELECT * FROM Base_WorkflowHurryInfo WHERE WorkflowInstanceID=@p0 ORDER BY SendDate",
                workFlowInstanceID);
        }
        /// <summary>
        /// bizEntityID 为空时不限实体 (各分页列表同此).
        /// </summary>
        public DataSet GetProccessing(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord)
        {
            // Paging is done by SqlCommon.GetPage over the subquery aliased w, keyed on ID. An
            // empty or null bizEntityID makes @p2='' true, so details of every entity are
            // included.
            return SqlCommon.GetPage("(" + details + "UserID=@p0 AND WorkflowActionState=@p1 AND (@p2='' OR BizEntityID=@p2)) w", condition, orderby, "ID",
                pageSize, currentPage, out totalRecord, out realRecord, context.UserID, State.处理中, bizEntityID ?? "");
        }
        public DataSet GetProccessed(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord)
        {
            // Details the current user has decided, in any state.
            return SqlCommon.GetPage("(" + details + "UserID=@p0 AND ProcessDate IS NOT NULL AND (@p1='' OR BizEntityID=@p1)) w", condition, orderby, "ID",
                pageSize, currentPage, out totalRecord, out realRecord, context.UserID, bizEntityID ?? "");
        }
        public DataSet GetProcessingDoc(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord)
        {
            // Documents lists instances that the current user committed and that are in the given
            // state.
            return Documents(State.处理中, bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
        }
        public DataSet GetProcessedDoc(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord)
        {
            return Documents(State.同意, bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
        }
        public DataSet GetRefusedDoc(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord)
        {
            return Documents(State.不同意, bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
        }
        private DataSet Documents(State state, string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord)
        {
            return SqlCommon.GetPage("(SELECT * FROM Base_WorkflowInstance WHERE CommitUser=@p0 AND State=@p1 AND (@p2='' OR BizEntityID=@p2)) w", condition,
                orderby, "ID", pageSize, currentPage, out totalRecord, out realRecord, context.UserID, state, bizEntityID ?? "");
        }
        /// <summary>
        /// 列 WorkflowName, State, Qty.
        /// </summary>
        public DataSet GetWorkflowStatistics(string condition)
        {
            // condition is spliced into WHERE as SQL text over instance columns plus WorkflowName;
            // an empty condition becomes 1=1, which counts all instances.
            return SqlCommon.Query("SELECT WorkflowName, State, COUNT(*) Qty FROM (SELECT i.*, w.Name WorkflowName FROM Base_WorkflowInstance i " +
                "JOIN Base_Workflow w ON w.ID=i.WorkflowID) t WHERE " + (string.IsNullOrEmpty(condition) ? "1=1" : condition) +
                " GROUP BY WorkflowName, State");
        }
        /// <summary>
        /// 名为 bizflowName 的工作流: 列 ActionName, WorkflowActionState, Qty.
        /// </summary>
        public DataSet GetActionStatistics(string bizflowName)
        {
            // Counts details by action and detail state across all workflows with that name.
            return SqlCommon.Query("SELECT ActionName, WorkflowActionState, COUNT(*) Qty FROM (" + details +
                "WorkflowName=@p0) s GROUP BY ActionName, WorkflowActionState", bizflowName);
        }
        public DataSet GetWorkflowInstance(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord)
        {
            // No user filter: every instance of the entity, or of all entities when bizEntityID is
            // empty.
            return SqlCommon.GetPage("(SELECT * FROM Base_WorkflowInstance WHERE @p0='' OR BizEntityID=@p0) w", condition, orderby, "ID", pageSize, currentPage,
                out totalRecord, out realRecord, bizEntityID ?? "");
        }
        public bool InsertWorkflowMessage(string workflowInstanceID, string content, string userid)
        {
            return SqlCommon.Execute("INSERT INTO Base_WorkflowMessage (ID, WorkflowInstanceID, UserID, Content, SendDate) VALUES (@p0, @p1, @p2, @p3, @p4)",
                SqlCommon.NewID(), workflowInstanceID, userid, content, DateTime.Now) > 0;
        }
        public bool DeleteWorkflowMessage(string id)
        {
            return SqlCommon.Execute("DELETE FROM Base_WorkflowMessage WHERE ID=@p0", id) > 0;
        }
        public DataSet GetWorkflowMessage(string workflowInstanceID)
        {
            return SqlCommon.Query("SELECT * FROM Base_WorkflowMessage WHERE WorkflowInstanceID=@p0 ORDER BY SendDate", workflowInstanceID);
        }
        /// <summary>
        /// 最近实例的状态名称, 未提交为空串.
        /// </summary>
        public string GetWorkflowResult(string bizEntityID, string keyValue)
        {
            WorkflowInstance i = GetWorkflowInstance(bizEntityID, keyValue);
            // ToString gives the enum member's name, for example 处理中.
            return i == null ? "" : i.State.ToString();
        }
        public void AbortInstance(string bizEntityID, string keyValue)
        {
            WorkflowInstance i = Running(bizEntityID, keyValue);
            // Only 处理中 or 挂起 instances are aborted; open details are deleted and Message is set to
            // null.
            if (i != null) End(i.ID, State.中止, null);
        }
        /// <summary>
        /// 撤回: 删除处理中或挂起的实例, 记录回到提交前.
        /// </summary>
        public void PullInstance(string bizEntityID, string keyValue)
        {
            WorkflowInstance i = Running(bizEntityID, keyValue);
            if (i == null) return;
            object[] p = { i.ID };
            // Removes the instance with all its details, including decided ones, its hurry info
            // and its messages in one transaction. An earlier instance, if there is one, then
            // becomes the record's latest; otherwise the state reads -1 again.
            SqlCommon.ExecuteInTransaction(new[] { "DELETE FROM Base_WorkflowInstanceDetail WHERE WorkflowInstanceID=@p0",
                "DELETE FROM Base_WorkflowHurryInfo WHERE WorkflowInstanceID=@p0", "DELETE FROM Base_WorkflowMessage WHERE WorkflowInstanceID=@p0",
                "DELETE FROM Base_WorkflowInstance WHERE ID=@p0" }, new[] { p, p, p, p });
        }
        private WorkflowInstance Running(string bizEntityID, string keyValue)
        {
            WorkflowInstance i = GetWorkflowInstance(bizEntityID, keyValue);
            // Only the latest instance is checked; older running ones are ignored.
            return i != null && (i.State == State.处理中 || i.State == State.挂起) ? i : null;
        }
        /// <summary>
        /// 最近实例结束时的意见或原因.
        /// </summary>
        public string GetMessage(string bizEntityID, string keyValue)
        {
            WorkflowInstance i = GetWorkflowInstance(bizEntityID, keyValue);
            return i == null ? "" : i.Message ?? "";
        }
        /// <summary>
        /// 退回: 处理中的实例结束为不同意, reason 为其消息.
        /// </summary>
        public void ProcessReturn(string bizEntityID, string keyValue, string reason)
        {
            WorkflowInstance i = GetWorkflowInstance(bizEntityID, keyValue);
            // Only 处理中 is accepted; a suspended instance is not returned.
            if (i != null && i.State == State.处理中) End(i.ID, State.不同意, reason);
        }
        public void SetProcessingStatus(string detailID, string status)
        {
            // Enum.Parse takes a member name or a numeric string and throws ArgumentException for
            // anything else. ProcessDate is left unchanged.
            SqlCommon.Execute("UPDATE Base_WorkflowInstanceDetail SET WorkflowActionState=@p0 WHERE ID=@p1", Enum.Parse(typeof(State), status), detailID);
        }
    }
}
