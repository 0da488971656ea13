/*
 * Forwards each call to an ISysParaManager created by BusinessFactory when the manager is built.
 * Callers can read all parameters as a string-keyed map or as a list, save one, read and store the
 * last SQL-resource update date, and save or read registration data. This class has no SetContext.
 */
using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.Business
{
    public class SysParaManager
    {
        private ISysParaManager sp = BusinessFactory.CreateSysParaManager();

        public Dictionary<string, object> GetAll()
        {
            return sp.GetAll();
        }

        public void Save(SysPara sysPara)
        {
            sp.Save(sysPara);
        }

        public IList<SysPara> GetAllPara()
        {
            return sp.GetAllPara();
        }

        //获取最后更新SQL资源的日期
        public string GetLastUpdateSqlDate()
        {
            // The date is passed as a plain string in both directions, with no parsing or format
            // check here.
            return sp.GetLastUpdateSqlDate();
        }

        //保存最后更新SQL资源的日期
        public void SetLastUpdateSqlDate(string value)
        {
            sp.SetLastUpdateSqlDate(value);
        }

        //注册
        public void Register(Register reg)
        {
            sp.Register(reg);
        }

        //获取系统注册信息
        public Register GetRegister()
        {
            return sp.GetRegister();
        }
    }
}
