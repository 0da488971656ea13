/*
 * A name/value string pair; BizColumnManager keys default values this way.
 */
namespace Pelleren.DataAccess
{
    public class NameValue
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
