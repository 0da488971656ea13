/*
 * One column of a business entity's query definition: a DataColumn reference, a display name,
 * Aggregate as free text and an order number.
 */
namespace Pelleren.DataAccess
{
    public class BizQueryColumn
    {
        public string ID { get; set; }
        public string BizEntityID { get; set; }
        public string DataColumnID { get; set; }
        public string Name { get; set; }
        public string Aggregate { get; set; }
        public int OrderNo { get; set; }
    }
}
