/*
 * A named query condition for one business entity, owned by a user, with an IsPublic flag.
 */
namespace Pelleren.DataAccess
{
    public class QuerySolution
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string BizEntityID { get; set; }
        public string UserID { get; set; }
        public bool IsPublic { get; set; }
        public string Condition { get; set; }
    }
}
