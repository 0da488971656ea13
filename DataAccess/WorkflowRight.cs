/*
 * Links a workflow to a user ID and a role ID with an integer RightLevel.
 */
namespace Pelleren.DataAccess
{
    public class WorkflowRight
    {
        public string ID { get; set; }
        public string WorkflowID { get; set; }
        public string UserID { get; set; }
        public string RoleID { get; set; }
        public int RightLevel { get; set; }
    }
}
