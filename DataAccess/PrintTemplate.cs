/*
 * A named print template for one business entity, stored as raw bytes.
 */
namespace Pelleren.DataAccess
{
    public class PrintTemplate
    {
        public string ID { get; set; }
        public string BizEntityID { get; set; }
        public string Name { get; set; }
        public byte[] Template { get; set; }
    }
}
