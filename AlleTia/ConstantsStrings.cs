/*
 * Keeps the fixed text of the web-page dialogs: page addresses built on one configured base,
 * address endings that close a dialog, and the dialogs' names and titles.
 */
using System.Configuration;
using ZalviRix.Shared;

namespace AlleTia
{
    public static class ConstantsStrings
    {
        /// <summary>
        /// Addresses of the local API's web pages that the WebView2 dialogs show (setting
        /// ZalviRix:LocalApiBaseUrl); the dialogs append the task id.
        /// </summary>
        public static class ResourcesStrings
        {
            /// <summary>
            /// Read from the configuration when the class is first used, which is why these are
            /// static readonly and not const. Pages are appended with no separator, so the base
            /// must end in '/'. If the setting is absent it is null and each address is just its
            /// path, e.g. "shutdown".
            /// </summary>
            public static readonly string ShowBrowserBaseUrl = ConfigurationManager.AppSettings[Constants.ZalviRixLocalApiBaseurl];
            public static readonly string InitialBrowserUrl = "index";
            /// <summary>
            /// Ends in "taskId=" so that appending the id gives a full query, e.g. id 12 gives the
            /// base followed by "aspel/companies/new?taskId=12".
            /// </summary>
            public static readonly string AspelNewCompany = ShowBrowserBaseUrl + "aspel/companies/new?taskId=";
            public static readonly string MysqlConfiguration = ShowBrowserBaseUrl + "mysql/databases?taskId=";
            public static readonly string SQLConfiguration = ShowBrowserBaseUrl + "sqlserver/databases?taskId=";
            public static readonly string DefaultUrl = ShowBrowserBaseUrl + "contpaq/connect?taskId=";
            public static readonly string AddContpaqiTasks = ShowBrowserBaseUrl + "contpaq/instances/add?taskId=";
            /// <summary>
            /// Unlike the task pages, this address takes no task id.
            /// </summary>
            public static readonly string Apagado = ShowBrowserBaseUrl + "shutdown";
            public static readonly string CorrectLoginRedirectUrl = ShowBrowserBaseUrl + "login/success";
            /// <summary>
            /// A const, so its value is copied at compile time into any code that uses it; changing
            /// it needs those callers rebuilt.
            /// </summary>
            public const string PageTitleSuccess = "/success";
        }

        /// <summary>
        /// Parts of a page address that tell a dialog to close.
        /// </summary>
        public static class UrlConector
        {
            public const string ASPELCLOSE = "/close";
            public const string CONTPAQ_CANCEL = "/cancel";
        }

        /// <summary>
        /// Names and titles of the web-page dialogs.
        /// </summary>
        public static class ControlesStrings
        {
            public const string WebView_WebView2 = "webView21";
            public const string ShowBrowser_Name = "F_ShowBrowser";
            public const string New_Aspel = "F_AspelCompanies";
            public const string MySql_Name = "F_MySqlDatabases";
            public const string SQL_Name = "F_SqlSeverDatabases";
            public const string View_ContpaqISuiteConnect_Name = "F_ContpaqSuiteConnection";
            public const string AddInstance_Name = "F_AddContpaqInstanceToTask";
            public const string ManageShoutDownConnfiguration_Name = "F_ManageShoutDownConfiguration";
            public const string AspelCredentialsValidation_Text = "Validación de credenciales";
            public const string MySqlCredentialsValidation_Text = "Validación de credenciales de MySQL";
            public const string CredentialsValidation_Text = "Conexión con CONTPAQi";
            public const string ShutDownCredentialsValidation_Text = "Apagado del equipo";
        }
    }
}
