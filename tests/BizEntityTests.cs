/*
 * Exercises the business-entity managers against a fresh test database, with an entity named 销售订单
 * that the constructor inserts and every test reuses. One test builds a master/detail entity with
 * its columns and checks page groups, per-user column order, column rights and the delete checks.
 * The others check that personal filters, print templates and saved UI layouts are read back as
 * they were stored.
 */
using System.Collections.Generic;
using System.Linq;
using Pelleren.Business;
using Pelleren.DataAccess;
using Xunit;

namespace Pelleren.Tests
{
    public class BizEntityTests
    {
        BizEntityManager bem;
        string beID;

        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own database and
        /// entity.
        /// </summary>
        public BizEntityTests()
        {
            TestDatabase.Create();
            bem = new BizEntityManager();
            BizEntity be = new BizEntity { Name = "销售订单", EntityClass = EntityClasses.BusinessEntity };
            bem.Insert(be, "");
            beID = be.ID;
        }

        [Fact]
        public void BusinessEntityOverMasterAndDetail()
        {
            BizDataManager bdm = new BizDataManager();
            BizColumnManager bcm = new BizColumnManager();
            DataColumnManager dcm = new DataColumnManager();
            DataEntityManager dem = new DataEntityManager();
            string order = dem.Insert(new DataEntity { Name = "订单", Code = "T_Order", EntityClass = EntityClasses.BusinessEntity }, "");
            string line = dem.Insert(new DataEntity { Name = "明细", Code = "T_Line", EntityClass = EntityClasses.BusinessEntity }, "");
            DataColumn no = new DataColumn { DataEntityID = order, Name = "No", Code = "No" };
            DataColumn join = new DataColumn { DataEntityID = line, Name = "O", Code = "O", RsEntity = order };
            dcm.Insert(no);
            // Only No and O were inserted, so these lookups rely on inserting a data entity also
            // giving it an ID column.
            string idCol = dcm.GetByCode(order, "ID").ID, item = dcm.GetByCode(line, "ID").ID;
            BizData master = bdm.Insert(new BizData { BizEntityID = beID, DataEntityID = order, IsPrimary = true });
            BizData detail = new BizData { BizEntityID = beID, DataEntityID = line, OrderNo = 1 };
            // The detail is rejected until the line entity has a column whose RsEntity is the
            // order entity, which the next insert adds.
            Assert.Equal("明细数据实体没有参照主数据实体的列", bdm.CheckAdd(detail));
            dcm.Insert(join);
            Assert.Equal("", bdm.CheckAdd(detail));
            bdm.Insert(detail);
            string id = bcm.Insert(new BizColumn { BizEntityID = beID, BizDataID = master.ID, DataColumnID = idCol, InList = true, OrderNo = 1 });
            bcm.Insert(new BizColumn { BizEntityID = beID, BizDataID = master.ID, DataColumnID = no.ID, InCard = true, PageGroup = "基本", OrderNo = 2 });
            bcm.Insert(new BizColumn { BizEntityID = beID, BizDataID = detail.ID, DataColumnID = item, InCard = true });
            BizInstance bi = new BizInstance();
            Assert.Equal(master.ID, bi.GetPrimaryDataEntity(beID).ID);
            // The ID column has no PageGroup and No is in 基本, so the groups expected are "" and
            // "基本".
            Assert.Equal(new[] { "", "基本" }, bi.GetPageGroup(beID, bcm.GetPrimaryEntityColumn(beID)));
            // Saving the columns in reverse for u1 makes u1's order No then ID, while the shared
            // order stays unchanged.
            bcm.SaveCustom(master.ID, bcm.GetAll(master.ID).Reverse().ToList(), "u1", beID);
            Assert.Equal(new[] { no.ID, idCol }, bcm.GetAll(master.ID, "u1").Select(c => c.DataColumnID));
            bcm.SetContext(new CurrentContext { RoleDataRight = new List<RoleDataRight> { new RoleDataRight { BizColumnID = id } } });
            // The right names the ID column's BizColumn, and the test expects that column to be
            // left out.
            Assert.Equal(new[] { no.ID }, bcm.GetAllForRight(master.ID).Select(c => c.DataColumnID));
            Assert.Equal("请先删除明细业务数据", bdm.CheckDelete(master.ID));
            Pelleren.SqlServer.SqlCommon.Execute("INSERT INTO T_Order (ID) VALUES ('1')");
            // Once T_Order holds a row, the entity can no longer be deleted.
            Assert.Equal("业务实体已有记录, 不能删除", bem.CheckDelete(beID));
            bdm.Insert(new BizData { BizEntityID = beID, DataEntityID = order, IsPrimary = true });
            // A second primary BizData is added, and the detail is still the only sub-entry
            // returned.
            Assert.Equal(new[] { detail.ID }, bdm.GetAllSub(beID).Select(d => d.ID));
            bem.Delete(beID);
            // Deleting the entity also removes the master's columns.
            Assert.Empty(bcm.GetAll(master.ID));
        }

        [Fact]
        public void PersonalFiltersAndPrintTemplatesRoundTrip()
        {
            bem.SetContext(new CurrentContext { UserID = "u1" });
            PersonalFilter pf = bem.GetOnePersonalFilter(bem.AddPersonalFilter(new PersonalFilter { BizEntityID = beID, Filter = "[订单].[No]='1'" }));
            pf.IsCurrent = true;
            bem.UpdatePersonalFilter(pf);
            bem.AddPersonalFilter(new PersonalFilter { BizEntityID = beID });
            // Only the filter marked IsCurrent is returned, not the second filter added after it.
            Assert.Equal(pf.Filter, bem.GetCurrentPersonalFilter(beID).Single().Filter);
            PrintTemplate pt = new PrintTemplate { BizEntityID = beID, Name = "发货单" };
            bem.AddPrintTemplate(pt);
            bem.SavePrintTemplate(pt.ID, new byte[] { 1, 2 });
            string file = System.IO.Path.GetTempFileName();
            bem.GetPrintTemplateFile(pt.ID, file);
            Assert.Equal(new byte[] { 1, 2 }, System.IO.File.ReadAllBytes(file));
        }

        public class Box { public string Text { get; set; } public int Width { get; set; } public int Other { get; set; } }

        [Fact]
        public void UILayoutIsSavedAndReadBack()
        {
            Box box = new Box();
            BizEntityUIManager.UnListStream(box, (object[])BizEntityUIManager.ListStream(new Box { Text = "标题", Width = 80, Other = 5 }));
            // Other goes in as 5 and comes back as 0, so the test expects only Text and Width to
            // survive the round trip.
            Assert.Equal(new object[] { "标题", 80, 0 }, new object[] { box.Text, box.Width, box.Other });
            BizEntityUIManager uim = new BizEntityUIManager();
            uim.Insert(new BizEntityUI { BizEntityID = beID, BizDataID = "d", ControlID = "p", Visible = true, Property = new byte[] { 9 } });
            uim.Insert(new BizEntityUI { BizEntityID = beID, BizDataID = "d", ControlID = "h" });
            Assert.Equal(new[] { "p", "h" }, uim.GetAllControlForDesign(beID, "d").Select(c => c.ControlID));
            // The design listing gives both controls in insertion order, and GetAllControl gives
            // only p, the one marked Visible.
            Assert.Equal(new byte[] { 9 }, uim.GetAllControl(beID, "d").Single().Property);
            uim.Delete(beID, "d");
            Assert.False(uim.HasCustom(beID, "d"));
        }
    }
}
