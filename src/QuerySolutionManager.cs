/*
 * Manages saved query solutions per business entity by forwarding to an IQuerySolutionManager. It
 * also merges a user's public and private solutions into one list sorted by name. SetContext
 * updates both the local field and the data-access manager.
 */
using System;
using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.Business
{
	public class QuerySolutionManager
	{
		private IQuerySolutionManager qsManager = BusinessFactory.CreateQuerySolutionManager();
		private CurrentContext Context = new CurrentContext();

		public void SetContext(CurrentContext Context)
		{
			this.Context = Context;
			qsManager.SetContext(Context);
		}

		public string Insert(QuerySolution query)
		{
			return this.qsManager.Insert(query);
		}

		public bool Update(QuerySolution query)
		{
			return this.qsManager.Update(query);
		}

		public bool Delete(string id)
		{
			return this.qsManager.Delete(id);
		}

		public IList<QuerySolution> GetPubQuerySolution(string bizEntityID)
		{
			return this.qsManager.GetPubQuerySolution(bizEntityID);
		}

		public IList<QuerySolution> GetPrivateQuerySolution(string bizEntityID, string userID)
		{
			return this.qsManager.GetPrivateQuerySolution(bizEntityID, userID);
		}

		public QuerySolution Get(string id)
		{
			return this.qsManager.Get(id);
		}

		public IList<QuerySolution> GetQuerySolutionByUserID(string bizEntityID, string userID)
		{
			// Private solutions are appended to the public list itself, so list1 is both the
			// result and the sort target. Duplicates are kept.
			IList<QuerySolution> list1 = this.GetPubQuerySolution(bizEntityID);
			IList<QuerySolution> list2 = this.GetPrivateQuerySolution(bizEntityID, userID);
			for (int i = 0; i < list2.Count; i++)
			{
				list1.Add(list2[i]);
			}

			//按方案名称排序
			List<QuerySolution> slist = (List<QuerySolution>)list1;
			// Requires the public list to be a List<QuerySolution> at run time. The sort reorders
			// list1 in place: public B, D plus private A gives A, B, D. The order among equal
			// names is not fixed.
			slist.Sort(delegate(QuerySolution x,QuerySolution y)
			{
				return x.Name.CompareTo(y.Name);
			});

			return list1;
		}

		public bool SetDefault(string bizEntityID, string id)
		{
			return this.qsManager.SetDefault(bizEntityID, id);
		}
		public bool CancelDefault(string bizEntityID, string id)
		{
			return this.qsManager.CancelDefault(bizEntityID, id);
		}

		public QuerySolution GetDefaultSolution(string bizEntityID)
		{
			return this.qsManager.GetDefaultSolution(bizEntityID);
		}
        
	}
}
