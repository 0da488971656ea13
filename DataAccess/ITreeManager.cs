/*
 * Generic contract shared by the bizflow, data entity and workflow managers in this namespace.
 * GetChild works on a DataTable the caller has already loaded, and NewID derives a new id string
 * from a given id.
 */
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    /// <summary>
    /// 树形结构的管理接口: 编号按层级分配.
    /// </summary>
    public interface ITreeManager<T>
    {
        IList<T> GetChild(DataTable dt, string id);
        bool HasChild(string id);
        T GetParent(T t);
        string NewID(string id);
        void PasteNode(string fromID, string toID);
    }
}
