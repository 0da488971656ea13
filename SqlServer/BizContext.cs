using Pelleren.DataAccess;
namespace Pelleren.SqlServer
{
    public class BizContext : IBizContext
    {
        public void CloseConnection() { }
        public bool TransationSupport { get; set; }
    }
}
