/*
 * Forwards get, insert, update and delete of a business entity's extend component, keyed by entity
 * ID, to the data-access object that BusinessFactory builds for the configured database type.
 */
using Pelleren.DataAccess;

namespace Pelleren.Business
{
    public class ExtendComponentManager
    {
        /// <summary>
        /// Built once per ExtendComponentManager; the factory gives null unless the configured type
        /// is "SqlServer".
        /// </summary>
        IExtendComponentManager ec = BusinessFactory.CreateExtendComponentManager();

        /// <summary>
        /// 取得 ExtendComponent
        /// </summary>
        public ExtentComponent Get(string bizEntityID)
        {
            return ec.Get(bizEntityID);
        }

        /// <summary>
        /// 添加
        /// </summary>
        public bool Insert(ExtentComponent extendComponent)
        {
            return ec.Insert(extendComponent);
        }

        /// <summary>
        /// 更新
        /// </summary>
        public bool Update(ExtentComponent extendComponent)
        {
            return ec.Update(extendComponent);
        }

        /// <summary>
        /// 删除
        /// </summary>
        public bool Delete(string bizEntityID)
        {
            return ec.Delete(bizEntityID);
        }
    }
}
