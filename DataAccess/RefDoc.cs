/*
 * A named link between two records: a source entity and ID, and a target entity and ID.
 */
namespace Pelleren.DataAccess
{
    public class RefDoc
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string FromBizEntityID { get; set; }
        public string ToBizEntityID { get; set; }
        public string FromID { get; set; }
        public string ToID { get; set; }
    }
}
