/*
 * Returns the announcement list by forwarding GetAll to an IAnnounceManager that BusinessFactory
 * creates when this object is constructed.
 */
using Pelleren.DataAccess;
using System.Collections.Generic;

namespace Pelleren.Business
{
	public  class AnnounceManager
	{
        public bool Insert(Announce announce)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }


        public bool Update(Announce announce)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }


        public bool Delete(string id)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }


        public IList<Announce> GetAll()
        {
            return am.GetAll();
        }


        public Announce Get(string id)
        {
            throw new System.Exception("The method or operation is not implemented.");        
        }



        /// <summary>
        /// This class has no SetContext, so unlike the other managers shown, it never passes a
        /// CurrentContext to this instance.
        /// </summary>
        private IAnnounceManager am = BusinessFactory.CreateAnnounceManager();
	}
}
