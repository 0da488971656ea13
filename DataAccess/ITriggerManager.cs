/*
 * Declares trigger hooks around a business record's lifecycle. Each hook takes beid, usually a
 * record id as well, and returns a string; the hooks cover save, delete, commit, approve, cancel
 * approve, print, import and flow events, plus load and refresh. Triggers are read per beid,
 * optionally filtered by a TriggerTiming string. Raw SQL runs either with a bool result or with a
 * string result.
 */
using System.Collections.Generic;

namespace Pelleren.DataAccess
{
    public interface ITriggerManager
    {
        void SetContext(CurrentContext Context);
        Trigger Get(string id);
        IList<Trigger> GetTriggers(string beid);
        /// <summary>
        /// Receives beid, the record id, the main column list, and listMultiTable, which is a list
        /// of lists of lists of DataColumn.
        /// </summary>
        string BeforeSave(string beid, string id, IList<DataColumn> list, List<List<List<DataColumn>>> listMultiTable);
        string AfterSave(string beid, string id);
        string BeforeDelete(string beid, string id);
        /// <summary>
        /// This overload also takes deid and rowid, narrowing the call to one row.
        /// </summary>
        string BeforeDelete(string beid, string id, string deid, string rowid);
        string BeforeLoad(string beid);
        IList<Trigger> GetTriggers(string beid, string TriggerTiming);
        bool ExecuteSql(string sql);
        string AfterDelete(string beid, string id);
        string BeforeCommit(string beid, string id);
        string AfterCommit(string beid, string id);
        string BeforeApprove(string beid, string id);
        string AfterApprove(string beid, string id);
        string BeforeCancelApprove(string beid, string id);
        string AfterCancelApprove(string beid, string id);
        string BeforePrint(string beid, string id);
        string AfterPrint(string beid, string id);
        string BeforeImport(string beid, List<DataColumn> list);
        string AfterImport(string beid, string id);
        string AfterFlow(string beid, string id);
        string AfterAbortFlow(string beid, string id);
        string AfterReturnFlow(string beid, string id);
        string BeforeRefresh(string beid);
        string ExecuteWithException(string sql);
        /// <summary>
        /// This overload returns a second string through ret in addition to its return value.
        /// </summary>
        string ExecuteWithException(string sql, out string ret);
    }
}
