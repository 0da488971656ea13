/*
 * Static access to the connection and the TransationSupport flag, requesting an IBizContext from
 * BusinessFactory on every call. CloseConnection clears the flag after closing, through a second
 * factory call.
 */
using Pelleren.DataAccess;

namespace Pelleren.Business
{
	public class BizContext
	{
		public static void CloseConnection()
		{
			IBizContext ibc = BusinessFactory.CreateBizContext();
            ibc.CloseConnection();
            TransationSupport = false;
		}

        public static bool TransationSupport
        {
            get
            {
                IBizContext ibc = BusinessFactory.CreateBizContext();
                return ibc.TransationSupport;
            }
            set
            {
                IBizContext ibc = BusinessFactory.CreateBizContext();
                ibc.TransationSupport = value;
            }
        }
	}
}
