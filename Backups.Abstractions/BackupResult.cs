namespace Backups.Abstractions;

/// <summary>
/// Success carries the outcome; the optional fields may be null on either path.
/// </summary>
public sealed class BackupResult
{
    public bool Success { get; init; }

    /// <summary>Mensaje humano si falla o contexto adicional en exito.</summary>
    public string? Message { get; init; }

    /// <summary>Version del motor invocado.</summary>
    public string? EngineVersion { get; init; }

    /// <summary>Informacion tecnica breve del proveedor ejecutado.</summary>
    public string? ProviderDetail { get; init; }

    /// <summary>Fichero o carpeta resultante si aplica.</summary>
    public string? BackupPath { get; init; }
}
