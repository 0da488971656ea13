using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.Business
{
	/// <summary>
	/// Forwards officeflow step (action) operations unchanged to the data-access manager.
	/// </summary>
	public class OfficeflowActionManager
	{
		private IOfficeflowActionManager oa = BusinessFactory.CreateOfficeflowActionManager();

		public bool Insert(OfficeflowAction officeflowAction)
		{
			return this.oa.Insert(officeflowAction);
		}

		public bool Update(OfficeflowAction officeflowAction)
		{
			return this.oa.Update(officeflowAction);
		}

		public bool Delete(string id)
		{
			return this.oa.Delete(id);
		}

		public IList<OfficeflowAction> GetAll(string officeflowID)
		{
			return this.oa.GetAll(officeflowID);
		}

		public OfficeflowAction Get(string id)
		{
			return this.oa.Get(id);
		}

        public OfficeflowAction Get(string officeflowID, string actionName)
		{
			return this.oa.Get(officeflowID, actionName);
		}

		/// <summary>
		/// The Check methods return a string from the data layer instead of a bool, so the caller
		/// reads the validation result from that text.
		/// </summary>
		public string CheckAdd(OfficeflowAction officeflowAction)
		{
			return this.oa.CheckAdd(officeflowAction);
		}

		public string CheckUpdate(OfficeflowAction officeflowAction)
		{
			return this.oa.CheckUpdate(officeflowAction);
		}

		public string CheckDelete(string id)
		{
			return this.oa.CheckDelete(id);
		}

        /// <summary>
        /// Deletes a step by officeflow ID and action name, as opposed to Delete(id), which deletes
        /// by the step's own ID.
        /// </summary>
        public bool Delete(string officeflowID, string actionName)
		{
			return this.oa.Delete(officeflowID, actionName);
		}
	}
}
