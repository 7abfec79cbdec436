/*
 * Carries a SQL Server instance name plus the login user ID and password.
 */
namespace AlleTia.Contpaq.Entities
{
    public class SqlServerConnectionInfo
    {
        public string Instance { get; set; }

        public string UserId { get; set; }

        public string Password { get; set; }
    }
}
