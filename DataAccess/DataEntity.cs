/*
 * Node of the data entity tree, linked upward by ParentID, with a Code beside its Name and an
 * EntityClass.
 */
namespace Pelleren.DataAccess
{
    public class DataEntity
    {
        public string ID { get; set; }
        public string ParentID { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public EntityClasses EntityClass { get; set; }
    }
}
