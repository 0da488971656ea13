using System.Collections.Generic;
using Pelleren.Business;
using Pelleren.DataAccess;
using Xunit;
using S = Pelleren.DataAccess.EnumOfficeflowActionState;

namespace Pelleren.Tests
{
    public class OfficeflowTests
    {
        private readonly List<string> us = new List<string> { "u2", "u3" };

        public OfficeflowTests()
        {
            TestDatabase.Create();
        }

        private static OfficeflowInstanceManager Oi(string user)
        {
            OfficeflowInstanceManager oi = new OfficeflowInstanceManager();
            oi.SetContext(new CurrentContext { UserID = user });
            return oi;
        }

        private static void Process(string user, S state, string returnTo)
        {
            ProcessingOfficeflow p = Assert.Single(Oi(user).GetAllProcessingOfficeflow());
            p.State = state;
            Assert.True(Oi(user).ProcessAction(p, returnTo));
        }

        [Fact]
        public void DocumentIsCoSignedInSeriesThenInParallelToTheEnd()
        {
            OfficeflowManager om = new OfficeflowManager();
            Officeflow of = new Officeflow { Title = "通知", CreateUser = "d0", BizEntityID = "E1", KeyValue = "K1" };
            string id = om.Insert(of);
            new OfficeflowActionManager().Insert(new OfficeflowAction { OfficeflowID = id, Name = "审核", OrderNo = 1, Users = "u1" });
            new OfficeflowActionManager().Insert(new OfficeflowAction { OfficeflowID = id, Name = "签发", OrderNo = 2, Users = "u4" });
            OfficeflowInstanceManager d0 = Oi("d0");
            Assert.True(d0.InsertAttach(new OfficeflowAttach { OfficeflowID = id, FileName = "a.txt", Content = new byte[] { 1, 2 } }));
            Assert.Equal(new byte[] { 1, 2 }, d0.GetAttach(Assert.Single(d0.GetAllAttach(id)).ID).Content);
            int t, r;
            Assert.Single(d0.GetUnCommited("", "", "", 10, 1, out t, out r).Tables[0].Rows);
            Assert.True(d0.Commit(id));
            Assert.Empty(d0.GetUnCommited("", "", "", 10, 1, out t, out r).Tables[0].Rows);
            Process("u1", S.Backed, "");
            Assert.True(d0.Commit(id));
            Assert.True(om.AddSign("审核", of, us, true));
            Process("u1", S.Agreed, "");
            Assert.Empty(Oi("u3").GetAllProcessingOfficeflow());
            Process("u2", S.Agreed, "");
            Process("u3", S.Agreed, "");
            Assert.Single(Oi("u4").GetProccessing("E1", "", "", 10, 1, out t, out r).Tables[0].Rows);
            Assert.True(om.AddSign("签发", of, us, false));
            Process("u4", S.Agreed, "");
            Assert.Single(Oi("u3").GetAllProcessingOfficeflow());
            Process("u2", S.Agreed, "");
            Assert.Equal(S.Untreated, d0.GetOfficeflowInstance(id).State);
            Process("u3", S.Agreed, "");
            Assert.Equal(S.Agreed, d0.GetOfficeflowInstance(id).State);
            Assert.Equal(2, Oi("u2").GetAllProcessedOfficeflow().Count);
        }
    }
}
