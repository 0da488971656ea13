using System.Collections.Generic;
using System.Linq;
using Pelleren.Business;
using Pelleren.DataAccess;
using Pelleren.SqlServer;
using Xunit;
using DataColumn = Pelleren.DataAccess.DataColumn;
using DataEntityManager = Pelleren.Business.DataEntityManager;
using DataColumnManager = Pelleren.Business.DataColumnManager;

namespace Pelleren.Tests
{
    public class DataEntityTests
    {
        DataEntityManager dem;
        DataColumnManager dcm;

        public DataEntityTests()
        {
            TestDatabase.Create();
            dem = new DataEntityManager();
            dcm = new DataColumnManager();
        }

        static List<string> Physical(string table)
        {
            SqlCommon.ClearTableColumns();
            return SqlCommon.GetTableColumns(table);
        }

        string Entity(string name, string parentID)
        {
            return dem.Insert(new DataEntity { Name = name, Code = "T_" + name, EntityClass = EntityClasses.BusinessEntity }, parentID);
        }

        DataColumn Column(string entityID, string name, string code, DataTypes type)
        {
            DataColumn dc = new DataColumn { DataEntityID = entityID, Name = name, Code = code, DataType = type, MaxLength = 20, AllowNull = true };
            Assert.Equal("", dcm.CheckAdd(dc));
            Assert.True(dcm.Insert(dc));
            return dc;
        }

        [Fact]
        public void EntityTableAndColumnsFollowTheDefinitions()
        {
            string folder = dem.Insert(new DataEntity { Name = "销售", EntityClass = EntityClasses.Folder }, "");
            string id = Entity("Customer", folder);
            Assert.Equal(folder + "001", id);
            Assert.Equal(new[] { "ID", "CreateBy", "CreateORG", "CreateOn", "UpdateVersion", "ApproveBy", "ApproveOn" }, Physical("T_Customer"));
            Assert.True(dcm.GetAll(id).All(c => c.SysColumn));

            DataColumn name = Column(id, "名称", "CName", DataTypes.VarChar);
            Column(id, "额度", "Credit", DataTypes.Decimal);
            Column(id, "生日", "Birth", DataTypes.DATE);
            DataColumn memo = Column(id, "备注", "Memo", DataTypes.LargeString);
            Assert.Equal(id + "008", name.ID);
            Assert.Equal("Customer.名称 [T_Customer].[CName] nvarchar(20)", dcm.GetColumnInfo(name.ID));

            DataColumn renamed = dcm.Get(name.ID);
            renamed.Name = "客户名称";
            renamed.Code = "FullName";
            Assert.Equal("", dcm.CheckUpdate(renamed, name));
            Assert.True(dcm.Update(renamed, name));
            Assert.True(dcm.Delete(memo.ID));
            Assert.Equal(new[] { "FullName", "Credit", "Birth" }, Physical("T_Customer").Skip(7));
            Assert.Equal(renamed.ID, dcm.GetColumnIDByCode("Customer", "fullname"));
            Assert.Equal("FullName", dcm.GetColumnCodeByName("Customer", "客户名称"));

            Assert.True(dem.Update(new DataEntity { ID = id, Name = "客户", Code = "T_Client" }, dem.Get(id)));
            Assert.Equal(10, Physical("T_Client").Count);
            Assert.Equal("T_Client", dem.GetByName("客户").Code);

            DataColumn refCol = DataColumnManager.GetDataEntityRefColumn();
            Assert.Equal("000010002", refCol.RsColumn);
            Assert.Equal("Name", refCol.RsDisplayColumnCode);
        }

