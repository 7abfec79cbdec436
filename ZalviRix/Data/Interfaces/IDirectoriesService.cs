using ZalviRix.Local.Api.Client;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalviRix.Data.Interfaces
{
	/// <summary>
	/// Interface for Directories Service <see cref="IDirectoriesService"/>
	/// </summary>
	public interface IDirectoriesService
	{
		/// <summary>
		/// Returns a list of task items
		/// </summary>
		IEnumerable<Directory> Get(int taskId);

		/// <summary>
		/// Returns a list of task items asynchronously
		/// </summary>
		Task<IEnumerable<Directory>> GetAsync(int taskId);

		/// <summary>
		/// Returns specified Directory by the given Identifier
		/// </summary>
		Directory GetDirectoryItemById(int taskId, long directoryId);

		/// <summary>
		/// Returns specified Directory by the given Identifier Asynchronously
		/// </summary>
		Task<Directory> GetDirectoryItemByIdAsync(int taskId, long directoryId);

		/// <summary>
		/// Creates the Directory
		/// </summary>
		Directory Create(int taskId, DirectoryCreate itemToCreate);

		/// <summary>
		/// Creates the Directory Asynchronously
		/// </summary>
		Task<Directory> CreateAsync(int taskId, DirectoryCreate itemToCreate);

		/// <summary>
		/// Creates the Directories
		/// </summary>
		void CreateList(int taskId, IEnumerable<DirectoryCreate> itemToCreate);

		/// <summary>
		/// Creates the Directories Asynchronously
		/// </summary>
		Task CreateAsyncList(int taskId, IEnumerable<DirectoryCreate> itemToCreate);

		/// <summary>
		/// Updates the specified <see cref="Directory"/>
		/// </summary>
		void Update(int taskId, Directory itemToUpdate);

		/// <summary>
		/// Updates the specified <see cref="Directory"/> asynchronously
		/// </summary>
		Task UpdateAsync(int taskId, Directory itemToUpdate);

		/// <summary>
		/// Deletes the Directory with the given <see cref="long"/> identifier
		/// </summary>
		bool Delete(int taskId, long directoryId);

		/// <summary>
		/// Deletes the Directory with the given <see cref="long"/> identifier Asynchronously
		/// </summary>
		Task DeleteAsync(int taskId, long directoryId);
	}
}
