/*
 * Stores and moves business-flow instances in SQL Server tables. Committing a record inserts an
 * instance row, and Start adds one detail per operator of the first step, all sharing the next
 * Seq. ProcessAction records the current user's decision on one detail and deletes the step's
 * other pending details. It then either starts the next step through Start or closes the instance
 * through SetState. Suspend, resume, abort and forced completion also go through SetState, which
 * changes an instance only from the listed states and then rewrites its open details. A record is
 * found through the details rather than the instance row, because each step's detail can point at
 * a different entity and record.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 业务流实例: 进入一个步骤时给其每个操作人一条明细(处理中), 处理后转到返回的或下一步骤, 没有则完成.
    /// 明细记着所处理的记录, 记录可随步骤换到别的业务实体.
    /// </summary>
    public class BizflowInstanceManager : IBizflowInstanceManager
    {
        /// <summary>
        /// OpenStates lists the detail states that count as unfinished. While any detail is in one
        /// of them, CheckProcessingBizflow leaves the instance open, and SetState rewrites exactly
        /// these details.
        /// </summary>
        private const string DetailTable = "Base_BizflowInstanceDetail", InstanceTable = "Base_BizflowInstance", Pending = "BizflowActionState='处理中'",
            OpenStates = "('处理中','挂起','请求加操作人')";
        private const string MyPending = "UserID=@p0 AND " + Pending, MyProcessed = "UserID=@p0 AND ProcessDate IS NOT NULL";
        /// <summary>
        /// The view ends in "WHERE " so callers append a bare condition. Because it selects from
        /// the derived table v, those conditions can use joined columns such as BizflowID and
        /// ActionName by name, and its ID column is the detail's ID.
        /// </summary>
        private const string DetailView = "SELECT * FROM (SELECT d.*, i.BizflowID, b.Name AS BizflowName, a.Name AS ActionName FROM " + DetailTable +
            " d JOIN " + InstanceTable + " i ON i.ID=d.BizflowInstanceID JOIN Base_Bizflow b ON b.ID=i.BizflowID " +
            "JOIN Base_BizflowAction a ON a.ID=d.ActionID) v WHERE ";
        /// <summary>
        /// 记录(@p1, @p2)所在的实例, @p0 为空时不限业务流
        /// </summary>
        private const string InstancesOfRow = "COALESCE(@p0,BizflowID)=BizflowID AND ID IN (SELECT BizflowInstanceID FROM " + DetailTable +
            " WHERE BizEntityID=@p1 AND KeyValue=@p2)";
        /// <summary>
        /// Context.Current is taken at construction; SetContext replaces it. Its UserID selects
        /// "my" pending and processed details and is written as the processor by ProcessAction.
        /// </summary>
        private CurrentContext context = Context.Current;
        private BizflowActionManager actions = new BizflowActionManager();
        private BizflowManager bizflows = new BizflowManager();

        public void SetContext(CurrentContext Context)
        {
            context = Context;
        }
        public bool BizIsUseBizflow(string bizEntityID)
        {
            // An entity uses a flow as soon as any step definition names it.
            return BizflowManager.Has("Base_BizflowAction WHERE BizEntityID=@p0", bizEntityID);
        }
        public BizflowActionState GetBizflowState(string bizflowID, string bizEntityID, string keyValue)
        {
            bool self;
            return GetBizflowState(bizflowID, bizEntityID, keyValue, out self);
        }
        public DataSet GetBizflowStates(string bizflowID, string bizEntityID, string keyValues)
        {
            // keyValues is comma-separated and each key is trimmed and looked up on its own, e.g.
            // "a, b" gives rows ("a", state of a) and ("b", state of b). An empty string gives one
            // row with key "".
            DataSet ds = new DataSet();
            DataTable dt = ds.Tables.Add();
            dt.Columns.Add("KeyValue");
            dt.Columns.Add("BizflowActionState");
            foreach (string k in keyValues.Split(',')) dt.Rows.Add(k.Trim(), GetBizflowState(bizflowID, bizEntityID, k.Trim()));
            return ds;
        }
        /// <summary>
        /// 记录最近实例中最后一条明细的状态; processBySelf: 当前用户有待处理的明细
        /// </summary>
        public BizflowActionState GetBizflowState(string bizflowID, string bizEntityID, string keyValue, out bool processBySelf)
        {
            // id is null when the record has no instance; then the result is 未提交.
            string id = GetBizflowInstanceID(bizflowID, bizEntityID, keyValue);
            processBySelf = BizflowManager.Has(DetailTable + " WHERE BizflowInstanceID=@p1 AND " + MyPending, context.UserID, id);
            // The state comes from a detail of the latest step, the one with the highest Seq.
            return id == null ? BizflowActionState.未提交 : SqlCommon.GetOne<BizflowInstanceDetail>("SELECT TOP 1 * FROM " + DetailTable +
                " WHERE BizflowInstanceID=@p0 ORDER BY Seq DESC", id).BizflowActionState;
        }
        public BizflowInstance GetBizflowInstance(string bizflowID, string bizEntityID, string keyValue)
        {
            return GetBizflowInstance(GetBizflowInstanceID(bizflowID, bizEntityID, keyValue));
        }
        public BizflowInstance GetBizflowInstance(string bizflowInstanceID)
        {
            BizflowInstance i = SqlCommon.GetOne<BizflowInstance>("SELECT * FROM " + InstanceTable + " WHERE ID=@p0", bizflowInstanceID);
            // Details are loaded in Seq order, each with its step definition attached by Details.
            if (i != null) i.Details = Details("BizflowInstanceID=@p0 ORDER BY Seq", i.ID);
            return i;
        }
        public BizflowState GetBizflowState(string bizflowInstanceID)
        {
            string s = Field("State", bizflowInstanceID);
            // The stored State text is parsed as a BizflowState member name; a missing instance
            // gives None.
            return s == null ? BizflowState.None : (BizflowState)Enum.Parse(typeof(BizflowState), s);
        }
        public IList<ProcessingBizflow> GetAllProcessingBizflow()
        {
            // A null condition makes AndCondition add nothing, so all of the user's pending
            // details are returned.
            return GetAllProcessingBizflow(null);
        }
        public IList<ProcessingBizflowAction> GetAllProcessingBizflowAction()
        {
            // Counts the user's pending details per flow and step, e.g. three pending details of
            // one step give one row with Count 3.
            return SqlCommon.GetList<ProcessingBizflowAction>("SELECT BizflowID, BizflowName, ActionID, ActionName, COUNT(*) AS [Count] FROM (" + DetailView +
                MyPending + ") c GROUP BY BizflowID, BizflowName, ActionID, ActionName", context.UserID);
        }
        public IList<ProcessingBizflow> GetAllProcessingBizflow(int count)
        {
            // count is written into TOP, so only the newest count pending details are returned.
            return SqlCommon.GetList<ProcessingBizflow>("SELECT TOP " + count + " * FROM (" + DetailView + MyPending +
                ") c ORDER BY CreateDate DESC", context.UserID);
        }
        public IList<ProcessingBizflow> GetAllProcessingBizflow(string condition)
        {
            return SqlCommon.GetList<ProcessingBizflow>(DetailView + MyPending + AndCondition(condition) + " ORDER BY CreateDate DESC", context.UserID);
        }
        /// <summary>
        /// 没有未结束明细的实例设为完成
        /// </summary>
        public void CheckProcessingBizflow()
        {
            // Closes Processing instances that have no detail in OpenStates, including instances
            // with no details at all, since NOT EXISTS then holds. Suspended instances are not
            // touched.
            SqlCommon.Execute("UPDATE " + InstanceTable + " SET State='Completed' WHERE State='Processing' AND NOT EXISTS (SELECT 1 FROM " + DetailTable +
                " d WHERE d.BizflowInstanceID=" + InstanceTable + ".ID AND d.BizflowActionState IN " + OpenStates + ")");
        }
        public ProcessingBizflow GetProcessingBizflow(string id)
        {
            // id is a detail ID, because DetailView's ID column comes from the detail.
            return SqlCommon.GetOne<ProcessingBizflow>(DetailView + "ID=@p0", id);
        }
        public bool RowHasCommitted(string bizEntityID, string keyValue)
        {
            // Any instance of any flow in any state counts, once the record appears in any detail.
            return GetBizflowInstanceID(null, bizEntityID, keyValue) != null;
        }
        public bool CommitRow(string bizEntityID, string keyValue, Bizflow bizflow)
        {
            // False when Commit declines: there is no flow, the record is already open in that
            // flow, or there is no starting step.
            return Commit(bizEntityID, keyValue, bizflow, null) != null;
        }
        public bool CommitRow(string bizEntityID, string keyValue, Bizflow bizflow, string actionName)
        {
            return Commit(bizEntityID, keyValue, bizflow, actionName) != null;
        }
        /// <summary>
        /// 提交人完成记录所在的步骤, 转到指定步骤
        /// </summary>
        public bool CommitRowToAction(string bizEntityID, string keyValue, Bizflow bizflow, string actionName)
        {
            // The named step must exist in the flow. The record is then committed at its default
            // first step, and a detail of that step is completed with returnToAction set to
            // actionName, so ProcessAction jumps straight to the named step. True only if the
            // instance is still Processing afterwards.
            string id = bizflow == null || actions.Get(bizflow.ID, actionName) == null ? null : Commit(bizEntityID, keyValue, bizflow, null);
            return id != null && ProcessAction(SqlCommon.GetOne<ProcessingBizflow>(DetailView + "BizflowInstanceID=@p0", id), BizflowActionState.完成, "",
                bizEntityID, keyValue, actionName) == BizflowState.Processing;
        }
        public BizflowState ProcessAction(ProcessingBizflow processingBizflow, BizflowActionState BizflowActionState, string result,
            string bizEntityID, string rowID)
        {
            // A null returnToAction gives the normal routing by NextAction or OrderNo.
            return ProcessAction(processingBizflow, BizflowActionState, result, bizEntityID, rowID, null);
        }
        /// <summary>
        /// 完成: 转到返回的步骤或下一步(NextAction, 否则按顺序), 没有则完成; 拒绝: 转到返回的步骤, 否则结束;
        /// 挂起, 中止: 整个实例; 请求加操作人: 只记下. 已处理的明细不再处理. 返回实例的状态
        /// </summary>
        public BizflowState ProcessAction(ProcessingBizflow processingBizflow, BizflowActionState BizflowActionState, string result, string bizEntityID,
            string rowID, string returnToAction)
        {
            // processingBizflow.ID is a detail ID, and the detail must exist.
            BizflowInstanceDetail d = GetBizflowInstanceDetail(processingBizflow.ID);
            BizflowAction a = d.BizflowAction, next = null;
            string id = d.BizflowInstanceID;
            // Both 完成 and 拒绝 close the current step.
            bool end = BizflowActionState == BizflowActionState.完成 || BizflowActionState == BizflowActionState.拒绝;
            // An already processed detail is not processed again, and the current state is
            // returned. 挂起 suspends the whole instance and returns. If the instance isn't
            // Processing, SuspendBizflow fails and 挂起 is only recorded on this detail.
            if (d.ProcessDate != null || BizflowActionState == BizflowActionState.挂起 && SuspendBizflow(id)) return GetBizflowState(id);
            // Null entity and row keep the detail's record; other values move this step and the
            // steps started from it to a different record.
            bizEntityID = bizEntityID ?? d.BizEntityID;
            rowID = rowID ?? d.KeyValue;
            // ProcessDate is set only for 完成, 拒绝 and 中止, so other states leave the detail open.
            // UserID is overwritten with the current user, which fills in details that were
            // created without an operator.
            SetDetail(d.ID, "BizflowActionState=@p1, Result=@p2, ProcessDate=@p3, UserID=@p4, BizEntityID=@p5, KeyValue=@p6", BizflowActionState, result,
                end || BizflowActionState == BizflowActionState.中止 ? (object)DateTime.Now : null, context.UserID, bizEntityID, rowID);
            // The instance's Result always holds the latest processing result.
            SqlCommon.Execute("UPDATE " + InstanceTable + " SET Result=@p0 WHERE ID=@p1", result, id);
            // AbortBizflowIntance marks the instance Aborted and its other open details 中止; this
            // detail already holds 中止.
            if (BizflowActionState == BizflowActionState.中止) AbortBizflowIntance(id);
            else if (end)
            {
                // The other operators' still-pending details of this step are deleted, so one
                // decision settles the step for everyone. This detail is already out of 处理中, so it
                // stays.
                SqlCommon.Execute("DELETE FROM " + DetailTable + " WHERE BizflowInstanceID=@p0 AND ActionID=@p1 AND " + Pending, id, a.ID);
                // returnToAction wins for both 完成 and 拒绝. A name not found in the flow gives no
                // next step, which ends the instance.
                if (!string.IsNullOrEmpty(returnToAction)) next = actions.Get(a.BizflowID, returnToAction);
                else if (BizflowActionState == BizflowActionState.完成)
                    next = !string.IsNullOrEmpty(a.NextAction) ? actions.Get(a.BizflowID, a.NextAction)
                        : SqlCommon.GetOne<BizflowAction>("SELECT TOP 1 * FROM Base_BizflowAction WHERE BizflowID=@p0 AND OrderNo>@p1 ORDER BY OrderNo",
                            a.BizflowID, a.OrderNo);
                // Start adds a new Seq group for the next step. Otherwise the instance becomes
                // Completed for 完成 or Refused for 拒绝, but only if it is still Processing.
                if (next != null) Start(id, next, bizEntityID, rowID);
                else SetState(id, BizflowActionState == BizflowActionState.完成 ? BizflowState.Completed : BizflowState.Refused,
                    BizflowActionState, "'Processing'");
            }
            return GetBizflowState(id);
        }
        /// <summary>
        /// 实例摘要: 业务流, 业务实体与记录
        /// </summary>
        public void UpdateBizflowMessage(string bizflowID, string bizflowInstanceID, string bizEntityID, string rowID)
        {
            // The message reads flow name, a colon, entity name and rowID, e.g. "Leave: Request
            // 42".
            object e = SqlCommon.ExecuteScalar("SELECT Name FROM Base_BizEntity WHERE ID=@p0", bizEntityID);
            SqlCommon.Execute("UPDATE " + InstanceTable + " SET Message=@p0 WHERE ID=@p1",
                bizflows.Get(bizflowID).Name + ": " + e + " " + rowID, bizflowInstanceID);
        }
        public bool SuspendBizflow(string BizflowInstanceID)
        {
            // Only Processing instances can be suspended; the open details become 挂起, and false
            // means nothing changed.
            return SetState(BizflowInstanceID, BizflowState.Suspended, BizflowActionState.挂起, "'Processing'");
        }
        public bool UnSuspendBizflow(string BizflowInstanceID)
        {
            // Only Suspended instances resume; every open detail, including 请求加操作人, goes back to
            // 处理中.
            return SetState(BizflowInstanceID, BizflowState.Processing, BizflowActionState.处理中, "'Suspended'");
        }
        public IList<ProcessingBizflow> GetAllProcessedBizflow()
        {
            // The user is the detail's UserID, which ProcessAction sets to whoever processed it;
            // latest first.
            return SqlCommon.GetList<ProcessingBizflow>(DetailView + MyProcessed + " ORDER BY ProcessDate DESC", context.UserID);
        }
        public DataSet GetProccessed(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord)
        {
            // The derived table t limits rows to this user's processed details on the entity.
            // GetPage applies condition and orderby, with ProcessDate DESC as the default order.
            return SqlCommon.GetPage("(" + DetailView + MyProcessed + " AND BizEntityID=@p1) t", condition, orderby, "ProcessDate DESC", pageSize, currentPage,
                out totalRecord, out realRecord, context.UserID, bizEntityID);
        }
        public BizflowInstanceDetail GetBizflowInstanceDetail(string id)
        {
            // Null when no detail has that ID.
            List<BizflowInstanceDetail> l = Details("ID=@p0", id);
            return l.Count > 0 ? l[0] : null;
        }
        /// <summary>
        /// 撤回本人的处理(其后的步骤无人处理时), 返回不能撤回的原因
        /// </summary>
        public string UnProcessAction(ProcessingBizflow processingBizflow, string bizEntityID, string rowID)
        {
            BizflowInstanceDetail d = GetBizflowInstanceDetail(processingBizflow.ID);
            // Only a detail the current user has already processed can be taken back; otherwise
            // the reason is returned.
            if (d == null || d.ProcessDate == null || d.UserID != context.UserID) return "只能撤回本人已处理的步骤";
            string after = DetailTable + " WHERE BizflowInstanceID=@p0 AND Seq>@p1";
            // The undo is refused once any detail with a later Seq has a ProcessDate.
            if (BizflowManager.Has(after + " AND ProcessDate IS NOT NULL", d.BizflowInstanceID, d.Seq)) return "后续步骤已处理, 不能撤回";
            // The later details, all unprocessed by now, are deleted, which removes the step
            // started by the decision being taken back.
            SqlCommon.Execute("DELETE FROM " + after, d.BizflowInstanceID, d.Seq);
            // The detail is reopened as 处理中 with ProcessDate and Result cleared.
            SetDetail(d.ID, "BizflowActionState=@p1, ProcessDate=NULL, Result=NULL", BizflowActionState.处理中);
            // The instance is set back to Processing whatever its state, e.g. Completed after the
            // last step. An empty string means success.
            SqlCommon.Execute("UPDATE " + InstanceTable + " SET State='Processing' WHERE ID=@p0", d.BizflowInstanceID);
            return "";
        }
        /// <summary>
        /// 催办待处理步骤的操作人
        /// </summary>
        public void SendHurryInfo(BizflowHurryInfo BizflowHurryInfo)
        {
            // Recipients are the operators of the instance's pending details; details without an
            // operator are skipped.
            SendHurryInfo(BizflowHurryInfo, SqlCommon.GetList<User>("SELECT UserID AS ID FROM " + DetailTable +
                " WHERE BizflowInstanceID=@p0 AND UserID IS NOT NULL AND " + Pending, BizflowHurryInfo.BizflowInstanceID));
        }
        public void SendHurryInfo(BizflowHurryInfo BizflowHurryInfo, List<User> users)
        {
            foreach (User u in users)
            {
                // The same object is reused: ID, UserID and SendDate are overwritten before each
                // insert, so afterwards it holds the last user's values. An empty list inserts
                // nothing.
                BizflowHurryInfo.ID = SqlCommon.NewID();
                BizflowHurryInfo.UserID = u.ID;
                BizflowHurryInfo.SendDate = DateTime.Now;
                SqlCommon.Insert("Base_BizflowHurryInfo", BizflowHurryInfo);
            }
        }
        public List<BizflowHurryInfo> GetHurryInfo(string BizflowInstanceID)
        {
            return SqlCommon.GetList<BizflowHurryInfo>("SELECT * FROM Base_BizflowHurryInfo WHERE BizflowInstanceID=@p0 ORDER BY SendDate", BizflowInstanceID);
        }
        /// <summary>
        /// 未提交的记录提交到其业务实体的业务流; 其步骤自动完成且满足完成条件时完成
        /// </summary>
        public BizflowState processBizflow(string bizEntityID, string rowID, out string instanceID)
        {
            // The record is committed only if it has no instance in any flow, using the entity's
            // first flow by ID. A null flow makes Commit do nothing.
            if (!RowHasCommitted(bizEntityID, rowID)) Commit(bizEntityID, rowID, bizflows.GetBizflowFromBizEntity(bizEntityID), null);
            instanceID = GetBizflowInstanceID(null, bizEntityID, rowID);
            // One pending detail of the record is checked. It is completed only when its step is
            // AutoComplete and its condition holds. The step that ProcessAction then starts is not
            // auto-completed by this call.
            ProcessingBizflow pb = SqlCommon.GetOne<ProcessingBizflow>(DetailView + "BizEntityID=@p0 AND KeyValue=@p1 AND " + Pending, bizEntityID, rowID);
            BizflowAction a = pb == null ? null : actions.Get(pb.ActionID);
            if (a != null && a.AutoComplete && CheckCompleteCondition(a.CompleteCondition, pb) == "")
                ProcessAction(pb, BizflowActionState.完成, "", bizEntityID, rowID);
            // Gives None when instanceID is null, because Field returns null.
            return GetBizflowState(instanceID);
        }
        /// <summary>
        /// 实例在该业务实体中流转的记录(主表)
        /// </summary>
        public DataSet GetData(string bizEntityID, string bizflowInstanceID, string bizFilter)
        {
            return SqlCommon.Query("SELECT * FROM [" + PrimaryTable(bizEntityID) + "] WHERE " + GetBizFilter(bizEntityID, bizflowInstanceID, bizFilter));
        }
        /// <summary>
        /// 主表主键(ID)为实例在该业务实体中的记录
        /// </summary>
        public string GetBizFilter(string bizEntityID, string bizflowInstanceID, string bizFilter)
        {
            // The instance and entity IDs are written in as literals by Quote, so the returned
            // text works as a standalone filter. bizFilter is ANDed on by AndCondition.
            return "[" + PrimaryTable(bizEntityID) + "].[ID] IN (SELECT KeyValue FROM " + DetailTable + " WHERE BizflowInstanceID=" + Quote(bizflowInstanceID) +
                " AND BizEntityID=" + Quote(bizEntityID) + ")" + AndCondition(bizFilter);
        }
        /// <summary>
        /// 实例在该业务实体中最近的记录上该列的值
        /// </summary>
        public object GetBizflowActionInputValue(string bizflowInstanceId, string bizEntityID, string dataColumnID)
        {
            // Rows[0] requires the data column to exist. c[0] is the data entity's table code and
            // c[1] the column code.
            System.Data.DataRow c = SqlCommon.GetTable("SELECT e.Code, c.Code FROM Base_DataColumn c JOIN Base_DataEntity e ON e.ID=c.DataEntityID " +
                "WHERE c.ID=@p0", dataColumnID).Rows[0];
            // The key comes from the latest-Seq detail on this entity that has a record.
            object key = SqlCommon.ExecuteScalar("SELECT TOP 1 KeyValue FROM " + DetailTable +
                " WHERE BizflowInstanceID=@p0 AND BizEntityID=@p1 AND KeyValue IS NOT NULL ORDER BY Seq DESC", bizflowInstanceId, bizEntityID);
            return SqlCommon.ExecuteScalar("SELECT [" + c[1] + "] FROM [" + c[0] + "] WHERE ID=@p0", key);
        }
        public bool BizflowHasInstance(string bizflowid)
        {
            return BizflowManager.Has(InstanceTable + " WHERE BizflowID=@p0", bizflowid);
        }
        /// <summary>
        /// 完成条件(主表上的SQL条件)对步骤的记录成立时为空
        /// </summary>
        public string CheckCompleteCondition(string completeCondition, ProcessingBizflow pb)
        {
            // A null or empty condition counts as met.
            if (string.IsNullOrEmpty(completeCondition)) return "";
            string t = PrimaryTable(pb.BizEntityID);
            // The condition is SQL text evaluated on the record's row in the entity's primary
            // table. On failure the message carries the condition text.
            return BizflowManager.Has("[" + t + "] WHERE [" + t + "].[ID]=@p0 AND (" + completeCondition + ")", pb.KeyValue)
                ? "" : "不满足完成条件: " + completeCondition;
        }
        public DataSet GetActionStatistics(string bizflowName)
        {
            // For each step of the named flow, counts its pending and processed details across all
            // instances. The LEFT JOIN keeps steps without details, giving 0 for both. Grouping by
            // OrderNo lets the result follow step order.
            return SqlCommon.Query("SELECT a.Name AS [步骤], SUM(CASE WHEN d.BizflowActionState='处理中' THEN 1 ELSE 0 END) AS [待处理], " +
                "SUM(CASE WHEN d.ProcessDate IS NULL THEN 0 ELSE 1 END) AS [已处理] FROM Base_BizflowAction a JOIN Base_Bizflow b ON b.ID=a.BizflowID " +
                "LEFT JOIN Base_BizflowInstanceDetail d ON d.ActionID=a.ID WHERE b.Name=@p0 GROUP BY a.Name, a.OrderNo ORDER BY a.OrderNo", bizflowName);
        }
        public DataSet GetBizflowInstance(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord)
        {
            // Filters on the instance's own BizEntityID, the committing entity, with the newest
            // commit first by default.
            return SqlCommon.GetPage("(SELECT * FROM " + InstanceTable + " WHERE BizEntityID=@p0) t", condition, orderby, "CommitDate DESC", pageSize,
                currentPage, out totalRecord, out realRecord, bizEntityID);
        }
        public bool InsertBizflowMessage(string bizflowInstanceID, string content, string userid)
        {
            return SqlCommon.Execute("INSERT INTO Base_BizflowMessage (ID, BizflowInstanceID, Content, UserID, SendDate) VALUES (@p0, @p1, @p2, @p3, @p4)",
                SqlCommon.NewID(), bizflowInstanceID, content, userid, DateTime.Now) > 0;
        }
        public bool DeleteBizflowMessage(string id)
        {
            return SqlCommon.Execute("DELETE FROM Base_BizflowMessage WHERE ID=@p0", id) > 0;
        }
        public DataSet GetBizflowMessage(string bizflowInstanceID)
        {
            return SqlCommon.Query("SELECT * FROM Base_BizflowMessage WHERE BizflowInstanceID=@p0 ORDER BY SendDate", bizflowInstanceID);
        }
        public bool DeleteBizflowInstance(string id)
        {
            // Hurry notices, messages and details go first, then the instance; true only if the
            // instance row existed.
            foreach (string t in new string[] { DetailTable, "Base_BizflowHurryInfo", "Base_BizflowMessage" })
                SqlCommon.Execute("DELETE FROM " + t + " WHERE BizflowInstanceID=@p0", id);
            return SqlCommon.Execute("DELETE FROM " + InstanceTable + " WHERE ID=@p0", id) > 0;
        }
        public void UpdateBizflowInstanceDetail(string id, string bizEntityID, string rowID)
        {
            // Moves one detail to another record; GetBizFilter and GetData then follow the new
            // record.
            SetDetail(id, "BizEntityID=@p1, KeyValue=@p2", bizEntityID, rowID);
        }
        public void UpdateBizflowOperator(string id, string operatorID)
        {
            // Assigns an operator to a detail, e.g. one that Start created with a null UserID.
            SetDetail(id, "UserID=@p1", operatorID);
        }
        public void SetBizflowComplete(string bizEntityID, string rowID)
        {
            SetBizflowComplete(bizEntityID, rowID, null);
        }
        public void SetBizflowComplete(string bizEntityID, string rowID, string bizflowid)
        {
            // Takes every instance in which the record appears in a detail. A null bizflowid
            // matches any flow through COALESCE.
            foreach (System.Data.DataRow r in SqlCommon.GetTable("SELECT ID FROM " + InstanceTable + " WHERE " + InstancesOfRow, bizflowid,
                bizEntityID, rowID).Rows)
            {
                // Only Processing or Suspended instances become Completed, with their open details
                // set to 完成.
                SetState(r[0].ToString(), BizflowState.Completed, BizflowActionState.完成, "'Processing','Suspended'");
            }
        }
        public string GetBizflowResult(string bizflowInstanceID)
        {
            return Field("Result", bizflowInstanceID);
        }
        public string GetMessage(string bizflowInstanceID)
        {
            return Field("Message", bizflowInstanceID);
        }
        /// <summary>
        /// 记录(任一步骤所处理的)最近的实例
        /// </summary>
        public string GetBizflowInstanceID(string bizflowID, string bizEntityID, string keyValue)
        {
            // A record handled only in a later step is found too. The latest CommitDate wins, and
            // the result is null when there is none.
            return (string)SqlCommon.ExecuteScalar("SELECT TOP 1 ID FROM " + InstanceTable + " WHERE " + InstancesOfRow + " ORDER BY CommitDate DESC",
                bizflowID, bizEntityID, keyValue);
        }
        public void AbortBizflowIntance(string id)
        {
            // Aborts only from Processing or Suspended; otherwise nothing changes.
            SetState(id, BizflowState.Aborted, BizflowActionState.中止, "'Processing','Suspended'");
        }
        public void SetProcessing(string detailID)
        {
            SetDetail(detailID, "BizflowActionState=@p1", BizflowActionState.处理中);
        }
        public void DeleteAction(string detailID)
        {
            // Removes one detail only; the instance state is left as it is.
            SqlCommon.Execute("DELETE FROM " + DetailTable + " WHERE ID=@p0", detailID);
        }
        public void SetProcessingStatus(string detailID, string status)
        {
            SetDetail(detailID, "ProcessingStatus=@p1", status);
        }

        /// <summary>
        /// 从指定步骤, 或该业务实体的(否则第一个)步骤开始; 记录在该业务流中未结束时不提交
        /// </summary>
        private string Commit(string bizEntityID, string keyValue, Bizflow bizflow, string actionName)
        {
            // A Processing or Suspended instance of this flow blocks the commit. Completed,
            // refused or aborted ones don't, so a record can be committed again.
            if (bizflow == null
                || BizflowManager.Has(InstanceTable + " WHERE State IN ('Processing','Suspended') AND " + InstancesOfRow, bizflow.ID, bizEntityID, keyValue))
            {
                return null;
            }
            // By default the start is the lowest-OrderNo step on the committing entity, else the
            // flow's lowest-OrderNo step. With A(10, other entity) and B(20, this entity), it
            // starts at B.
            BizflowAction a = !string.IsNullOrEmpty(actionName) ? actions.Get(bizflow.ID, actionName)
                : SqlCommon.GetOne<BizflowAction>("SELECT TOP 1 * FROM Base_BizflowAction WHERE BizflowID=@p0 " +
                    "ORDER BY CASE WHEN BizEntityID=@p1 THEN 0 ELSE 1 END, OrderNo", bizflow.ID, bizEntityID);
            // A missing step means no instance row is inserted.
            if (a == null) return null;
            BizflowInstance i = new BizflowInstance { ID = SqlCommon.NewID(), BizflowID = bizflow.ID, BizEntityID = bizEntityID, KeyValue = keyValue,
                CommitUser = context.UserID, CommitDate = DateTime.Now };
            SqlCommon.Insert(InstanceTable, i);
            Start(i.ID, a, bizEntityID, keyValue);
            UpdateBizflowMessage(bizflow.ID, i.ID, bizEntityID, keyValue);
            return i.ID;
        }
        /// <summary>
        /// 每个操作人(同工作流)一条明细; 没有时一条, 操作人待选(UpdateBizflowOperator)
        /// </summary>
        private void Start(string id, BizflowAction a, string bizEntityID, string keyValue)
        {
            // The next Seq is the highest plus one, and 1 for a new instance. Every operator of
            // one step shares it, which GetBizflowState and UnProcessAction rely on.
            int seq = SqlCommon.ExecuteInt("SELECT COALESCE(MAX(Seq),0)+1 FROM " + DetailTable + " WHERE BizflowInstanceID=@p0", id);
            List<string> users = WorkflowInstanceManager.Operators(a.Users, a.Roles, null);
            // A null entry still gives the step one detail, with no operator yet.
            if (users.Count == 0) users.Add(null);
            foreach (string u in users)
                SqlCommon.Insert(DetailTable, new BizflowInstanceDetail { ID = SqlCommon.NewID(), BizflowInstanceID = id, ActionID = a.ID,
                    BizEntityID = bizEntityID, KeyValue = keyValue, UserID = u, Seq = seq, CreateDate = DateTime.Now });
        }
        /// <summary>
        /// 状态为 from 之一的实例设为 state, 未结束的明细设为 detail
        /// </summary>
        private bool SetState(string id, BizflowState state, BizflowActionState detail, string from)
        {
            // from is a SQL list of quoted state names. If no row is updated (wrong state or
            // missing instance), it returns false and leaves the details alone.
            if (SqlCommon.Execute("UPDATE " + InstanceTable + " SET State=@p0 WHERE ID=@p1 AND State IN (" + from + ")", state, id) == 0) return false;
            // Only open details are rewritten; processed ones keep their state.
            SqlCommon.Execute("UPDATE " + DetailTable +
                " SET BizflowActionState=@p0 WHERE BizflowInstanceID=@p1 AND BizflowActionState IN " + OpenStates, detail, id);
            return true;
        }
        private List<BizflowInstanceDetail> Details(string where, string id)
        {
            List<BizflowInstanceDetail> l = SqlCommon.GetList<BizflowInstanceDetail>("SELECT * FROM " + DetailTable + " WHERE " + where, id);
            // Each detail gets its step definition through GetSimple.
            foreach (BizflowInstanceDetail d in l) d.BizflowAction = actions.GetSimple(d.ActionID);
            return l;
        }
        private static void SetDetail(string id, string set, params object[] values)
        {
            // id goes first so it fills @p0 in the WHERE clause, and the set clause's values start
            // at @p1.
            List<object> ps = new List<object> { id };
            ps.AddRange(values);
            SqlCommon.Execute("UPDATE " + DetailTable + " SET " + set + " WHERE ID=@p0", ps.ToArray());
        }
        private static string Field(string column, string id)
        {
            object o = SqlCommon.ExecuteScalar("SELECT " + column + " FROM " + InstanceTable + " WHERE ID=@p0", id);
            // Null when no instance row has that ID.
            return o == null ? null : o.ToString();
        }
        private static string PrimaryTable(string bizEntityID)
        {
            // The code of the entity's primary data entity, used as the table name; null when none
            // is marked primary.
            return (string)SqlCommon.ExecuteScalar("SELECT e.Code FROM Base_BizData b JOIN Base_DataEntity e ON e.ID=b.DataEntityID " +
                "WHERE b.BizEntityID=@p0 AND b.IsPrimary=1", bizEntityID);
        }
        private static string AndCondition(string condition)
        {
            // The parentheses keep an OR inside condition from escaping the filters before it.
            return string.IsNullOrEmpty(condition) ? "" : " AND (" + condition + ")";
        }
        private static string Quote(string s)
        {
            // null becomes '' and single quotes are doubled, e.g. a'b becomes 'a''b'.
            return "'" + (s ?? "").Replace("'", "''") + "'";
        }
    }
}
