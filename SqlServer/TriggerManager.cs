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
    public class TriggerManager : ITriggerManager
    {
        public void SetContext(CurrentContext Context)
        {
            throw new NotImplementedException();
        }
        public Trigger Get(string id)
        {
            throw new NotImplementedException();
        }
        public IList<Trigger> GetTriggers(string beid)
        {
            throw new NotImplementedException();
        }
        public string BeforeSave(string beid, string id, IList<DataColumn> list, List<List<List<DataColumn>>> listMultiTable)
        {
            throw new NotImplementedException();
        }
        public string AfterSave(string beid, string id)
        {
            throw new NotImplementedException();
        }
        public string BeforeDelete(string beid, string id)
        {
            throw new NotImplementedException();
        }
        public string BeforeDelete(string beid, string id, string deid, string rowid)
        {
            throw new NotImplementedException();
        }
        public string BeforeLoad(string beid)
        {
            throw new NotImplementedException();
        }
        public IList<Trigger> GetTriggers(string beid, string TriggerTiming)
        {
            throw new NotImplementedException();
        }
        public bool ExecuteSql(string sql)
        {
            throw new NotImplementedException();
        }
        public string AfterDelete(string beid, string id)
        {
            throw new NotImplementedException();
        }
        public string BeforeCommit(string beid, string id)
        {
            throw new NotImplementedException();
        }
        public string AfterCommit(string beid, string id)
        {
            throw new NotImplementedException();
        }
        public string BeforeApprove(string beid, string id)
        {
            throw new NotImplementedException();
        }
        public string AfterApprove(string beid, string id)
        {
            throw new NotImplementedException();
        }
        public string BeforeCancelApprove(string beid, string id)
        {
            throw new NotImplementedException();
        }
        public string AfterCancelApprove(string beid, string id)
        {
            throw new NotImplementedException();
        }
        public string BeforePrint(string beid, string id)
        {
            throw new NotImplementedException();
        }
        public string AfterPrint(string beid, string id)
        {
            throw new NotImplementedException();
        }
        public string BeforeImport(string beid, List<DataColumn> list)
        {
            throw new NotImplementedException();
        }
        public string AfterImport(string beid, string id)
        {
            throw new NotImplementedException();
        }
        public string AfterFlow(string beid, string id)
        {
            throw new NotImplementedException();
        }
        public string AfterAbortFlow(string beid, string id)
        {
            throw new NotImplementedException();
        }
        public string AfterReturnFlow(string beid, string id)
        {
            throw new NotImplementedException();
        }
        public string BeforeRefresh(string beid)
        {
            throw new NotImplementedException();
        }
        public string ExecuteWithException(string sql)
        {
            throw new NotImplementedException();
        }
        public string ExecuteWithException(string sql, out string ret)
        {
            ret = default;
            throw new NotImplementedException();
        }
    }
}
