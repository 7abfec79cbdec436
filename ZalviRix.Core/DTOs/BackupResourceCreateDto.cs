namespace ZalviRix.Core.DTOs
{
    /// <summary>
    /// DTO de entrada (POST) para crear un BackupResource.
    /// NO recibe Id; el alumno especifica ResourceName, ResourceTypeId y los campos
    /// de conexion/credenciales que apliquen para su TIPO DE RECURSO:
    /// <para>- SQL Server: HostAddress + HostPort + DatabaseName + AccessUsername + AccessPassword</para>
    /// <para>- MySQL/MariaDB: HostAddress + HostPort + DatabaseName + AccessUsername + AccessPassword</para>
    /// <para>- Carpeta local: ResourcePath (AccessUsername/AccessPassword son opcionales, cuando accede carpetas de red)</para>
    /// </summary>
    public class BackupResourceCreateDto
    {
        /// <summary>
        /// Every field except the two ids is optional; which ones matter depends on ResourceTypeId,
        /// as listed above.
        /// </summary>
        public string? ResourceName { get; set; }
        public int ResourceTypeId { get; set; }
        public string? HostAddress { get; set; }
        public int? HostPort { get; set; }
        public string? DatabaseName { get; set; }
        public string? ResourcePath { get; set; }
        public string? AccessUsername { get; set; }
        public string? AccessDomain { get; set; }
        public string? AccessPassword { get; set; }
        public string? RelatedApplication { get; set; }
        public string? Notes { get; set; }
        public string? MetadataJson { get; set; }
        /// <summary>
        /// int here, while the entity's TaskId is long; a schedule id above int.MaxValue cannot be
        /// sent.
        /// </summary>
        public int TaskId { get; set; }
    }
}
