/*
 * Holds text fields describing one detected MySQL instance: its type, port, status, version,
 * service or process name, executable path and source.
 */
namespace AlleTia.MySQL
{
    public class MySqlInstanceInfo
    {
        public string Type { get; set; }
        public string Port { get; set; }
        public string Status { get; set; }
        public string Version { get; set; }
        public string ServiceOrProcessName { get; set; }
        public string ExecutablePath { get; set; }
        public string Source { get; set; }
    }
}
