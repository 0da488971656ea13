/*
 * A role with ID, name and number; the three-argument constructor sets all three, and the empty
 * one leaves them null.
 */
namespace Pelleren.DataAccess
{
    public class Role
    {
        public Role() { }
        public Role(string roleID, string roleName, string roleNo)
        {
            RoleID = roleID;
            RoleName = roleName;
            RoleNo = roleNo;
        }
        public string RoleID { get; set; }
        public string RoleName { get; set; }
        public string RoleNo { get; set; }
    }
}
