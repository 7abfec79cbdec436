/*
 * Parameters for a MySQL dump: server, login, database, output location and port, all as optional
 * strings, so the port is text.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ZalviRix.Core.DTOs
{
    public partial class MySqlBackupRequest
    {
        public string? HostAddress { get; set; }
        public string? AccessUsername { get; set; }
        public string? AccessPassword { get; set; }
        public string? DatabaseName { get; set; }
        public string? DestinyPath { get; set; }
        public string? Port { get; set; }
    }
}
