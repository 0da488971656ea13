/*
 * Drives DataEntityManager and DataColumnManager against a freshly created test database. It
 * checks that entity and column changes show up in the physical table, along with the delete and
 * duplicate checks, code rules, import of an existing table and tree moves. Physical clears
 * SqlCommon's column list before reading, so each read follows the latest change. Entity and
 * Column are insert helpers: entity codes get a T_ prefix, and the column helper returns null when
 * the insert is refused.
 */
using System.Linq;
using Pelleren.Business;
using Pelleren.DataAccess;
using Xunit;
using SqlCommon = Pelleren.SqlServer.SqlCommon;

namespace Pelleren.Tests
{
    public class DataEntityTests
    {
        DataEntityManager dem;
        DataColumnManager dcm;

        public DataEntityTests()
        {
            // xUnit builds a new instance for every test, so each test starts on a database made
            // by TestDatabase.Create and gets predictable IDs.
            TestDatabase.Create();
            dem = new DataEntityManager();
            dcm = new DataColumnManager();
        }

        static string[] Physical(string table)
        {
            SqlCommon.ClearTableColumns();
            return SqlCommon.GetTableColumns(table).ToArray();
        }

        string Entity(string name, string parentID = "")
        {
            return dem.Insert(new DataEntity { Name = name, Code = "T_" + name, EntityClass = EntityClasses.BusinessEntity }, parentID);
        }

        DataColumn Column(string entityID, string name, DataTypes type = DataTypes.VarChar)
        {
            DataColumn dc = new DataColumn { DataEntityID = entityID, Name = name, Code = name, DataType = type };
            // Insert returns false when it refuses the column, and the caller then receives null.
            return dcm.Insert(dc) ? dc : null;
        }

        [Fact]
        public void EntityTableFollowsItsColumns()
        {
            string folder = dem.Insert(new DataEntity { Name = "销售", EntityClass = EntityClasses.Folder }, "");
            string id = Entity("Cust", folder);
            // A child ID is the parent ID plus a three-digit sequence, so the first entity under
            // the folder is folder + "001".
            Assert.Equal(folder + "001", id);
            // A new business entity table starts with these seven system columns in this order.
            // User columns follow them, hence the Skip(7) below.
            Assert.Equal(new[] { "ID", "CreateBy", "CreateORG", "CreateOn", "UpdateVersion", "ApproveBy", "ApproveOn" }, Physical("T_Cust"));
            DataColumn name = Column(id, "Name");
            Column(id, "Credit", DataTypes.Decimal);
            DataColumn memo = Column(id, "Memo", DataTypes.LargeString);
            // Update takes the new definition and then the old one. Changing Code renames the
            // physical column and deleting Memo drops it, leaving FullName followed by Credit.
            dcm.Update(new DataColumn { ID = name.ID, DataEntityID = id, Name = "全名", Code = "FullName" }, name);
            dcm.Delete(memo.ID);
            Assert.Equal(new[] { "FullName", "Credit" }, Physical("T_Cust").Skip(7));
            // By the same ID rule, 000010002 is column 002 of entity 000010, the seeded
            // Base_DataEntity.
            Assert.Equal("000010002", DataColumnManager.GetDataEntityRefColumn().RsColumn);
        }

        [Fact]
        public void ChecksRefuseDuplicatesAndColumnsInUse()
        {
            string id = Entity("Order"), cust = Entity("Cust");
            // Code uniqueness ignores case: t_order clashes with T_Order, and QTY with Qty below.
            Assert.Equal("数据实体编码已存在", dem.CheckAdd(new DataEntity { Name = "Y", Code = "t_order", EntityClass = EntityClasses.BusinessEntity }));
            DataColumn qty = Column(id, "Qty", DataTypes.Integer);
            Assert.Equal("数据列编码已存在", dcm.CheckAdd(new DataColumn { DataEntityID = id, Name = "Q2", Code = "QTY" }));
            // The ID system column is looked up by code and cannot be deleted.
            Assert.Equal("系统列不能删除", dcm.CheckDelete(dcm.GetByCode(id, "ID").ID));
            DataColumn amount = Column(id, "Amount", DataTypes.Decimal);
            // A formula refers to columns as [entity name].[column name]. Once the formula is
            // saved, Qty is reported as in use.
            amount.Formula = "[Order].[Qty]*2";
            dcm.Update(amount, amount);
            Assert.Equal("数据列已被公式使用", dcm.CheckDelete(qty.ID));
            DataColumn link = Column(id, "CustID");
            // Setting RsEntity makes CustID refer to Cust, which then blocks deleting Cust.
            link.RsEntity = cust;
            dcm.Update(link, link);
            Assert.Equal("数据实体已被其他数据列参照", dem.CheckDelete(cust));
            dem.Delete(id);
            // After Delete, T_Order is no longer offered by GetAllForImport.
            Assert.DoesNotContain("T_Order", dem.GetAllForImport());
        }

        [Fact]
        public void CodeRulesAndImportOfExistingTables()
        {
            string id = Entity("Bill");
            DataColumn no = Column(id, "No"), dept = Column(id, "Dept");
            // The rules are inserted out of order, and GetCodeRule returns them sorted by OrderNo.
            dcm.InsertCodeRule(new DataColumnCodeRule { DataColumnID = no.ID, OrderNo = 2, RuleType = "Serial", RuleValue = "4" });
            dcm.InsertCodeRule(new DataColumnCodeRule { DataColumnID = no.ID, OrderNo = 1, RuleType = "Column", RuleValue = "Dept" });
            Assert.Equal(new[] { "Column", "Serial" }, dcm.GetCodeRule(no.ID).Select(r => r.RuleType));
            Assert.Equal("数据列已被编码规则使用", dcm.CheckDelete(dept.ID));
            SqlCommon.Execute("CREATE TABLE T_Old (ID nvarchar(50), Qty int)");
            Assert.Contains("T_Old", dem.GetAllForImport());
            // Registering an entity named Old adopts the existing T_Old table, mapping nvarchar to
            // VarChar and int to Integer.
            Assert.Equal(new[] { DataTypes.VarChar, DataTypes.Integer }, dcm.GetAll(Entity("Old")).Select(c => c.DataType).ToArray());
        }

        [Fact]
        public void TreeNodesMoveUnderOtherNodes()
        {
            string a = Entity("A"), b = Entity("B"), c = Entity("C", a);
            Assert.Equal(a, dem.GetParent(dem.Get(c)).ID);
            // PasteNode moves its first node under its second. Pasting a under its own child c is
            // not carried out, so a stays at the root.
            dem.PasteNode(a, c);
            Assert.Equal("", dem.Get(a).ParentID);
            dem.PasteNode(c, b);
            Assert.False(dem.HasChild(a));
            // GetChild is reached through the ITreeManager<DataEntity> interface and picks b's
            // children out of the full view.
            Assert.Equal(c, ((ITreeManager<DataEntity>)dem).GetChild(dem.GetAllView(), b).Single().ID);
        }
    }
}
