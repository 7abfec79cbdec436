using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalviRix.Data.Interfaces
{
	/// <summary>
	/// Interface for Service Base service operations.
	/// </summary>
	public interface IServiceBase<T>
	{
		/// <summary>
		/// Returns a list of task items
		/// </summary>
		IEnumerable<T> Get();

		/// <summary>
		/// Returns a list of task items asynchronously
		/// </summary>
		Task<IEnumerable<T>> GetAsync();

		/// <summary>
		/// Returns specified Item by the given Identifier
		/// </summary>
		T GetById(long id);

		/// <summary>
		/// Returns specified Item by the given Identifier Asynchronously
		/// </summary>
		Task<T> GetByIdAsync(long id);

		/// <summary>
		/// Updates the specified <typeparamref name="T"/>
		/// </summary>
		void Update(T itemToUpdate);

		/// <summary>
		/// Updates the specified <typeparamref name="T"/> asynchronously
		/// </summary>
		Task UpdateAsync(T itemToUpdate);

		/// <summary>
		/// Deletes the Item with the given <see cref="long"/> identifier
		/// </summary>
		void Delete(long id);

		/// <summary>
		/// Deletes the Item with the given <see cref="long"/> identifier Asynchronously
		/// </summary>
		Task DeleteAsync(long id);
	}
}
