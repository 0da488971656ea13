/*
 * Declares workflow definition storage as ITreeManager<Workflow> nodes, with insert under a
 * parentID, copying between ids and Xoml saving. It also keeps a phrase list: the CheckAdd(string)
 * overload takes a phrase, and AddPhrase, DeletePhrase and GetPhrse manage the list.
 */
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public interface IWorkFlowManager : ITreeManager<Workflow>
    {
        void SetContext(CurrentContext Context);
        string Insert(Workflow workflow, string parentID);
        bool Update(Workflow workflow);
        bool Delete(string id);
        bool Copy(string originalID, string distID);
        IList<Workflow> GetAll();
        DataTable GetAllView();
        Workflow Get(string id);
        Workflow GetWorkflowFromBizEntity(string bizEntityID);
        string CheckAdd(Workflow workflow);
        string CheckUpdate(Workflow workflow);
        string CheckDelete(string id);
        bool SaveXoml(string xoml, string id);
        string CheckAdd(string phrase);
        bool AddPhrase(string phrase);
        bool DeletePhrase(string phrase);
        List<string> GetPhrse();
    }
}
