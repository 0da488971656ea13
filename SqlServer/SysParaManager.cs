/*
 * Reads and writes system parameters in Base_SysPara, keyed by Name, and the single registration
 * row in Base_Register. Save first tries an update by name and inserts only when that update
 * reports no row. GetAll flattens the parameter list into a name-to-value map. The last SQL update
 * date is stored as one such parameter.
 */
using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 系统参数与注册信息.
    /// </summary>
    public class SysParaManager : ISysParaManager
    {
        private const string lastUpdateSqlDate = "LastUpdateSqlDate";

        public Dictionary<string, object> GetAll()
        {
            Dictionary<string, object> paras = new Dictionary<string, object>();
            foreach (SysPara para in GetAllPara())
                paras[para.Name] = para.Value ?? "";
            return paras;
        }

        public void Save(SysPara sysPara)
        {
            if (!SqlCommon.Update("Base_SysPara", sysPara, "Name"))
                SqlCommon.Insert("Base_SysPara", sysPara);
        }

        public IList<SysPara> GetAllPara()
        {
            return SqlCommon.GetList<SysPara>("SELECT Name, Value, Memo FROM Base_SysPara ORDER BY Name");
        }

        public string GetLastUpdateSqlDate()
        {
            object value = SqlCommon.ExecuteScalar("SELECT Value FROM Base_SysPara WHERE Name=@p0", lastUpdateSqlDate);
            // A null scalar becomes an empty string, so callers never get null.
            return value == null ? "" : value.ToString();
        }

        public void SetLastUpdateSqlDate(string value)
        {
            Save(new SysPara { Name = lastUpdateSqlDate, Value = value, Memo = "最后更新SQL资源的日期" });
        }

        public void Register(Register reg)
        {
            // The delete and the insert of ID 1 run in one transaction, so the table keeps the
            // single row that GetRegister reads. The null entry means the DELETE takes no
            // parameters.
            SqlCommon.ExecuteInTransaction(new[] { "DELETE FROM Base_Register",
                "INSERT INTO Base_Register (ID, CompanyName, SerialNo, RegisterCode, UserQty, RegisterDate) VALUES (1, @p0, @p1, @p2, @p3, @p4)" },
                new[] { null, new object[] { reg.CompanyName, reg.SerialNo, reg.RegisterCode, reg.UserQty, reg.RegisterDate } });
        }

        public Register GetRegister()
        {
            return SqlCommon.GetOne<Register>("SELECT CompanyName, SerialNo, RegisterCode, UserQty, RegisterDate FROM Base_Register WHERE ID=1");
        }
    }
}
