/*
 * One step of an office flow with an integer OrderNo and the user and role ID lists allowed to
 * handle it.
 */
namespace Pelleren.DataAccess
{
    public class OfficeflowAction
    {
        public string ID { get; set; }
        public string OfficeflowID { get; set; }
        public string Name { get; set; }
        public int OrderNo { get; set; }
        /// <summary>逗号分隔的用户ID</summary>
        public string Users { get; set; }
        /// <summary>逗号分隔的角色ID</summary>
        public string Roles { get; set; }
    }
}
