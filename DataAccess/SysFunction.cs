/*
 * A system function, ID and name, referenced by RoleSysRight.SysFunctionID.
 */
namespace Pelleren.DataAccess
{
    public class SysFunction
    {
        public string ID { get; set; }
        public string Name { get; set; }
    }
}
