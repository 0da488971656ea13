/*
 * A named workflow bound to one business entity, with its Xoml text.
 */
namespace Pelleren.DataAccess
{
    public class Workflow
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string BizEntityID { get; set; }
        public string Xoml { get; set; }
    }
}
