/*
 * Per-role read and write flags on one system function, keyed by SysFunctionID.
 */
namespace Pelleren.DataAccess
{
    public class RoleSysRight
    {
        public string RoleID { get; set; }
        public string SysFunctionID { get; set; }
        public bool AllowRead { get; set; }
        public bool AllowWrite { get; set; }
    }
}
