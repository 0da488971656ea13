/*
 * One parameter of a business entity's query definition, bound to a DataColumn by ID, with a name,
 * ParaClass text and an order.
 */
namespace Pelleren.DataAccess
{
    public class BizQueryPara
    {
        public string ID { get; set; }
        public string BizEntityID { get; set; }
        public string DataColumnID { get; set; }
        public string Name { get; set; }
        public string ParaClass { get; set; }
        public int OrderNo { get; set; }
    }
}
