using ZalviRix.Local.Api.Client;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalviRix.Data.Interfaces
{
	/// <summary>
	/// Interface for Companies Service <see cref="ICompaniesService"/>
	/// </summary>
	public interface ICompaniesService
	{
		/// <summary>
		/// Returns a list of task items
		/// </summary>
		IEnumerable<Company> Get(long id);

		/// <summary>
		/// Returns a list of task items asynchronously
		/// </summary>
		Task<IEnumerable<Company>> GetAsync(long id);

		/// <summary>
		/// Returns specified Company by the given Identifier
		/// </summary>
		Company GetById(long id, long companyId);

		/// <summary>
		/// Returns specified Company by the given Identifier Asynchronously
		/// </summary>
		Task<Company> GetByIdAsync(long id, long companyId);

		/// <summary>
		/// Creates the Company
		/// </summary>
		Company Create(long id, CompanyCreate itemToCreate);

		/// <summary>
		/// Creates the Company Asynchronously
		/// </summary>
		Task<Company> CreateAsync(long id, CompanyCreate itemToCreate);

		/// <summary>
		/// Creates the Companies
		/// </summary>
		void CreateList(long id, IEnumerable<CompanyCreate> itemToCreate);

		/// <summary>
		/// Creates the Companies Asynchronously
		/// </summary>
		Task CreateAsyncList(long id, IEnumerable<CompanyCreate> itemToCreate);

		/// <summary>
		/// Updates the specified <see cref="Company"/>
		/// </summary>
		void Update(long id, Company itemToUpdate);

		/// <summary>
		/// Updates the specified <see cref="Company"/> asynchronously
		/// </summary>
		Task UpdateAsync(long id, Company itemToUpdate);

		/// <summary>
		/// Deletes the Company with the given <see cref="long"/> identifier
		/// </summary>
		void Delete(long id, long companyId);

		/// <summary>
		/// Deletes the Company with the given <see cref="long"/> identifier Asynchronously
		/// </summary>
		Task DeleteAsync(long id, long companyId);
	}
}
