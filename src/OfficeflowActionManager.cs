using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.Business
{
	/// <summary>
	/// Forwards workflow step (action) operations unchanged to the data-access manager.
	/// </summary>
	public class OfficeflowActionManager
	{
		private IOfficeflowActionManager wa = BusinessFactory.CreateOfficeflowActionManager();

		public bool Insert(OfficeflowAction officeflowAction)
		{
			return this.wa.Insert(officeflowAction);
		}

		public bool Update(OfficeflowAction officeflowAction)
		{
			return this.wa.Update(officeflowAction);
		}

		public bool Delete(string id)
		{
			return this.wa.Delete(id);
		}

		public IList<OfficeflowAction> GetAll(string BizflowID)
		{
			return this.wa.GetAll(BizflowID);
		}

		public OfficeflowAction Get(string id)
		{
			return this.wa.Get(id);
		}

        public OfficeflowAction Get(string BizflowID, string actionName)
		{
			return this.wa.Get(BizflowID, actionName);
		}

		/// <summary>
		/// The Check methods return a string from the data layer instead of a bool, so the caller
		/// reads the validation result from that text.
		/// </summary>
		public string CheckAdd(OfficeflowAction officeflowAction)
		{
			return this.wa.CheckAdd(officeflowAction);
		}

		public string CheckUpdate(OfficeflowAction officeflowAction)
		{
			return this.wa.CheckUpdate(officeflowAction);
		}

		public string CheckDelete(string id)
		{
			return this.wa.CheckDelete(id);
		}

        /// <summary>
        /// Deletes a step by workflow ID and action name, as opposed to Delete(id), which deletes
        /// by the step's own ID.
        /// </summary>
        public bool Delete(string officeflowID, string actionName)
		{
			return this.wa.Delete(officeflowID, actionName);
		}
	}
}
