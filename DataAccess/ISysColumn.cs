/*
 * Declares a provider that turns a DataColumn into a string value, with the CurrentContext
 * supplied separately through SetContext.
 */
namespace Pelleren.DataAccess
{
    public interface ISysColumn
    {
        void SetContext(CurrentContext Context);
        string GetValue(DataColumn dc);
    }
}
