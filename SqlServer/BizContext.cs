/*
 * Passes the shared connection close and the transaction switch through to SqlCommon, so every
 * instance reads and writes the same static state.
 */
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 共享连接与事务的控制.
    /// </summary>
    public class BizContext : IBizContext
    {
        public void CloseConnection()
        {
            SqlCommon.CloseConnection();
        }

        public bool TransationSupport
        {
            get { return SqlCommon.TransationSupport; }
            set { SqlCommon.TransationSupport = value; }
        }
    }
}
