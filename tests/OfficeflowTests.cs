/*
 * Walks one officeflow document through its actions, using OfficeflowInstanceManager instances
 * bound to different users via SetContext. ManagerFor builds such a manager. Process asserts that
 * the user has exactly one pending item, sets its state and submits it. The test covers
 * attachments, the uncommitted list, sending back and committing again, and extra signers added in
 * series and in parallel.
 */
using System.Collections.Generic;
using Pelleren.Business;
using Pelleren.DataAccess;
using Xunit;
using State = Pelleren.DataAccess.EnumOfficeflowActionState;

namespace Pelleren.Tests
{
    public class OfficeflowTests
    {
        /// <summary>
        /// u2 and u3 are added as extra signers to both actions.
        /// </summary>
        private readonly List<string> signUsers = new List<string> { "u2", "u3" };

        public OfficeflowTests()
        {
            TestDatabase.Create();
        }

        private static OfficeflowInstanceManager ManagerFor(string user)
        {
            OfficeflowInstanceManager oi = new OfficeflowInstanceManager();
            oi.SetContext(new CurrentContext { UserID = user });
            return oi;
        }

        private static void Process(string user, State state, string returnTo)
        {
            // Assert.Single both checks that exactly one item is pending and returns it.
            ProcessingOfficeflow p = Assert.Single(ManagerFor(user).GetAllProcessingOfficeflow());
            p.State = state;
            Assert.True(ManagerFor(user).ProcessAction(p, returnTo));
        }

        [Fact]
        public void DocumentIsCoSignedInSeriesThenInParallelToTheEnd()
        {
            OfficeflowManager om = new OfficeflowManager();
            Officeflow of = new Officeflow { Title = "通知", CreateUser = "d0", BizEntityID = "E1", KeyValue = "K1" };
            string id = om.Insert(of);
            new OfficeflowActionManager().Insert(new OfficeflowAction { OfficeflowID = id, Name = "审核", OrderNo = 1, Users = "u1" });
            new OfficeflowActionManager().Insert(new OfficeflowAction { OfficeflowID = id, Name = "签发", OrderNo = 2, Users = "u4" });
            OfficeflowInstanceManager d0 = ManagerFor("d0");
            Assert.True(d0.InsertAttach(new OfficeflowAttach { OfficeflowID = id, FileName = "a.txt", Content = new byte[] { 1, 2 } }));
            Assert.Equal(new byte[] { 1, 2 }, d0.GetAttach(Assert.Single(d0.GetAllAttach(id)).ID).Content);
            int t, r;
            Assert.Single(d0.GetUnCommited("", "", "", 10, 1, out t, out r).Tables[0].Rows);
            // Committing removes the document from the creator's uncommitted list.
            Assert.True(d0.Commit(id));
            Assert.Empty(d0.GetUnCommited("", "", "", 10, 1, out t, out r).Tables[0].Rows);
            // u1 sends the document back, so the creator has to commit it again.
            Process("u1", State.Backed, "");
            Assert.True(d0.Commit(id));
            // Passing true adds the signers in series. u2 gets the item only after u1 agrees, and
            // u3 only after u2, which is why u3 sees nothing at first.
            Assert.True(om.AddSign("审核", of, signUsers, true));
            Process("u1", State.Agreed, "");
            Assert.Empty(ManagerFor("u3").GetAllProcessingOfficeflow());
            Process("u2", State.Agreed, "");
            Process("u3", State.Agreed, "");
            // After the last serial signer, the document reaches u4 at 签发 and is listed under
            // business entity E1.
            Assert.Single(ManagerFor("u4").GetProccessing("E1", "", "", 10, 1, out t, out r).Tables[0].Rows);
            // Passing false adds the signers in parallel. Once u4 agrees, u3 already has the item
            // alongside u2, and the instance stays Untreated until both have agreed.
            Assert.True(om.AddSign("签发", of, signUsers, false));
            Process("u4", State.Agreed, "");
            Assert.Single(ManagerFor("u3").GetAllProcessingOfficeflow());
            Process("u2", State.Agreed, "");
            Assert.Equal(State.Untreated, d0.GetOfficeflowInstance(id).State);
            Process("u3", State.Agreed, "");
            Assert.Equal(State.Agreed, d0.GetOfficeflowInstance(id).State);
            // u2 took part in both actions, so it has two processed items.
            Assert.Equal(2, ManagerFor("u2").GetAllProcessedOfficeflow().Count);
        }
    }
}
