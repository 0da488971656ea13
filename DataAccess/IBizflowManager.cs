/*
 * Declares definition-level storage for bizflows, which are tree nodes through
 * ITreeManager<Bizflow>. Insert takes a parentID and returns a string, and Copy takes a source and
 * a destination id. Lookups go from a bizflow to its business entities and its first or last
 * action, and from a business entity back to one bizflow or a list of them.
 */
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public interface IBizflowManager : ITreeManager<Bizflow>
    {
        string Insert(Bizflow Bizflow, string parentID);
        bool Update(Bizflow Bizflow);
        bool Delete(string id);
        bool Copy(string originalID, string distID);
        IList<Bizflow> GetAll();
        DataTable GetAllView();
        Bizflow Get(string id);
        Bizflow GetBizflowFromBizEntity(string bizEntityID);
        List<Bizflow> GetBizflowsFromBizEntity(string bizEntityID);
        string CheckAdd(Bizflow Bizflow);
        string CheckUpdate(Bizflow Bizflow);
        string CheckDelete(string id);
        IList<BizEntity> GetAllBizEntity(string bizflowID);
        BizflowAction GetFirstAction(Bizflow bizflow);
        bool FirstActionAutoComplete(Bizflow bizflow, string bizEntityID);
        BizflowAction GetLastAction(Bizflow bizflow);
        string GetFirstActionID(Bizflow bizflow);
        bool SaveXoml(string xoml, string id);
    }
}
