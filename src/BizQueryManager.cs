/*
 * Exposes the business layer's query-definition operations for a business entity by forwarding
 * every call unchanged to one data-access object: query columns, data relations, column relations
 * and parameters, plus query data, conditions and drill conditions.
 * BusinessFactory.CreateBizQueryManager builds that object once per BizQueryManager instance, so
 * its concrete type follows the database type read from configuration. No method adds validation,
 * caching or transformation, and every result comes straight from the data-access implementation.
 * SetContext passes a context into the same object that serves the later calls on this instance.
 */
using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.Business
{
    public class BizQueryManager 
    {
        /// <summary>
        /// Created when the BizQueryManager is constructed and kept for its lifetime. The factory
        /// returns a non-null object only when the configured database type is "SqlServer", and
        /// every method here dereferences it.
        /// </summary>
        IBizQueryManager bq = BusinessFactory.CreateBizQueryManager();
        /// <summary>
        /// 创建BizQueryColumn
        /// </summary>
        /// <param name="bizQueryColumn">bizQueryColumn</param>
        public string InsertBizQueryColumn(BizQueryColumn bizQueryColumn)
        {
            return bq.InsertBizQueryColumn(bizQueryColumn);
        }
        /// <summary>
        /// Hands the context to the same data-access object that every later call on this instance
        /// uses. A second BizQueryManager builds its own object and does not receive this context.
        /// </summary>
        public void SetContext(CurrentContext Context)
        {
            bq.SetContext(Context);
        }
        /// <summary>
        /// 修改BizQueryColumn
        /// </summary>
        /// <param name="bizQueryColumn">bizQueryColumn</param>
        public bool UpdateBizQueryColumn(BizQueryColumn bizQueryColumn)
        {
            return bq.UpdateBizQueryColumn(bizQueryColumn);
        }
        /// <summary>
        /// 取得所有BizQueryColumn
        /// </summary>
        /// <param name="bizEntityID">bizEntityID</param>
        public IList<BizQueryColumn> GetAllBizQueryColumn(string bizEntityID)
        {
            return bq.GetAllBizQueryColumn(bizEntityID);
        }
        /// <summary>
        /// 取得BizQueryColumn
        /// </summary>
        /// <param name="id">id</param>
        public BizQueryColumn GetBizQueryColumn(string id)
        {
            return bq.GetBizQueryColumn(id);
        }
        /// <summary>
        /// 删除BizQueryColumn
        /// </summary>
        /// <param name="id">id</param>
        public bool DeleteBizQueryColumn(string id)
        {
            return bq.DeleteBizQueryColumn(id);
        }
        /// <summary>
        /// 删除所有BizQueryColumn
        /// </summary>
        /// <param name="bizEntityID">bizEntityID</param>
        public bool DeleteAllBizQueryColumn(string bizEntityID)
        {
            return bq.DeleteAllBizQueryColumn(bizEntityID);
        }

        /// <summary>
        /// Takes a business entity ID and a data column ID and returns the data layer's string for
        /// that pair as it is.
        /// </summary>
        public string GetParaClass(string bizEntityID, string dataColumnID)
        {
            return bq.GetParaClass(bizEntityID, dataColumnID);
        }
        /// <summary>
        /// The condition text is passed through untouched; the data-access implementation decides
        /// how names are matched to codes.
        /// </summary>
        public string GetColumnCodesByNames(string bizEntityID, string condition)
        {
            return bq.GetColumnCodesByNames(bizEntityID, condition);
        }

        /// <summary>
        /// 是否已定义查询实体列
        /// </summary>
        /// <param name="bizColumnID">数据实体列ID</param>
        /// <returns>已定义返回true，未定义返回false</returns>
        public bool hasDefineBizColumn(string bizColumnID)
        {
            return bq.hasDefineBizColumn(bizColumnID);
        }

        /// <summary>
        /// Returns the data layer's string result. UpdateBizQueryColumn above returns a bool, but
        /// this data-relation insert and the update below both return a string.
        /// </summary>
        public string InsertDataRelation(BizQueryDataRelation bizQueryDataRelation)
        {
            return bq.InsertDataRelation(bizQueryDataRelation);
        }

        public string UpdateDataRelation(BizQueryDataRelation bizQueryDataRelation)
        {
            return bq.UpdateDataRelation(bizQueryDataRelation);
        }

        /// <summary>
        /// Takes the same BizQueryDataRelation type as InsertDataRelation and UpdateDataRelation
        /// and returns the data layer's string without interpreting it.
        /// </summary>
        public string CheckDataRelation(BizQueryDataRelation bizQueryDataRelation)
        {
            return bq.CheckDataRelation(bizQueryDataRelation);
        }

        /// <summary>
        /// 取得所有BizQueryRelation
        /// </summary>
        /// <param name="bizEntityID">bizEntityID</param>
        public IList<BizQueryDataRelation> GetAllBizQueryDataRelation(string bizEntityID)
        {
            return bq.GetAllBizQueryDataRelation(bizEntityID);
        }

        /// <summary>
        /// 取得BizQueryRelation
        /// </summary>
        /// <param name="id">id</param>
        public BizQueryDataRelation GetBizQueryDataRelation(string id)
        {
            return bq.GetBizQueryDataRelation(id);
        }

        /// <summary>
        /// 删除全部BizQueryRelation
        /// </summary>
        /// <param name="bizEntityID">bizEntityID</param>
        public bool DeleteAllBizDataRelation(string bizEntityID)
        {
            return bq.DeleteAllBizDataRelation( bizEntityID);
        }

        /// <summary>
        /// 删除BizQueryRelation
        /// </summary>
        /// <param name="id">id</param>
        public bool DeleteBizDataRelation(string id)
        {
            return bq.DeleteBizDataRelation(id);
        }

        public string InsertColumnRelation(BizQueryColumnRelation bizQueryColumnRelation)
        {
            return bq.InsertColumnRelation(bizQueryColumnRelation);
        }

        /// <summary>
        /// Works like CheckDataRelation for column relations: the object goes to the data layer and
        /// its string answer comes back unchanged.
        /// </summary>
        public string CheckColumnRelation(BizQueryColumnRelation bizQueryColumnRelation)
        {
            return bq.CheckColumnRelation(bizQueryColumnRelation);
        }

        /// <summary>
        /// Keyed by a data-relation ID, while DeleteAllBizColumnRelation below is keyed by a
        /// business entity ID, so the two do not select by the same key.
        /// </summary>
        public IList<BizQueryColumnRelation> GetAllBizQueryColumnRelation(string bizQueryDataRelationID)
        {
            return bq.GetAllBizQueryColumnRelation( bizQueryDataRelationID);
        }

        /// <summary>
        /// 删除BizQueryColumnRelation
        /// </summary>
        /// <param name="id">id</param>
        public bool DeleteBizColumnRelation(string id)
        {
            return bq.DeleteBizColumnRelation(id);
        }

        public bool DeleteAllBizColumnRelation(string bizEntityID)
        {
            return bq.DeleteAllBizColumnRelation(bizEntityID);
        }
 
        public string InsertPara(BizQueryPara bizQueryPara)
        {
            return bq.InsertPara(bizQueryPara);
        }

        /// <summary>
        /// Takes the same BizQueryPara type as InsertPara and returns the data layer's string
        /// unchanged.
        /// </summary>
        public string CheckPara(BizQueryPara bizQueryPara)
        {
            return bq.CheckPara(bizQueryPara);
        }

        /// <summary>
        /// Returns the data layer's list for the business entity as it is; this method neither
        /// filters nor copies it.
        /// </summary>
        public IList<BizQueryPara> GetAllPara(string bizEntityID)
        {
            return bq.GetAllPara(bizEntityID);
        }

        /// <summary>
        /// 取得BizQueryPara
        /// </summary>
        /// <param name="id">id</param>
        public BizQueryPara GetPara(string id)
        {
            return bq.GetPara( id);
        }

        /// <summary>
        /// 删除BizQueryPara
        /// </summary>
        /// <param name="id">id</param>
        public bool DeletePara(string id)
        {
            return bq.DeletePara( id);
        }

        public bool DeleteAllPara(string bizEntityID)
        {
            return bq.DeleteAllPara(bizEntityID);
        }
        //获取查询数据
        public System.Data.DataSet GetQueryData(string bizEntityID, string condition, IList<DataColumn> dataColumns)
        {
            // The condition string and the column list go to the data layer together. GetCondition
            // below returns a string of the same type as this condition parameter.
            return bq.GetQueryData(bizEntityID, condition, dataColumns);
        }
        //获取查询条件
        public string GetCondition(string bizEntityID, IList<DataColumn> dataColumns)
        {
            // Builds nothing itself: the data layer produces the condition text from the entity ID
            // and the given columns.
            return bq.GetCondition( bizEntityID, dataColumns);
        }
        //获取钻取条件
        public string GetDrillCondition(string bizEntityID, string dataEntityName, string condition, IList<DataColumn> dataColumns)
        {
            // Forwards the entity ID, data entity name, existing condition and columns in that
            // order; the drill condition returned is whatever the data layer produces.
            return bq.GetDrillCondition( bizEntityID, dataEntityName, condition, dataColumns);
        }
     
       
    }
}
