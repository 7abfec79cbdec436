using AlleTia;
using System.Threading.Tasks;

namespace ZalviRix.Core.Entities.Interfaces
{
    /// <summary>
    /// Something that can be backed up to a cloud provider and can keep sending its changes until
    /// stopped.
    /// </summary>
    public interface IBackupObject
    {
        /// <summary>
        /// Guarda un archivo a la unidad en la nube, posteriormente comenzará a guardar
        /// los cambios ocurridos (version diferencial).
        /// </summary>
        /// <param name="cloudProvider">Unidad compartir que sera respaldada al realizar esta operación.</param>
        /// <returns></returns>
        Task StartBackup(ICloudProvider cloudProvider);

        /// <summary>
        /// Detiene el almacenar de cambios (version diferencial).
        /// </summary>
        /// <returns></returns>
        Task StopBackup();
    }
}
