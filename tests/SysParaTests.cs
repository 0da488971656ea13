/*
 * Checks SysParaManager on a fresh database: parameters saved by name, the last-update-SQL date,
 * and the registration record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelleren.Business;
using Pelleren.DataAccess;
using Xunit;

namespace Pelleren.Tests
{
    public class SysParaTests
    {
        public SysParaTests()
        {
            TestDatabase.Create();
        }

        [Fact]
        public void SavedParametersAreReadBackAndUpdated()
        {
            SysParaManager spm = new SysParaManager();
            spm.Save(new SysPara { Name = "CompanyTitle", Value = "测试公司", Memo = "公司名称" });
            spm.Save(new SysPara { Name = "UpdateMustEqualsCreator", Value = "是" });

            Dictionary<string, object> all = spm.GetAll();
            // GetAll maps names to values and also supplies ApproveMustNotEqualsCreator as 否,
            // although it was never saved here. Saving UpdateMustEqualsCreator leaves exactly one
            // entry for it in GetAllPara.
            Assert.Equal("测试公司", all["CompanyTitle"]);
            Assert.Equal("是", all["UpdateMustEqualsCreator"]);
            Assert.Equal("否", all["ApproveMustNotEqualsCreator"]);
            SysPara saved = spm.GetAllPara().Single(p => p.Name == "CompanyTitle");
            Assert.Equal("公司名称", saved.Memo);
            Assert.Single(spm.GetAllPara(), p => p.Name == "UpdateMustEqualsCreator");
        }

        [Fact]
        public void LastUpdateSqlDateIsEmptyUntilSet()
        {
            SysParaManager spm = new SysParaManager();
            // The date is empty before any set, and a second set replaces the first value.
            Assert.Equal("", spm.GetLastUpdateSqlDate());
            spm.SetLastUpdateSqlDate("2026-12-01");
            spm.SetLastUpdateSqlDate("2026-12-13");
            Assert.Equal("2026-12-13", spm.GetLastUpdateSqlDate());
        }

        [Fact]
        public void RegisterKeepsOnlyTheLatestRecord()
        {
            SysParaManager spm = new SysParaManager();
            // GetRegister returns null before any registration. After two registrations, every
            // field comes from the second one.
            Assert.Null(spm.GetRegister());
            spm.Register(new Register { CompanyName = "甲公司", SerialNo = "S1", RegisterCode = "R1", UserQty = 5, RegisterDate = new DateTime(2026, 1, 2) });
            spm.Register(new Register { CompanyName = "乙公司", SerialNo = "S2", RegisterCode = "R2", UserQty = 10, RegisterDate = new DateTime(2026, 3, 4) });
            Register reg = spm.GetRegister();
            Assert.Equal("乙公司", reg.CompanyName);
            Assert.Equal("R2", reg.RegisterCode);
            Assert.Equal(10, reg.UserQty);
            Assert.Equal(new DateTime(2026, 3, 4), reg.RegisterDate);
        }
    }
}
