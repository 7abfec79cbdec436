using System.Collections.Generic;

namespace ZalviRix.Core.DTOs.ShutdownCoordinator
{
    /// <summary>
    /// DTOs para la seccion "Shutdown Coordinator" del wizard de schedule.
    /// Request para crear/actualizar cadenas y para registrar schedules en una.
    /// Response para los registrations embebidos en las rutas de schedule.
    /// </summary>
    public class CreateShutdownChainRequest
    {
        /// <summary>
        /// Validation such as the 200-character limit lives on the entity, not here.
        /// </summary>
        public string Name { get; set; } = null!;
    }

    public class UpdateShutdownChainRequest
    {
        public string Name { get; set; } = null!;
    }

    /// <summary>
    /// Registers a schedule; a null ChainId stores the default "no shutdown" state.
    /// </summary>
    public class RegisterShutdownTaskRequest
    {
        public long ScheduleId { get; set; }

        /// <summary>
        /// Cadena seleccionada en el dropdown.
        /// null = "Sin apagado al terminar" (registracion por defecto).
        /// </summary>
        public long? ChainId { get; set; }
    }

    public class ShutdownChainRefDto
    {
        public long Id { get; set; }
        public string? Name { get; set; }
    }

    /// <summary>
    /// Schedule summary embedded in shutdown responses; it carries the status strings without the
    /// child collections.
    /// </summary>
    public class ScheduleShutdownScheduleDto
    {
        public long ScheduleId { get; set; }
        public string? Name { get; set; }
        public string? Enabled { get; set; }
        public string? BackupInProgress { get; set; }
    }

    /// <summary>
    /// Mirrors ScheduleShutdownOnComplete; Chain is null when no shutdown is registered.
    /// </summary>
    public class ScheduleShutdownRegistrationDto
    {
        public long Id { get; set; }
        public long ScheduleId { get; set; }
        public long? ChainId { get; set; }

        public ScheduleShutdownScheduleDto Schedule { get; set; }
        public ShutdownChainRefDto? Chain { get; set; }
    }

    /// <summary>
    /// Members starts empty, so a chain with no schedules serializes as an empty list.
    /// </summary>
    public class ShutdownChainDto
    {
        public long Id { get; set; }
        public string? Name { get; set; }
        public List<ShutdownChainMemberDto> Members { get; set; } = new();
    }

    public class ShutdownChainMemberDto
    {
        public long Id { get; set; }
        public long ChainId { get; set; }
        public long ScheduleId { get; set; }
        public ScheduleShutdownScheduleDto Schedule { get; set; }
    }
}

namespace ZalviRix.Core.DTOs.ShutdownCoordinator
{
    /// <summary>
    /// Asks the coordinator to cancel the shutdown pending in its grace period.
    /// </summary>
    public class CancelShutdownRequest
    {
        public string? Reason { get; set; }
    }

    /// <summary>
    /// Cancelled is false when no shutdown was pending; Message says what happened.
    /// </summary>
    public class CancelShutdownResult
    {
        public bool Cancelled { get; set; }
        public string? Message { get; set; }
    }
}
