/*
 * Chooses and builds the data-access implementation behind each business-layer manager. The
 * database type is read once, the first time the class is used, from the value attribute of the
 * first appSettings add element in gmis.config in the application base directory. Each Create
 * method compares that type with "SqlServer" and, on a match, returns a new instance of the
 * matching class from the Pelleren.SqlServer namespace; any other value makes it return null.
 * Callers such as BizQueryManager and ExtendComponentManager keep the object they receive, so each
 * manager instance gets its own implementation object.
 */
using System;
using Pelleren.DataAccess;
using Pelleren.SqlServer;
using System.Xml;

namespace Pelleren.Business
{
    public class BusinessFactory
    {
        /// <summary>
        /// The static initializer sets this before any member is used, so the config file is read
        /// once per application domain. As a public static field it can also be reassigned at run
        /// time, and later Create calls would then follow the new value.
        /// </summary>
        public static string DatabaseType = getDatabaseType();
        /// <summary>
        /// The comparison is an exact, case-sensitive string match, so a config value of
        /// "sqlserver" or " SqlServer" makes this and every other Create method return null.
        /// </summary>
        public static IDataEntityManager CreateDataEntityManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.DataEntityManager();
            }
            return null;
        }

        /// <summary>
        /// If gmis.config is missing or malformed, or has no appSettings add element, the exception
        /// escapes the static initializer. It surfaces as a TypeInitializationException on the
        /// first use of BusinessFactory, and the type then stays unusable in that application
        /// domain.
        /// </summary>
        private static string getDatabaseType()
        {
            XmlDocument docIni = new XmlDocument();
            // The path is built by plain concatenation, so it relies on BaseDirectory ending with
            // a directory separator.
            docIni.Load(AppDomain.CurrentDomain.BaseDirectory + "gmis.config");
            XmlNodeList nodeList = docIni.SelectNodes("configuration/appSettings/add");
            // Only the first matching add element counts, whatever its key attribute says; when
            // appSettings holds several entries, their order in the file decides the database
            // type.
            return nodeList[0].Attributes["value"].Value;
        }
        /// <summary>
        /// Returns a fresh object on each call; nothing is cached or shared between callers.
        /// </summary>
        public static IBizEntityManager CreateBizEntityManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.BizEntityManager();
            }
            return null;
        }


        public static IDataColumnManager CreateDataColumnManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.DataColumnManager();
            }
            return null;
        }

        public static IAnnounceManager CreateAnnounceManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.AnnounceManager();
            }
            return null;
        }
        /// <summary>
        /// ExtendComponentManager's field initializer calls this, so each ExtendComponentManager
        /// gets a new object from here.
        /// </summary>
        public static IExtendComponentManager CreateExtendComponentManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.ExtendComponentManager();
            }
            return null;
        }

        public static IWorkFlowManager CreateWorkflowManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.WorkflowManager();
            }
            return null;
        }

        public static IBizflowManager CreateBizflowManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.BizflowManager();
            }
            return null;
        }

        public static IBizDataManager CreateBizDataManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.BizDataManager();
            }
            return null;
        }

        public static IBizColumnManager CreateBizColumnManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.BizColumnManager();
            }
            return null;
        }

        /// <summary>
        /// As in the other Create methods, null is the only sign of an unsupported database type;
        /// no exception is raised here.
        /// </summary>
        public static IBizInstance CreateBizInstance()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.BizInstance();
            }
            return null;
        }

        public static IUserManager CreateUserManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.UserManager();
            }
            return null;
        }

        public static IQuerySolutionManager CreateQuerySolutionManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.QuerySolutionManager();
            }
            return null;
        }

        public static ISysColumn CreateSysColumn()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.SysColumn();
            }
            return null;
        }

        public static IRoleRightManager CreateRoleRightManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.RoleRightManager();
            }
            return null;
        }

        public static IWorkflowRightManager CreateWorkflowRightManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.WorkflowRightManager();
            }
            return null;
        }

        public static IBizflowRightManager CreateBizflowRightManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.BizflowRightManager();
            }
            return null;
        }

        /// <summary>
        /// BizQueryManager's field initializer calls this, so it runs once for each BizQueryManager
        /// constructed.
        /// </summary>
        public static IBizQueryManager CreateBizQueryManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.BizQueryManager();
            }
            return null;
        }

        /// <summary>
        /// The method name says BizUIManager, while it builds the SqlServer BizEntityUIManager for
        /// the IBizEntityUIManager interface.
        /// </summary>
        public static IBizEntityUIManager CreateBizUIManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.BizEntityUIManager();
            }
            return null;
        }

        public static IAlertManager CreateAlertManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.AlertManager();
            }
            return null;
        }

        public static ILogManager CreateLogManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.LogManager();
            }
            return null;
        }

        /// <summary>
        /// The same pattern holds through the remaining methods: a new SqlServer object when the
        /// type matches, otherwise null.
        /// </summary>
        public static ISysParaManager CreateSysParaManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.SysParaManager();
            }            
            return null;
        }

        public static IDatabaseManager CreateDatabaseManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.DatabaseManager();
            }            
            return null;
        }

        public static IWorkflowActionManager CreateWorkflowActionManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.WorkflowActionManager();
            }            
            return null;
        }

        public static IBizflowActionManager CreateBizflowActionManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.BizflowActionManager();
            }            
            return null;
        }

        public static IWorkflowInstanceManager CreateWorkflowInstanceManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.WorkflowInstanceManager();
            }            
            return null;
        }

        public static IUserMessageManager CreateUserMessageManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.UserMessageManager();
            }            
            return null;
        }

        public static IMessageSendManager CreateMessageSendManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.MessageSendManager();
            }            
            return null;
        }

        public static IBizContext CreateBizContext()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.BizContext();
            }            
            return null;
        }

        public static IBizflowInstanceManager CreateBizflowInstanceManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.BizflowInstanceManager();
            }            
            return null;
        }

        public static IOfficeflowInstanceManager CreateOfficeflowInstanceManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.OfficeflowInstanceManager();
            }            
            return null;
        }

        public static IOfficeflowManager CreateOfficeflowManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.OfficeflowManager();
            }            
            return null;
        }

        public static IOfficeflowActionManager CreateOfficeflowActionManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.OfficeflowActionManager();
            }            
            return null;
        }

        public static ITriggerManager CreateTriggerManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.TriggerManager();
            }            
            return null;
        }

        /// <summary>
        /// Adding a database type means adding a branch to each Create method, because every one
        /// repeats the decision instead of sharing it.
        /// </summary>
        public static IRefDocManager CreateRefDocManager()
        {
            if (BusinessFactory.DatabaseType == "SqlServer")
            {
                return new Pelleren.SqlServer.RefDocManager();
            }            
            return null;
        }
    }
}
