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
        private CurrentContext Context = new CurrentContext();
        private ITriggerManager t = BusinessFactory.CreateTriggerManager();
        public void SetContext(CurrentContext Context)
        {
            this.Context = Context;
            t.SetContext(Context);
        }

        public Trigger Get(string id)
        {
            return t.Get(id);
        }

        public IList<Trigger> GetTriggers(string beid)
        {
            return t.GetTriggers(beid);
        }

        public string BeforeSave(string beid, string id, IList<DataColumn> list, List<List<List<DataColumn>>> listMultiTable)
        {
            return t.BeforeSave(beid, id, list, listMultiTable);
        }

        public string AfterSave(string beid, string id)
        {
            return t.AfterSave(beid, id);
        }

        public string BeforeDelete(string beid, string id)
        {
            return t.BeforeDelete(beid, id);
        }

        public string BeforeDelete(string beid, string id, string deid, string rowid)
        {
            return t.BeforeDelete(beid, id, deid, rowid);
        }

        /// <summary>
        /// 获取实体触发器-通过触发时间段
        /// </summary>
        /// <param name="beid"></param>
        /// <param name="TriggerTiming"></param>
        /// <returns></returns>
        public IList<Trigger> GetTriggers(string beid, string TriggerTiming)
        {
            if (TriggerTiming == "ButtonOnList")
            {
                t.BeforeLoad(beid);
            }
            return t.GetTriggers(beid, TriggerTiming);
        }

        public bool ExecuteSql(string sql)
        {
            return t.ExecuteSql(sql);
        }

        public string AfterDelete(string beid, string id)
        {
            return t.AfterDelete(beid, id);
        }

        public string BeforeCommit(string beid, string id)
        {
            return t.BeforeCommit(beid, id);
        }

        public string AfterCommit(string beid, string id)
        {
            return t.AfterCommit(beid, id);
        }

        public string BeforeApprove(string beid, string id)
        {
            return t.BeforeApprove(beid, id);
        }

        public string AfterApprove(string beid, string id)
        {
            return t.AfterApprove(beid, id);
        }

        public string BeforeCancelApprove(string beid, string id)
        {
            return t.BeforeCancelApprove(beid, id);
        }

        public string AfterCancelApprove(string beid, string id)
        {
            return t.AfterCancelApprove(beid, id);
        }

        public string BeforePrint(string beid, string id)
        {
            return t.BeforePrint(beid, id);
        }

        public string AfterPrint(string beid, string id)
        {
            return t.AfterPrint(beid, id);
        }

        public string BeforeImport(string beid, List<DataColumn> list)
        {
            return t.BeforeImport(beid, list);
        }

        public string AfterImport(string beid, string id)
        {
            return t.AfterImport(beid, id);
        }

        public string AfterFlow(string beid, string id)
        {
            return t.AfterFlow(beid, id);
        }

        public string AfterAbortFlow(string beid, string id)
        {
            return t.AfterAbortFlow(beid, id);
        }

        public string AfterReturnFlow(string beid, string id)
        {
            return t.AfterReturnFlow(beid, id);
        }

        public string BeforeLoad(string beid)
        {
            return t.BeforeLoad(beid);
        }

        public string BeforeRefresh(string beid)
        {
            return t.BeforeRefresh(beid);
        }

        /// <summary>
        /// 执行一条Sql，返回异常信息
        /// </summary>
        /// <param name="sql"></param>
        public string ExecuteWithException(string sql)
        {
            return t.ExecuteWithException(sql);
        }


        public string ExecuteWithException(string sql, out string ret)
        {
            return t.ExecuteWithException(sql, out ret);
        }
    }
}
