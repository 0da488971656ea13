/*
 * Finds the alerts that apply to the current user and counts the records each one matches. It
 * loads alerts whose UserID is empty or equals the context user, then runs each alert's condition
 * through BizInstance under the same context. Only alerts with at least one record are kept.
 * Paging, counting and the login message all rebuild this list, so each call runs one record query
 * per alert. The context starts as Context.Current, and SetContext replaces it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 提醒(Base_Alert): 业务实体上的条件(逻辑名), UserID 为空的对所有用户有效.
    /// 提醒以当前用户可见的满足条件的记录数提示当前用户.
    /// </summary>
    public class AlertManager : IAlertManager
    {
        private CurrentContext context = Context.Current;

        public void SetContext(CurrentContext Context)
        {
            context = Context;
        }

        /// <summary>
        /// 当前用户有记录的提醒, 含其记录数.
        /// </summary>
        public IList<AlertInfo> GetAlertInfo()
        {
            List<AlertInfo> list = new List<AlertInfo>();
            foreach (AlertInfo alert in SqlCommon.GetList<AlertInfo>("SELECT * FROM Base_Alert WHERE COALESCE(UserID,'')='' OR UserID=@p0 " +
                "ORDER BY OrderNo, Name", context.UserID))
            {
                // Count is the full row count of the result, so a condition that matches 120 rows
                // loads all 120 rows just to count them.
                alert.Count = GetRecords(alert).Rows.Count;
                if (alert.Count > 0)
                    list.Add(alert);
            }
            return list;
        }

        public IList<AlertInfo> GetAlertInfo(int count)
        {
            List<AlertInfo> list = (List<AlertInfo>)GetAlertInfo();
            // Keeps at most count alerts in display order: with 5 alerts, count 3 gives the first
            // 3 and count 10 gives all 5. A negative count makes GetRange throw.
            return list.GetRange(0, Math.Min(count, list.Count));
        }

        /// <summary>
        /// 登录时的提示: 提醒数与公告数, 及每个提醒的记录数.
        /// </summary>
        public string GetLoginAlert(out int alertCount, out int announceCount)
        {
            IList<AlertInfo> list = GetAlertInfo();
            alertCount = list.Count;
            // The announcement count covers every row in Base_Announce and is not filtered by
            // user.
            announceCount = new AnnounceManager().GetAll().Count;
            // With alerts A (3 records) and B (1) and 4 announcements, the text is this header
            // line followed by "\nA: 3\nB: 1".
            StringBuilder sb = new StringBuilder("您有 " + alertCount + " 条提醒, " + announceCount + " 条公告.");
            foreach (AlertInfo alert in list)
                sb.Append("\n" + alert.Name + ": " + alert.Count);
            return sb.ToString();
        }

        public int GetAlertCount()
        {
            return GetAlertInfo().Count;
        }

        /// <summary>
        /// 当前用户名为 name 的提醒所满足条件的记录.
        /// </summary>
        public DataTable Get(string name)
        {
            AlertInfo alert = SqlCommon.GetOne<AlertInfo>("SELECT * FROM Base_Alert WHERE Name=@p0 AND (COALESCE(UserID,'')='' OR UserID=@p1)",
                name, context.UserID);
            // A name that is unknown, or that belongs to another user, gives an empty table rather
            // than null.
            return alert == null ? new DataTable() : GetRecords(alert);
        }

        public string GetAlertCondition(string id)
        {
            return (string)SqlCommon.ExecuteScalar("SELECT Condition FROM Base_Alert WHERE ID=@p0", id);
        }

        /// <summary>
        /// 当前用户可见的满足提醒条件的业务实体记录.
        /// </summary>
        private DataTable GetRecords(AlertInfo alert)
        {
            BizInstance bizInstance = new BizInstance();
            bizInstance.SetContext(context);
            // A null condition is passed as an empty string; the context is shared so the query
            // runs as the same user.
            return bizInstance.GetDataByCondition(alert.BizEntityID, alert.Condition ?? "", "").Tables[0];
        }
    }
}
