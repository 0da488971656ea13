/*
 * Checks TriggerManager's SQL triggers on the business entity of an Orders fixture. The {name}
 * placeholders in trigger SQL are filled from the record being saved, the stored record, or the
 * context. The file also covers copying a record into another entity through RefDocManager and the
 * ExtendComponentManager round trip.
 */
using System.Collections.Generic;
using Pelleren.Business;
using Pelleren.DataAccess;
using Xunit;
using DataColumn = Pelleren.DataAccess.DataColumn;

namespace Pelleren.Tests
{
    public class TriggerTests
    {
        Orders o = new Orders();
        TriggerManager tm = new TriggerManager();

        void Add(string timing, string sql)
        {
            // The SQL text doubles as the trigger's ID, so each trigger within a test needs
            // distinct SQL.
            Pelleren.SqlServer.SqlCommon.Insert("Base_Trigger", new Trigger { ID = sql, BizEntityID = o.Biz, TriggerTiming = timing, TriggerSql = sql });
        }

        static List<DataColumn> Row(string name, object value)
        {
            // Builds a one-column row that fills a single placeholder.
            return new List<DataColumn> { new DataColumn { Name = name, Value = value } };
        }

        [Fact]
        public void TriggersRunWithTheRecordValues()
        {
            // BeforeSave returns the value the trigger selects. Cust X trips it directly, and Cust
            // A still trips it because one detail row has Qty 12 > 10, so detail placeholders are
            // filled from each detail row. Without that row it returns empty.
            Add("BeforeSave", "SELECT 'bad' WHERE {Cust} = 'X' OR {Qty} > 10");
            var detail = new List<List<List<DataColumn>>> { new List<List<DataColumn>> { Row("Qty", 3), Row("Qty", 12) } };
            Assert.Equal("bad", tm.BeforeSave(o.Biz, null, Row("Cust", "X"), detail));
            Assert.Equal("bad", tm.BeforeSave(o.Biz, null, Row("Cust", "A"), detail));
            detail[0].RemoveAt(1);
            Assert.Equal("", tm.BeforeSave(o.Biz, null, Row("Cust", "A"), detail));

            tm.SetContext(new CurrentContext { UserName = "u" });
            // AfterSave receives only the record ID o2, so {Cust} must come from the stored
            // record, while {UserName} comes from the context set above. The count of 2 needs both
            // the AfterSave row and the BeforeLoad row.
            Add("AfterSave", "INSERT INTO TOrderItem (ID, COrder, CProd) VALUES ('new', {ID}, {Cust})");
            Add("BeforeLoad", "INSERT INTO TOrderItem (ID, COrder, CProd) VALUES ('L', 'o2', {UserName})");
            Assert.Equal("", tm.AfterSave(o.Biz, "o2"));
            tm.GetTriggers(o.Biz, "ButtonOnList");
            string ret;
            tm.ExecuteWithException("SELECT COUNT(*) FROM TOrderItem WHERE COrder='o2' AND CProd IN ('B','u')", out ret);
            Assert.Equal("2", ret);
        }

        [Fact]
        public void ValuesArePassedByTheirDataType()
        {
            Add("BeforeSave", "SELECT 'too much' WHERE {Quantity} > 500");
            var quantity = Row("Quantity", "40");
            // With DataType Decimal the string "40" is compared as a number: 40 stays under 500
            // and 900 exceeds it.
            quantity[0].DataType = DataTypes.Decimal;
            Assert.Equal("", tm.BeforeSave(o.Biz, null, quantity, null));
            quantity[0].Value = "900";
            Assert.Equal("too much", tm.BeforeSave(o.Biz, null, quantity, null));
        }

        [Fact]
        public void RefDocWritesTarget()
        {
            var s = new Orders("Ship");
            // ExecRefDocFrom copies order o1 into a new Ship document. Three joined
            // header-and-item rows with customer A show that the header and its items were
            // written, and GetRefDocTo records the link.
            Pelleren.SqlServer.SqlCommon.Insert("Base_RefDoc", new RefDoc { ID = "r", Name = "Ship", FromBizEntityID = o.Biz, ToBizEntityID = s.Biz });
            var rm = new RefDocManager();
            string id = rm.ExecRefDocFrom(o.Biz, "o1", s.Biz).ID, ret;
            tm.ExecuteWithException("SELECT COUNT(*) FROM TShip h JOIN TShipItem d ON d.CShip=h.ID WHERE h.CCust='A' AND h.ID='" + id + "'", out ret);
            Assert.Equal("3", ret);
            Assert.Equal(id, rm.GetRefDocTo(o.Biz, "o1")[0].ToID);
        }

        [Fact]
        public void ExtendComponentRoundTrip()
        {
            var ec = new ExtendComponentManager();
            // Insert and then Update work by BizEntityID, and after Delete, Get returns null.
            Assert.True(ec.Insert(new ExtentComponent { BizEntityID = "b" }) && ec.Update(new ExtentComponent { BizEntityID = "b", ClassName = "B" }));
            Assert.Equal("B", ec.Get("b").ClassName);
            Assert.True(ec.Delete("b") && ec.Get("b") == null);
        }
    }
}
