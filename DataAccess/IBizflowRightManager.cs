/*
 * Declares listing and inserting rights for a bizflow, plus two bool checks that each take a
 * single id.
 */
using System.Collections.Generic;

namespace Pelleren.DataAccess
{
    public interface IBizflowRightManager
    {
        IList<BizflowRight> GetAll(string BizflowID);
        bool Insert(BizflowRight wr);
        bool IsOwner(string id);
        bool IsViewer(string id);
    }
}
