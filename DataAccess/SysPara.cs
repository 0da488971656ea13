/*
 * A named system setting held as a string value, with a memo.
 */
namespace Pelleren.DataAccess
{
    /// <summary>
    /// 系统参数.
    /// </summary>
    public class SysPara
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Memo { get; set; }
    }
}
