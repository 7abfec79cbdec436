namespace ZalviRix.Core.DTOs
{
    /// <summary>
    /// DTO de salida (GET) para BackupResource. Expone ResourceTypeName
    /// en lugar del objeto anidado completo para mantener el JSON plano.
    /// </summary>
    public class BackupResource
    {
        /// <summary>
        /// Outbound GET shape; it flattens ResourceType to ResourceTypeName and leaves out
        /// Schedule, so the JSON has no cycle.
        /// </summary>
        public int Id { get; set; }
        public string? ResourceName { get; set; }
        public int ResourceTypeId { get; set; }
        public string? ResourceTypeName { get; set; }
        public string? HostAddress { get; set; }
        public int? HostPort { get; set; }
        public string? DatabaseName { get; set; }
        public string? ResourcePath { get; set; }
        public string? AccessUsername { get; set; }
        /// <summary>
        /// The password is sent back to the client in this DTO.
        /// </summary>
        public string? AccessPassword { get; set; }
        public string? AccessDomain { get; set; }
        public string? RelatedApplication { get; set; }
        public string? Notes { get; set; }
        public string? MetadataJson { get; set; }
        public long TaskId { get; set; }
    }
}
