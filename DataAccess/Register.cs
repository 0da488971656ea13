/*
 * Registration data: company name, serial number, register code, a user quantity and the register
 * date.
 */
using System;

namespace Pelleren.DataAccess
{
    /// <summary>
    /// 系统注册信息.
    /// </summary>
    public class Register
    {
        public string CompanyName { get; set; }
        public string SerialNo { get; set; }
        public string RegisterCode { get; set; }
        public int UserQty { get; set; }
        public DateTime RegisterDate { get; set; }
    }
}
