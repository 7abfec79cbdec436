/*
 * Explicit values out of declaration order: Espera 1, Desconectado 2, Ejecutando 3, Detenido 4.
 */
namespace ZalviRix.Core.Enumerations
{
    public enum MachineStatus
    {
        Ejecutando = 3,
        
        Espera = 1,
        
        Detenido = 4,
        
        Desconectado = 2
    }
}
