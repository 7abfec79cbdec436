using ZalviRix.Local.Api.Client;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalviRix.Data.Interfaces
{
	/// <summary>
	/// Interface for BackupResource Service <see cref="IBackupResourceService"/>
	/// </summary>
	public interface IBackupResourceService
	{
		/// <summary>
		/// Returns a list of task items
		/// </summary>
		IEnumerable<BackupResource> GetListById(int id);

		/// <summary>
		/// Returns a list of task items asynchronously
		/// </summary>
		Task<IEnumerable<BackupResource>> GetListByIdAsync(int id);

		/// <summary>
		/// Returns specified Action by the given Identifier
		/// </summary>
		BackupResource GetById(int id);

		/// <summary>
		/// Returns specified Action by the given Identifier Asynchronously
		/// </summary>
		Task<BackupResource> GetByIdAsync(int id);

		/// <summary>
		/// Updates the specified <see cref="BackupResource"/>
		/// </summary>
		void Update(BackupResourceUpdateDto itemToUpdate);

		/// <summary>
		/// Updates the specified <see cref="BackupResource"/> asynchronously
		/// </summary>
		Task UpdateAsync(BackupResourceUpdateDto itemToUpdate);

		/// <summary>
		/// Deletes the BackupResource with the given <see cref="int"/>
		/// </summary>
		void Delete(int id);

		/// <summary>
		/// Deletes the BackupResource with the given <see cref="int"/> Asynchronously
		/// </summary>
		Task DeleteAsync(int id);

		/// <summary>
		/// Creates the BackupResource
		/// </summary>
		BackupResource Create(BackupResourceCreateDto itemToCreate);

		/// <summary>
		/// Creates the BackupResource Asynchronously
		/// </summary>
		Task<BackupResource> CreateAsync(BackupResourceCreateDto itemToCreate);

		/// <summary>
		/// Creates a backup of a resource.
		/// </summary>
		string CreateBackUp(BackupResource itemToBackup, string backupPath);

		/// <summary>
		/// Creates a backup of a resource Asynchronosouly.
		/// </summary>
		Task<string> CreateBackUpAsync(BackupResource itemToBackup, string backupPath);
	}
}
