/*
 * Handles database administration tasks and reads and writes the connection settings kept in the
 * gmis.config file in the application's base directory. Connection parameters are taken from the
 * add elements under configuration/appSettings by position rather than by key, and the password is
 * stored through Crypt. BackupDatabase reads those settings to decide whether the configured
 * server is this machine, comparing it against the host name and one chosen IPv4 address. Other
 * operations forward to the data-access object from BusinessFactory; SaveConnectionPara tells that
 * object to clear its database context after the file is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Pelleren.DataAccess;

namespace Pelleren.Business
{
    /// <summary>
    /// 该类主要处理数据库管理的业务逻辑.
    /// 如备份数据库.
    /// </summary>
    public class DatabaseManager
    {
        /// <summary>
        /// The file name is appended directly to AppDomain.BaseDirectory, which normally ends with
        /// a directory separator.
        /// </summary>
        private static string GetConfigFile()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            return bin+ "gmis.config";
        }
        /// <summary>
        /// Computed once when the class is first used; every GetConnectionPara and
        /// SaveConnectionPara call reads and writes this same path.
        /// </summary>
        private static readonly string configFileName = GetConfigFile();

        /// <summary>
        /// 获取AppSetList.xml文件名.
        /// </summary>
        public static string GetAppSetListFile()
        {
            // Recomputed on every call, unlike configFileName.
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            return bin + @"\AppSetList.xml";
        }

        /// <summary>
        /// Instance field, so each DatabaseManager gets its own data-access object from
        /// BusinessFactory.
        /// </summary>
        private IDatabaseManager dm = BusinessFactory.CreateDatabaseManager() ;
        /// <summary>
        /// 备份数据库.
        /// </summary>
        /// <param name="fileName">备份出来的文件名</param>
        /// <returns>是否备份成功</returns>
        public bool BackupDatabase(string fileName)
        {
            // The config file is read on every backup, so a changed server name takes effect
            // without restarting.
            ConnectionPara conn = GetConnectionPara(); 
            // The host-name test runs first; the IP lookup happens only when the host name does
            // not match.
            string domainName = System.Net.Dns.GetHostName();
            // Both tests ignore case. When ServerName equals either the host name or the string
            // getIPAddress returns, the local overload runs; any other name, including an alias
            // such as "localhost", goes to the overload that takes the server name.
            if (domainName.Equals(conn.ServerName, StringComparison.OrdinalIgnoreCase))
            {
                return dm.BackupDatabase(fileName);
            }
            if (getIPAddress().Equals(conn.ServerName, StringComparison.OrdinalIgnoreCase))
            {
                return dm.BackupDatabase(fileName);
            }
            else
            {
                return dm.BackupDatabase(fileName, conn.ServerName);
            }
        }
        /// <summary>
        /// Resolves this machine's own host name, keeps only IPv4 entries and returns one of them,
        /// or the loopback literal when there are none.
        /// </summary>
        public static string getIPAddress()
        {
            System.Net.IPAddress[] addressList = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList;
            List<string> ipaddressList = new List<string>();
            for (int i = 0; i < addressList.Length; i++)
            {
                if (addressList[i].AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    ipaddressList.Add(addressList[i].ToString());
                }
            }
            // Sorted with the default string comparison, not numerically, so the result is the
            // textually smallest address; this makes the pick repeatable across calls on a machine
            // with several adapters.
            ipaddressList.Sort();
            if (ipaddressList.Count > 0) return ipaddressList[0];
            else return "127.0.0.1";
        }
        /// <summary>
        /// 将指定的数据库文件还原到指定服务器.
        /// </summary>
        /// <param name="fileName">数据库文件</param>
        /// <param name="serverName">还原的数据库</param>
        /// <param name="userName">还原服务器的数据库用户</param>
        /// <param name="password">还原服务器的数据库用户密码</param>
        /// <returns>是否还原成功</returns>
        public bool RestoreDatabase(string fileName, string serverName, string userName, string password)
        {
            // Targets an explicit server with its own credentials, independent of the settings in
            // the config file.
            return dm.RestoreDatabase(fileName, serverName, userName, password);
        }
        /// <summary>
        /// 将指定的数据库文件还原到本地服务器.
        /// </summary>
        /// <param name="fileName">数据库文件</param>
        /// <returns>是否还原成功</returns>
        public bool RestoreDatabase(string fileName)
        {
            return dm.RestoreDatabase(fileName);
        }

        /// <summary>
        /// 取得数据库名.
        /// </summary>
        /// <returns>数据库名</returns>
        public string GetDatabaseName()
        {
            return dm.GetDatabaseName();
        }

        /// <summary>
        /// 将指定的SQL存为指定字段的BLOB,针对SQLSERVER TEXT类型的字段。
        /// </summary>
        /// <param name="sql">指定的SQL</param>
        /// <param name="fileName">指定文件名</param>
        /// <param name="fieldPara">字段参数</param>
        public void FileToField(string sql, string fileName, string fieldPara)
        {
            dm.FileToField(sql, fileName, fieldPara);
        }

        /// <summary>
        /// 创建一个新的数据库.
        /// </summary>
        /// <param name="strServerName">所有的服务器名称</param>
        /// <param name="strUserID">连接时的用户ID</param>
        /// <param name="strPassword">连接时的密码</param>
        /// <param name="databaseName">将要创建的数据库名称</param>
        /// <param name="fileName">将要创建的数据文件的物理路径</param>
        /// <param name="user">初始用户名</param>
        /// <param name="password">初始用户的密码</param>
        /// <returns>是否创建成功</returns>
        public bool CreateNewDatabase(string strServerName, string strUserID, string strPassword,
            string databaseName, string fileName, string user, string password)
        {
            // This overload also passes an initial user name and password; the five-argument
            // version leaves them out.
            return dm.CreateNewDatabase(strServerName, strUserID, strPassword, databaseName, fileName, user, password);
        }
        /// <summary>
        /// 创建一个新的数据库.
        /// </summary>
        /// <param name="strServerName">所有的服务器名称</param>
        /// <param name="strUserID">连接时的用户ID</param>
        /// <param name="strPassword">连接时的密码</param>
        /// <param name="databaseName">将要创建的数据库名称</param>
        /// <param name="fileName">将要创建的数据文件的物理路径</param>
        /// <returns>是否创建成功</returns>
        public bool CreateNewDatabase(string strServerName, string strUserID, string strPassword,
            string databaseName, string fileName)
        {
            return dm.CreateNewDatabase(strServerName, strUserID, strPassword,databaseName,fileName);
        }

        /// <summary>
        /// 执行SQL语句.
        /// </summary>
        /// <param name="sql">SQL</param>
        public void Execute(string sql)
        {
            dm.Execute(sql);
        }

        /// <summary>
        /// 取得连接参数,从配置文件中取得.
        /// </summary>
        public ConnectionPara GetConnectionPara()
        {
            // Crypt is used only to decrypt the stored password, which SaveConnectionPara writes
            // with Encrypto, so the two calls must stay paired.
            Crypt crypt = new Crypt();
            XmlDocument xml = new XmlDocument();
            xml.Load(configFileName);
            XmlNodeList xmlNode = xml.SelectNodes("configuration/appSettings/add");
            ConnectionPara conn = new ConnectionPara();
            // Positions 0 to 4 must exist in this order: database type, server, database name,
            // user, encrypted password. Fewer add elements or a missing value attribute throws.
            conn.DatabaseType = xmlNode[0].Attributes["value"].Value;
            conn.ServerName = xmlNode[1].Attributes["value"].Value;
            conn.DatabaseName = xmlNode[2].Attributes["value"].Value;
            conn.UserName = xmlNode[3].Attributes["value"].Value;
            string password = xmlNode[4].Attributes["value"].Value;
            password = crypt.Decrypto(password);
            conn.Password = password;
            // Port is optional: it is read only when a sixth element exists and its value is not
            // "", and int.Parse throws on non-numeric text. Otherwise Port stays as the new
            // ConnectionPara has it.
            if (xmlNode.Count > 5 && xmlNode[5].Attributes["value"].Value != "") conn.Port = int.Parse(xmlNode[5].Attributes["value"].Value);
            return conn;
        }

        /// <summary>
        /// 保存连接参数到配置文件中.
        /// </summary>
        /// <param name="conn">连接参数</param>
        public void SaveConnectionPara(ConnectionPara conn)
        {
            Crypt crypt = new Crypt();
            XmlDocument xml = new XmlDocument();
            xml.Load(configFileName);
            XmlNodeList xmlNode = xml.SelectNodes("configuration/appSettings/add");
            // Overwrites the same positions GetConnectionPara reads; with fewer than five add
            // elements the indexing throws before anything is saved.
            xmlNode[0].Attributes["value"].Value = conn.DatabaseType;
            xmlNode[1].Attributes["value"].Value = conn.ServerName;
            xmlNode[2].Attributes["value"].Value = conn.DatabaseName;
            xmlNode[3].Attributes["value"].Value = conn.UserName;
            string password = conn.Password;
            password = crypt.Encrypto(password);
            xmlNode[4].Attributes["value"].Value = password;
            // A file with exactly five entries gets an add element with key "Port" appended, and
            // the list is selected again so that index 5 exists. With more than six entries only
            // index 5 is written.
            if(xmlNode.Count == 5)
            {
                XmlNode root = xml.SelectSingleNode("configuration/appSettings");
                XmlElement portNode = xml.CreateElement("add");
                portNode.SetAttribute("key", "Port");
                portNode.SetAttribute("value", "");
                root.AppendChild(portNode);
                xmlNode = xml.SelectNodes("configuration/appSettings/add");             
            }
            // Port is written as its ToString text, so a Port of 0 is saved as "0" and
            // GetConnectionPara parses it back to 0.
            xmlNode[5].Attributes["value"].Value = conn.Port.ToString();
            xml.Save(configFileName);
            // Runs only after xml.Save succeeds; if saving throws, the existing context is left in
            // place.
            dm.ClearDatabaseContext();
        }

        /// <summary>
        /// 清除当前的数据库连接,使用新的连接参数
        /// </summary>
        public void ClearDatabaseContext()
        {
            dm.ClearDatabaseContext();
        }
		
        /// <summary>
        /// 启动数据库连接
        /// </summary>
        public void StartConnect()
        {
        }

        /// <summary>
        /// 清楚临时目录
        /// </summary>
        public void ClearTempPath()
        {
            dm.ClearTempPath();
        }

        /// <summary>
        /// 比较两文件,看是否为同样内容.
        /// </summary>
        /// <param name="file1">第一个文件</param>
        /// <param name="file2">第二个文件</param>
        /// <returns>是否相等</returns>
        static bool FileCompare(string file1, string file2)
        {
            // 假设成功 
            if (file1 == file2)
            {
                return true;
            }
            int file1byte;
            int file2byte;
            //读取两个文件内容进行比较
            using (FileStream fs1 = new FileStream(file1, FileMode.Open))
            {
                using (FileStream fs2 = new FileStream(file2, FileMode.Open))
                {
                    // 检查文件的长度,如果不相等,则假设也不相等,返回false
                    if (fs1.Length != fs2.Length)
                    {
                        fs1.Close();
                        fs2.Close();
                        return false;
                    }
                    //逐字节比较每个文件 
                    do
                    {
                        //逐字节读取每个文件直到不匹配或结束
                        file1byte = fs1.ReadByte();
                        file2byte = fs2.ReadByte();
                    }
                    while ((file1byte == file2byte) && (file1byte != -1));
                    fs1.Close();
                    fs2.Close();
                }
            }
            //返回比较结果 
            return ((file1byte - file2byte) == 0);
        }

        /// <summary>
        /// 取得数据库现在的时间
        /// </summary>
        /// <returns>数据库现在的时间</returns>
        public DateTime GetNow()
        {
            return dm.GetNow();
        }
    }
}
