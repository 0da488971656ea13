/*
 * Kind of a BizEntity or DataEntity node; Folder is 0 and is what an unset EntityClass reads.
 */
namespace Pelleren.DataAccess
{
    public enum EntityClasses
    {
        Folder,
        BusinessEntity,
        View
    }
}
