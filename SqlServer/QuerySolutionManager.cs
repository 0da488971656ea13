/*
 * Saves query solutions per business entity in Base_QuerySolution, each either public or owned by
 * one user. Each user's default choice per entity is kept in Base_QuerySolutionDefault. Context
 * starts as a new CurrentContext until SetContext replaces it, and Insert, SetDefault,
 * CancelDefault and GetDefaultSolution take the current user from it.
 */
using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 查询方案: 公共的或用户私有的保存条件; 默认方案按用户记录.
    /// </summary>
    public class QuerySolutionManager : IQuerySolutionManager
    {
        private CurrentContext Context = new CurrentContext();

        public void SetContext(CurrentContext Context)
        {
            this.Context = Context;
        }

        /// <summary>
        /// 私有方案未给出用户时属于当前用户.
        /// </summary>
        public string Insert(QuerySolution query)
        {
            // An ID given by the caller is kept. Only null is replaced; an empty string is not.
            query.ID = query.ID ?? SqlCommon.NewID();
            if (!query.IsPublic && string.IsNullOrEmpty(query.UserID))
                query.UserID = Context.UserID;
            SqlCommon.Insert("Base_QuerySolution", query);
            return query.ID;
        }

        public bool Update(QuerySolution query)
        {
            return SqlCommon.Update("Base_QuerySolution", query, "ID");
        }

        public bool Delete(string id)
        {
            // Default links are removed first, so no user keeps a default that points at the
            // deleted solution.
            SqlCommon.Execute("DELETE FROM Base_QuerySolutionDefault WHERE QuerySolutionID=@p0", id);
            return SqlCommon.Execute("DELETE FROM Base_QuerySolution WHERE ID=@p0", id) > 0;
        }

        public IList<QuerySolution> GetPubQuerySolution(string bizEntityID)
        {
            return SqlCommon.GetList<QuerySolution>("SELECT * FROM Base_QuerySolution WHERE BizEntityID=@p0 AND IsPublic=1 ORDER BY Name", bizEntityID);
        }

        public IList<QuerySolution> GetPrivateQuerySolution(string bizEntityID, string userID)
        {
            return SqlCommon.GetList<QuerySolution>("SELECT * FROM Base_QuerySolution WHERE BizEntityID=@p0 AND IsPublic=0 AND UserID=@p1 ORDER BY Name",
                bizEntityID, userID);
        }

        public QuerySolution Get(string id)
        {
            return SqlCommon.GetOne<QuerySolution>("SELECT * FROM Base_QuerySolution WHERE ID=@p0", id);
        }

        /// <summary>
        /// 设为当前用户在该业务实体上的默认方案, 取代原默认方案.
        /// </summary>
        public bool SetDefault(string bizEntityID, string id)
        {
            // One parameter array serves both statements.
            object[] paras = { bizEntityID, Context.UserID, id };
            // Delete followed by insert in one transaction replaces any earlier default of this
            // user for the entity. The solution ID is not checked against bizEntityID.
            SqlCommon.ExecuteInTransaction(new[] { "DELETE FROM Base_QuerySolutionDefault WHERE BizEntityID=@p0 AND UserID=@p1",
                "INSERT INTO Base_QuerySolutionDefault (BizEntityID, UserID, QuerySolutionID) VALUES (@p0, @p1, @p2)" }, new[] { paras, paras });
            return true;
        }

        public bool CancelDefault(string bizEntityID, string id)
        {
            // The default is removed only if it is this solution, so cancelling a solution that is
            // not the default returns false.
            return SqlCommon.Execute("DELETE FROM Base_QuerySolutionDefault WHERE BizEntityID=@p0 AND UserID=@p1 AND QuerySolutionID=@p2",
                bizEntityID, Context.UserID, id) > 0;
        }

        public QuerySolution GetDefaultSolution(string bizEntityID)
        {
            // Joins through the default link, so a user with no default for the entity gets no row
            // back.
            return SqlCommon.GetOne<QuerySolution>("SELECT s.* FROM Base_QuerySolution s JOIN Base_QuerySolutionDefault d ON d.QuerySolutionID=s.ID " +
                "WHERE d.BizEntityID=@p0 AND d.UserID=@p1", bizEntityID, Context.UserID);
        }
    }
}