        [Fact]
        public void ChecksRefuseDuplicatesAndColumnsInUse()
        {
            string id = Entity("Order", "");
            string cust = Entity("Cust", "");
            Assert.Equal("数据实体名称已存在", dem.CheckAdd(new DataEntity { Name = "Order", Code = "X", EntityClass = EntityClasses.BusinessEntity }));
            Assert.Equal("数据实体编码已存在", dem.CheckAdd(new DataEntity { Name = "Y", Code = "t_order", EntityClass = EntityClasses.BusinessEntity }));
            DataColumn qty = Column(id, "数量", "Qty", DataTypes.Integer);
            Assert.Equal("数据列名称已存在", dcm.CheckAdd(new DataColumn { DataEntityID = id, Name = "数量", Code = "Q2" }));
            Assert.Equal("数据列编码已存在", dcm.CheckAdd(new DataColumn { DataEntityID = id, Name = "Q2", Code = "QTY" }));
            Assert.Equal("系统列不能删除", dcm.CheckDelete(dcm.GetByCode(id, "ID").ID));

            DataColumn amount = Column(id, "金额", "Amount", DataTypes.Decimal);
            amount.Formula = "[Order].[数量]*2";
            dcm.Update(amount, dcm.Get(amount.ID));
            Assert.Equal("数据列已被公式使用", dcm.CheckDelete(qty.ID));
            Assert.Equal(amount.ID, dcm.GetByFormulaRef("Order", "Order").Single().ID);
            DataColumn renamed = dcm.Get(qty.ID);
            renamed.Name = "件数";
            Assert.Equal("数据列已被公式使用, 不能改名", dcm.CheckUpdate(renamed, qty));
            Assert.Equal("", dcm.CheckDelete(amount.ID));

            DataColumn link = Column(id, "客户", "CustID", DataTypes.VarChar);
            link.RsEntity = cust;
            link.RsColumn = dcm.GetByCode(cust, "ID").ID;
            link.RsDisplayColumn = Column(cust, "名", "CName", DataTypes.VarChar).ID;
            dcm.Update(link, dcm.Get(link.ID));
            Assert.Equal("T_Cust", dcm.GetForMainSubJoin(cust, id).RsEntityCode);
            Assert.Equal("数据实体已被其他数据列参照", dem.CheckDelete(cust));
            Assert.Equal("数据列已被其他数据列参照", dcm.CheckDelete(link.RsDisplayColumn));
            Assert.Equal("", dem.CheckDelete(id));
            Assert.True(dem.Delete(id));
            Assert.DoesNotContain("T_Order", dem.GetAllForImport());
            Assert.Empty(dcm.GetAll(id));
        }

        [Fact]
        public void CodeRulesAndImportOfExistingTables()
        {
            string id = Entity("Bill", "");
            DataColumn no = Column(id, "单号", "BillNo", DataTypes.VarChar);
            Column(id, "部门", "Dept", DataTypes.VarChar);
            dcm.InsertCodeRule(new DataColumnCodeRule { DataColumnID = no.ID, OrderNo = 2, RuleType = "Serial", RuleValue = "4" });
            dcm.InsertCodeRule(new DataColumnCodeRule { DataColumnID = no.ID, OrderNo = 1, RuleType = "Column", RuleValue = "部门" });
            Assert.Equal(new[] { "Column", "Serial" }, dcm.GetCodeRule(no.ID).Select(r => r.RuleType));
            Assert.Equal(no.ID, dcm.GetByCodeRule("Bill", "部门").Single().ID);
            Assert.Equal(2, dcm.GetAllCodeRule(id).Tables[0].Rows.Count);
            Assert.True(dcm.DeleteCodeRule(no.ID));
            Assert.Empty(dcm.GetCodeRule(no.ID));

            SqlCommon.Execute("CREATE TABLE Old (ID nvarchar(50) NOT NULL PRIMARY KEY, Title nvarchar(80), Qty int)");
            Assert.Contains("Old", dem.GetAllForImport());
            string old = dem.Insert(new DataEntity { Name = "旧表", Code = "Old", EntityClass = EntityClasses.BusinessEntity }, "");
            Assert.Equal(new[] { DataTypes.VarChar, DataTypes.VarChar, DataTypes.Integer }, dcm.GetAll(old).Select(c => c.DataType).ToArray());
            SqlCommon.Execute("ALTER TABLE Old ADD Price decimal(18,2) NULL");
            dem.UpdateViewColumn(dem.Get(old));
            Assert.Equal(DataTypes.Decimal, dcm.GetByName("旧表", "Price").DataType);
            Assert.DoesNotContain("Old", dem.GetAllForImport());
        }

        [Fact]
        public void TreeNodesMoveUnderOtherNodes()
        {
            ITreeManager<DataEntity> tree = dem;
            string a = dem.Insert(new DataEntity { Name = "A", EntityClass = EntityClasses.Folder }, "");
            string b = dem.Insert(new DataEntity { Name = "B", EntityClass = EntityClasses.Folder }, "");
            string c = Entity("C", a);
            Assert.True(dem.HasChild(a));
            Assert.Equal(a, dem.GetParent(dem.Get(c)).ID);
            dem.PasteNode(a, c);
            Assert.Equal("", dem.Get(a).ParentID);
            dem.PasteNode(c, b);
            Assert.False(dem.HasChild(a));
            Assert.Equal(c, tree.GetChild(dem.GetAllView(), b).Single().ID);
            Assert.Equal(b + "001", dem.NewID(b));
            Assert.Equal("请先删除下级数据实体", dem.CheckDelete(b));
            Assert.Contains(dem.GetUnUse(), e => e.ID == c);
        }
    }
}
