/*
 * Runs a three-step business flow (申请, 审核, 批准) over an order table through one
 * BizflowInstanceManager, switching the current user between u1 and u2. The constructor builds the
 * rows the flow needs: T_Order with records k1 (50) and k2 (80), its data and business entities,
 * users u1 and u2, and u2's role r1. One test carries a record through rejection, resubmission and
 * completion and then checks its history, result and hurry message. The other test checks the
 * automatic start, suspension and the undo rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelleren.Business;
using Pelleren.DataAccess;
using Xunit;
using State = Pelleren.DataAccess.BizflowActionState;

namespace Pelleren.Tests
{
    public class BizflowTests
    {
        DatabaseManager db = new DatabaseManager();
        BizflowInstanceManager wi = new BizflowInstanceManager();
        Bizflow bf = new Bizflow { Name = "采购" };

        /// <summary>
        /// 订单 E1 (T_Order, 列 C1); 申请(u1, 自动完成) -> 审核(角色 r1: u2) -> 批准(u1)
        /// </summary>
        public BizflowTests()
        {
            TestDatabase.Create();
            foreach (string sql in new[] { "CREATE TABLE T_Order (ID nvarchar(50), Amount int)", "INSERT INTO T_Order VALUES ('k1', 50), ('k2', 80)",
                "INSERT INTO Base_DataEntity (ID, ParentID, Name, Code, EntityClass) VALUES ('D1', '', '订单', 'T_Order', 'BusinessEntity')",
                "INSERT INTO Base_DataColumn (ID, DataEntityID, Name, Code, DataType) VALUES ('C1', 'D1', '金额', 'Amount', 'Integer')",
                "INSERT INTO Base_BizEntity (ID, ParentID, Name, EntityClass) VALUES ('E1', '', '订单', 'BusinessEntity')",
                "INSERT INTO Base_BizData (ID, BizEntityID, DataEntityID, IsPrimary) VALUES ('B1', 'E1', 'D1', 1)",
                "INSERT INTO Base_User (ID, Name) VALUES ('u1', 'u1'), ('u2', 'u2')", "INSERT INTO Base_UserRole VALUES ('u2', 'r1')" })
                db.Execute(sql);
            new BizflowManager().Insert(bf, null);
            // Steps 0 and 2 go to u1. Step 1 has no user but role r1, which only u2 holds. Only
            // step 0 completes itself, and every step has the condition Amount>60.
            string[] names = { "申请", "审核", "批准" }, ops = { "u1", "", "u1" };
            for (int i = 0; i < 3; i++)
                new BizflowActionManager().Insert(new BizflowAction { BizflowID = bf.ID, Name = names[i], OrderNo = i, BizEntityID = "E1", Users = ops[i],
                    Roles = i == 1 ? "r1" : null, AutoComplete = i == 0, CompleteCondition = "Amount>60" });
        }

        /// <summary>
        /// Reuses the single manager and replaces its context, so every later call on wi acts as
        /// this user until the next switch.
        /// </summary>
        BizflowInstanceManager AsUser(string user)
        {
            wi.SetContext(new CurrentContext { UserID = user });
            return wi;
        }

        ProcessingBizflow Todo(string user, string condition = null)
        {
            // Single throws unless the user has exactly one pending step, so each call also checks
            // that count.
            return AsUser(user).GetAllProcessingBizflow(condition).Single();
        }

        [Fact]
        public void RecordPassesConditionReturnsAndCompletes()
        {
            Assert.True(wi.CommitRow("E1", "k1", bf, "审核"));
            // k1 has just been committed to the flow, so a second commit of k1 is refused.
            Assert.False(wi.CommitRow("E1", "k1", bf));
            Assert.Empty(AsUser("u1").GetAllProcessingBizflow());
            ProcessingBizflow pb = Todo("u2");
            string id = pb.BizflowInstanceID;
            Assert.Equal("审核", pb.ActionName);
            // The input value of column C1 for k1 is its Amount, 50.
            Assert.Equal(50, Convert.ToInt32(wi.GetBizflowActionInputValue(id, "E1", "C1")));
            Assert.StartsWith("不满足", wi.CheckCompleteCondition("Amount>100", pb));
            db.Execute("UPDATE T_Order SET Amount=150 WHERE ID='k1'");
            // 50 fails Amount>100; after the update to 150, the check passes and returns "".
            Assert.Equal("", wi.CheckCompleteCondition("Amount>100", pb));

            Assert.Equal(BizflowState.Processing, wi.ProcessAction(pb, State.拒绝, "重填", "E1", "k1", "申请"));
            Assert.Equal("申请", Todo("u1").ActionName);
            wi.ProcessAction(Todo("u1"), State.完成, "", "E1", "k1");
            wi.ProcessAction(Todo("u2"), State.完成, "", "E1", "k1");
            bool self;
            // After u1 resubmits and u2 approves, the next step 批准 belongs to u1, so the flow is
            // 处理中 and self is true.
            Assert.Equal(State.处理中, AsUser("u1").GetBizflowState(bf.ID, "E1", "k1", out self));
            Assert.True(self);
            Assert.Equal(BizflowState.Completed, wi.ProcessAction(Todo("u1"), State.完成, "同意", null, null));
            Assert.Equal(State.完成, wi.GetBizflowState(bf.ID, "E1", "k1"));
            Assert.Equal("同意", wi.GetBizflowResult(id));
            int total, real;
            Assert.Equal("同意", wi.GetProccessed("E1", "Result<>''", null, 1, 1, out total, out real).Tables[0].Rows[0]["Result"]);
            Assert.Equal(2, total);
            Assert.Equal(1, real);

            BizflowInstance inst = wi.GetBizflowInstance(id);
            // The record was committed directly at 审核, so the history starts there: 审核, the
            // rejection back to 申请, 审核 again, then 批准.
            Assert.Equal(new[] { "审核", "申请", "审核", "批准" }, inst.Details.Select(d => d.BizflowAction.Name));
            Assert.StartsWith("拒绝", wi.GetBizflowActionState(inst.Details, inst.Details[0].BizflowAction.ID));

            wi.SendHurryInfo(new BizflowHurryInfo { BizflowInstanceID = id, Content = "请尽快" }, new List<User> { new User { ID = "u2" } });
            Assert.Equal("u2", wi.GetHurryInfo(id).Single().UserID);
        }

        [Fact]
        public void AutoMoveSuspendAndUndo()
        {
            string id;
            // k1 (Amount 50) fails Amount>60, so it stays at 申请 for u1. k2 (Amount 80) passes the
            // self-completing first step and goes to 审核 for u2.
            Assert.Equal(BizflowState.Processing, AsUser("u1").processBizflow("E1", "k1", out id));
            Assert.Equal("申请", Todo("u1").ActionName);
            Assert.Equal(BizflowState.Processing, wi.processBizflow("E1", "k2", out id));
            ProcessingBizflow pb = Todo("u2");
            Assert.Equal(id, pb.BizflowInstanceID);
            Assert.Equal("该业务流已有实例, 不能删除", new BizflowManager().CheckDelete(bf.ID));

            Assert.True(wi.SuspendBizflow(id));
            Assert.Equal(State.挂起, wi.GetBizflowState(bf.ID, "E1", "k2"));
            // wi still acts as u2, and the suspended instance no longer appears among u2's pending
            // steps.
            Assert.Empty(wi.GetAllProcessingBizflow());
            Assert.True(wi.UnSuspendBizflow(id));

            wi.ProcessAction(Todo("u2"), State.完成, "", null, null);
            Assert.Equal("只能撤回本人已处理的步骤", AsUser("u1").UnProcessAction(pb, null, null));
            // Only u2, who completed 审核, may undo it, and the undo gives u2 back the same step.
            Assert.Equal("", AsUser("u2").UnProcessAction(pb, null, null));
            Assert.Equal(pb.ID, Todo("u2").ID);
            wi.ProcessAction(pb, State.完成, "", null, null);
            Assert.Equal(BizflowState.Processing, wi.processBizflow("E1", "k2", out id));
            // u1 also has k1's 申请 pending, so the condition narrows the list to k2. Once 批准 is
            // done, u2's undo is refused.
            wi.ProcessAction(Todo("u1", "KeyValue='k2'"), State.完成, "", null, null);
            Assert.Equal("后续步骤已处理, 不能撤回", AsUser("u2").UnProcessAction(pb, null, null));
        }
    }
}
