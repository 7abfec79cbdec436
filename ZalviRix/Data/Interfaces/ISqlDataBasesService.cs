using ZalviRix.Local.Api.Client;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalviRix.Data.Interfaces
{
	/// <summary>
	/// Interface for SQL DataBases Service <see cref="ISqlDataBasesService"/>
	/// </summary>
	public interface ISqlDataBasesService
	{
		/// <summary>
		/// Returns a list of task items
		/// </summary>
		IEnumerable<SqlDatabase> Get();

		/// <summary>
		/// Returns a list of task items asynchronously
		/// </summary>
		Task<IEnumerable<SqlDatabase>> GetAsync();

		/// <summary>
		/// Returns specified Sql Database by the given Identifier
		/// </summary>
		SqlDatabase GetById(long id);

		/// <summary>
		/// Returns specified Sql Database by the given Identifier Asynchronously
		/// </summary>
		Task<SqlDatabase> GetByIdAsync(long id);

		/// <summary>
		/// Updates the specified <see cref="SqlDatabase"/>
		/// </summary>
		void Update(SqlDatabase itemToUpdate);

		/// <summary>
		/// Updates the specified <see cref="SqlDatabase"/> asynchronously
		/// </summary>
		Task UpdateAsync(SqlDatabase itemToUpdate);

		/// <summary>
		/// Deletes the SQL DataBase with the given <see cref="long"/> identifier
		/// </summary>
		void Delete(long id);

		/// <summary>
		/// Deletes the SQL DataBase with the given <see cref="long"/> identifier Asynchronously
		/// </summary>
		Task DeleteAsync(long id);
	}
}
