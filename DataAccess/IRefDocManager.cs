/*
 * Declares RefDoc lookups by the tobeid and frombeid strings, executing one into RefDocData and
 * querying by beid and id. The context is set through SetContext.
 */
using System.Collections.Generic;

namespace Pelleren.DataAccess
{
    public interface IRefDocManager
    {
        void SetContext(CurrentContext Context);
        IList<RefDoc> GetRefDocFrom(string tobeid);
        IList<RefDoc> GetRefDocTo(string frombeid);
        RefDocData ExecRefDocFrom(string frombeid, string id, string tobeid);
        RefDocQueryResult RefDocQuery(string beid, string id);
        IList<RefDoc> GetRefDocTo(string frombeid, string id);
    }
}
