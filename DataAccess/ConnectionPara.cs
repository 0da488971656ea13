/*
 * Database connection settings held as plain strings, with DatabaseType as free text and an int
 * Port that reads 0 when unset.
 */
namespace Pelleren.DataAccess
{
    public class ConnectionPara
    {
        public string DatabaseType { get; set; }
        public string ServerName { get; set; }
        public string DatabaseName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public int Port { get; set; }
    }
}
