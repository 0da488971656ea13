/*
 * Contract with one call that returns every announcement as an Announce list.
 */
using System.Collections.Generic;

namespace Pelleren.DataAccess
{
    public interface IAnnounceManager
    {
        IList<Announce> GetAll();
    }
}
