namespace ZalviRix.Core.DTOs
{
    /// <summary>
    /// DTO de entrada (PUT) para actualizar un BackupResource.
    /// Mismo esquema que CreateDto pero incluye el Id del recurso a actualizar.
    /// </summary>
    public class BackupResourceUpdateDto
    {
        /// <summary>
        /// Identifies the row to update; there is no TaskId, so an update cannot move a resource to
        /// another schedule.
        /// </summary>
        public int Id { get; set; }
        public string? ResourceName { get; set; }
        public int ResourceTypeId { get; set; }
        public string? HostAddress { get; set; }
        public int? HostPort { get; set; }
        public string? DatabaseName { get; set; }
        public string? ResourcePath { get; set; }
        public string? AccessUsername { get; set; }
        public string? AccessDomain { get; set; }
        /// <summary>
        /// Nullable, so an omitted password arrives as null; whether that clears the stored value
        /// is up to the handler.
        /// </summary>
        public string? AccessPassword { get; set; }
        public string? RelatedApplication { get; set; }
        public string? Notes { get; set; }
        public string? MetadataJson { get; set; }
    }
}
