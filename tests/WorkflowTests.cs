using Pelleren.Business;
using Pelleren.DataAccess;
using Xunit;
using State = Pelleren.DataAccess.WorkflowActionState;

namespace Pelleren.Tests
{
    public class WorkflowTests
    {
        private readonly string workflowID;
        private readonly WorkflowInstanceManager sub, m1, m2;

        /// <summary>
        /// 请假 on entity E1: 部门 (user u1), then 经理 (role r1 = u2), whose refusal returns to 部门.
        /// </summary>
        public WorkflowTests()
        {
            TestDatabase.Create();
            new DatabaseManager().Execute("INSERT INTO Base_UserRole (UserID, RoleID) VALUES ('u2', 'r1')");
            workflowID = new WorkflowManager().Insert(new Workflow { Name = "请假", BizEntityID = "E1" }, "");
            new WorkflowActionManager().Insert(new WorkflowAction { WorkflowID = workflowID, Name = "部门", OrderNo = 1, Users = "u1" });
            new WorkflowActionManager().Insert(new WorkflowAction { WorkflowID = workflowID, Name = "经理", OrderNo = 2, Roles = "r1", ReturnAction = "部门" });
            sub = ManagerFor("u0");
            m1 = ManagerFor("u1");
            m2 = ManagerFor("u2");
        }

        private static WorkflowInstanceManager ManagerFor(string user)
        {
            WorkflowInstanceManager wi = new WorkflowInstanceManager();
            wi.SetContext(new CurrentContext { UserID = user });
            return wi;
        }

        private int StateOf(string key)
        {
            return sub.GetWorkflowState("E1", key);
        }

        private static void Process(WorkflowInstanceManager m, State state, string result)
        {
            Assert.True(m.ProcessAction(Assert.Single(m.GetAllProcessingWorkflow("")), state, result));
        }

        [Fact]
        public void RecordIsAgreedRefusedReturnedAndAgreedToTheEnd()
        {
            string id = sub.CommitRow("E1", "K1", "");
            Assert.ThrowsAny<System.Exception>(() => sub.CommitRow("E1", "K1", ""));
            ProcessingWorkflow p = Assert.Single(m1.GetAllProcessingWorkflowByUser("u1"));
            Assert.True(m1.ProcessAction(p, State.同意, "好"));
            Assert.False(m1.ProcessAction(p, State.同意, "好"));
            bool self;
            Assert.Equal(0, m2.GetWorkflowState("E1", "K1", out self));
            Assert.True(self);
            Process(m2, State.不同意, "不行");
            Process(m1, State.同意, "改好了");
            Process(m2, State.同意, "准");
            Assert.Equal((int)State.同意, StateOf("K1"));
            Assert.Equal("准", sub.GetMessage("E1", "K1"));
            WorkflowInstance wi = sub.GetWorkflowInstance(id);
            Assert.Equal(4, wi.Details.Count);
            Assert.Equal("拒绝\" Enabled=\"False", sub.GetWorkflowActionState(wi.Details, new WorkflowActionManager().Get(workflowID, "经理").ID));
            int total, real;
            Assert.Equal("不行", m2.GetProccessed("E1", "Result='不行'", "ProcessDate", 10, 1, out total, out real).Tables[0].Rows[0]["Result"]);
            Assert.Equal(2, total);
            Assert.Equal(1, real);
        }

        [Fact]
        public void SuspendHurryUndoReturnAbortAndPull()
        {
            string id = sub.CommitRow("E1", "K2", "请假");
            Assert.True(sub.SuspendWorkflow(id));
            Assert.Equal((int)State.挂起, StateOf("K2"));
            Assert.Empty(m1.GetAllProcessingWorkflow(""));
            Assert.True(sub.UnSuspendWorkflow(id));
            sub.SendHurryInfo(new WorkflowHurryInfo { WorkflowInstanceID = id, Content = "快" });
            Assert.Equal("快", Assert.Single(m1.GetHurryInfo(id)).Content);
            ProcessingWorkflow p = Assert.Single(m1.GetAllProcessingWorkflow(""));
            m1.ProcessAction(p, State.同意, "");
            Assert.True(m1.UnProcessAction(p));
            Assert.Empty(m2.GetAllProcessingWorkflow(""));
            sub.ProcessReturn("E1", "K2", "缺材料");
            Assert.Equal((int)State.不同意, StateOf("K2"));
            Assert.Equal("缺材料", sub.GetMessage("E1", "K2"));
            sub.CommitRow("E1", "K2", "");
            sub.AbortInstance("E1", "K2");
            Assert.Equal((int)State.中止, StateOf("K2"));
            sub.CommitRow("E1", "K2", "");
            sub.PullInstance("E1", "K2");
            Assert.Equal(2, sub.GetWorkflowInstances("E1", "K2").Count);
            Assert.Empty(m1.GetAllProcessingWorkflow(""));
        }

        [Fact]
        public void RightLevelsAndDefinitionRules()
        {
            Assert.Equal(1, m2.WorkflowRightLevel("E1"));
            Assert.Equal(0, sub.WorkflowRightLevel("E1"));
            new WorkflowRightManager().Insert(new WorkflowRight { WorkflowID = workflowID, RoleID = "r1", RightLevel = 2 });
            Assert.Equal(2, m2.WorkflowRightLevel("E1"));
            WorkflowManager wm = new WorkflowManager();
            Assert.Equal("工作流名称已存在", wm.CheckAdd(new Workflow { Name = "请假" }));
            string child = wm.Insert(new Workflow { Name = "子" }, workflowID);
            Assert.NotEqual("", wm.CheckDelete(workflowID));
            Assert.True(wm.Copy(workflowID, child));
            Assert.Equal("经理", new WorkflowActionManager().GetAll(child)[1].Name);
        }
    }
}
