/*
 * Business-layer pass-through for officeflow definitions: each method calls the factory-created
 * IOfficeflowManager and returns its result, with Insert returning a string rather than a bool.
 */
using System.Collections.Generic;
using Pelleren.DataAccess;

namespace Pelleren.Business
{
	/// <summary>
	/// Forwards officeflow definition operations to the data-access manager.
	/// </summary>
	public class OfficeflowManager
	{
		private IOfficeflowManager om = BusinessFactory.CreateOfficeflowManager();

		public string Insert(Officeflow officeflow)
		{
			return om.Insert(officeflow);
		}

		public bool Update(Officeflow officeflow)
		{
			return this.om.Update(officeflow);
		}

		public bool Delete(string id)
		{
			return this.om.Delete(id);
		}

		public bool SaveXoml(string id, string xoml)
		{
			return this.om.SaveXoml(id, xoml);
		}

        /// <summary>
        /// The user list and the serial flag reach om unchanged; no checks happen here.
        /// </summary>
        public bool AddSign(string currentAction, Officeflow officeflow, List<string> users,bool serial)
		{
            return om.AddSign(currentAction, officeflow, users, serial);
		}
	}
}
