using System;
using System.Text.Json.Serialization;

namespace ZalviRix.Core.Models.MySql
{
    /// <summary>
    /// A MySQL or MariaDB instance found on the machine; Port is kept as text.
    /// </summary>
    public class Instances
    {
        /// <summary>
        /// Instance Host Type; Ex; mariad
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// In which port instance is listening
        /// </summary>
        public string Port { get; set; }
        /// <summary>
        /// The instance service status
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// The instance corresponding version
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// Name of the Windows service or process that hosts the instance.
        /// </summary>
        public string ServiceOrProcessName { get; set; }
        public string ExecutablePath { get; set; }
        /// <summary>
        /// Where the instance was found.
        /// </summary>
        public string Source { get; set; }
    }
}
