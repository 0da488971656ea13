/*
 * Passes the context and a column to an ISysColumn created by BusinessFactory and returns the
 * string value that delegate produces for the column.
 */
using Pelleren.DataAccess;
using Pelleren.Common;
using Pelleren.SqlServer;

namespace Pelleren.Business
{
    public class SysColumn
    {
        private ISysColumn sysColumn = BusinessFactory.CreateSysColumn();
        public void SetContext(CurrentContext Context)
        {
            sysColumn.SetContext(Context);
        }

        public string GetValue(DataColumn dc)
        {
            return sysColumn.GetValue(dc);
        }
    }
}
