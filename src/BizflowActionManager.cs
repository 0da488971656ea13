/*
 * Business-layer facade for workflow actions. Each public method passes its arguments unchanged to
 * a delegate made by BusinessFactory and returns that delegate's result, with no checks, caching
 * or changes of its own. Actions are reached either by their own id or by a workflow ID plus an
 * action name. Each Check method returns a string and pairs with the change of the same kind, so a
 * caller can check before changing, but nothing here enforces that order.
 */
using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.Business
{
    public class BizflowActionManager
    {
        /// <summary>
        /// Built by the field initializer, so each manager instance gets its own delegate, and a
        /// factory exception surfaces when the manager is constructed.
        /// </summary>
        private IBizflowActionManager ba = BusinessFactory.CreateBizflowActionManager();
        public bool Insert(BizflowAction BizflowAction)
        {
            return ba.Insert(BizflowAction);
        }

        public bool Update(BizflowAction BizflowAction)
        {
            return ba.Update(BizflowAction);
        }

        public bool Delete(string id)
        {
            return ba.Delete(id);
        }



        public IList<BizflowAction> GetAll(string  BizflowID)
        {
            return ba.GetAll(BizflowID);
        }

        public BizflowAction Get(string id)
        {
            return ba.Get(id);
        }
        public BizflowAction GetSimple(string id)
        {
            return ba.GetSimple(id);
        }

        public BizflowAction Get(string BizflowID, string actionName)
        {
            return ba.Get(BizflowID, actionName);
        }
        //获得简单工作流对象，暂不获得按钮集合用于策略处理时
        public BizflowAction GetSimple(string BizflowID, string actionName)
        {
            return ba.GetSimple(BizflowID, actionName);
        }

        public string CheckAdd(BizflowAction BizflowAction)
        {
            return ba.CheckAdd(BizflowAction);
        }

        public string CheckUpdate(BizflowAction BizflowAction, string originalName)
        {
            return ba.CheckUpdate(BizflowAction, originalName);
        }

        public string CheckDelete(string id)
        {
            return ba.CheckDelete(id);
        }

        public bool Delete(string BizflowID, string actionName)
        {
            return ba.Delete(BizflowID, actionName);
        }

        public string CheckDelete(string BizflowID, string actionName)
        {
            return ba.CheckDelete(BizflowID, actionName);
        }
    }
}
