using System.Collections.Generic;
using System.Data;
using Pelleren.Business;
using Pelleren.DataAccess;
using Xunit;
using DataColumn = Pelleren.DataAccess.DataColumn;

namespace Pelleren.Tests
{
    /// <summary>
    /// 数据实体 订单(客户) 与 订单明细(订单, 产品, 数量), 及三张订单.
    /// </summary>
    public class Orders
    {
        public string Order, Item, ID, Customer, OrderID, Product, Qty;

        public Orders()
        {
            TestDatabase.Create();
            DataEntityManager dem = new DataEntityManager();
            Order = dem.Insert(new DataEntity { Name = "订单", Code = "T_Order", EntityClass = EntityClasses.BusinessEntity }, "");
            Item = dem.Insert(new DataEntity { Name = "订单明细", Code = "T_Item", EntityClass = EntityClasses.BusinessEntity }, "");
            ID = Order + "001";
            Customer = Column(Order, "客户", "Customer");
            OrderID = Column(Item, "订单", "OrderID");
            Product = Column(Item, "产品", "Product");
            Qty = Column(Item, "数量", "Qty");
            Pelleren.SqlServer.SqlCommon.Execute("INSERT INTO T_Order (ID, Customer) VALUES ('o1','A'),('o2','B'),('o3','A')");
            Pelleren.SqlServer.SqlCommon.Execute("INSERT INTO T_Item (ID, OrderID, Product, Qty) VALUES ('i1','o1','笔',2),('i2','o1','纸',5),('i3','o2','笔',7),('i4','o3','笔',4)");
        }

        static string Column(string entity, string name, string code)
        {
            DataColumn dc = new DataColumn { DataEntityID = entity, Name = name, Code = code, DataType = name == "数量" ? DataTypes.Integer : DataTypes.VarChar };
            new DataColumnManager().Insert(dc);
            return dc.ID;
        }
    }

    public class QueryTests
    {
        Orders o = new Orders();

        [Fact]
        public void QueryGroupsMasterAndDetailByParameterAndDrills()
        {
            BizQueryManager bq = new BizQueryManager();
            bq.InsertBizQueryColumn(new BizQueryColumn { BizEntityID = "Q", DataColumnID = o.Customer, OrderNo = 1 });
            bq.InsertBizQueryColumn(new BizQueryColumn { BizEntityID = "Q", DataColumnID = o.Qty, Name = "合计", Aggregate = "SUM", OrderNo = 2 });
            BizQueryDataRelation rel = new BizQueryDataRelation { BizEntityID = "Q", FromDataEntityID = o.Order, ToDataEntityID = o.Item };
            Assert.Equal("", bq.CheckDataRelation(rel));
            bq.InsertDataRelation(rel);
            Assert.Equal("该数据实体已建立关联", bq.CheckDataRelation(new BizQueryDataRelation { BizEntityID = "Q", FromDataEntityID = o.Order, ToDataEntityID = o.Item }));
            BizQueryColumnRelation cr = new BizQueryColumnRelation { BizEntityID = "Q", BizQueryDataRelationID = rel.ID, FromColumnID = o.ID, ToColumnID = o.OrderID };
            Assert.Equal("", bq.CheckColumnRelation(cr));
            bq.InsertColumnRelation(cr);
            Assert.Equal("该列关联已存在", bq.CheckColumnRelation(cr));
            bq.InsertPara(new BizQueryPara { BizEntityID = "Q", DataColumnID = o.Product });
            Assert.Equal("该列已定义为参数", bq.CheckPara(new BizQueryPara { BizEntityID = "Q", DataColumnID = o.Product }));

            List<DataColumn> paras = new List<DataColumn> { new DataColumn { ID = o.Product, Value = "笔" } };
            DataTable dt = bq.GetQueryData("Q", "", paras).Tables[0];
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("A", dt.Rows[0]["客户"]);
            Assert.Equal(6, System.Convert.ToInt32(dt.Rows[0]["合计"]));
            string drill = bq.GetDrillCondition("Q", "订单", bq.GetCondition("Q", paras), new List<DataColumn> { new DataColumn { Name = "客户", Value = "B" } });
            dt = bq.GetQueryData("Q", drill, null).Tables[0];
            Assert.Single(dt.Rows);
            Assert.Equal(7, System.Convert.ToInt32(dt.Rows[0]["合计"]));
        }

        [Fact]
        public void SolutionsArePublicOrPrivateWithOneDefaultPerUser()
        {
            QuerySolutionManager qs = new QuerySolutionManager();
            qs.SetContext(new CurrentContext { UserID = "u1" });
            string pub = qs.Insert(new QuerySolution { BizEntityID = "Q", Name = "b公共", IsPublic = true });
            string mine = qs.Insert(new QuerySolution { BizEntityID = "Q", Name = "a我的" });
            qs.Insert(new QuerySolution { BizEntityID = "Q", Name = "他的", UserID = "u2" });
            IList<QuerySolution> list = qs.GetQuerySolutionByUserID("Q", "u1");
            Assert.Equal(new[] { mine, pub }, new[] { list[0].ID, list[1].ID });
            qs.SetDefault("Q", pub);
            qs.SetDefault("Q", mine);
            Assert.Equal("a我的", qs.GetDefaultSolution("Q").Name);
            qs.SetContext(new CurrentContext { UserID = "u2" });
            Assert.Null(qs.GetDefaultSolution("Q"));
            qs.SetContext(new CurrentContext { UserID = "u1" });
            Assert.False(qs.CancelDefault("Q", pub));
            Assert.True(qs.CancelDefault("Q", mine));
            Assert.Null(qs.GetDefaultSolution("Q"));
        }
    }
}
