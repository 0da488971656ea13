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
    public class OfficeflowInstanceManager : IOfficeflowInstanceManager
    {
        public void SetContext(CurrentContext Context)
        {
            throw new NotImplementedException();
        }
        public Officeflow GetOfficeflowInstance(string id)
        {
            throw new NotImplementedException();
        }
        public OfficeflowInstanceDetail GetOfficeflowInstanceDetail(string id)
        {
            throw new NotImplementedException();
        }
        public IList<ProcessingOfficeflow> GetAllProcessingOfficeflow()
        {
            throw new NotImplementedException();
        }
        public IList<ProcessingOfficeflow> GetAllProcessingOfficeflow(string condition)
        {
            throw new NotImplementedException();
        }
        public ProcessingOfficeflow GetProcessingOfficeflow(string id)
        {
            throw new NotImplementedException();
        }
        public void CheckProcessingOfficeflow()
        {
            throw new NotImplementedException();
        }
        public IList<ProcessingOfficeflow> GetAllProcessedOfficeflow()
        {
            throw new NotImplementedException();
        }
        public bool Commit(string officeflowID)
        {
            throw new NotImplementedException();
        }
        public bool ProcessAction(OfficeflowInstanceDetail detail, string returnToAction)
        {
            throw new NotImplementedException();
        }
        public bool SuspendOfficeflow(string officeflowID)
        {
            throw new NotImplementedException();
        }
        public bool UnSuspendOfficeflow(string officeflowID)
        {
            throw new NotImplementedException();
        }
        public bool UnProcessAction(OfficeflowInstanceDetail detail)
        {
            throw new NotImplementedException();
        }
        public void SendHurryInfo(OfficeflowHurryInfo officeflowHurryInfo)
        {
            throw new NotImplementedException();
        }
        public List<OfficeflowHurryInfo> GetHurryInfo(string officeflowID)
        {
            throw new NotImplementedException();
        }
        public DataSet GetProccessing(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
        public DataSet GetProccessed(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
        public DataSet GetUnCommited(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
        public DataSet GetCommited(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
        public DataSet GetAllProccessing(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
        public DataSet GetAll(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord)
        {
            totalRecord = default;
            realRecord = default;
            throw new NotImplementedException();
        }
        public bool Save(OfficeflowInstanceDetail detail)
        {
            throw new NotImplementedException();
        }
        public bool InsertAttach(OfficeflowAttach attach)
        {
            throw new NotImplementedException();
        }
        public bool DeleteAttach(string id)
        {
            throw new NotImplementedException();
        }
        public List<OfficeflowAttach> GetAllAttach(string officeflowID)
        {
            throw new NotImplementedException();
        }
        public OfficeflowAttach GetAttach(string id)
        {
            throw new NotImplementedException();
        }
        public string GetCondition(string condition)
        {
            throw new NotImplementedException();
        }
        public Dictionary<string, string> GetOfficeflow(string bizEntityID, string keyValue)
        {
            throw new NotImplementedException();
        }
        public void SetProcessingStatus(string detailID, string status)
        {
            throw new NotImplementedException();
        }
    }
}
