/*
 * One name/value property of a business entity, read and saved through IBizEntityManager's
 * BizEntityCustom calls.
 */
namespace Pelleren.DataAccess
{
    public class BizEntityCustom
    {
        public string BizEntityID { get; set; }
        public string PropertyName { get; set; }
        public string PropertyValue { get; set; }
    }
}
