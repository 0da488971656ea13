/*
 * Contract for alerts in the current user context; GetLoginAlert returns text and reports two
 * counts through out parameters, which each implementation must set before returning.
 */
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public interface IAlertManager
    {
        void SetContext(CurrentContext Context);
        IList<AlertInfo> GetAlertInfo();
        IList<AlertInfo> GetAlertInfo(int count);
        string GetLoginAlert(out int alertCount, out int announceCount);
        int GetAlertCount();
        DataTable Get(string name);
        string GetAlertCondition(string id);
    }
}
