using System.Collections.Generic;
using Pelleren.DataAccess;
using Pelleren.Common;

namespace Pelleren.Business
{
    /// <summary>
    /// Thin facade: every call is passed unchanged to the IRefDocManager built by BusinessFactory,
    /// so results, nulls and exceptions are that object's.
    /// </summary>
    public class RefDocManager : IRefDocManager
    {
        private CurrentContext Context = new CurrentContext();
        private IRefDocManager rd = BusinessFactory.CreateRefDocManager();
        /// <summary>
        /// The context is stored here and also handed to the inner manager, which is the object
        /// that actually receives it for the calls below.
        /// </summary>
        public void SetContext(CurrentContext Context)
        {
            this.Context = Context;
            rd.SetContext(Context);
        }

        /// <summary>
        /// 根据单据类型前后者，获取预定义的规则
        /// </summary>
        /// <param name="tobeid">目标类型</param>
        /// <returns></returns>
        public IList<RefDoc> GetRefDocFrom(string tobeid)
        {
            return rd.GetRefDocFrom(tobeid);
        }

        /// <summary>
        /// 获取目标方的生成规则 
        /// </summary>
        /// <param name="frombeid">来源方单据类型ID</param>
        /// <returns></returns>
        public IList<RefDoc> GetRefDocTo(string frombeid)
        {
            return rd.GetRefDocTo(frombeid);
        }

        /// <summary>
        /// 根据生成规则生成单据
        /// </summary>
        /// <param name="frombeid">来源方单据类型ID</param>
        /// <param name="id">来源方单据的ID值</param>
        /// <param name="tobeid">目标方单据类型ID</param>
        /// <returns></returns>
        public RefDocData ExecRefDocFrom(string frombeid, string id, string tobeid)
        {
            return rd.ExecRefDocFrom(frombeid, id, tobeid);
        }

        /// <summary>
        /// 单据引用查询
        /// </summary>
        /// <param name="beid">单据类型ID(源单类型)</param>
        /// <param name="id">单据ID(源单ID)</param>
        /// <returns></returns>
        /// <obsolete>请使用GetRefDocTo(string frombeid, string id)替代</obsolete>
        public RefDocQueryResult RefDocQuery(string beid, string id)
        {
            return rd.RefDocQuery(beid, id);
        }

        /// <summary>
        /// 单据引用查询
        /// </summary>
        /// <param name="frombeid">源单类型ID</param>
        /// <param name="id">源单ID</param>
        /// <returns></returns>
        public IList<RefDoc> GetRefDocTo(string frombeid, string id)
        {
            return rd.GetRefDocTo(frombeid, id);
        }
    }
}
