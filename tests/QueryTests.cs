/*
 * Builds an order schema through Orders and tests BizQueryManager and QuerySolutionManager on it.
 * Orders creates a header entity with column Cust and an item entity with Prod, Qty and a
 * reference column back to the header. It links both to one business entity and, for the default
 * name, seeds two orders with four items. QueryTests defines query Q over them with a Prod
 * parameter, a SUM of Qty and a join from the header ID to the item's reference column.
 */
using System.Collections.Generic;
using Pelleren.Business;
using Pelleren.DataAccess;
using Xunit;
using DataColumn = Pelleren.DataAccess.DataColumn;

namespace Pelleren.Tests
{
    /// <summary>
    /// 业务实体 Biz: 表 T{name}(CCust) + T{name}Item(C{name}, CProd, CQty)
    /// </summary>
    public class Orders
    {
        /// <summary>
        /// These fields hold the generated IDs of the two entities, the columns and the business
        /// entity.
        /// </summary>
        public string Order, Item, Cust, OrderID, Prod, Qty, Biz;

        public Orders(string name = "Order")
        {
            // Only the default name recreates the database and seeds rows. Any other name adds a
            // second schema to the same database.
            if (name == "Order") TestDatabase.Create();
            Order = Entity(name);
            Item = Entity(name + "Item");
            Cust = Column(Order, "Cust");
            // The reference column is named after the header entity and points to it through
            // RsEntity, for example COrder in TOrderItem.
            OrderID = Column(Item, name, Order);
            Prod = Column(Item, "Prod");
            Qty = Column(Item, "Qty");
            var be = new BizEntity { Name = name, EntityClass = EntityClasses.BusinessEntity };
            new BizEntityManager().Insert(be, "");
            Biz = be.ID;
            new BizDataManager().Insert(new BizData { BizEntityID = Biz, DataEntityID = Order, IsPrimary = true });
            new BizDataManager().Insert(new BizData { BizEntityID = Biz, DataEntityID = Item });
            if (name == "Order")
                Pelleren.SqlServer.SqlCommon.Execute("INSERT INTO TOrder (ID, CCust) VALUES ('o1','A'),('o2','B'); " +
                    "INSERT INTO TOrderItem (ID, COrder, CProd, CQty) VALUES ('i1','o1','p',2),('i2','o1','q',5),('i3','o2','p',7),('i4','o1','p',4)");
        }

        static string Entity(string name)
        {
            return new DataEntityManager().Insert(new DataEntity { Name = name, Code = "T" + name, EntityClass = EntityClasses.BusinessEntity }, "");
        }

        static string Column(string entity, string name, string rs = "")
        {
            var dc = new DataColumn { DataEntityID = entity, Name = name, Code = "C" + name,
                DataType = name == "Qty" ? DataTypes.Integer : DataTypes.VarChar, RsEntity = rs };
            new DataColumnManager().Insert(dc);
            return dc.ID;
        }
    }

    public class QueryTests
    {
        Orders o = new Orders();

        [Fact]
        public void QueryWithParameterAndDrill()
        {
            var bq = new BizQueryManager();
            bq.InsertBizQueryColumn(new BizQueryColumn { BizEntityID = "Q", DataColumnID = o.Cust });
            bq.InsertBizQueryColumn(new BizQueryColumn { BizEntityID = "Q", DataColumnID = o.Qty, Aggregate = "SUM" });
            bq.InsertPara(new BizQueryPara { BizEntityID = "Q", DataColumnID = o.Prod });
            var rel = new BizQueryDataRelation { BizEntityID = "Q", FromDataEntityID = o.Order, ToDataEntityID = o.Item };
            // The entity ID plus 001 is the header's ID system column.
            var cr = new BizQueryColumnRelation { BizQueryDataRelationID = bq.InsertDataRelation(rel), FromColumnID = o.Order + "001", ToColumnID = o.OrderID };
            // Clearing ID makes the same relation look new, so the check reports that the join
            // already exists.
            rel.ID = null;
            Assert.Equal("该数据实体已建立关联", bq.CheckDataRelation(rel));
            bq.InsertColumnRelation(cr);

            var ps = new List<DataColumn> { new DataColumn { ID = o.Prod, Value = "p" } };
            var r = bq.GetQueryData("Q", "", ps).Tables[0].Rows;
            // With Prod = p, order o1 has items of 2 and 4 and o2 has one of 7. That gives two
            // rows, the first being A with 2+4=6.
            Assert.Equal("2 A 6", r.Count + " " + r[0]["Cust"] + " " + r[0]["Qty"]);
            // The drill condition combines the parameter filter with Cust = B, which leaves only
            // o2's 7.
            string drill = bq.GetDrillCondition("Q", "Order", bq.GetCondition("Q", ps), new List<DataColumn> { new DataColumn { Name = "Cust", Value = "B" } });
            r = bq.GetQueryData("Q", drill, null).Tables[0].Rows;
            Assert.Equal("1 B 7", r.Count + " " + r[0]["Cust"] + " " + r[0]["Qty"]);
        }

        [Fact]
        public void SolutionsAndDefaults()
        {
            var qs = new QuerySolutionManager();
            qs.SetContext(new CurrentContext { UserID = "u1" });
            // Solutions are saved for the context user unless UserID is given, so c belongs to u2.
            string pub = qs.Insert(new QuerySolution { BizEntityID = "Q", Name = "b", IsPublic = true }),
                mine = qs.Insert(new QuerySolution { BizEntityID = "Q", Name = "a" });
            qs.Insert(new QuerySolution { BizEntityID = "Q", Name = "c", UserID = "u2" });
            var list = qs.GetQuerySolutionByUserID("Q", "u1");
            // u1 sees its own solution a first and then the public b, two in all; u2's c is not
            // listed.
            Assert.Equal(mine + pub + 2, list[0].ID + list[1].ID + list.Count);
            qs.SetDefault("Q", pub);
            // Setting a second default replaces the first, so a is u1's default.
            qs.SetDefault("Q", mine);
            Assert.Equal("a", qs.GetDefaultSolution("Q").Name);
            qs.SetContext(new CurrentContext { UserID = "u2" });
            // Defaults are kept per user, and u2 has none.
            Assert.Null(qs.GetDefaultSolution("Q"));
        }
    }
}
