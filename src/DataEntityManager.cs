using System.Collections.Generic;
using System.Data;
using Pelleren.DataAccess;

namespace Pelleren.Business
{
    /// <summary>
    /// 该类主要处理数据实体的业务逻辑.
    /// 如数据实体的增、删、查、改等操作及其他数据实体的其他应用的逻辑处理.
    /// </summary>
    public class DataEntityManager : ITreeManager<DataEntity>
    {
        /// <summary>
        /// All members pass straight through to this data-layer instance; GetAllEntity is the only
        /// one that filters.
        /// </summary>
        private IDataEntityManager de = BusinessFactory.CreateDataEntityManager();

        /// <summary>
        /// 向数据实体表中插入数据实体.
        /// </summary>
        /// <param name="dataEntity">要插入的数据实体</param>
        /// <param name="parentID">数据实体的业务类型</param>
        /// <returns>数据实体的ID</returns>
        public string Insert(DataEntity dataEntity, string parentID)
        {
            // Returns the new entity's ID string rather than a success flag. The parentID argument
            // decides where the entity sits in the tree.
            return de.Insert(dataEntity,parentID);
        }

        /// <summary>
        /// 更改数据实体表中的数据实体.
        /// </summary>
        /// <param name="dataEntity">要更新的数据实体</param>
        /// <param name="originalData">数据实体原对象</param>
        /// <returns>是否更新成功</returns>
        public bool Update(DataEntity dataEntity, DataEntity originalData)
        {
            return de.Update(dataEntity, originalData);
        }

        /// <summary>
        /// 删除数据实体表中的指定的数据实体.
        /// </summary>
        /// <param name="id">要删除的数据实体的ID</param>
        /// <returns>是否删除成功</returns>
        public bool Delete(string id)
        {
            return de.Delete(id);
        }

        /// <summary>
        /// 取得所有的数据实体.
        /// </summary>
        /// <returns>数据实体集合</returns>
        public IList<DataEntity> GetAll()
        {
            return de.GetAll();
        }

        /// <summary>
        /// 取得所有的数据实体.
        /// </summary>
        /// <returns>数据实体表</returns>
        public DataTable GetAllView()
        {
            return de.GetAllView();
        }

        /// <summary>
        /// 取得所有的数据实体类.
        /// </summary>
        /// <returns>数据实体集合</returns>
        public IList<DataEntity> GetAllEntity()
        {
            IList<DataEntity> lstDe = de.GetAll();
            // Iterates backwards so that RemoveAt does not skip the entry after a removed one.
            for (int i = lstDe.Count - 1; i >= 0; i--)
            {
                // Entities of class BusinessEntity are removed; every other EntityClasses value is
                // returned.
                if (lstDe[i].EntityClass == EntityClasses.BusinessEntity)
                    lstDe.RemoveAt(i);
            }
            // This is the same list object GetAll returned, with the removals applied in place.
            return lstDe;
        }

        /// <summary>
        /// 取得指定的数据实体.
        /// </summary>
        /// <param name="id">数据实体的ID</param>
        /// <returns>指定的数据实体</returns>
        public DataEntity Get(string id)
        {
            return de.Get(id);
        }

        /// <summary>
        /// 取得数据实体.
        /// </summary>
        /// <param name="name">数据实体的名称</param>
        /// <returns>数据实体对象</returns>
        public DataEntity GetByName(string name)
        {
            return de.GetByName(name);
        }

        /// <summary>
        /// 取得所有的节点.
        /// </summary>
        /// <param name="dt">数据表</param>
        /// <param name="id">主节点ID</param>
        /// <returns>节点集合</returns>
        IList<DataEntity> GetChild(DataTable dt, string id)
        {
            // This private method has the same signature as the explicit interface member below,
            // and both call de.GetChild. Outside callers can reach only the interface one.
            return de.GetChild(dt, id);
        }

        /// <summary>
        /// Explicit implementation, reachable only through an ITreeManager&lt;DataEntity&gt;
        /// reference.
        /// </summary>
        IList<DataEntity> ITreeManager<DataEntity>.GetChild(DataTable dt, string id)
        {
            return de.GetChild(dt, id);
        }

        /// <summary>
        /// 该节点是否有子节点.
        /// </summary>
        /// <param name="id">节点ID</param>
        /// <returns>是否有子节点</returns>
        public bool HasChild(string id)
        {
            return de.HasChild(id);
        }

        /// <summary>
        /// 取得主节点.
        /// </summary>
        /// <param name="t">节点</param>
        /// <returns>主节点</returns>
        public DataEntity GetParent(DataEntity t)
        {
            return de.GetParent(t);
        }

        /// <summary>
        /// 取得数据实体的下一个ID.
        /// </summary>
        /// <param name="id">当前的数据实体的ID</param>
        /// <returns>下一个数据实体的ID</returns>
        public string NewID(string id)
        {
            // The next ID is produced by the data layer from the id passed in.
            return de.NewID(id);
        }

        /// <summary>
        /// 向数据实体插入数据实体前,检查是否正确对象.
        /// </summary>
        /// <param name="dataEntity">数据实体</param>
        /// <returns>是否出错</returns>
        public string CheckAdd(DataEntity dataEntity)
        {
            return de.CheckAdd(dataEntity);
        }

        /// <summary>
        /// 更改业务实体前,检查是否可以修改.
        /// </summary>
        /// <returns>检查信息</returns>
        public string CheckUpdate(DataEntity dataEntity, DataEntity originalData)
        {
            return de.CheckUpdate(dataEntity, originalData);
        }

        /// <summary>
        /// 删除业务实体前,检查可否删除
        /// </summary>
        /// <param name="id">实体ID</param>
        /// <returns>检查信息</returns>
        public string CheckDelete(string id)
        {
            return de.CheckDelete(id);
        }

        /// <summary>
        /// 取得没有使用的数据实体
        /// </summary>
        /// <returns>数据实体集合</returns>
        public IList<string> GetAllForImport()
        {
            return de.GetAllForImport();
        }
        public void UpdateViewColumn(DataEntity dataEntity)
        {
            de.UpdateViewColumn(dataEntity);
        }
        #region 树节点操作
        /// <summary>
        /// 粘贴节点.
        /// </summary>
        /// <param name="fromID">来源节点</param>
        /// <param name="toID">目标节点</param>
        public void PasteNode(string fromID, string toID)
        {
            // What the paste does to the source node is decided by the data layer; fromID is the
            // source and toID the target.
            de.PasteNode(fromID,toID);
        }
        #endregion

        /// <summary>
        /// 取得数据引用中没有被使用的数据实体.
        /// </summary>
        /// <returns>数据实体集合</returns>
        public IList<DataEntity> GetUnUse()
        {
            return de.GetUnUse();
        }
    }
}
