/*
 * Declares the running side of an officeflow: committing by officeflowID, processing, undoing,
 * suspending and saving instance details, and handling attachments and hurry notices. It also
 * lists processing, processed, committed, uncommitted and all instances as paged data. A
 * CurrentContext is supplied through SetContext. The paged members share one shape: they take
 * bizEntityID, condition, orderby, pageSize and currentPage and return totalRecord and realRecord
 * through out parameters.
 */
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public interface IOfficeflowInstanceManager
    {
        void SetContext(CurrentContext Context);
        Officeflow GetOfficeflowInstance(string id);
        OfficeflowInstanceDetail GetOfficeflowInstanceDetail(string id);
        IList<ProcessingOfficeflow> GetAllProcessingOfficeflow();
        IList<ProcessingOfficeflow> GetAllProcessingOfficeflow(string condition);
        ProcessingOfficeflow GetProcessingOfficeflow(string id);
        void CheckProcessingOfficeflow();
        IList<ProcessingOfficeflow> GetAllProcessedOfficeflow();
        bool Commit(string officeflowID);
        /// <summary>
        /// Takes an OfficeflowInstanceDetail plus returnToAction, while UnProcessAction and Save
        /// take the detail alone.
        /// </summary>
        bool ProcessAction(OfficeflowInstanceDetail detail, string returnToAction);
        bool SuspendOfficeflow(string officeflowID);
        bool UnSuspendOfficeflow(string officeflowID);
        bool UnProcessAction(OfficeflowInstanceDetail detail);
        void SendHurryInfo(OfficeflowHurryInfo officeflowHurryInfo);
        List<OfficeflowHurryInfo> GetHurryInfo(string officeflowID);
        DataSet GetProccessing(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord);
        DataSet GetProccessed(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord);
        DataSet GetUnCommited(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord);
        DataSet GetCommited(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord);
        DataSet GetAllProccessing(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord);
        DataSet GetAll(string bizEntityID, string condition, string orderby, int pageSize, int currentPage, out int totalRecord, out int realRecord);
        bool Save(OfficeflowInstanceDetail detail);
        bool InsertAttach(OfficeflowAttach attach);
        bool DeleteAttach(string id);
        List<OfficeflowAttach> GetAllAttach(string officeflowID);
        OfficeflowAttach GetAttach(string id);
        string GetCondition(string condition);
        /// <summary>
        /// Returns a string-to-string dictionary for the bizEntityID/keyValue pair rather than a
        /// typed object.
        /// </summary>
        Dictionary<string, string> GetOfficeflow(string bizEntityID, string keyValue);
        void SetProcessingStatus(string detailID, string status);
    }
}
