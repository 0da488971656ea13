/*
 * Writes and reads Base_Log and Base_UpdateMark, and both tables share one set of read paths.
 * GetByDate serves a date range and user, SqlCommon.GetPage handles paging with a caller condition
 * and a default newest-first order, and Delete removes rows by a raw condition. The most-used and
 * most-recent module lists join log rows to business entities whose Name equals ModuleName, so log
 * rows for other module names are left out.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 日志(Base_Log, 模块名为业务实体的名称)与修改标记(Base_UpdateMark).
    /// </summary>
    public class LogManager : ILogManager
    {
        private CurrentContext context;

        public void SetContext(CurrentContext Context)
        {
            context = Context;
        }

        /// <summary>
        /// 记录日志, logDate 为空时取当前时间.
        /// </summary>
        public void RegisterLog(string userName, string logDate, string moduleName, string OperateType, string remark, string ip)
        {
            // A non-empty logDate is read with DateTime.Parse; an empty one takes the local
            // machine's time, not the database server's.
            SqlCommon.Execute("INSERT INTO Base_Log (ID, UserName, LogDate, ModuleName, OperateType, Remark, IP) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                SqlCommon.NewID(), userName, string.IsNullOrEmpty(logDate) ? DateTime.Now : DateTime.Parse(logDate), moduleName, OperateType, remark, ip);
        }

        public DataTable GetLog(DateTime beginDate, DateTime endDate, string userName)
        {
            return GetByDate("Base_Log", "LogDate", beginDate, endDate, userName);
        }

        public DataSet GetLog(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            // LogDate DESC is passed to GetPage as the default order for when orderby gives none.
            return SqlCommon.GetPage("Base_Log", condition, orderby, "LogDate DESC", pageSize, currentPage, out totalRecord, out realRecord);
        }

        public void DeleteLog(string condition)
        {
            // An empty or null condition deletes every log row.
            Delete("Base_Log", condition);
        }

        /// <summary>
        /// 用户最常用的10个业务实体.
        /// </summary>
        public IList<BizEntity> GetRecentlyLogByCount(string userName)
        {
            // Entities used equally often are ordered by their latest use.
            return GetModules(userName, "TOP 10 ", "COUNT(*) DESC, MAX(l.LogDate) DESC");
        }

        /// <summary>
        /// 用户用过的所有业务实体, 按使用次数排列.
        /// </summary>
        public IList<BizEntity> GetLogByCount(string userName)
        {
            return GetModules(userName, "", "COUNT(*) DESC, MAX(l.LogDate) DESC");
        }

        /// <summary>
        /// 用户最近用过的10个业务实体.
        /// </summary>
        public IList<BizEntity> GetRecentlyLogByDate(string userName)
        {
            return GetModules(userName, "TOP 10 ", "MAX(l.LogDate) DESC");
        }

        private static IList<BizEntity> GetModules(string userName, string top, string orderby)
        {
            // Grouping by entity lists each entity once; top is either "TOP 10 " with its trailing
            // space or "".
            return SqlCommon.GetList<BizEntity>("SELECT " + top + "e.ID, e.Name FROM Base_Log l JOIN Base_BizEntity e ON e.Name=l.ModuleName " +
                "WHERE l.UserName=@p0 GROUP BY e.ID, e.Name ORDER BY " + orderby, userName);
        }

        /// <summary>
        /// 用户自 beginDate 起是否有该模块的日志.
        /// </summary>
        public bool IsOnline(string moduleName, string userName, string beginDate)
        {
            // One matching row since beginDate is enough to return true.
            return SqlCommon.ExecuteInt("SELECT COUNT(*) FROM Base_Log WHERE ModuleName=@p0 AND UserName=@p1 AND LogDate>=@p2",
                moduleName, userName, DateTime.Parse(beginDate)) > 0;
        }

        public DataSet GetLogForOnline(string moduleName, string beginDate, string endDate)
        {
            // BETWEEN includes both beginDate and endDate.
            return SqlCommon.Query("SELECT * FROM Base_Log WHERE ModuleName=@p0 AND LogDate BETWEEN @p1 AND @p2 ORDER BY LogDate DESC",
                moduleName, DateTime.Parse(beginDate), DateTime.Parse(endDate));
        }

        public DataSet GetActiveUser()
        {
            return SqlCommon.Query("SELECT DISTINCT UserName FROM Base_Log ORDER BY UserName");
        }

        public DataSet GetActiveModule()
        {
            return SqlCommon.Query("SELECT DISTINCT ModuleName FROM Base_Log ORDER BY ModuleName");
        }

        public DataTable GetMark(DateTime beginDate, DateTime endDate, string userName)
        {
            return GetByDate("Base_UpdateMark", "MarkDate", beginDate, endDate, userName);
        }

        public DataSet GetMark(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            return SqlCommon.GetPage("Base_UpdateMark", condition, orderby, "MarkDate DESC", pageSize, currentPage, out totalRecord, out realRecord);
        }

        public void DeleteMark(string condition)
        {
            Delete("Base_UpdateMark", condition);
        }

        /// <summary>
        /// 时间范围内的行, userName 为空时为所有用户的, 最新的在前.
        /// </summary>
        private static DataTable GetByDate(string table, string dateColumn, DateTime beginDate, DateTime endDate, string userName)
        {
            // COALESCE(@p2,'')='' makes a null or empty userName match every user; both ends of
            // the range are included.
            return SqlCommon.GetTable("SELECT * FROM " + table + " WHERE " + dateColumn + " BETWEEN @p0 AND @p1 AND (COALESCE(@p2,'')='' OR UserName=@p2) " +
                "ORDER BY " + dateColumn + " DESC", beginDate, endDate, userName);
        }

        private static void Delete(string table, string condition)
        {
            // condition is inserted into the statement as given; a null or empty condition removes
            // all rows of the table.
            SqlCommon.Execute("DELETE FROM " + table + (string.IsNullOrEmpty(condition) ? "" : " WHERE " + condition));
        }
    }
}
