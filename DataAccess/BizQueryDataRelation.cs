/*
 * One join between two data entities in a business entity's query definition, with JoinType kept
 * as free text and OrderNo giving its position.
 */
namespace Pelleren.DataAccess
{
    public class BizQueryDataRelation
    {
        public string ID { get; set; }
        public string BizEntityID { get; set; }
        public string FromDataEntityID { get; set; }
        public string ToDataEntityID { get; set; }
        public string JoinType { get; set; }
        public int OrderNo { get; set; }
    }
}
