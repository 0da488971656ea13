/*
 * Declares recording and reading of log entries and marks. RegisterLog writes one entry with its
 * date passed as a string, while GetLog and GetMark read either by DateTime range and user name or
 * as paged DataSets. The paged forms report totalRecord and realRecord through out parameters, and
 * DeleteLog and DeleteMark remove entries by a condition string.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public interface ILogManager
    {
        void SetContext(CurrentContext Context);
        void RegisterLog(string userName, string logDate, string moduleName, string OperateType, string remark, string ip);
        DataTable GetLog(DateTime beginDate, DateTime endDate, string userName);
        System.Data.DataSet GetLog(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord);
        void DeleteLog(string condition);
        /// <summary>
        /// These three variants each return a BizEntity list for one userName.
        /// </summary>
        IList<BizEntity> GetRecentlyLogByCount(string userName);
        IList<BizEntity> GetLogByCount(string userName);
        IList<BizEntity> GetRecentlyLogByDate(string userName);
        bool IsOnline(string moduleName, string userName, string beginDate);
        System.Data.DataSet GetLogForOnline(string moduleName, string beginDate, string endDate);
        System.Data.DataSet GetActiveUser();
        DataSet GetActiveModule();
        DataTable GetMark(DateTime beginDate, DateTime endDate, string userName);
        System.Data.DataSet GetMark(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord);
        void DeleteMark(string condition);
    }
}
