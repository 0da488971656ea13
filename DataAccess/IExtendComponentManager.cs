/*
 * Declares get, insert, update and delete for an ExtentComponent; lookup and delete are keyed by
 * bizEntityID.
 */
namespace Pelleren.DataAccess
{
    public interface IExtendComponentManager
    {
        ExtentComponent Get(string bizEntityID);
        bool Insert(ExtentComponent extendComponent);
        bool Update(ExtentComponent extendComponent);
        bool Delete(string bizEntityID);
    }
}
