using System;
using Pelleren.Business;
using Pelleren.DataAccess;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pelleren.Tests
{
    /// <summary>
    /// Each test class gets a new database, made by DatabaseManager.CreateNewDatabase on the
    /// server of gmis.config, which is then pointed at it.
    /// </summary>
    public static class TestDatabase
    {
        /// <summary>
        /// Under Mono the xunit console runner's test AppDomain has a base directory without the
        /// trailing separator that the business layer's "BaseDirectory + gmis.config" expects.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void FixBaseDirectory()
        {
            System.Reflection.PropertyInfo pi = typeof(AppDomain).GetProperty("SetupInformationNoCopy",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (pi != null && !AppDomain.CurrentDomain.BaseDirectory.EndsWith("/"))
                ((AppDomainSetup)pi.GetValue(AppDomain.CurrentDomain)).ApplicationBase = AppDomain.CurrentDomain.BaseDirectory + "/";
        }

        public const string AdminName = "admin";
        public const string AdminPassword = "admin-pw";

        public static string Create()
        {
            DatabaseManager dm = new DatabaseManager();
            ConnectionPara conn = dm.GetConnectionPara();
            string name = "t" + Guid.NewGuid().ToString("N").Substring(0, 12);
            Assert.True(dm.CreateNewDatabase(conn.ServerName, conn.UserName, conn.Password, name, "", AdminName, AdminPassword));
            conn.DatabaseName = name;
            dm.SaveConnectionPara(conn);
            return name;
        }
    }
}

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}
