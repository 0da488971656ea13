/*
 * Named SQL text tied to a business entity, with a timing string and an integer OrderNo.
 */
namespace Pelleren.DataAccess
{
    public class Trigger
    {
        public string ID { get; set; }
        public string BizEntityID { get; set; }
        public string Name { get; set; }
        public string TriggerTiming { get; set; }
        public string TriggerSql { get; set; }
        public int OrderNo { get; set; }
    }
}
