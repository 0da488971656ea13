/*
 * Business-layer facade for per-workflow rights: GetAll and Insert handle right entries, and
 * IsOwner and IsViewer answer bool queries. Each method forwards to a delegate from
 * BusinessFactory, and unlike WorkflowRightManager this class has no SetContext.
 */
using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.Business
{
    public class BizflowRightManager
    {
        /// <summary>
        /// One delegate per instance, created by the field initializer.
        /// </summary>
        private IBizflowRightManager bf = BusinessFactory.CreateBizflowRightManager();
       
        public IList<BizflowRight> GetAll(string BizflowID)
        {
            return bf.GetAll(BizflowID);
        }

        public bool Insert(BizflowRight wr)
        {
            return bf.Insert(wr);
        }
        /// <summary>
        /// 当前用户是否是指定工作流的所有者
        /// </summary>
        /// <param name="id">工作流ID</param>
        /// <returns></returns>
        public bool IsOwner(string id)
        {
            return bf.IsOwner(id);
        }

        /// <summary>
        /// 当前用户是否是指定工作流的查看者
        /// </summary>
        /// <param name="id">工作流ID</param>
        /// <returns></returns>
        public bool IsViewer(string id)
        {
            return bf.IsViewer(id);
        }
    }
}
