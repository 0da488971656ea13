using System.Collections.Generic;
using System.Linq;
using Pelleren.Business;
using Pelleren.DataAccess;
using Xunit;
using DataColumn = Pelleren.DataAccess.DataColumn;

namespace Pelleren.Tests
{
    public class BizEntityTests
    {
        BizEntityManager bem;
        BizDataManager bdm;
        BizColumnManager bcm;
        DataColumnManager dcm;
        string order, line, beID;

        public BizEntityTests()
        {
            TestDatabase.Create();
            bem = new BizEntityManager();
            bdm = new BizDataManager();
            bcm = new BizColumnManager();
            dcm = new DataColumnManager();
            DataEntityManager dem = new DataEntityManager();
            order = dem.Insert(new DataEntity { Name = "订单", Code = "T_Order", EntityClass = EntityClasses.BusinessEntity }, "");
            line = dem.Insert(new DataEntity { Name = "订单明细", Code = "T_Line", EntityClass = EntityClasses.BusinessEntity }, "");
            BizEntity be = new BizEntity { Name = "销售订单", EntityClass = EntityClasses.BusinessEntity };
            Assert.Equal("", bem.CheckAdd(be));
            bem.Insert(be, "");
            beID = be.ID;
        }

        string Column(string entityID, string code)
        {
            DataColumn dc = new DataColumn { DataEntityID = entityID, Name = code, Code = code, DataType = DataTypes.VarChar, AllowNull = true };
            dcm.Insert(dc);
            return dc.ID;
        }

        [Fact]
        public void BusinessEntityOverMasterAndDetail()
        {
            string no = Column(order, "No"), item = Column(line, "Item");
            BizData master = bdm.Insert(new BizData { BizEntityID = beID, DataEntityID = order, Name = "订单", IsPrimary = true });
            BizData detail = new BizData { BizEntityID = beID, DataEntityID = line, Name = "明细", OrderNo = 1 };
            Assert.Equal("明细数据实体没有参照主数据实体的列", bdm.CheckAdd(detail));
            dcm.Insert(new DataColumn { DataEntityID = line, Name = "订单", Code = "OrderID", DataType = DataTypes.VarChar, RsEntity = order });
            Assert.Equal("", bdm.CheckAdd(detail));
            bdm.Insert(detail);
            Assert.Equal("业务实体已有主业务数据", bdm.CheckAdd(new BizData { BizEntityID = beID, DataEntityID = "x", IsPrimary = true }));

            string idCol = dcm.GetByCode(order, "ID").ID, id = bcm.Insert(new BizColumn { BizEntityID = beID, BizDataID = master.ID, DataColumnID = idCol, InList = true, OrderNo = 1 });
            bcm.Insert(new BizColumn { BizEntityID = beID, BizDataID = master.ID, DataColumnID = no, InCard = true, InList = true, PageGroup = "基本", OrderNo = 2, DefaultValue = "SO" });
            bcm.Insert(new BizColumn { BizEntityID = beID, BizDataID = detail.ID, DataColumnID = item, InCard = true, PageGroup = "明细" });
            Assert.Equal("数据列已在业务数据中", bcm.CheckAdd(new BizColumn { BizDataID = master.ID, DataColumnID = no }));
            Assert.Equal("数据列不属于业务数据的数据实体", bcm.CheckAdd(new BizColumn { BizDataID = master.ID, DataColumnID = item }));
            Assert.Equal("ID列不能删除", bcm.CheckDelete(id));

            BizInstance bi = new BizInstance();
            Assert.Equal(master.ID, bi.GetPrimaryDataEntity(beID).ID);
            Assert.Equal(new[] { "", "基本" }, bi.GetPageGroup(beID, bcm.GetPrimaryEntityColumn(beID)));
            Assert.Equal(new[] { "ID", "No" }, bdm.ColumnInList(beID).Tables[0].Rows.Cast<System.Data.DataRow>().Select(r => (string)r["Code"]));
            Assert.Equal(detail.ID, bdm.GetAllSub(beID).Single().ID);
            Assert.Equal("SO", bcm.GetBizDefaultValue(beID, no));
            Assert.Equal(beID, bem.GetBizEntity(order).ID);

            bcm.SaveCustom(master.ID, bcm.GetAll(master.ID).Reverse().ToList(), "u1", beID);
            Assert.True(bcm.HasCustomColumn(beID, "u1"));
            Assert.Equal(new[] { no, idCol }, bcm.GetAll(master.ID, "u1").Select(c => c.DataColumnID));
            Assert.Equal(new[] { idCol, no }, bcm.GetAll(master.ID, "u2").Select(c => c.DataColumnID));
            bcm.SetContext(new CurrentContext { RoleDataRight = new List<RoleDataRight> { new RoleDataRight { BizColumnID = id, AllowRead = false } } });
            Assert.Equal(new[] { no }, bcm.GetAllForRight(master.ID).Select(c => c.DataColumnID));
            Assert.True(bcm.DeleteCustom(beID, "u1"));
            Assert.False(bcm.HasCustomColumn(beID, "u1"));

            Assert.Equal("请先删除明细业务数据", bdm.CheckDelete(master.ID));
            Pelleren.SqlServer.SqlCommon.Execute("INSERT INTO T_Order (ID) VALUES ('1')");
            Assert.Equal("业务实体已有记录, 不能删除", bem.CheckDelete(beID));
            Assert.Equal("数据实体已被业务实体[销售订单]使用", new DataEntityManager().CheckDelete(order));
            BizEntity copy = new BizEntity { Name = "副本" };
            bem.Insert(copy, beID);
            Assert.True(bem.CopyBizEntity(beID, copy.ID));
            Assert.Equal(2, bdm.GetAll(copy.ID).Count);
            Assert.Equal(copy.ID, bem.GetAllChild("").Last().ID);
            Assert.True(bem.Delete(beID));
            Assert.Empty(bcm.GetAll(master.ID));
        }

