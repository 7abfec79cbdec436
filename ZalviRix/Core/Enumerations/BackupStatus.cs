/*
 * Values follow declaration order from 0, from Completado 0 to En_Proceso 5.
 */
namespace ZalviRix.Core.Enumerations
{
    public enum BackupStatus
    {
        Completado,
        Cancelado,
        Completado_con_errores,
        No_Respaldado,
        Sin_Iniciar,
        En_Proceso,

    }
}
