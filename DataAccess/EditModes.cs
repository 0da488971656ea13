/*
 * Taken by IBizInstance.CheckBizRule; ADDNEW is 0 and therefore the default.
 */
namespace Pelleren.DataAccess
{
    public enum EditModes
    {
        ADDNEW,
        EDIT
    }
}
