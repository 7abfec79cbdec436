using ZalviRix.Core.Models;

namespace ZalviRix.Core.Interfaces
{
    /// <summary>
    /// Guarda el resultado de un proceso realizado.
    /// </summary>
    public interface IResult
    {
        bool HadErrors { get; set; }

        List<ErrorItem> ErrorsList { get; set; }

        bool ProcessCompleted { get; set; }

        bool CanceledByCancelationToken { get; set; }
    }
}
