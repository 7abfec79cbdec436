namespace Backups.Abstractions;

/// <summary>
/// Parametros normalizados entrada para contenedor compartido y proveedor.
/// </summary>
public sealed class BackupRequest
{
    public BackupProviderType ProviderType { get; init; }

    /// <summary>
    /// Connection string listo para el proveedor.
    /// </summary>
    public string ConnectionString { get; init; } = string.Empty;

    /// <summary>
    /// Defaults to empty rather than null, so callers must check for emptiness before using it.
    /// </summary>
    public string DestinationPath { get; init; } = string.Empty;

    public bool OverwriteDestination { get; init; }

    public bool Verbose { get; init; }

    /// <summary>
    /// MetadataOnly and DataOnly are independent flags; nothing here stops both being set.
    /// </summary>
    public bool MetadataOnly { get; init; }

    public bool DataOnly { get; init; }

    public bool NoGarbageCollect { get; init; }

    public bool IgnoreLimbo { get; init; }

    /// <summary>
    /// Comprimir el fichero ya generado.
    /// </summary>
    public bool CompressGzip { get; init; }

    // Incluir/excluir esquemas (PostgreSQL). Valores separados por comas.
    public string? IncludeSchemasCsv { get; init; }

    public string? ExcludeSchemasCsv { get; init; }

    // Incluir/excluir tablas (PostgreSQL). Valores separados por comas.
    public string? IncludeTablesCsv { get; init; }

    public string? ExcludeTablesCsv { get; init; }

    /// <summary>
    /// Null when no log file is requested.
    /// </summary>
    public string? LogPath { get; init; }
}
