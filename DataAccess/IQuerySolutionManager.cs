/*
 * Declares saved query solutions per bizEntityID, split into public ones and private ones that
 * also need a userID. It also sets, cancels and reads a default solution, and a CurrentContext
 * arrives through SetContext.
 */
using System.Collections.Generic;

namespace Pelleren.DataAccess
{
    public interface IQuerySolutionManager
    {
        void SetContext(CurrentContext Context);
        string Insert(QuerySolution query);
        bool Update(QuerySolution query);
        bool Delete(string id);
        IList<QuerySolution> GetPubQuerySolution(string bizEntityID);
        IList<QuerySolution> GetPrivateQuerySolution(string bizEntityID, string userID);
        QuerySolution Get(string id);
        bool SetDefault(string bizEntityID, string id);
        bool CancelDefault(string bizEntityID, string id);
        QuerySolution GetDefaultSolution(string bizEntityID);
    }
}
