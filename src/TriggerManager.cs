/*
 * Forwards entity-trigger calls to an ITriggerManager created by BusinessFactory. These cover the
 * save, delete, commit, approval, print, import, flow, load and refresh hooks, trigger lookups,
 * and raw SQL execution. SetContext stores the context and hands it to that delegate. The only
 * logic of its own is in GetTriggers(beid, TriggerTiming), which runs BeforeLoad first for one
 * timing. Each hook returns the delegate's string unchanged.
 */
using System.Data;
using System.Collections.Generic;
using Pelleren.DataAccess;
using Pelleren.SqlServer;
using System.Data.SqlClient;
using Pelleren.Common;
using DataColumn = Pelleren.DataAccess.DataColumn;

namespace Pelleren.Business
{
    public class TriggerManager : ITriggerManager
    {
        /// <summary>
        /// Holds the context last passed to SetContext; it starts as a new CurrentContext, so it is
        /// not null before that call.
        /// </summary>
        private CurrentContext Context = new CurrentContext();
        /// <summary>
        /// Every method calls this delegate, which receives the caller's context only through
        /// SetContext.
        /// </summary>
        private ITriggerManager tm = BusinessFactory.CreateTriggerManager();
        public void SetContext(CurrentContext Context)
        {
            this.Context = Context;
            tm.SetContext(Context);
        }

        public Trigger Get(string id)
        {
            return tm.Get(id);
        }

        public IList<Trigger> GetTriggers(string beid)
        {
            return tm.GetTriggers(beid);
        }

        /// <summary>
        /// Passes the main column list and the three-level nested detail lists through unchanged.
        /// </summary>
        public string BeforeSave(string beid, string id, IList<DataColumn> list, List<List<List<DataColumn>>> listMultiTable)
        {
            return tm.BeforeSave(beid, id, list, listMultiTable);
        }

        public string AfterSave(string beid, string id)
        {
            return tm.AfterSave(beid, id);
        }

        public string BeforeDelete(string beid, string id)
        {
            return tm.BeforeDelete(beid, id);
        }

        /// <summary>
        /// This overload also passes deid and rowid to the delegate's matching overload.
        /// </summary>
        public string BeforeDelete(string beid, string id, string deid, string rowid)
        {
            return tm.BeforeDelete(beid, id, deid, rowid);
        }

        /// <summary>
        /// 获取实体触发器-通过触发时间段
        /// </summary>
        /// <param name="beid"></param>
        /// <param name="TriggerTiming"></param>
        /// <returns></returns>
        public IList<Trigger> GetTriggers(string beid, string TriggerTiming)
        {
            // Only the exact, case-sensitive value ButtonOnList runs BeforeLoad. Its returned
            // string is discarded, and the trigger list is fetched afterwards.
            if (TriggerTiming == "ButtonOnList")
            {
                tm.BeforeLoad(beid);
            }
            return tm.GetTriggers(beid, TriggerTiming);
        }

        public bool ExecuteSql(string sql)
        {
            return tm.ExecuteSql(sql);
        }

        public string AfterDelete(string beid, string id)
        {
            return tm.AfterDelete(beid, id);
        }

        public string BeforeCommit(string beid, string id)
        {
            return tm.BeforeCommit(beid, id);
        }

        public string AfterCommit(string beid, string id)
        {
            return tm.AfterCommit(beid, id);
        }

        public string BeforeApprove(string beid, string id)
        {
            return tm.BeforeApprove(beid, id);
        }

        public string AfterApprove(string beid, string id)
        {
            return tm.AfterApprove(beid, id);
        }

        public string BeforeCancelApprove(string beid, string id)
        {
            return tm.BeforeCancelApprove(beid, id);
        }

        public string AfterCancelApprove(string beid, string id)
        {
            return tm.AfterCancelApprove(beid, id);
        }

        public string BeforePrint(string beid, string id)
        {
            return tm.BeforePrint(beid, id);
        }

        public string AfterPrint(string beid, string id)
        {
            return tm.AfterPrint(beid, id);
        }

        public string BeforeImport(string beid, List<DataColumn> list)
        {
            return tm.BeforeImport(beid, list);
        }

        public string AfterImport(string beid, string id)
        {
            return tm.AfterImport(beid, id);
        }

        public string AfterFlow(string beid, string id)
        {
            return tm.AfterFlow(beid, id);
        }

        public string AfterAbortFlow(string beid, string id)
        {
            return tm.AfterAbortFlow(beid, id);
        }

        public string AfterReturnFlow(string beid, string id)
        {
            return tm.AfterReturnFlow(beid, id);
        }

        public string BeforeLoad(string beid)
        {
            return tm.BeforeLoad(beid);
        }

        public string BeforeRefresh(string beid)
        {
            return tm.BeforeRefresh(beid);
        }

        /// <summary>
        /// 执行一条Sql，返回异常信息
        /// </summary>
        /// <param name="sql"></param>
        public string ExecuteWithException(string sql)
        {
            return tm.ExecuteWithException(sql);
        }


        /// <summary>
        /// The delegate assigns ret through out, and it reaches the caller unchanged, alongside the
        /// returned string.
        /// </summary>
        public string ExecuteWithException(string sql, out string ret)
        {
            return tm.ExecuteWithException(sql, out ret);
        }
    }
}
