/*
 * Names an assembly and a class by string for one business entity; the type only stores the names.
 */
namespace Pelleren.DataAccess
{
    public class ExtentComponent
    {
        public string BizEntityID { get; set; }
        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
    }
}
