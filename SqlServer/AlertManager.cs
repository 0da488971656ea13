using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 提醒(Base_Alert): 业务实体上的条件(主表的物理列名), UserID 为空的对所有用户有效.
    /// 提醒以主表中满足条件的记录数提示当前用户.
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
            foreach (AlertInfo a in SqlCommon.GetList<AlertInfo>("SELECT * FROM Base_Alert WHERE COALESCE(UserID,'')='' OR UserID=@p0 ORDER BY OrderNo, Name", context.UserID))
            {
                a.Count = Convert.ToInt32(SqlCommon.ExecuteScalar("SELECT COUNT(*) FROM " + From(a)));
                if (a.Count > 0) list.Add(a);
            }
            return list;
        }

        public IList<AlertInfo> GetAlertInfo(int count)
        {
            List<AlertInfo> list = (List<AlertInfo>)GetAlertInfo();
            return list.GetRange(0, Math.Min(count, list.Count));
        }

        /// <summary>
        /// 登录时的提示: 提醒数与公告数, 及每个提醒的记录数.
        /// </summary>
        public string GetLoginAlert(out int alertCount, out int announceCount)
        {
            IList<AlertInfo> list = GetAlertInfo();
            alertCount = list.Count;
            announceCount = new AnnounceManager().GetAll().Count;
            StringBuilder sb = new StringBuilder("您有 " + alertCount + " 条提醒, " + announceCount + " 条公告.");
            foreach (AlertInfo a in list) sb.Append("\n" + a.Name + ": " + a.Count);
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
            AlertInfo a = SqlCommon.GetOne<AlertInfo>("SELECT * FROM Base_Alert WHERE Name=@p0 AND (COALESCE(UserID,'')='' OR UserID=@p1)", name, context.UserID);
            return a == null ? new DataTable() : SqlCommon.GetTable("SELECT * FROM " + From(a));
        }

        public string GetAlertCondition(string id)
        {
            return (string)SqlCommon.ExecuteScalar("SELECT Condition FROM Base_Alert WHERE ID=@p0", id);
        }

        /// <summary>
        /// 提醒的业务实体的主表, 带提醒的条件.
        /// </summary>
        private static string From(AlertInfo a)
        {
            object table = SqlCommon.ExecuteScalar("SELECT d.Code FROM Base_BizData b JOIN Base_DataEntity d ON d.ID=b.DataEntityID WHERE b.BizEntityID=@p0 AND b.IsPrimary=1", a.BizEntityID);
            return "[" + table + "]" + (string.IsNullOrEmpty(a.Condition) ? "" : " WHERE " + a.Condition);
        }
    }
}
