/*
 * Per-role permission flags on one business entity: add, edit, delete, read, output and approve
 * records; Excel export, import and update; UI design; and org, role and user security. Every flag
 * starts false.
 */
namespace Pelleren.DataAccess
{
    public class RoleRight
    {
        public string RoleID { get; set; }
        public string BizEntityID { get; set; }
        public bool AllowAdd { get; set; }
        public bool AllowEdit { get; set; }
        public bool AllowDelete { get; set; }
        public bool AllowRead { get; set; }
        public bool AllowOutput { get; set; }
        public bool OutputToExcel { get; set; }
        public bool ImportFromExcel { get; set; }
        public bool UpdateFromExcel { get; set; }
        public bool AllowApprove { get; set; }
        public bool UiDesign { get; set; }
        public bool OrgSecurity { get; set; }
        public bool RoleSecurity { get; set; }
        public bool UserSecurity { get; set; }
    }
}
