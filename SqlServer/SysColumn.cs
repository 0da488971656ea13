/*
 * Supplies default values for the system columns of a new record, chosen by column code and read
 * from the CurrentContext set through SetContext. Any code outside the handled set gets null.
 */
using System;
using Pelleren.DataAccess;

namespace Pelleren.SqlServer
{
    public class SysColumn : ISysColumn
    {
        CurrentContext context = new CurrentContext();

        public void SetContext(CurrentContext Context)
        {
            context = Context;
        }

        /// <summary>
        /// 新记录的系统列的值, 按列的编码取自上下文: 制单人为用户名, 制单部门为其组织, 制单日期为当前时间,
        /// 修改版本为0; 其他列(审核等)为 null.
        /// </summary>
        public string GetValue(DataColumn dc)
        {
            switch (dc.Code)
            {
                case "CreateBy": return context.UserName;
                case "CreateORG": return context.ORGID;
                // Current local time as text in year-month-day hour:minute:second form.
                case "CreateOn": return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                case "UpdateVersion": return "0";
            }
            return null;
        }
    }
}
