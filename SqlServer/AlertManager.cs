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
    public class AlertManager : IAlertManager
    {
        public void SetContext(CurrentContext Context)
        {
            throw new NotImplementedException();
        }
        public IList<AlertInfo> GetAlertInfo()
        {
            throw new NotImplementedException();
        }
        public IList<AlertInfo> GetAlertInfo(int count)
        {
            throw new NotImplementedException();
        }
        public string GetLoginAlert(out int alertCount, out int announceCount)
        {
            alertCount = default;
            announceCount = default;
            throw new NotImplementedException();
        }
        public int GetAlertCount()
        {
            throw new NotImplementedException();
        }
        public DataTable Get(string name)
        {
            throw new NotImplementedException();
        }
        public string GetAlertCondition(string id)
        {
            throw new NotImplementedException();
        }
    }
}
