/*
 * Per-role read and write flags on one business column; BizColumnManager.ColumnHasRight reads
 * AllowRead.
 */
namespace Pelleren.DataAccess
{
    public class RoleDataRight
    {
        public string RoleID { get; set; }
        public string BizColumnID { get; set; }
        public bool AllowRead { get; set; }
        public bool AllowWrite { get; set; }
    }
}
