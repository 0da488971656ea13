/*
 * Contract for closing a connection and for TransationSupport, a read-write property each
 * implementer must expose under that spelling.
 */
namespace Pelleren.DataAccess
{
    public interface IBizContext
    {
        void CloseConnection();
        bool TransationSupport { get; set; }
    }
}
