/*
 * Node of the business entity tree, linked upward by ParentID; EntityClass marks it Folder,
 * BusinessEntity or View, and reads Folder when unset.
 */
namespace Pelleren.DataAccess
{
    public class BizEntity
    {
        public string ID { get; set; }
        public string ParentID { get; set; }
        public string Name { get; set; }
        public EntityClasses EntityClass { get; set; }
        public string Filter { get; set; }
        public string GraphSet { get; set; }
    }
}