        [Fact]
        public void FiltersTemplatesAndCustomPropertiesRoundTrip()
        {
            bem.SetContext(new CurrentContext { UserID = "u1" });
            string f1 = bem.AddPersonalFilter(new PersonalFilter { BizEntityID = beID, Name = "我的", Filter = "[订单].[No] like 'S%'" });
            PersonalFilter pf = bem.GetOnePersonalFilter(f1);
            Assert.Equal("u1", pf.UserID);
            pf.IsCurrent = true;
            bem.UpdatePersonalFilter(pf);
            bem.AddPersonalFilter(new PersonalFilter { BizEntityID = beID, Name = "其他" });
            Assert.Equal(2, bem.GetPersonalFilter(beID).Count);
            Assert.Equal(f1, bem.GetCurrentPersonalFilter(beID).Single().ID);
            bem.DeletePersonalFilter(beID);
            Assert.Empty(bem.GetPersonalFilter(beID));

            PrintTemplate pt = new PrintTemplate { BizEntityID = beID, Name = "发货单" };
            Assert.True(bem.AddPrintTemplate(pt));
            Assert.True(bem.SavePrintTemplate(pt.ID, new byte[] { 1, 2, 3 }));
            string file = System.IO.Path.GetTempFileName();
            bem.GetPrintTemplateFile(pt.ID, file);
            Assert.Equal(new byte[] { 1, 2, 3 }, System.IO.File.ReadAllBytes(file));
            Assert.Equal("发货单", bem.GetAllPrintTemplate(beID).Single().Name);
            Assert.False(bem.HasTemplete(beID));
            Assert.True(bem.SaveTemplete(beID, file));
            Assert.Equal(new byte[] { 1, 2, 3 }, bem.GetTemplete(beID));
            Assert.True(bem.DeletePrintTemplate(pt.ID));

            bem.SaveBizEntityCustom(new BizEntityCustom { BizEntityID = beID, PropertyName = "Color", PropertyValue = "Red" });
            bem.SaveBizEntityCustom(new BizEntityCustom { BizEntityID = beID, PropertyName = "Color", PropertyValue = "Blue" });
            Assert.Equal("Blue", bem.GetBizEntityCustom(beID).Single().PropertyValue);
            bem.SaveFilter(beID, "[订单].[No]<>''");
            Assert.Equal("[订单].[No]<>''", bem.GetFilter(beID));
            new LogManager().RegisterLog("u1", "", "销售订单", "打开", "", "");
            Assert.Equal(beID, bem.GetRecentlyUse("u1", 3).Rows[0]["ID"]);
        }

        public class Box { public string Name { get; set; } public string Text { get; set; } public int Width { get; set; } public int Height { get; set; } public int Other { get; set; } }

        [Fact]
        public void UILayoutIsSavedAndReadBack()
        {
            object[] values = (object[])BizEntityUIManager.ListStream(new Box { Name = "b1", Text = "标题", Width = 80, Height = 20, Other = 5 });
            Box box = new Box();
            BizEntityUIManager.UnListStream(box, values);
            Assert.Equal(new object[] { "b1", "标题", 80, 20, 0 }, new object[] { box.Name, box.Text, box.Width, box.Height, box.Other });

            BizEntityUIManager uim = new BizEntityUIManager();
            Assert.False(uim.HasCustom(beID, "d1"));
            uim.Insert(new BizEntityUI { BizEntityID = beID, BizDataID = "d1", ControlID = "panel", Visible = true, Property = new byte[] { 9 } });
            uim.Insert(new BizEntityUI { BizEntityID = beID, BizDataID = "d1", ControlID = "hidden", ParentControlID = "panel" });
            Assert.Equal(new[] { "panel", "hidden" }, uim.GetAllControlForDesign(beID, "d1").Select(c => c.ControlID));
            Assert.Equal("panel", uim.GetAllControl(beID, "d1").Single().ControlID);
            Assert.Equal(new byte[] { 9 }, uim.GetByControlID(beID, "d1", "panel").Property);
            Assert.Equal("panel", uim.GetByControlID(beID, "hidden").ParentControlID);
            Assert.True(uim.Delete(beID, "d1"));
            Assert.False(uim.HasCustom(beID, "d1"));
        }
    }
}
