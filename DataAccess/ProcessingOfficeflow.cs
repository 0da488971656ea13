/*
 * Adds the parent office flow's title, business link and creator to an instance detail.
 */
namespace Pelleren.DataAccess
{
    public class ProcessingOfficeflow : OfficeflowInstanceDetail
    {
        public string Title { get; set; }
        public string BizEntityID { get; set; }
        public string KeyValue { get; set; }
        public string CreateUser { get; set; }
    }
}
