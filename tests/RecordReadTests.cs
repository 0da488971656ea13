/*
 * Records is the shared fixture for record tests. Its constructor creates a new database, defines
 * customer, order and order-line data entities linked by reference columns, registers them as
 * business entities, and sets admin as the current user. Tests then insert rows through Add and
 * Customer1, build value lists with Values, and switch users with SetUser. RecordReadTests reads
 * those rows back through lists, paged conditions, simple filters, row-level security, trees, row
 * sources and raw SQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Pelleren.Business;
using Pelleren.DataAccess;
using Xunit;
using DataRow = System.Data.DataRow;
using DataColumn = Pelleren.DataAccess.DataColumn;

namespace Pelleren.Tests
{
    public class Records
    {
        /// <summary>
        /// These hold the data entity IDs of the three tables and the business entity IDs of orders
        /// and customers, all set once by the constructor.
        /// </summary>
        public string Customer, Order, Line, OrderBE, CustomerBE;
        /// <summary>
        /// Master and Detail both belong to the single 订单 business entity, and only Master is
        /// primary.
        /// </summary>
        public BizData Master, Detail;
        public BizInstance Bi;
        DataColumnManager dcm;

        public Records()
        {
            TestDatabase.Create();
            Bi = new BizInstance();
            dcm = new DataColumnManager();
            Customer = Entity("客户", "T_Customer", "名称,Name,VarChar");
            Order = Entity("订单", "T_Order", "单号,No,VarChar;客户,CustomerID,VarChar," + Customer + ";金额,Amount,Decimal;日期,OrderDate,DATE;图片,Photo,Image");
            Line = Entity("订单明细", "T_OrderLine", "订单,OrderID,VarChar," + Order + ";品名,Item,VarChar");
            CustomerBE = Biz("客户", Customer).BizEntityID;
            Master = Biz("订单", Order);
            OrderBE = Master.BizEntityID;
            // Biz finds the 订单 business entity made for Master and adds the line data under it.
            Detail = Biz("订单", Line);
            SetUser("admin");
        }

        public void SetUser(string name, RoleRight right = null, string org = "001")
        {
            // System parameters are read from the database each time a context is built, so
            // parameters saved later take effect only on the next SetUser.
            var c = new CurrentContext { UserName = name, ORGID = org, LoginDate = DateTime.Now, SysPara = new SysParaManager().GetAll() };
            if (right != null) c.Right.Add(right);
            Bi.SetContext(c);
        }

        /// <summary>
        /// Parses cols as entries separated by ';', each shaped 'name,code,type[,referenced
        /// entity]', and only the column with code No is unique. A fourth part turns the column
        /// into a reference: it points at the referenced entity's ID column and displays that
        /// entity's first non-system column, for example 名称 for the customer.
        /// </summary>
        string Entity(string name, string code, string cols)
        {
            string de = new DataEntityManager().Insert(new DataEntity { Name = name, Code = code, EntityClass = EntityClasses.BusinessEntity }, "");
            foreach (string[] a in cols.Split(';').Select(c => c.Split(',')))
            {
                DataColumn dc = new DataColumn { DataEntityID = de, Name = a[0], Code = a[1], DataType = (DataTypes)Enum.Parse(typeof(DataTypes), a[2]),
                    AllowNull = true, IsUnique = a[1] == "No" };
                if (a.Length > 3)
                {
                    dc.RsEntity = a[3];
                    dc.RsColumn = dcm.GetByCode(a[3], "ID").ID;
                    dc.RsDisplayColumn = dcm.GetAll(a[3]).First(c => !c.SysColumn).ID;
                }
                dcm.Insert(dc);
            }
            return de;
        }

        BizData Biz(string name, string de)
        {
            var bem = new BizEntityManager();
            // A business entity is created only on first use of a name, so both 订单 calls share
            // one.
            if (bem.GetByName(name) == null)
                bem.Insert(new BizEntity { Name = name, EntityClass = EntityClasses.BusinessEntity }, "");
            string be = bem.GetByName(name).ID;
            // Every data entity except Line becomes primary.
            BizData bd = new BizDataManager().Insert(new BizData { BizEntityID = be, DataEntityID = de, Name = name, IsPrimary = de != Line });
            // System columns are left out, and each remaining column is shown both on the card and
            // in the list.
            foreach (DataColumn dc in dcm.GetAll(de).Where(c => !c.SysColumn))
                new BizColumnManager().Insert(new BizColumn { BizEntityID = be, BizDataID = bd.ID, DataColumnID = dc.ID, InCard = true, InList = true });
            return bd;
        }

        /// <summary>
        /// Returns every column of the entity, with values set from name/value pairs; for example,
        /// Values(Order, "单号", "A1") sets only 单号. A name that matches no column makes First throw.
        /// </summary>
        public List<DataColumn> Values(string de, params object[] nameValues)
        {
            var list = dcm.GetAll(de).ToList();
            for (int i = 0; i < nameValues.Length; i += 2)
                list.First(c => c.Name == (string)nameValues[i]).Value = nameValues[i + 1];
            return list;
        }

        public string Add(string no, string customer, object amount, string parent = null)
        {
            // Every order gets the same date, and parent is passed through for tree records.
            return Bi.Insert(Order, Values(Order, "单号", no, "客户", customer, "金额", amount, "日期", "2026-01-05"), parent, null, null);
        }

        public IEnumerable<object> Nos(DataSet ds)
        {
            return ds.Tables[0].Rows.Cast<DataRow>().Select(x => x["单号"]);
        }

        public string Customer1(string name)
        {
            return Bi.Insert(Customer, Values(Customer, "名称", name), null, null, null);
        }
    }

    public class RecordReadTests
    {
        Records r = new Records();

        [Fact]
        public void ListsPagesConditionsAndSecurity()
        {
            // Orders S1 to S5 get amounts 100 to 500. Odd numbers go to customer 甲 and even
            // numbers to 乙.
            string a = r.Customer1("甲"), b = r.Customer1("乙");
            for (int i = 1; i <= 5; i++)
                r.Add("S" + i, i % 2 == 1 ? a : b, i * 100);

            // The customer reference column reads back as the display name, not the ID.
            Assert.Equal("甲", r.Bi.GetData(r.OrderBE).Tables[0].Select("单号='S3'")[0]["客户"]);

            // Amount > 100 leaves S2 to S5, ordered descending as S5, S4, S3, S2, so page 2 of
            // size 2 is S3, S2. total comes back as 5, the stored orders, and real as 4, the
            // matching ones.
            Assert.Equal(new[] { "S3", "S2" }, r.Nos(r.Bi.GetDataByCondition(r.OrderBE, "[订单].[金额] > 100", "[订单].[单号] desc", 2, 2, out int total, out int real)));
            Assert.Equal("5/4", total + "/" + real);

            // The alias [客户_客户] reaches the referenced customer's columns, and [日期差] compares the
            // order date with [登录日期]. Only 乙's orders, S2 and S4, remain.
            Assert.Equal(new[] { "S2", "S4" }, r.Nos(r.Bi.GetDataByCondition(r.OrderBE, "[客户_客户].[名称] = '乙' and [日期差](day,[订单].[日期],[登录日期]) > 0", "[订单].[单号]")));

            // With the last argument true, the filter matches the display name 甲, giving S1, S3
            // and S5. The between operator is refused with ArgumentException.
            Assert.Equal(3, r.Bi.GetDataByCondition(r.OrderBE, SimpleQuery.GetFilter("订单", "客户", "=", "甲", true), "").Tables[0].Rows.Count);
            Assert.Throws<ArgumentException>(() => SimpleQuery.GetFilter("订单", "单号", "between", "1", false));
            // A comma list with <> excludes each listed value, and with not like it excludes
            // numbers containing any listed part. Both leave S2 and S4.
            Assert.Equal(new[] { "S2", "S4" }, r.Nos(r.Bi.GetDataByCondition(r.OrderBE, SimpleQuery.GetFilter("订单", "单号", "<>", "S1,S3,S5", false), "[订单].[单号]")));
            Assert.Equal(new[] { "S2", "S4" }, r.Nos(r.Bi.GetDataByCondition(r.OrderBE, SimpleQuery.GetFilter("订单", "单号", "not like", "1,3,5", false), "[订单].[单号]")));

            // With UserSecurity on for orders, bob sees only B1, the one order he created.
            r.SetUser("bob", new RoleRight { BizEntityID = r.OrderBE, UserSecurity = true }, "002");
            r.Add("B1", a, 1);
            Assert.Equal(new[] { "B1" }, r.Nos(r.Bi.GetData(r.OrderBE)));
            // With OrgSecurity on, admin in org 001 sees the five earlier orders but not B1 from
            // org 002.
            r.SetUser("admin", new RoleRight { BizEntityID = r.OrderBE, OrgSecurity = true });
            Assert.Equal(5, r.Bi.GetData(r.OrderBE).Tables[0].Rows.Count);
            r.Add("[急]6", a, 600);
            DataColumn no = new DataColumnManager().GetByName("订单", "单号");
            // A number containing square brackets still matches exactly one row through the
            // DataColumn overload of GetFilter.
            Assert.Single(r.Bi.GetDataByCondition(r.OrderBE, SimpleQuery.GetFilter(no, "[订单].[单号]", "=", "[急]6"), "").Tables[0].Rows);
        }

        [Fact]
        public void TreesRowSourcesAndRawSql()
        {
            string a = r.Customer1("甲");
            // R is a root with an empty parent and C is its child. The root query, the child query
            // and TreeHasChild each see that link.
            string root = r.Add("R", a, 1, ""), child = r.Add("C", a, 2, root);
            Assert.Equal(new[] { "R" }, r.Nos(r.Bi.GetDataForRoot(r.OrderBE, "")));
            Assert.Equal(new[] { "C" }, r.Nos(r.Bi.GetDataForChild(r.OrderBE, root)));
            Assert.True(r.Bi.TreeHasChild("T_Order", root));

            // The row source for the order's customer column, filtered by name, yields one row
            // whose ~ID~ holds the customer ID. The query-value table for the same column has no
            // ~ID~ column.
            DataTable src = r.Bi.GetRowSource(new DataColumnManager().GetByName("订单", "客户").ID, "", "[客户].[名称] like '甲%'");
            Assert.Equal(a, src.Rows.Cast<DataRow>().Single()["~ID~"]);
            Assert.False(SimpleQuery.GetColumnQueryValue("订单", "客户").Columns.Contains("~ID~"));

            // Raw SQL reaches the organization table seeded at database creation, whose first row
            // is 总部.
            Assert.Equal("总部", r.Bi.Query("select orgname from base_org").Tables[0].Rows[0][0]);
        }
    }
}
