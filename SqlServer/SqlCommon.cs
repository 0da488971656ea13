/*
 * Gives the data layer one shared static connection, opened from the settings in gmis.config
 * through a lazily chosen ADO.NET provider factory. Every command is built by CreateCommand, which
 * binds positional @pN parameters and enlists the ambient transaction while TransationSupport is
 * on. The public execution methods hold the sync lock, so only one command uses the connection at
 * a time. Results are filled into DataSets and mapped to entities by matching column names to
 * property names without regard to case. Insert and Update map in the opposite direction, using
 * per-table column lists cached in Context.Cache. Tree-ID numbering, GB2312 initial letters and
 * ROW_NUMBER paging build on the same helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Xml;
using Pelleren.DataAccess;
using DataRow = System.Data.DataRow;

namespace Pelleren.SqlServer
{
    /// <summary>
    /// 数据层访问数据库的唯一途径: 按 gmis.config 建立共享连接, 以参数执行SQL, 填充DataSet,
    /// 并把查询结果映射为实体对象.
    /// SQL中的参数按位置命名为 @p0, @p1 ...
    /// </summary>
    public class SqlCommon
    {
        /// <summary>
        /// Guards the connection, the transaction and command execution. The Connection getter
        /// takes the lock again from inside Execute and Query, which works because C# locks are
        /// reentrant.
        /// </summary>
        private static readonly object sync = new object();
        private static DbProviderFactory factory;
        /// <summary>
        /// Null until first use and again after CloseConnection; the next access rebuilds it from
        /// gmis.config.
        /// </summary>
        private static DbConnection connection;
        /// <summary>
        /// Non-null only after Connection was read while TransationSupport was true. It is cleared
        /// by a commit in the TransationSupport setter or by a rollback in CloseConnection.
        /// </summary>
        private static DbTransaction transaction;
        private static bool transationSupport;

        /// <summary>
        /// ADO.NET 提供程序: 程序配置中 appSettings 的 DbProviderName, 否则 System.Data.SqlClient.
        /// </summary>
        public static DbProviderFactory Factory
        {
            get
            {
                if (factory == null)
                {
                    // The provider name comes from the application's own configuration file, not
                    // from gmis.config.
                    string name = ConfigurationManager.AppSettings["DbProviderName"];
                    factory = DbProviderFactories.GetFactory(string.IsNullOrEmpty(name) ? "System.Data.SqlClient" : name);
                }
                return factory;
            }
        }

        public static string ConfigFile
        {
            get { return AppDomain.CurrentDomain.BaseDirectory + "gmis.config"; }
        }

        /// <summary>
        /// 从 gmis.config 取得连接参数, 密码用 Crypt 解密.
        /// </summary>
        public static ConnectionPara GetConnectionPara()
        {
            // Load throws if gmis.config is missing. Each add element must have both key and value
            // attributes, unknown keys are ignored, and a repeated key overwrites the earlier
            // value.
            XmlDocument xml = new XmlDocument();
            xml.Load(ConfigFile);
            ConnectionPara conn = new ConnectionPara();
            foreach (XmlNode node in xml.SelectNodes("configuration/appSettings/add"))
            {
                string value = node.Attributes["value"].Value;
                switch (node.Attributes["key"].Value)
                {
                    case "DatabaseType":
                        conn.DatabaseType = value;
                        break;
                    case "ServerName":
                        conn.ServerName = value;
                        break;
                    case "DatabaseName":
                        conn.DatabaseName = value;
                        break;
                    case "UserName":
                        conn.UserName = value;
                        break;
                    case "Password":
                        conn.Password = new Crypt().Decrypto(value);
                        break;
                    case "Port":
                        // An empty Port becomes 0, which GetConnectionString treats as "no port".
                        // Any other non-numeric value throws.
                        conn.Port = value == "" ? 0 : int.Parse(value);
                        break;
                }
            }
            return conn;
        }

        public static string GetConnectionString(string serverName, string databaseName, string userName, string password, int port)
        {
            DbConnectionStringBuilder b = new DbConnectionStringBuilder();
            // For example, server "db1" with port 1433 gives "db1,1433", and port 0 gives "db1".
            // The keywords are written the same whatever provider Factory returns.
            b["Data Source"] = port > 0 ? serverName + "," + port : serverName;
            b["Initial Catalog"] = databaseName;
            b["User ID"] = userName;
            b["Password"] = password;
            return b.ConnectionString;
        }

        /// <summary>
        /// 新建一个未打开的连接.
        /// </summary>
        public static DbConnection CreateConnection(string connectionString)
        {
            DbConnection conn = Factory.CreateConnection();
            conn.ConnectionString = connectionString;
            return conn;
        }

        /// <summary>
        /// 共享连接, 第一次使用时按 gmis.config 打开.
        /// </summary>
        public static DbConnection Connection
        {
            get
            {
                lock (sync)
                {
                    if (connection == null)
                    {
                        ConnectionPara p = GetConnectionPara();
                        connection = CreateConnection(GetConnectionString(p.ServerName, p.DatabaseName, p.UserName, p.Password, p.Port));
                    }
                    // Reopens the shared connection whenever its state is anything other than
                    // Open.
                    if (connection.State != ConnectionState.Open) connection.Open();
                    // The transaction begins lazily on the first access after TransationSupport is
                    // set to true. Every later command shares it until the setting goes back to
                    // false.
                    if (transationSupport && transaction == null) transaction = connection.BeginTransaction();
                    return connection;
                }
            }
        }

        /// <summary>
        /// 关闭共享连接(未提交的事务回滚), 下次使用时按 gmis.config 重新连接.
        /// </summary>
        public static void CloseConnection()
        {
            lock (sync)
            {
                // Uncommitted work is discarded, the connection is disposed, and the cached table
                // columns in Context.Cache are cleared with it.
                if (transaction != null) transaction.Rollback();
                transaction = null;
                if (connection != null) connection.Dispose();
                connection = null;
                Context.ClearCache();
            }
        }

        /// <summary>
        /// 事务支持: 设为 true 后共享连接上的语句在同一事务中执行, 设为 false 时提交.
        /// </summary>
        public static bool TransationSupport
        {
            get { return transationSupport; }
            set
            {
                lock (sync)
                {
                    // Setting true begins nothing immediately; the transaction starts at the next
                    // Connection access.
                    transationSupport = value;
                    if (!value && transaction != null)
                    {
                        // Setting false commits everything done since the transaction began.
                        transaction.Commit();
                        transaction = null;
                    }
                }
            }
        }

        public static DbCommand CreateCommand(string sql, params object[] paras)
        {
            // Connection is read before cmd.Transaction is assigned, because that getter may
            // create the transaction. This method takes no lock of its own; the public callers
            // hold sync.
            DbCommand cmd = Connection.CreateCommand();
            cmd.CommandText = sql;
            cmd.Transaction = transaction;
            AddParameters(cmd, paras);
            return cmd;
        }

        /// <summary>
        /// 按位置加入参数 @p0, @p1 ...; null 作为 DBNull, 枚举存为其名称.
        /// </summary>
        public static void AddParameters(DbCommand cmd, object[] paras)
        {
            for (int i = 0; paras != null && i < paras.Length; i++)
            {
                DbParameter p = cmd.CreateParameter();
                p.ParameterName = "@p" + i;
                object v = paras[i];
                // Parameter i is named @pi, so paras[0] binds @p0. An enum such as a value Red is
                // stored as "Red", and ChangeType later parses it back with Enum.Parse.
                p.Value = v == null ? DBNull.Value : v is Enum ? v.ToString() : v;
                cmd.Parameters.Add(p);
            }
        }

        public static int Execute(string sql, params object[] paras)
        {
            lock (sync)
            {
                using (DbCommand cmd = CreateCommand(sql, paras)) return cmd.ExecuteNonQuery();
            }
        }

        public static object ExecuteScalar(string sql, params object[] paras)
        {
            lock (sync)
            {
                using (DbCommand cmd = CreateCommand(sql, paras))
                {
                    object o = cmd.ExecuteScalar();
                    // DBNull is turned into null. An empty result also gives null.
                    return o == DBNull.Value ? null : o;
                }
            }
        }

        /// <summary>
        /// 返回整数的查询(如 COUNT), 无值时为 0.
        /// </summary>
        public static int ExecuteInt(string sql, params object[] paras)
        {
            // Convert.ToInt32(null) returns 0, so a NULL or empty result gives 0.
            return Convert.ToInt32(ExecuteScalar(sql, paras));
        }

        /// <summary>
        /// 在一个事务中依次执行多条SQL, 任何一条失败则全部回滚.
        /// paras 与 sqls 一一对应, 可为 null; 其元素为 object[] 或 IList.
        /// </summary>
        public static void ExecuteInTransaction(IList sqls, IList paras)
        {
            lock (sync)
            {
                DbConnection conn = Connection;
                // When a shared transaction already exists, the statements join it, and commit or
                // rollback is left to TransationSupport or CloseConnection. Otherwise a local
                // transaction is begun and finished here.
                bool own = transaction == null;
                DbTransaction tran = own ? conn.BeginTransaction() : transaction;
                try
                {
                    for (int i = 0; i < sqls.Count; i++)
                    {
                        using (DbCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = sqls[i].ToString();
                            cmd.Transaction = tran;
                            // When paras is null or shorter than sqls, the remaining statements
                            // run without parameters.
                            object p = paras != null && i < paras.Count ? paras[i] : null;
                            // A DbParameter[] is added as it is, with the caller's own names. An
                            // IList is copied and bound positionally as @p0...; any other element
                            // type is ignored.
                            if (p is DbParameter[]) cmd.Parameters.AddRange((DbParameter[])p);
                            else if (p is IList) AddParameters(cmd, new ArrayList((IList)p).ToArray());
                            cmd.ExecuteNonQuery();
                        }
                    }
                    if (own) tran.Commit();
                }
                catch
                {
                    if (own) tran.Rollback();
                    // On the shared transaction nothing is rolled back here, and the exception
                    // still propagates to the caller.
                    throw;
                }
            }
        }

        public static DataSet Query(string sql, params object[] paras)
        {
            lock (sync)
            {
                DataSet ds = new DataSet();
                using (DbCommand cmd = CreateCommand(sql, paras))
                {
                    DbDataAdapter da = Factory.CreateDataAdapter();
                    da.SelectCommand = cmd;
                    da.Fill(ds);
                }
                // Guarantees that Tables[0] exists, for example for a statement that returns no
                // result set.
                if (ds.Tables.Count == 0) ds.Tables.Add();
                return ds;
            }
        }

        public static DataTable GetTable(string sql, params object[] paras)
        {
            return Query(sql, paras).Tables[0];
        }

        /// <summary>
        /// 查询结果的每一行映射为一个实体: 列名与属性名相同(不分大小写)者赋值.
        /// </summary>
        public static List<T> GetList<T>(string sql, params object[] paras) where T : new()
        {
            return ToList<T>(GetTable(sql, paras));
        }

        public static List<T> ToList<T>(DataTable dt) where T : new()
        {
            List<T> list = new List<T>();
            foreach (DataRow dr in dt.Rows) list.Add(ToEntity<T>(dr));
            return list;
        }

        /// <summary>
        /// 第一行映射为实体, 无记录时为 null.
        /// </summary>
        public static T GetOne<T>(string sql, params object[] paras) where T : class, new()
        {
            List<T> list = GetList<T>(sql, paras);
            return list.Count > 0 ? list[0] : null;
        }

        public static T ToEntity<T>(DataRow dr) where T : new()
        {
            T t = new T();
            foreach (System.Data.DataColumn col in dr.Table.Columns)
            {
                // Matching ignores case, so a column "roleid" fills property RoleID. Columns
                // without a writable property are ignored, and NULL values leave the property at
                // its default.
                PropertyInfo pi = typeof(T).GetProperty(col.ColumnName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (pi == null || !pi.CanWrite || dr[col] == DBNull.Value) continue;
                pi.SetValue(t, ChangeType(dr[col], pi.PropertyType), null);
            }
            return t;
        }

        public static object ChangeType(object value, Type type)
        {
            // A target such as int? is converted as int.
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value == DBNull.Value) return null;
            if (t.IsInstanceOfType(value)) return value;
            if (t.IsEnum) return Enum.Parse(t, value.ToString());
            // A string "1" or "true" in any case becomes true, and any other string becomes false.
            if (t == typeof(bool) && value is string) return value.ToString() == "1" || value.ToString().Equals("true", StringComparison.OrdinalIgnoreCase);
            // The invariant culture makes text such as "1.5" parse the same whatever the machine
            // culture is.
            return Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 表的列名, 缓存于 Context.Cache (登录、换库或改变表结构后清除).
        /// </summary>
        public static List<string> GetTableColumns(string table)
        {
            // The key is lowercased, so "Base_Role" and "base_role" share one cache entry.
            string key = "columns:" + table.ToLowerInvariant();
            // Context.Cache is locked before GetTable takes sync.
            lock (Context.Cache)
            {
                object cols;
                if (!Context.Cache.TryGetValue(key, out cols))
                {
                    List<string> list = new List<string>();
                    // WHERE 1=0 returns no rows but the full column schema.
                    foreach (System.Data.DataColumn c in GetTable("SELECT * FROM [" + table + "] WHERE 1=0").Columns) list.Add(c.ColumnName);
                    Context.Cache[key] = cols = list;
                }
                return (List<string>)cols;
            }
        }

        public static void ClearTableColumns()
        {
            Context.ClearCache();
        }

        /// <summary>
        /// 实体中与表的列同名的属性, 依次为 列名列表 与 值列表.
        /// </summary>
        private static void EntityValues(string table, object entity, List<string> names, List<object> values)
        {
            foreach (string col in GetTableColumns(table))
            {
                // A property is matched without regard to case. Columns without a readable
                // property are left out of the statement, so on insert they get the database
                // default and on update they stay unchanged.
                PropertyInfo pi = entity.GetType().GetProperty(col, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (pi == null || !pi.CanRead) continue;
                names.Add(col);
                values.Add(pi.GetValue(entity, null));
            }
        }

        /// <summary>
        /// 把实体插入表中: 与表的列同名的属性作为列值.
        /// </summary>
        public static int Insert(string table, object entity)
        {
            List<string> names = new List<string>();
            List<object> values = new List<object>();
            EntityValues(table, entity, names, values);
            string[] ps = new string[names.Count];
            // For example, columns ID and Name give "INSERT INTO [T] ([ID],[Name]) VALUES
            // (@p0,@p1)". Null values are bound as DBNull.
            for (int i = 0; i < ps.Length; i++) ps[i] = "@p" + i;
            return Execute("INSERT INTO [" + table + "] ([" + string.Join("],[", names.ToArray()) + "]) VALUES (" + string.Join(",", ps) + ")",
                values.ToArray());
        }

        /// <summary>
        /// 以 keyColumn 为键, 用实体中与表的列同名的属性更新一行, 返回是否有行被更新.
        /// </summary>
        public static bool Update(string table, object entity, string keyColumn)
        {
            List<string> names = new List<string>();
            List<object> values = new List<object>();
            EntityValues(table, entity, names, values);
            StringBuilder sb = new StringBuilder();
            object key = null;
            List<object> paras = new List<object>();
            for (int i = 0; i < names.Count; i++)
            {
                // If no property matches keyColumn, key stays null and the WHERE compares against
                // DBNull.
                if (names[i].Equals(keyColumn, StringComparison.OrdinalIgnoreCase))
                {
                    key = values[i];
                    continue;
                }
                sb.Append(sb.Length > 0 ? "," : "").Append("[" + names[i] + "]=@p" + paras.Count);
                paras.Add(values[i]);
            }
            // The key is added last, so its index is Count-1. For example, columns ID, Name and
            // Sort with keyColumn ID give "SET [Name]=@p0,[Sort]=@p1 WHERE [ID]=@p2".
            paras.Add(key);
            return Execute("UPDATE [" + table + "] SET " + sb + " WHERE [" + keyColumn + "]=@p" + (paras.Count - 1), paras.ToArray()) > 0;
        }

        public static string NewID()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// 树形结构按层级分配编号: 根下为6位序号, 其下每层在父编号后加3位序号.
        /// </summary>
        public static string NewTreeID(string table, string parentID)
        {
            // For example, a null parent gives prefix "" and width 6: with no 6-character ID the
            // result is "000001", and with maximum "000007" it is "000008". Parent "000008"
            // searches 9-character IDs starting with "000008", so a maximum of "000008012" gives
            // "000008013".
            string prefix = parentID ?? "";
            int width = prefix == "" ? 6 : 3;
            object max = ExecuteScalar("SELECT MAX([ID]) FROM [" + table + "] WHERE [ID] LIKE @p0 AND len([ID])=@p1", prefix + "%", prefix.Length + width);
            long next = max == null ? 1 : long.Parse(max.ToString().Substring(prefix.Length)) + 1;
            // The zero format pads to the width. A number that needs more digits than the width
            // gives a longer ID.
            return prefix + next.ToString(new string('0', width));
        }

        /// <summary>
        /// GB2312 二级汉字(按部首排列, 首字节 0xD8-0xF7)的拼音首字母, 每行为一区的94个字,
        /// 以 (首字节 - 0xD8) * 94 + (次字节 - 0xA1) 取得.
        /// </summary>
        private const string Level2Initials =
            "CQWGNSPGCGNEGYPBTYYZDXYKYGTZJNNJQMBSGZSCYJSYYFPGKBZGYDYWJKGKLJYWKPJQHYJWRDZLSYMRYPYWWCCKZNKYYG" +
            "TTNJJEYKKZYTCJNMCYLQLYPYSFQRPZSLWBTGKJFYXJWZLTBNCXJJJJTXDTTSQZYCDXXHGCKBPHFFSSTYBGMXLPBYLLBHLX" +
            "SMZMYJHSOJNGHDZQYKLGJHSGQZHXQGKEZZWYSCSCJXYEYXADZPMDSSMZJZQJYZCJJFWQJBYZBXGZNZCPWHWXHQKMWFBPBY" +
            "DTJZZKXHYLYGCFPTYJYYZPSZLFCHMQSHGMXXSXJYKDCSBBQBEFSJYHXWGZKPYLQBGLDLCDTNMAYDDKSSNGYCSGXLYZAYPN" +
            "PTSDKDYLHGYMYLCXPYAJNDQJWXQXFYYFJLEJPZRXCCQWQQSBZKYMGPLBMJRQCFLNYMYQMTQYRBZJTHZTQFRXQHXMQJCJLY" +
            "QGJMSHZKBSWYEMYLTXPSYDSWLYCJQXSJNQBSCTYHBFTDCYZDJWYGHQFSXWCKQKXEBPTLPXJZSRMEBWHJLBJSLYYSMDXLCL" +
            "QKXLHXJRZJMFQHXHWYWSBHTRXXGLHQHFNMGYKLDYXZPWLGGSMTCFPAJJZYLJTYANJGBJPLQGDZYQYAXBKYSECJSZNSLYZH" +
            "ZXLZCGHPXZHZNYTDSBCJKDLZAYFFYDLEBBGQYZKXGLDNDNYSKJSHDLYXBCGYXYPKDJMMZNGMMCLGWZSZXZJFZNMLZZTHCS" +
            "YDBDLLSCDDNLKJYKJSYCJLKWHQASDKNHCSGANHDAASHTCPLCPQYBSDMPJLPZJOQLCDHJJYSPRCHNWJNLHLYYQYHWZPTCZG" +
            "WWMZFFJQQQQYXACLBHKDJXDGMMYDQXZLLSYGXGKJRYWZWYCLZMSSJZLDBYDCPCXYHLXCHYZJQSQQAGMNYXPFRKSSBJLYXY" +
            "SYGLNSCMHCWWMNZJJLXXHCHSYZSTTXRYCYXBYHCSMXJSZNPWGPXXTAYBGAJCXLYXDCCWZOCWKCCSBNHCPDYZNFCYYTYCKX" +
            "KYBSQKKYTQQXFCWCHCYKELZQBSQYJQCCLMTHSYWHMKTLKJLYCXWHEQQHTQKPPQSQSCFYMMDMGBWHWLGSLLYSDLMLXPTHMJ" +
            "HWLJZYHZJXHTXJLHXRSWLWZJCBXMHZQXSDZPMGFCSGLSXYMQSHXPJXWMYZKSMYPLRTHBXFTPMHYXLCHLHLZYLXGSSSSTCL" +
            "SLDCLRPBHZHXYYFHBMGDMYCNQQWLQHJJCYWJZYEJJDHPBLQXTQKWHLCHQXAGTLXLJXMSLJHTZKZJECXJCJNMFBYCSFYWYB" +
            "JZGNYSDZSQYRSLJPCLPWXSDWEJBJCBCNAYTWGMPAPCLYQPCLZXSBNMSGGFNZJJBZSFZYNDXHPLQKZCZWALSPCCJXSYZHWK" +
            "YPSGXFZFCDKHJGXTLQFSGDSLQWZKXTMHSBGZMJZRGLYJBPMLMSXLZJQQHZYJCZYDJWBMJKLDDPMJEGXYHYLXHLQYQHKYCW" +
            "CJMYYXNATJHYCCXZPCQLBZWWYTWSQCMLPMYRJCCCXFPZNZZLJPLXXYZTZLGDLTCKLYRZZGQTGJHHGJLJAXFGFJZSLCFDQZ" +
            "LCLGJDJCSNZLLJPJQDCCLCJXMYZFTSXGCGSBRZXJQQCCZHGYQTJQQLZXJYLYLBCYAMCSTYLPDJBYREGKLZYZHLYSZQLZNW" +
            "CZCLLWJQJJJKDGJZOLBBZPPGLGHTGZXYJHZMYCNQSYCYHBHGXKAMTXYXNBSKYZZGJZLQJDFCJXDYGJQJJPMGWGJJJPKQSB" +
            "GBMMCJSSCLPQPDXCDYYKYPCJDDYYGYWRHJRTGZNYQLDKLJSZZGZQZJGDYKSGPZMTLCPWNJYFYZDJCNMWESCYGLBTZCGMSS" +
            "LLYXQSXXBSJSBBSGGHFJLWPMZJNLYYWDQSHZXTYYWHMCYHYWDBXBTLMSYYYFSXJCHTXXLHJHFSSXZQHFZMZCZTQCXZXRTT" +
            "DJHNNYZQQMTQDMMGYYTXMJGDHCDYZBFFALLZTDLTFXMXQZDNGWQDBDCZJDXBZGSQQDDJCMBKZFFXMKDMDSYYSZCMLJDSYN" +
            "SPRSKMKMPCKLGTBQTFZSWTFGGLYPLLJZHGJJGYPZLTCSMCNBTJBQFKTHBYZGKPBBYMTDSSXTBNPDKLEYCJNYDDYKZTDHQH" +
            "SYZSCTARLLTKZLGECLLKJLQJAQNBDKKGHPJTZQKSECSHALQFMMGJNLYJBBTMLYZXDTJPLDLPCQDHZYCBZSCZBZMSLJFLKR" +
            "ZJSNFRGJHXPDHYJYBZGDLQCSEZGXLBLHYXTWMABCHECMWYJYZLLJJYHLGNDJLSLYGKDZPZXJYYZLWCXSZFGWYYDLYHCLJS" +
            "CMBJHBLYZLYCBLYDPDQYSXQZBYTDKYXJYYCNRJMPDJGKLCLJBCTBJDDBBLBLCZQRPPXJCJLZCSHLTOLJNMDDDLNGKAQHQH" +
            "JHYKHEZNMSHRPHQQJCHGMFPRXHJGDYCHGKLYRZQLCYQJNZSQTKQJYMSZSWLCFQQQXYFGGYPTQWLMCRNFKKFSYYLYBMQAMM" +
            "MYXCTPSHCPTXXZZSMPHPSHMCLMLDQFYQXSZYJDJJZZHQPDSZGLSTJBCKBXYQZYSGPSXJZQZRQTBDKYXZKHHGFLBCSMDLDG" +
            "DZDBLZYYCXNNCSYBZBFGLZZXSWMSCCMQNJQSBDQSJTXXMBLTXZCLZSHZCXRQJGJYLXZFJPHYMZQQYDFQJJLZZNZJCDGZYG" +
            "CTXMZYSCTLKPHTXHTLBJXJLXSCDQXCBBTJFQZFSLTJBTKQBXXJJLJCHCZDBZJDCZJDCPRNPQCJPFCZLCLZXZDMXMPHJSGZ" +
            "GSZZQLYLWTJPFSYAXMCJBTZYYCWMYTZSJJLQCQLWZMALBXYFBPNLSFHTGJWEJJXXGLLJSTGSHJQLZFKCGNNDSZFDEQFHBS" +
            "AQTGYLBXMMYJSZLDYDQMJJRGBJTKHDHGKBLQKBDMBYLXWCXYTTYBKMRTJZXQJBHLMHMJJZMQASLDCYXYQDLQCAFYWYXQHZ";

        /// <summary>
        /// 汉字转为其拼音的首字母(一级汉字按GB2312的区位范围, 二级汉字查 Level2Initials), 其他字符不变.
        /// </summary>
        public static string GetPinyin(string s)
        {
            int[] starts = { 0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7, 0xBFA6, 0xC0AC, 0xC2E8,
                0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1, 0xD7FA };
            Encoding gb = Encoding.GetEncoding("GB2312");
            StringBuilder sb = new StringBuilder();
            // A null input gives an empty string.
            foreach (char c in s ?? "")
            {
                // A character that encodes to one byte gets index -1 below and is appended
                // unchanged.
                byte[] b = gb.GetBytes(c.ToString());
                if (b.Length == 2 && b[0] >= 0xD8)
                {
                    sb.Append(Level2Initials[(b[0] - 0xD8) * 94 + b[1] - 0xA1]);
                }
                else
                {
                    // For a two-byte character, the code is first byte * 256 + second byte. The
                    // index is the last entry of starts that is at most that code, and it selects
                    // the same position in the letter string. A code below every entry gives -1,
                    // so the character is kept.
                    int i = b.Length == 2 ? Array.FindLastIndex(starts, x => b[0] * 256 + b[1] >= x) : -1;
                    sb.Append(i >= 0 && i < 23 ? "ABCDEFGHJKLMNOPQRSTWXYZ"[i] : c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 分页: from 为表或带别名的子查询, 返回第 currentPage 页(从1起); totalRecord 为全部记录数,
        /// realRecord 为满足 condition 的记录数. orderby 为空时按 defaultOrder 排序. paras 为 from 中的参数 @p0 ...
        /// </summary>
        public static DataSet GetPage(string from, string condition, string orderby, string defaultOrder, int pageSize, int currentPage, out int totalRecord, out int realRecord, params object[] paras)
        {
            string where = string.IsNullOrEmpty(condition) ? "" : " WHERE " + condition;
            // totalRecord ignores condition, while realRecord applies it. Both counts reuse the
            // caller's paras.
            totalRecord = ExecuteInt("SELECT COUNT(*) FROM " + from, paras);
            realRecord = ExecuteInt("SELECT COUNT(*) FROM " + from + where, paras);
            // The two paging bounds are appended after the caller's parameters, so their numbers
            // follow @p0... of from. For example, pageSize 20 and currentPage 3 bind 40 and 60 and
            // return rows 41 to 60.
            List<object> ps = new List<object>(paras) { (currentPage - 1) * pageSize, currentPage * pageSize };
            // The inner SELECT * adds a RowNo column to every returned row. The outer ORDER BY
            // keeps the page in ROW_NUMBER order.
            return Query("SELECT * FROM (SELECT *, ROW_NUMBER() OVER (ORDER BY " + (string.IsNullOrEmpty(orderby) ? defaultOrder : orderby)
                + ") AS RowNo FROM " + from + where + ") p WHERE RowNo > @p" + paras.Length
                + " AND RowNo <= @p" + (paras.Length + 1) + " ORDER BY RowNo", ps.ToArray());
        }
    }
}
