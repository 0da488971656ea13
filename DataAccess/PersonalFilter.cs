/*
 * A user's named filter text for one business entity, with an IsCurrent flag.
 */
namespace Pelleren.DataAccess
{
    public class PersonalFilter
    {
        public string ID { get; set; }
        public string BizEntityID { get; set; }
        public string UserID { get; set; }
        public string Name { get; set; }
        public string Filter { get; set; }
        public bool IsCurrent { get; set; }
    }
}
