/*
 * Forwards every alert query, the login alert text with its two out counts, and SetContext to an
 * IAlertManager that BusinessFactory supplies when the object is constructed. No copy of the
 * context is kept here.
 */
using System.Collections.Generic;
using System.Data;
using Pelleren.DataAccess;

namespace Pelleren.Business
{
    public class AlertManager
    {
        public void SetContext(CurrentContext Context)
        {
            am.SetContext(Context);
        }

        public IList<AlertInfo> GetAlertInfo()
        {
            return am.GetAlertInfo();
        }

        public IList<AlertInfo> GetAlertInfo(int count)
        {
            return am.GetAlertInfo(count);
        }

        public string GetLoginAlert(out int alertCount, out int announceCount)
        {
            return am.GetLoginAlert(out alertCount, out announceCount);
        }

        public int GetAlertCount()
        {
            return am.GetAlertCount();
        }

        public DataTable Get(string name)
        {
            return am.Get(name);
        }

        public string GetAlertCondition(string id)
        {
            return am.GetAlertCondition(id);
        }

        /// <summary>
        /// Initialized per instance at construction, so each AlertManager calls through the object
        /// the factory returned for it.
        /// </summary>
        private IAlertManager am = BusinessFactory.CreateAlertManager();
    }
}
