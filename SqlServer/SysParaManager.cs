// AUTO-STUB
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Pelleren.DataAccess;
using DataColumn = Pelleren.DataAccess.DataColumn;
using DataRow = Pelleren.DataAccess.DataRow;

namespace Pelleren.SqlServer
{
    public class SysParaManager : ISysParaManager
    {
        public Dictionary<string, object> GetAll()
        {
            throw new NotImplementedException();
        }
        public void Save(SysPara sysPara)
        {
            throw new NotImplementedException();
        }
        public IList<SysPara> GetAllPara()
        {
            throw new NotImplementedException();
        }
        public string GetLastUpdateSqlDate()
        {
            throw new NotImplementedException();
        }
        public void SetLastUpdateSqlDate(string value)
        {
            throw new NotImplementedException();
        }
        public void Register(Register reg)
        {
            throw new NotImplementedException();
        }
        public Register GetRegister()
        {
            throw new NotImplementedException();
        }
    }
}
