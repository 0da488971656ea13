/*
 * Exercises multi-table editing of the order fixture through BizInstance: inserting a master with
 * detail lines, updating with row versions and line deletions, blocking edits while workflow or
 * bizflow instances are open, document codes built from column code rules, approval rules, and
 * validation messages. Every test works through a Records instance, whose constructor creates a
 * fresh database. Because xUnit makes a new class instance per test, no test sees another test's
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelleren.Business;
using Pelleren.DataAccess;
using Xunit;
using DataColumn = Pelleren.DataAccess.DataColumn;
using DataRow = Pelleren.DataAccess.DataRow;

namespace Pelleren.Tests
{
    public class RecordEditTests
    {
        Records r = new Records();

        /// <summary>
        /// Wraps each item name into one detail row of the order-line entity with 品名 set. The outer
        /// list holds a single detail table, so Lines("螺丝", "螺母") gives one table with two rows.
        /// </summary>
        List<List<List<DataColumn>>> Lines(params string[] items)
        {
            return new List<List<List<DataColumn>>> { items.Select(i => r.Values(r.Line, "品名", i)).ToList() };
        }

        [Fact]
        public void MasterAndDetailsWithVersion()
        {
            // keys returns the inserted detail rows, indexed by detail table and then by line.
            string id = r.Bi.InsertMultiTable(r.OrderBE, r.Values(r.Order, "单号", "A1", "金额", "12.5"), Lines("螺丝", "螺母"), "", null, null, out var keys);
            Assert.Equal(12.5m, Convert.ToDecimal(r.Bi.GetData(r.OrderBE, id).Tables[0].Rows[0]["金额"]));

            var lines = Lines("垫片");
            // Giving the new line the ID of an inserted line makes the update rewrite that row as
            // 垫片. keys[0][0] is passed as the row to delete, so afterwards 垫片 is the only line
            // left.
            lines[0][0].First(c => c.Code == "ID").Value = keys[0][1].ID;
            var master = r.Values(r.Order, "单号", "A1", "金额", "20");
            // OldValue carries the amount before the edit, 12.5, alongside the new value 20.
            master.First(c => c.Name == "金额").OldValue = "12.5";
            r.Bi.UpdateMultiTable(r.OrderBE, master, id, lines, new List<DataRow> { keys[0][0] }, null, null);
            Assert.Equal(new[] { "垫片" }, r.Bi.GetSubData(r.OrderBE, r.Detail, id).Tables[0].Rows.Cast<System.Data.DataRow>().Select(x => x["品名"]));
            // The successful update raised the master's update version to 1, which CheckUpdate
            // below compares against.
            Assert.Equal(1, r.Bi.GetRowUpdateVersion(r.Order, id));
            r.Bi.Execute("INSERT INTO Base_WorkflowInstance (ID,WorkflowID,BizEntityID,KeyValue,State,CommitDate) VALUES ('w','w','" + r.OrderBE + "','" + id + "','处理中','2026-01-01')");
            // An open workflow instance (state 处理中) blocks editing even at the current version 1.
            // Passing true as the last argument skips that block, and the stale version 0 gives a
            // message containing 修改.
            Assert.Contains("流程", r.Bi.CheckUpdate(r.OrderBE, id, 1));
            Assert.Equal("", r.Bi.CheckUpdate(r.OrderBE, id, 1, true));
            Assert.Contains("修改", r.Bi.CheckUpdate(r.OrderBE, id, 0));
            r.Bi.Execute("UPDATE Base_WorkflowInstance SET State='同意'");
            // Once the workflow state becomes 同意, editing is allowed again. A Suspended bizflow
            // instance on the same record then blocks it anew.
            Assert.Equal("", r.Bi.CheckUpdate(r.OrderBE, id, 1));
            r.Bi.Execute("INSERT INTO Base_BizflowInstance (ID,BizEntityID,KeyValue,State) VALUES ('b','" + r.OrderBE + "','" + id + "','Suspended')");
            Assert.Contains("流程", r.Bi.CheckUpdate(r.OrderBE, id, 1));

            // Deleting the master also removes its detail lines.
            Assert.True(r.Bi.Delete(r.Order, id, null, null));
            Assert.Empty(r.Bi.GetSubData(r.OrderBE, r.Detail, id).Tables[0].Rows);
        }

        [Fact]
        public void DocumentCodes()
        {
            var dcm = new DataColumnManager();
            string no = dcm.GetByName("订单", "单号").ID;
            int n = 0;
            // Three code rules on the order's 单号 column, applied in OrderNo sequence: the literal
            // SO, a three-digit serial, then the year as -yyyy. The first code under the Year rule
            // is therefore SO001 followed by the current year.
            foreach (string[] a in new[] { new[] { "Text", "SO" }, new[] { "Serial", "3" }, new[] { "Date", "-yyyy" } })
                dcm.InsertCodeRule(new DataColumnCodeRule { DataColumnID = no, OrderNo = n++, RuleType = a[0], RuleValue = a[1] });
            string y = "-" + DateTime.Now.Year;
            // With IncreaseRules.Year each NewDocCode call takes the next serial, and GetDocCode
            // returns the following code, SO003. IncreaseRules.None keeps its own counter, so it
            // starts again at SO001.
            Assert.Equal("SO001" + y, r.Bi.NewDocCode(r.Master.ID, "No", IncreaseRules.Year, null));
            Assert.Equal("SO002" + y, r.Bi.NewDocCode(r.Master.ID, "No", IncreaseRules.Year, null));
            Assert.Equal("SO003" + y, r.Bi.GetDocCode(r.Master.ID, "No", IncreaseRules.Year, null));
            Assert.Equal("SO001" + y, r.Bi.NewDocCode(r.Master.ID, "No", IncreaseRules.None, null));
            r.Add("X0007", null, 1);
            // The table-and-prefix overload derives the next code from the stored X0007: the
            // prefix X plus the next number padded to four digits gives X0008.
            Assert.Equal("X0008", r.Bi.NewDocCode("T_Order", "No", "X", 4));
        }

        [Fact]
        public void MasterWithDetailsCanBeDeleted()
        {
            string id = r.Bi.InsertMultiTable(r.OrderBE, r.Values(r.Order, "单号", "A1"), Lines("螺丝", "螺母"), "", null, null);
            // CheckDelete returns an empty message when nothing blocks deletion. The delete then
            // also clears both detail lines.
            Assert.Equal("", r.Bi.CheckDelete(r.OrderBE, id));
            Assert.True(r.Bi.Delete(r.Order, id, null, null));
            Assert.Empty(r.Bi.GetData(r.OrderBE).Tables[0].Rows);
            Assert.Empty(r.Bi.GetSubData(r.OrderBE, r.Detail, id).Tables[0].Rows);
        }

        [Fact]
        public void DocumentCodeTakenBeforeSavingIsKept()
        {
            var dcm = new DataColumnManager();
            DataColumn name = dcm.GetByName("客户", "名称");
            // The column is read twice so that one copy can be changed and the unchanged copy
            // passed to Update alongside it.
            DataColumn auto = dcm.GetByName("客户", "名称");
            auto.AutoIncrease = true;
            dcm.Update(auto, name);
            // The code taken before saving, 0001, becomes the first customer's name. The second
            // customer, saved with an empty name, receives the next code 0002, so the taken code
            // is neither reissued nor replaced.
            string code = r.Bi.NewDocCode(r.Bi.GetPrimaryDataEntity(r.CustomerBE).ID, "Name", IncreaseRules.None, null);
            r.Customer1(code);
            r.Customer1("");
            var names = r.Bi.GetData(r.CustomerBE).Tables[0].Rows.Cast<System.Data.DataRow>().Select(x => x["名称"]).OrderBy(x => x);
            Assert.Equal(new[] { "0001", "0002" }, names);
        }

        [Fact]
        public void ApprovalRules()
        {
            // The order is created while the constructor's admin context is active, so admin is
            // its creator.
            string id = r.Add("A", null, 1);
            foreach (string p in new[] { "ApproveMustNotEqualsCreator", "CancelMustEqualsApprover" })
                new SysParaManager().Save(new SysPara { Name = p, Value = "是" });
            // SetUser rebuilds the context and rereads system parameters, so the two rules saved
            // above take effect only from this call on. Admin, as creator, may not approve, but
            // bob may, and an approved record can no longer be edited.
            r.SetUser("admin");
            Assert.Contains("制单人", r.Bi.ApproveValid(r.OrderBE, id));
            r.SetUser("bob");
            Assert.Equal("", r.Bi.ApproveRecord(r.OrderBE, id));
            Assert.Contains("审核", r.Bi.CheckUpdate(r.OrderBE, id, 0));
            // With CancelMustEqualsApprover on, only bob, who approved, may cancel. After
            // cancelling, the record reads as not approved.
            r.SetUser("admin");
            Assert.Contains("弃审人", r.Bi.CancelApproveValid(r.OrderBE, id));
            r.SetUser("bob");
            Assert.Equal("", r.Bi.CancelApproveValid(r.OrderBE, id));
            Assert.True(r.Bi.CancelApproveRecord(r.OrderBE, id));
            Assert.False(r.Bi.RecordHasApproved(r.OrderBE, id));
        }

        [Fact]
        public void CheckValidAndCheckDelete()
        {
            string c = r.Customer1("甲");
            r.Add("A", c, 1);
            // Order A already exists, the amount is negative, and 日期 is left empty but made
            // required, so three checks fail.
            var list = r.Values(r.Order, "单号", "A", "金额", "-1");
            list.First(x => x.Name == "日期").AllowNull = false;
            r.Bi.Execute("INSERT INTO Base_BizRule (ID, BizDataID, Expression, Message) VALUES ('1', '" + r.Master.ID + "', '[订单].[金额] >= 0', '金额不能为负')");
            // The messages come concatenated in this order: uniqueness, required value, then the
            // Message of the Base_BizRule row.
            Assert.Equal("数据项 <单号> 不能重复，必须是唯一值!数据项 <日期> 不能为空！ 金额不能为负", Check.CheckValid(r.Bi, list, EditModes.ADDNEW, r.Master.ID, ""));
            // A new number with a positive amount passes, because the 日期 column of this fresh list
            // still allows null.
            Assert.Equal("", Check.CheckValid(r.Bi, r.Values(r.Order, "单号", "B", "金额", "5"), EditModes.ADDNEW, r.Master.ID, ""));
            // The customer cannot be deleted while order A refers to it.
            Assert.Contains("使用", r.Bi.CheckDelete(r.CustomerBE, c));
            DataColumn customer = r.Values(r.Order, "客户", c).First(x => x.Name == "客户");
            // Marking the reference column unique makes the single-column EDIT check report that
            // customer 甲 is already used by order A.
            customer.IsUnique = true;
            Assert.Contains("不能重复", Check.CheckValid(r.Bi, customer, EditModes.EDIT, r.Master.ID));
        }
    }
}
