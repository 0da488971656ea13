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
    public class LogManager : ILogManager
    {
        public void SetContext(CurrentContext Context)
        {
            throw new NotImplementedException();
        }
        public void RegisterLog(string userName, string logDate, string moduleName, string OperateType, string remark, string ip)
        {
            throw new NotImplementedException();
        }
        public DataTable GetLog(DateTime beginDate, DateTime endDate, string userName)
        {
            throw new NotImplementedException();
        }
        public System.Data.DataSet GetLog(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
        public void DeleteLog(string condition)
        {
            throw new NotImplementedException();
        }
        public IList<BizEntity> GetRecentlyLogByCount(string userName)
        {
            throw new NotImplementedException();
        }
        public IList<BizEntity> GetLogByCount(string userName)
        {
            throw new NotImplementedException();
        }
        public IList<BizEntity> GetRecentlyLogByDate(string userName)
        {
            throw new NotImplementedException();
        }
        public bool IsOnline(string moduleName, string userName, string beginDate)
        {
            throw new NotImplementedException();
        }
        public System.Data.DataSet GetLogForOnline(string moduleName, string beginDate, string endDate)
        {
            throw new NotImplementedException();
        }
        public System.Data.DataSet GetActiveUser()
        {
            throw new NotImplementedException();
        }
        public DataSet GetActiveModule()
        {
            throw new NotImplementedException();
        }
        public DataTable GetMark(DateTime beginDate, DateTime endDate, string userName)
        {
            throw new NotImplementedException();
        }
        public System.Data.DataSet GetMark(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
        public void DeleteMark(string condition)
        {
            throw new NotImplementedException();
        }
    }
}
