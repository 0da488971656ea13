using System;
using System.Collections.Generic;
using System.Data;
using Pelleren.DataAccess;

namespace Pelleren.Business
{
    /// <summary>
    /// 该类主要处理日志管理的业务逻辑.
    /// 如日志记录.
    /// </summary>
    public class LogManager
    {
        /// <summary>
        /// Every member in this class passes straight to this data-layer instance.
        /// </summary>
        private ILogManager logManager = BusinessFactory.CreateLogManager() ;

        #region 日志管理
        /// <summary>
        /// 往Model里面设置Context的信息
        /// </summary>
        public void SetContext(CurrentContext Context)
        {
            logManager.SetContext(Context);
        }

        public void RegisterLog(string userName, string logDate, string moduleName, string OperateType, string remark, string ip)
        {
            // Any logging failure is swallowed, so a broken log store never interrupts the
            // operation being logged. The caller gets no sign that nothing was written.
            try
            {
                logManager.RegisterLog(userName, logDate, moduleName, OperateType, remark, ip);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 取得日志
        /// </summary>
        /// <param name="beginDate">开始时间</param>
        /// <param name="endDate">截至时间</param>
        /// <param name="userName">用户名</param>
        /// <returns>取得指定的包括时间范围和索司人的日志集合</returns>
        public DataTable GetLog(DateTime beginDate, DateTime endDate, string userName)
        {
            return logManager.GetLog(beginDate,endDate,userName) ;
        }

        /// <summary>
        /// 取得分页的日志.
        /// </summary>
        /// <param name="bizEntityID">业务实体ID</param>
        /// <param name="condition">条件式,硬编码</param>
        /// <param name="orderby">排序</param>
        /// <param name="pageSize">每页的记录数</param>
        /// <param name="currentPage">当前是第几页</param>
        /// <param name="totalRecord">总共有多少记录</param>
        /// <param name="realRecord">过滤后有多少记录</param>
        /// <returns>取得分页的日志</returns>
        public System.Data.DataSet GetLog(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord)
        {
            // The condition is passed through exactly as given. totalRecord is the count before
            // filtering and realRecord the count after it.
            return logManager.GetLog(bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
        }

        /// <summary>
        /// 删除日志.
        /// </summary>
        /// <param name="condition">条件</param>
        public void DeleteLog(string condition)
        {
            // The condition alone decides which rows are deleted; its syntax is whatever the data
            // layer accepts.
            logManager.DeleteLog(condition);
        }

        /// <summary>
        /// 得到最近的日志.
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <returns>最近的日志服务总数</returns>
        public IList<BizEntity> GetRecentlyLogByCount(string userName)
        {
            return logManager.GetRecentlyLogByCount(userName);
        }

        /// <summary>
        /// 得到所有模块日志服务的次数.
        /// </summary>
        public IList<BizEntity> GetLogByCount(string userName)
        {
            return logManager.GetLogByCount(userName);
        }
        public IList<BizEntity> GetRecentlyLogByDate(string userName)
        {
            return logManager.GetRecentlyLogByDate(userName);
        } 
        #endregion

        /// <summary>
        /// 该日志是否是线上最新的.
        /// </summary>
        /// <param name="moduleName">模块名</param>
        /// <param name="userName">用户名</param>
        /// <param name="beginDate">开始时间</param>
        /// <returns>是否是线上最新的</returns>
        public bool IsOnline(string moduleName, string userName, string beginDate)
        {
            // beginDate is a string here, unlike the DateTime parameters of GetLog.
            return logManager.IsOnline(moduleName,userName,beginDate);
        }

        /// <summary>
        /// 取得管理中在线的日志.
        /// </summary>
        /// <param name="moduleName">模块名</param>
        /// <param name="beginDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <returns>取得管理中在线的日志</returns>
        public System.Data.DataSet GetLogForOnline(string moduleName,string beginDate, string endDate)
        {
            return logManager.GetLogForOnline(moduleName,beginDate,endDate);
        }

        /// <summary>
        /// 取得在日志中有记录的用户.
        /// </summary>
        public System.Data.DataSet GetActiveUser()
        {
            return logManager.GetActiveUser();
        }

        /// <summary>
        /// 取得在日志中有记录的模块.
        /// </summary>
        public DataSet GetActiveModule()
        {
            return logManager.GetActiveModule();
        }
        #region 标签管理
        /// <summary>
        /// 取得过滤的标签.
        /// </summary>
        /// <param name="beginDate">开始时间</param>
        /// <param name="endDate">截至时间</param>
        /// <param name="userName">用户名</param>
        /// <returns>取得指定的包括时间范围和索司人的日志集合</returns>
        public DataTable GetMark(DateTime beginDate, DateTime endDate, string userName)
        {
            return logManager.GetMark(beginDate, endDate, userName);
        }

        /// <summary>
        /// 取得分页的标签.
        /// </summary>
        /// <param name="bizEntityID">业务实体ID</param>
        /// <param name="condition">条件式,硬编码</param>
        /// <param name="orderby">排序</param>
        /// <param name="pageSize">每页的记录数</param>
        /// <param name="currentPage">当前是第几页</param>
        /// <param name="totalRecord">总共有多少记录</param>
        /// <param name="realRecord">过滤后有多少记录</param>
        /// <returns>取得分页的日志</returns>
        public System.Data.DataSet GetMark(string bizEntityID, string condition, string orderby, int pageSize, int currentPage,
            out int totalRecord, out int realRecord)
        {
            // Same paging contract as GetLog: condition is used as given, and both counts are
            // returned through the out parameters.
            return logManager.GetMark(bizEntityID, condition, orderby, pageSize, currentPage, out totalRecord, out realRecord);
        }

        /// <summary>
        /// 删除标签.
        /// </summary>
        /// <param name="condition">条件</param>
        public void DeleteMark(string condition)
        {
            logManager.DeleteMark(condition);
        }
        #endregion
 
    }
}
