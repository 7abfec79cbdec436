using ZalviRix.Local.Api.Client;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalviRix.Data.Interfaces
{
	/// <summary>
	/// Interface for Backups History Service <see cref="IBackupHistoriService"/>
	/// </summary>
	public interface IBackupHistoriService
	{
		/// <summary>
		/// Returns a list of task items
		/// </summary>
		IEnumerable<BackupsHistory> Get();

		/// <summary>
		/// Returns a list of task items asynchronously
		/// </summary>
		Task<IEnumerable<BackupsHistory>> GetAsync();

		/// <summary>
		/// Returns specified Item by the given Identifier
		/// </summary>
		BackupsHistory GetById(long id);

		/// <summary>
		/// Returns specified Item by the given Identifier Asynchronously
		/// </summary>
		Task<BackupsHistory> GetByIdAsync(long id);

		/// <summary>
		/// Updates the specified <see cref="BackupsHistory"/>
		/// </summary>
		void Update(BackupsHistory itemToUpdate);

		/// <summary>
		/// Updates the specified <see cref="BackupsHistory"/> asynchronously
		/// </summary>
		Task UpdateAsync(BackupsHistory itemToUpdate);

		/// <summary>
		/// Deletes the Backups History with the given <see cref="long"/> identifier
		/// </summary>
		void Delete(long id);

		/// <summary>
		/// Deletes the Backups History with the given <see cref="long"/> identifier Asynchronously
		/// </summary>
		Task DeleteAsync(long id);

		/// <summary>
		/// Creates the Backups History
		/// </summary>
		BackupsHistory Create(BackupsHistoryCreate itemToCreate);

		/// <summary>
		/// Creates the Backups History Asynchronously
		/// </summary>
		Task<BackupsHistory> CreateAsync(BackupsHistoryCreate itemToCreate);
	}
}
