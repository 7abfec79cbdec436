/*
 * Holds FTP connection settings; Port is kept as a string and SslProtocol as a plain int.
 */
namespace AlleTia.Schemas
{
    public class FtpCredentials
    {

        public string Address { get; set; }

        public string Port { get; set; }

        public string User { get; set; }

        public string Password { get; set; }

        public bool UseSSL { get; set; }

        public int SslProtocol { get; set; }
    }
}
