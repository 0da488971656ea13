namespace Pelleren.SqlServer
{
    public class SqlCommon
    {
        public static string GetPinyin(string s) { return s; }
    }
}
