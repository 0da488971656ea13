using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace Pelleren.DataAccess
{
    public interface IWorkflowRightManager
    {
        void SetContext(CurrentContext Context);
        IList<WorkflowRight> GetAll(string workflowID);
        bool Insert(WorkflowRight wr);
        bool IsOwner(string id);
        bool IsViewer(string id);
    }
}
