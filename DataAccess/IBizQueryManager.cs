/*
 * Declares the data-access contract for business query setup, keyed by a bizEntityID string. It
 * covers query columns, data relations, column relations and parameters, each with insert, lookup,
 * delete by id and delete-all-by-entity members. SetContext is the only member that takes a
 * CurrentContext, so the context reaches an implementation through that call and not through the
 * per-call parameters. GetCondition and GetDrillCondition take the same list of DataColumn values
 * as GetQueryData and return a string, which matches the type of GetQueryData's condition
 * argument.
 */
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public interface IBizQueryManager
    {
        string InsertBizQueryColumn(BizQueryColumn bizQueryColumn);
        void SetContext(CurrentContext Context);
        bool UpdateBizQueryColumn(BizQueryColumn bizQueryColumn);
        IList<BizQueryColumn> GetAllBizQueryColumn(string bizEntityID);
        BizQueryColumn GetBizQueryColumn(string id);
        bool DeleteBizQueryColumn(string id);
        bool DeleteAllBizQueryColumn(string bizEntityID);
        string GetParaClass(string bizEntityID, string dataColumnID);
        string GetColumnCodesByNames(string bizEntityID, string condition);
        bool hasDefineBizColumn(string bizColumnID);
        string InsertDataRelation(BizQueryDataRelation bizQueryDataRelation);
        string UpdateDataRelation(BizQueryDataRelation bizQueryDataRelation);
        /// <summary>
        /// CheckDataRelation, CheckColumnRelation and CheckPara return a string, not a bool, so the
        /// interface does not fix the format of their result.
        /// </summary>
        string CheckDataRelation(BizQueryDataRelation bizQueryDataRelation);
        IList<BizQueryDataRelation> GetAllBizQueryDataRelation(string bizEntityID);
        BizQueryDataRelation GetBizQueryDataRelation(string id);
        bool DeleteAllBizDataRelation(string bizEntityID);
        bool DeleteBizDataRelation(string id);
        string InsertColumnRelation(BizQueryColumnRelation bizQueryColumnRelation);
        string CheckColumnRelation(BizQueryColumnRelation bizQueryColumnRelation);
        /// <summary>
        /// Column relations are listed by bizQueryDataRelationID, but DeleteAllBizColumnRelation
        /// removes them by bizEntityID, so the two members use different parent keys.
        /// </summary>
        IList<BizQueryColumnRelation> GetAllBizQueryColumnRelation(string bizQueryDataRelationID);
        bool DeleteBizColumnRelation(string id);
        bool DeleteAllBizColumnRelation(string bizEntityID);
        string InsertPara(BizQueryPara bizQueryPara);
        string CheckPara(BizQueryPara bizQueryPara);
        IList<BizQueryPara> GetAllPara(string bizEntityID);
        BizQueryPara GetPara(string id);
        bool DeletePara(string id);
        bool DeleteAllPara(string bizEntityID);
        System.Data.DataSet GetQueryData(string bizEntityID, string condition, IList<DataColumn> dataColumns);
        string GetCondition(string bizEntityID, IList<DataColumn> dataColumns);
        string GetDrillCondition(string bizEntityID, string dataEntityName, string condition, IList<DataColumn> dataColumns);
    }
}
